/*
 * Runs one level's timer, coin spawning and finish scoring. FixedUpdate counts the timer down from
 * levelTimer and shows it. FinishedLevel turns leftover coins and time into a medal tier, records
 * it in the save list XMLManager.ins.le.Passed, triggers the matching animation, sets whether the
 * next-level button shows, and saves. Scene changes go through Restart, NextLevel and MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject coinPrefab;
    public Text timerTxt;
    public Animator anim;
    public GameObject player;
    public GameObject nextLvlBtn;

    public int goldMedalScore, silverMedalScore, bronzeMedalScore, levelTimer = 60;
    float timer;

    private void Awake()
    {
        // Only the first instance is kept as instance, but every instance still sets its own
        // timer.
        if (instance == null)
        {
            instance = this;
        }
        timer = levelTimer;
    }

    public void Restart()
    {       
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    void FixedUpdate()
    {
        // The timer keeps falling below zero, but the text stops at the last positive whole
        // second. For example, 12.7 shows as "12".
        timer -= Time.deltaTime;
        if (timer > 0)
        {
            timerTxt.text = ((int)timer).ToString();
        }
    }

    public void SpawnCoins(Vector3 position)
    {
        // Coins appear up and to the right of the box and nearer the camera (z −3), tilted by a
        // fixed rotation.
        Instantiate(coinPrefab, position + new Vector3(0.5f, 0.5f, -3), Quaternion.Euler(15, 20, 45));
    }

    public void FinishedLevel()
    {
        AudioManager.inst.Play("LevelFinish");
        int medalProgress;
        int currentLevelIndex = SceneManager.GetActiveScene().buildIndex;

        if (player.GetComponent<PlayerController>() != null)
        {
            // For example, 3 coins with 12.5 s left gives 3·10 + 12.5·20 = 280. The cast drops any
            // fraction.
            medalProgress = (int)(player.GetComponent<PlayerController>().coins * 10 + timer * 20);
        }
        else
        {
            medalProgress = (int)(player.GetComponent<PlayerControllerTutorial>().coins * 10 + timer * 20);
        }

        // Thresholds are strict, so a score equal to goldMedalScore falls to the silver check.
        if (medalProgress > goldMedalScore)
        {
            // Passed is indexed by build index − 1. Appending puts the value at index Count, which
            // lines up only when every earlier level already has an entry.
            if (currentLevelIndex > XMLManager.ins.le.Passed.Count)
            {
                XMLManager.ins.le.Passed.Add(3);
                Debug.Log("Dodata 3");
            }
            else
            {
                // Gold always overwrites, while the silver and bronze branches only raise a lower
                // stored value.
                XMLManager.ins.le.Passed[currentLevelIndex - 1] = 3;
            }
            anim.SetTrigger("ThreeCoins");
        }
        else if(medalProgress>silverMedalScore)
        {
            if (currentLevelIndex > XMLManager.ins.le.Passed.Count)
            {
                XMLManager.ins.le.Passed.Add(2);
                Debug.Log("Dodata 2");
            }
            else if (XMLManager.ins.le.Passed[currentLevelIndex - 1] < 2)
            {
                XMLManager.ins.le.Passed[currentLevelIndex - 1] = 2;
            }
            anim.SetTrigger("TwoCoins");
        }
        else if(medalProgress > bronzeMedalScore)
        {
            if (currentLevelIndex > XMLManager.ins.le.Passed.Count)
            {
                XMLManager.ins.le.Passed.Add(1);
                Debug.Log("Dodata 1");
            }
            else if (XMLManager.ins.le.Passed[currentLevelIndex - 1] < 1)
            {
                XMLManager.ins.le.Passed[currentLevelIndex - 1] = 1;
            }
            anim.SetTrigger("OneCoin");
        }
        else
        {
            // A run below bronze records nothing and hides the button here.
            nextLvlBtn.SetActive(false);
        }
        // Shows the button when the next level's entry, Passed[build index], holds more than 1,
        // even after a run with no medal.
        if(currentLevelIndex < XMLManager.ins.le.Passed.Count && XMLManager.ins.le.Passed[currentLevelIndex] > 1)
        {
            nextLvlBtn.SetActive(true);
        }
        // Build index 31 gets no next-level button whatever is stored.
        if (SceneManager.GetActiveScene().buildIndex == 31)
        {
            nextLvlBtn.SetActive(false);
        }
        

        // Saving happens after every branch, including runs with no medal.
        XMLManager.ins.SaveGameProgress();
    }

    public void NextLevel()
    {
        XMLManager.ins.SaveGameProgress();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void MainMenu()
    {
        // Restores normal time before loading, so a scene left paused does not carry that into the
        // menu.
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }
}
