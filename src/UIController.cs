using UnityEngine;
using UnityEngine.UI;

//Logika korisnictog interfejsa levela
public class UIController : MonoBehaviour
{
    //Dugme za pauziranje igre
    public GameObject optionsButton;
    //Panel za pause menu
    public GameObject optionsPanel;
    //Na kom panelu je taster za dash, slicing
    public GameObject controlPanel;
    //Na kom panelu je tekst sa vremenom i levelom
    public GameObject coinsAndTime;
    //Tekst sa kompletiranjem levela
    public GameObject levelCompletePanel;
    //Dugmici za musiku i zvuk
    public GameObject musicButton;
    public GameObject soundButton;
    /// <summary>
    /// Pausing sets timeScale to 0; ResumeGame does not set it back, so that must happen elsewhere,
    /// for example at the end of the MenuClosing animation.
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0;
        optionsButton.SetActive(false);
        optionsPanel.SetActive(true);
        // The music and sound icons are updated on every pause, so they match changes made in
        // other scenes.
        if(!AudioManager.inst.musicEnabled)
        {
            musicButton.GetComponent<Image>().sprite = AudioManager.inst.musicmute;
        }else
        {
            musicButton.GetComponent<Image>().sprite = AudioManager.inst.music;
        }
        if(!AudioManager.inst.soundEnabled)
        {
            soundButton.GetComponent<Image>().sprite = AudioManager.inst.soundmute;
        }
        else
        {
            soundButton.GetComponent<Image>().sprite = AudioManager.inst.sound;
        }
        
        controlPanel.SetActive(false);
    }
    //Metoda za resumovanje
    public void ResumeGame()
    {
        optionsButton.SetActive(true);
        // The options panel is not hidden here but handed to its closing animation.
        optionsPanel.GetComponent<Animator>().SetTrigger("MenuClosing");
        controlPanel.SetActive(true);
    }
    //Ponovo ucitavanje levela
    public void RestartLevel()
    {
        // timeScale is restored before the restart so the reloaded level does not start paused.
        Time.timeScale = 1;
        GameManager.instance.Restart();
    }
    //Kompletiranje levela
    public void Finish()
    {
        //Promeni UI
        levelCompletePanel.SetActive(true);
        coinsAndTime.SetActive(false);
        controlPanel.SetActive(false);
        
       
        GameManager.instance.FinishedLevel();
    }
    //Sledeci level
    public void NextLevel()
    {
        
        // The Next host action is requested before the level changes; Android errors are caught
        // inside StartCMSAction.
        ZenvirixCMS.Instance.StartCMSAction("Next");
        GameManager.instance.NextLevel();
    }
    //Ukljucivanje musike
    public void Music()
    {
        AudioManager.inst.Music();
    }
    //Ukljucivanje zvuka
    public void Sound()
    {
        AudioManager.inst.Sound();
    }
    //Nazad u glavni menu
    public void MainMenu()
    {
        // The MainMenu host action is requested before the scene change.
        ZenvirixCMS.Instance.StartCMSAction("MainMenu");
        GameManager.instance.MainMenu();
    }
}
