/*
 * Each test boots the game through Play and feeds it script lines: clicks, key presses, drags,
 * waits and host messages. It then checks scene names, sprites, texts, physics values and the
 * engine log. Play.Boot resets the engine and points persistent data at a fresh temporary folder,
 * so each test starts from nothing unless it reboots with sameFolder to read back what an earlier
 * run saved. Progress is read through XMLManager.ins. Sounds, host calls and scene loads are
 * observed only as log lines such as "[sound] Jump" or "[android] startAction(Next)".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test a job of the game, played through the example's scenes.</summary>
public class JobTests
{
    [Fact]
    public void MenuStartsWithMusic()
    {
        Play.Boot();
        Play.Run("wait 1");
        // Takes the first scene line in the log, so this proves that build index 0 is the scene
        // loaded at boot, not just one loaded at some later point.
        Assert.Equal("[scene] MainMenu (0)", Engine.Log.First(l => l.StartsWith("[scene]")));
        Assert.True(AudioManager.inst.IsPlaying("Background"));
    }

    [Fact]
    public void SwitchesMuteAndAreRememberedAtTheNextStart()
    {
        Play.Boot();
        // The clicks come before any saving step, so the mute choices must be stored as soon as
        // they are made.
        Play.Run("wait 1", "click Music", "click Sound");
        Assert.Equal("musicmute", Play.Sprite("Music"));
        Assert.Equal("soundmute", Play.Sprite("Sound"));
        Assert.False(AudioManager.inst.IsPlaying("Background"));

        // Rebooting with sameFolder keeps the temporary folder, so the muted sprites and the two
        // cleared switches on AudioManager must come from what the first run stored, and the
        // Background music must not start.
        Play.Boot(sameFolder: true);
        Play.Run("wait 1");
        Assert.Equal("musicmute", Play.Sprite("Music"));
        Assert.Equal("soundmute", Play.Sprite("Sound"));
        Assert.False(Play.Said("[sound] Background"));
        Assert.False(AudioManager.inst.musicEnabled || AudioManager.inst.soundEnabled);
    }

    [Fact]
    public void MapShowsMedalsAndCloseReportsBack()
    {
        // Passed holds one medal tier per finished level, in level order, and this test shows the
        // mapping: 3 is gold, 2 is silver, 1 is bronze.
        Play.Boot(new[] { 3, 2, 1 });
        Play.Run("click Play", "wait 2");
        // Map buttons are found by their level numbers as names. With three levels passed, button
        // 4 is the next playable level and button 5 is still locked.
        Assert.Equal(new[] { "gold", "silver", "bronze", "nextLevel", "notYetUnlocked" }, new[] { "1", "2", "3", "4", "5" }.Select(Play.Sprite));
        // Closing the map reports Back to the host and removes the map together with its fader and
        // particle objects.
        Play.Run("click CloseMap", "wait 2");
        Assert.True(Play.Said("[android] startAction(Back)"));
        Assert.Null(Play.Find("Map"));
        Assert.Null(Play.Find("MapFader"));
        Assert.Null(Play.Find("MapParticles"));
    }

    [Fact]
    public void MapLoadsUnlockedLevelsOnly()
    {
        // Only level 1 is passed, so level 2 is open and level 3 is not.
        Play.Boot(new[] { 3 });
        Play.Run("click Play", "wait 2", "click 3", "wait 1");
        // Clicking a locked level loads nothing, and the menu at build index 0 stays active.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play.Run("click 2", "wait 1");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ResetAsksFirstAndClearsProgress()
    {
        Play.Boot(new[] { 3, 3 });
        // Answering No closes the prompt and keeps both records.
        Play.Run("click Reset", "click No", "wait 2");
        Assert.Null(Play.Find("ResetPanel"));
        Assert.Equal(2, Play.Passed.Count);
        // Answering Yes empties Passed and removes every int entry from the saved file. It also
        // reloads the menu, so the menu's scene line appears twice when the boot is counted.
        Play.Run("click Reset", "click Yes", "wait 1");
        Assert.Empty(Play.Passed);
        Assert.DoesNotContain("<int>", Play.Saved);
        Assert.Equal(2, Engine.Log.Count(l => l == "[scene] MainMenu (0)"));
    }

    [Fact]
    public void BackOpensExitPromptAndYesQuits()
    {
        Play.Boot();
        // MoreApps logs an [open] line with an https link. Escape then acts as back and brings up
        // ExitPanel.
        Play.Run("click MoreApps", "press Escape");
        Assert.Contains(Engine.Log, l => l.StartsWith("[open] https://"));
        Assert.NotNull(Play.Find("ExitPanel"));
        // Yes reports Exit to the host before the quit is requested.
        Play.Run("click Yes");
        Assert.True(Play.Said("[android] startAction(Exit)"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PlayerRunsAndMoves()
    {
        // Level(2) boots with level 1 at gold and opens level 2 from the map.
        Play.Level(2);
        Play.Run("wait 10", "click Slice", "wait 2");
        // A velocity.x of 30 is the full run speed, and slicing leaves it unchanged.
        Assert.Equal(30, Play.Body.velocity.x);
        Assert.True(Play.Find("Player").GetComponent<Animator>().GetBool("Grounded"));
        // RunTo steps whole frames until the player passes x 23.
        Play.RunTo(23);
        Play.Run("press Space", "wait 2");
        Assert.True(Play.Said("[sound] Jump") && Play.Body.velocity.y > 0);
        // The earlier second Space came two waits after the first, inside the tap window, which is
        // why the log holds a Leap. Control and Shift then add Dive and Dash, and the run speed of
        // 30 survives all of them.
        Play.Run("press Space", "wait 20", "press LeftControl", "press LeftShift", "wait 20");
        Assert.True(Play.Said("[sound] Slice") && Play.Said("[sound] Leap") && Play.Said("[sound] Dive") && Play.Said("[sound] Dash"));
        Assert.Equal(30, Play.Body.velocity.x);
        Play.Run("wait 50", "press Space", "wait 24");
        Animator anim = Play.Find("Player").GetComponent<Animator>();
        Assert.True(anim.GetBool("Falling"));
        // Falling is checked again one wait later, so a flag set for a single frame would fail.
        Play.Run("wait 1");
        Assert.True(anim.GetBool("Falling"));
    }

    [Fact]
    public void CoinsAndCoinBoxBurstCount()
    {
        Play.Level(2);
        Play.RunTo(16);
        // Three coins lie before x 16.
        Assert.Equal("3", Play.Text("CoinText"));
        Play.RunTo(23);
        Play.Run("press Space");
        Play.RunTo(48.4f);
        // Slicing the box removes it and adds one coin, making four.
        Play.Run("wait 2", "click Slice", "wait 10");
        Assert.Null(Play.Find("CoinBox"));
        Assert.Equal("4", Play.Text("CoinText"));
    }

    [Fact]
    public void SliceAndDashBreakObstaclesAndLeavingABoxGivesFullSpeed()
    {
        Play.Level(2);
        Play.RunTo(28.4f);
        Play.Run("wait 2", "press Space");
        // After the jump the loop steps single frames until the player's y reaches 3.05, capped at
        // 50 frames. Right at that point its x speed must already be back to 30.
        for (int i = 0; i < 50 && Play.At("Player").y < 3.05f; i++)
        {
            Engine.Frame();
        }
        Assert.Equal(30, Play.Body.velocity.x);
        Play.RunTo(48.4f);
        // A dash also breaks the coin box and leaves a WoodBreak clone behind.
        Play.Run("wait 2", "press LeftShift", "wait 5");
        Assert.Null(Play.Find("CoinBox"));
        Assert.NotNull(Play.Find("WoodBreak(Clone)"));
        Play.RunTo(68.9f);
        Play.Run("wait 2", "click Slice", "wait 2");
        // A slice at x 68.9 destroys the SamuraiKiller.
        Assert.Null(Play.Find("SamuraiKiller"));
    }

    [Fact]
    public void GoalScoresStoresAndShowsNext()
    {
        Play.Level(2);
        Play.Run("wait 60");
        // After 60 waits the on-screen countdown has gone from 60 down to 58.
        Assert.Equal("58", Play.Text("TimerText"));
        Play.RunTo(23);
        Play.Run("press Space");
        Play.RunTo(48.4f);
        Play.Run("wait 2", "click Slice", "wait 2");
        Play.RunTo(60);
        Play.Run("press LeftShift");
        Play.RunTo(150);
        Play.Run("wait 50");
        // At the goal, camera following is switched off and the camera pulls back past z -20.
        Assert.False(Camera.main.GetComponent<Camera_follow>().enabled);
        Assert.True(Camera.main.transform.position.z < -20);
        Assert.True(Play.Said("[sound] LevelFinish"));
        // Level 2 is stored as gold next to level 1's gold, both in Passed and as two int entries
        // in the file, and the coins-and-time panel is removed.
        Assert.Equal(new[] { 3, 3 }, Play.Passed);
        Assert.Contains("<int>3</int>\n    <int>3</int>", Play.Saved.Replace("\r", ""));
        Assert.Null(Play.Find("CoinsAndTime"));
        // Next reports itself to the host and loads the following level by build order.
        Play.Run("click Next", "wait 1");
        Assert.True(Play.Said("[android] startAction(Next)"));
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseMenuStopsTimeResumesRestartsAndLeaves()
    {
        Play.Level(2);
        Play.Run("wait 5", "click Options");
        // With the pause panel open, the player's x stays fixed over ten waits and the control
        // panel is hidden.
        float x = Play.At("Player").x;
        Play.Run("wait 10");
        Assert.Equal(x, Play.At("Player").x);
        Assert.Null(Play.Find("ControlPanel"));
        // Resume restores time scale 1, closes the options panel and shows the controls again.
        Play.Run("click Resume", "wait 2");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Play.Find("OptionsPanel"));
        Assert.NotNull(Play.Find("ControlPanel"));
        // Restart also restores time scale 1, so a restarted level does not stay frozen. It
        // reloads level 2, whose scene line then appears twice.
        Play.Run("click Options", "click Restart", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, Engine.Log.Count(l => l == "[scene] Level2 (2)"));
        // Menu reports MainMenu to the host and loads build index 0.
        Play.Run("click Options", "click Menu", "wait 1");
        Assert.True(Play.Said("[android] startAction(MainMenu)"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SceneryFollowsDriftsRepeatsLaunchesAndVanishes()
    {
        Play.Level(2);
        Play.RunTo(23);
        Assert.Null(Play.Find("Fader"));
        Play.Run("press Space");
        Play.RunTo(46);
        // The camera keeps z -10 and tracks the player's x to three decimals.
        Assert.Equal(-10, Play.At("MainCamera").z);
        Assert.Equal(Play.At("Player").x, Play.At("MainCamera").x, 3);
        Assert.Equal(50, Play.At("Background").x);
        Transform clouds = Play.Find("Clouds").transform;
        // At least one of the first three cloud children has moved past x 16 by now.
        Assert.Contains(Enumerable.Range(0, 3), i => clouds.GetChild(i).position.x > 16);
        // Placing the player at x 98 must launch it upward and break a door. The DoorBreak clone
        // is gone 50 waits later.
        Play.Find("Player").transform.position = new Vector3(98, 1, 0);
        Play.Run("wait 4");
        Assert.True(Play.Body.velocity.y > 0);
        Assert.NotNull(Play.Find("DoorBreak(Clone)"));
        Play.Run("wait 50");
        Assert.Null(Play.Find("DoorBreak(Clone)"));
    }

    [Fact]
    public void TutorialSenseiStopsThePlayerAndUnlocksJump()
    {
        Play.Level(1);
        // After 20 waits the sensei has stopped the player: moving is off, x speed is 0 and the
        // dialogue opens with its welcome line.
        Play.Run("wait 20");
        PlayerControllerTutorial player = Play.Find("Player").GetComponent<PlayerControllerTutorial>();
        Assert.False(player.movingEnabled);
        Assert.Equal(0, Play.Body.velocity.x);
        Assert.NotNull(Play.Find("Sensei"));
        Assert.StartsWith("Welcome", Play.Text("DialogueText"));
        // Finishing the dialogue closes the box and turns both jumping and moving on.
        Play.Run("click TapAnywhere", "click Continue", "wait 5");
        Assert.True(player.canJump && player.movingEnabled);
        Assert.Null(Play.Find("DialogueBox"));
        // The Jump button exists only in the tutorial scene.
        Play.Run("click Jump", "wait 10");
        Assert.True(Play.Said("[sound] Jump"));
        Animator anim = Play.Find("Player").GetComponent<Animator>();
        Assert.True(anim.GetBool("Falling"));
        Play.Run("wait 1");
        Assert.True(anim.GetBool("Falling"));
    }

    [Fact]
    public void ProgressFileIsMadeAndReadBack()
    {
        Play.Boot();
        // A first boot with no progress file writes one that holds an empty Passed element.
        Assert.Contains("<Passed />", Play.Saved);
        Play.Passed.Add(2);
        // Saving after a direct change to Passed must be read back on the next boot in the same
        // folder.
        XMLManager.ins.SaveGameProgress();
        Play.Boot(sameFolder: true);
        Assert.Equal(new[] { 2 }, Play.Passed);
        // Cutting the file to its first 60 characters leaves broken XML. The next boot must log no
        // error and start with empty progress.
        System.IO.File.WriteAllText(Application.persistentDataPath + "/GameProgress.xml", Play.Saved.Substring(0, 60));
        Play.Boot(sameFolder: true);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("[error]"));
        Assert.Empty(Play.Passed);
    }

    [Fact]
    public void SwipeDownDivesAndSwipeRightDashes()
    {
        Play.Level(2);
        // Drag arguments are start x, start y, end x, end y. Going from y 400 to y 100 at the same
        // x is a downward swipe, which dives while in the air.
        Play.Run("wait 10", "press Space", "wait 5", "drag 100 400 100 100");
        Assert.True(Play.Said("[sound] Dive"));
        // A swipe along x from 100 to 400 dashes.
        Play.Run("drag 100 100 400 100");
        Assert.True(Play.Said("[sound] Dash"));
    }

    [Fact]
    public void HostLocksAndUnlocksInput()
    {
        Play.Level(2);
        // With interaction turned off, Space, a swipe and the Options click all do nothing: there
        // is no sound, touches are null, time keeps running and the event system is disabled.
        Play.Run("wait 10", "send ZenvirixCMS TurnOffUserInteraction", "press Space", "drag 100 100 400 100", "click Options", "wait 2");
        Assert.False(Play.Said("[sound] Jump") || Play.Said("[sound] Dash"));
        Assert.Null(global::Input.touches);
        Assert.Equal(1, Time.timeScale);
        Assert.False(EventSystem.current.enabled);
        // Once interaction is back on, Space jumps again and Options pauses, with time scale 0.
        Play.Run("send ZenvirixCMS TurnOnUserInteraction", "press Space", "click Options");
        Assert.True(Play.Said("[sound] Jump"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void HostBridgeCallsAndCallbacks()
    {
        Play.Boot();
        // Every host message is sent after one wait, once the menu scene is up.
        Play.Run("wait 1", "send ZenvirixCMS onCMSReady true", "send ZenvirixCMS BannerAlert Ready", "send ZenvirixCMS NativeAdsResults p7",
            "send ZenvirixCMS RewardFinished 10", "send ZenvirixCMS ShowBanner top", "send ZenvirixCMS HideBanner",
            "send ZenvirixCMS GetValueFromServer shop coins", "send ZenvirixCMS GetCurrentTimeFromServer",
            "send ZenvirixCMS ShareToAll all", "send ZenvirixCMS IsActionLoaded reward", "send ZenvirixCMS PausedForAd");
        Assert.True(ZenvirixCMS.cmsReady && ZenvirixCMS.bannerReady);
        Assert.Equal("p7", ZenvirixCMS.Instance.placementId);
        // The reward amount is appended to the log text.
        Assert.True(Play.Said("Reward finnished Nagrade : 10"));
        // With no amount, the log line stops right after its prefix and trailing space.
        Play.Run("send ZenvirixCMS RewardFinished");
        Assert.True(Play.Said("Reward finnished "));
        // Each message makes a matching call to the host, logged with an [android] prefix.
        // ShareToAll gets an empty second argument when only one is given.
        string[] calls = { "getNativeId()", "showBanner(top)", "hideBanner()", "getValue(shop, coins)", "getCurrentTimeFromServer()", "ShareToAll(all, )", "isActionLoaded(reward)", "pauseForNativeAd()" };
        Assert.All(calls, c => Assert.Contains("[android] " + c, Engine.Log));
        // With true, the loading scene stays up after ShowAdInLoading reports Next, and it moves
        // on to Level2 only after AdDidWait.
        Play.Run("send ZenvirixCMS InitializeLoading Level2 Next true", "wait 1", "send ZenvirixCMS ShowAdInLoading", "wait 1");
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        Assert.True(Play.Said("[android] startAction(Next)"));
        Play.Run("send ZenvirixCMS AdDidWait", "wait 1");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        // A second trip through loading back to the menu must still leave exactly one root named
        // ZenvirixCMS.
        Play.Run("send ZenvirixCMS InitializeLoading MainMenu Back false", "wait 1", "send ZenvirixCMS ShowAdInLoading", "wait 2");
        Assert.Single(Engine.Roots, g => g.name == "ZenvirixCMS");
    }
}
