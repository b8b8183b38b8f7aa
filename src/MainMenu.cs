/*
 * Drives the main menu. Start applies the saved music and sound mute choices to AudioManager and
 * its buttons. Button handlers open the level map, toggle audio, load an unlocked level, reset
 * saved progress and quit. Escape opens the exit panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject musicBtn,soundBtn;
    public GameObject mapFader,resetPanel, exitPanel,map;
    public Animator mapAnim;

    public GameObject mapParticles;

    public Sprite notYetUnlockedSprite;

    private void Start()
    {
        // PlayerPrefs.GetFloat gives 0 for a missing key, so on a first run music starts; only a
        // stored 1 counts as muted.
        if (PlayerPrefs.GetFloat("MusicMute") != 1)
            AudioManager.inst.Play("Background");
        else
        {
            musicBtn.GetComponent<Image>().sprite = AudioManager.inst.musicmute;
            AudioManager.inst.musicEnabled = false;
        }
        if (PlayerPrefs.GetFloat("SoundMute") == 1)
        {
            soundBtn.GetComponent<Image>().sprite = AudioManager.inst.soundmute;
            // Only the flag and sprite change here; nothing is stopped because no effect is
            // playing yet.
            AudioManager.inst.soundEnabled = false;
        }
    }

    public void Update()
    {
        // Input here is the project's wrapper, so Escape is ignored while interaction is turned
        // off.
        if (Input.GetKeyDown(KeyCode.Escape) && !exitPanel.activeInHierarchy)
        {
            exitPanel.SetActive(true);
        }
    }

    public void MoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void Play()
    {
        mapFader.SetActive(true);
        map.SetActive(true);
        mapParticles.SetActive(true);
    }
    
    public void Music()
    {
        AudioManager.inst.Music();
    }
    
    public void Sound()
    {
        AudioManager.inst.Sound();
    }

    public void LoadLevel(GameObject button)
    {
        // A locked level is recognised only by its sprite. An unlocked button named "7" loads the
        // scene "Level7".
        if(button.GetComponent<Image>().sprite != notYetUnlockedSprite)
        {
            SceneManager.LoadScene("Level" + button.name);
        }
        
    }
    
    public void CloseMap()
    {
        ZenvirixCMS.Instance.StartCMSAction("Back");
        mapAnim.SetTrigger("Back");
        mapParticles.SetActive(false);
    }
    
    public void ResetProgress()
    {
        // Progress is cleared by saving an empty list, and the scene reloads so the map rebuilds
        // from it.
        XMLManager.ins.le.Passed = new System.Collections.Generic.List<int>();
        XMLManager.ins.SaveGameProgress();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    
    public void OpenResetPrompt()
    {
        resetPanel.SetActive(true);
    }
    
    public void ExitGame()
    {
        ZenvirixCMS.Instance.StartCMSAction("Exit");
        Application.Quit();
    }
}
