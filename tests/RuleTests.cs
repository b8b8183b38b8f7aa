/*
 * Each test pins down one rule the job tests rely on, with related cases grouped: storing medals
 * and showing the next button, the mute switches, the tutorial unlock codes, limits on jump, dive
 * and dash, and parsing of host messages. Most tests open a level through Play.Level, then set
 * fields directly or send script lines. The outcome is judged from Passed, UI state and
 * Engine.Log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
    /// <summary>A level's score right after it loads, with no coins: 60 s left times 20.</summary>
    const int Score = 1200;

    /// <summary>
    /// passed lists the stored tiers before level 2 is finished, and tier is the medal the score
    /// should earn, with 0 for none. stored is Passed afterwards, and next says whether the
    /// next-level button shows.
    /// </summary>
    [Theory]
    [InlineData("3,2", 3, "3,3", true)]       // gold overwrites an older medal
    [InlineData("3,3", 2, "3,3", true)]       // a score equal to gold's is silver, which keeps a gold
    [InlineData("3,1", 2, "3,2", true)]       // silver raises a bronze
    [InlineData("3,2", 1, "3,2", true)]       // a score equal to silver's is bronze, which keeps a silver
    [InlineData("3", 1, "3,1", true)]         // a first record is appended
    [InlineData("3,3,3", 0, "3,3,3", true)]   // no medal, but the next level has silver or better
    [InlineData("3,3,1", 0, "3,3,1", false)]  // no medal and the next level only bronze
    public void MedalTiersStoreAndShowNext(string passed, int tier, string stored, bool next)
    {
        // Any second value in passed is level 2's earlier record, which the new medal may keep or
        // raise.
        Play.Level(2, passed.Split(',').Select(int.Parse).ToArray());
        GameManager gm = GameManager.instance;
        // The thresholds are set after the level loads, so the fixed score of 1200 falls in
        // exactly the wanted tier.
        gm.goldMedalScore = Threshold(3, tier);
        gm.silverMedalScore = Threshold(2, tier);
        gm.bronzeMedalScore = Threshold(1, tier);
        gm.FinishedLevel();
        Assert.Equal(stored, string.Join(",", Play.Passed));
        Assert.Equal(next, gm.nextLvlBtn.activeSelf);
    }

    /// <summary>Tiers above the wanted one sit at or over the score (the thresholds are strict), the rest under it.</summary>
    static int Threshold(int medal, int tier)
    {
        // For tier 2, gold gets 1200 + 0 = 1200, which a strict comparison does not beat. Silver
        // gets 1200 - 1 - 0 = 1199 and bronze gets 1200 - 1 - 100 = 1099, both under the score.
        // For tier 0, the values are 1400, 1300 and 1200.
        return medal > tier ? Score + (medal - tier - 1) * 100 : Score - 1 - (tier - medal) * 100;
    }

    [Fact]
    public void LastLevelNeverShowsNext()
    {
        // Level 31 is reached with thirty golds before it.
        Play.Level(31);
        GameManager.instance.FinishedLevel();
        // Default thresholds give gold, stored at index 30. Next stays hidden on the last level.
        Assert.Equal(3, Play.Passed[30]);
        Assert.False(GameManager.instance.nextLvlBtn.activeSelf);
    }

    [Fact]
    public void MusicFollowsTheMusicSwitchAndEffectsTheSoundSwitch()
    {
        Play.Level(2);
        Play.Run("click Options", "click Sound", "click Music");
        Assert.Equal("soundmute", Play.Sprite("Sound"));
        Assert.Equal("musicmute", Play.Sprite("Music"));
        // With sound off, Space still jumps and the player rises above 1.5, but no Jump sound line
        // is logged.
        Play.Run("click Resume", "wait 5", "press Space", "wait 5");
        Assert.False(Play.Said("[sound] Jump"));
        Assert.True(Play.At("Player").y > 1.5f);
        // PlayMusic is ignored while music is muted.
        AudioManager.inst.PlayMusic("Background");
        Assert.False(AudioManager.inst.IsPlaying("Background"));
        // Unmuting music starts Background, and the SoundMute preference still holds 1 because
        // only music changed.
        Play.Run("click Options", "click Music");
        Assert.True(AudioManager.inst.IsPlaying("Background"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("SoundMute"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    public void EachDialogueCodeUnlocksItsMoveOnlyOnTheLastTap(int code)
    {
        Play.Level(1);
        Play.Run("wait 1");
        PlayerControllerTutorial player = Play.Find("Player").GetComponent<PlayerControllerTutorial>();
        // After two DisplayNextSentence calls the second sentence shows and the conversation has
        // not ended. The third call ends it, and only then is the move unlocked.
        DialogueManager.ins.StartDialogue(new Dialogue { sentences = new[] { "one", "two" } }, code);
        DialogueManager.ins.DisplayNextSentence();
        DialogueManager.ins.DisplayNextSentence();
        Assert.Equal("two", DialogueManager.ins.activeText.GetComponent<Text>().text);
        Assert.False(Play.Said("End of conversation"));
        DialogueManager.ins.DisplayNextSentence();
        // Codes 1 to 6 map in order to jump, double jump, power jump, dash, slice and dive, and
        // exactly the matching flag is set.
        bool[] unlocked = { player.canJump, player.canDblJump, player.canPowerJump, player.ableToDash, player.canSlice, player.canDive };
        Assert.Equal(Enumerable.Range(1, 6).Select(i => i == code), unlocked);
        Assert.Equal(code == 4, player.dashBtn.activeSelf);
    }

    [Fact]
    public void UnlockedTutorialMovesWork()
    {
        Play.Level(1);
        PlayerControllerTutorial player = Play.Find("Player").GetComponent<PlayerControllerTutorial>();
        // Every move is enabled directly, and the player starts at x -20, so the sequence must log
        // each move's sound.
        player.canJump = player.canDblJump = player.canDive = player.canSlice = player.ableToDash = true;
        player.transform.position = new Vector3(-20, 1, 0);
        Play.Run("wait 5", "click Slice", "click Jump", "wait 15", "click Jump", "wait 10", "drag 100 400 100 100", "drag 100 100 400 100");
        Assert.True(new[] { "Slice", "Jump", "DoubleJump", "Dive", "Dash" }.All(s => Play.Said("[sound] " + s)));
    }

    [Fact]
    public void TutorialPlayerLeavingABoxGetsTheTutorialsFullSpeed()
    {
        Play.Level(1);
        PlayerControllerTutorial player = Play.Find("Player").GetComponent<PlayerControllerTutorial>();
        player.canJump = true;
        // maxSpeed is lowered to 25 so the check can tell the tutorial's own top speed from the
        // level's 30.
        player.maxSpeed = 25;
        foreach (float box in new[] { 30f, 50f })
        {
            // The player starts three units before each box, at x 30 and then x 50, jumps, and
            // frames are stepped until its y reaches 3.05.
            player.transform.position = new Vector3(box - 3, 1, 0);
            Play.Run("wait 10", "click Jump");
            for (int i = 0; i < 50 && Play.At("Player").y < 3.05f; i++)
            {
                Engine.Frame();
            }
            Assert.Equal(25, Play.Body.velocity.x);
            Play.Run("wait 30");
        }
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void SecondTapPowerJumpsOnlyWithinTheTapWindow()
    {
        Play.Level(2);
        // The second tap comes 20 waits after the first, outside the power-jump window, so it is
        // an ordinary double jump and not a Leap.
        Play.Run("wait 5", "press Space", "wait 20", "press Space", "wait 10");
        Assert.True(Play.Said("[sound] DoubleJump"));
        Assert.False(Play.Said("[sound] Leap"));
    }

    [Fact]
    public void NoJumpWhileDivingOrUnderACeiling()
    {
        Play.Level(2);
        // Space while diving gives neither a double jump nor a Leap.
        Play.Run("wait 5", "press Space", "wait 3", "press LeftControl", "press Space", "wait 10");
        Assert.True(Play.Said("[sound] Dive"));
        Assert.False(Play.Said("[sound] DoubleJump") || Play.Said("[sound] Leap"));
        // A walkable roof at y 3 is placed ahead of the player. Space under it must not jump, so
        // only the first jump's sound is in the log.
        GameObject roof = new GameObject("Roof");
        roof.layer = Scenes.Walkable;
        roof.transform.position = new Vector3(Play.At("Player").x + 20, 3, 0);
        roof.AddComponent<Collider2D>().size = new Vector2(60, 1);
        Play.Run("wait 20", "press Space", "wait 2");
        Assert.Equal(1, Engine.Log.Count(l => l == "[sound] Jump"));
    }

    [Fact]
    public void DashWaitsForItsCooldownAndButton()
    {
        Play.Level(2);
        // Clicking DashBtn dashes and hides the button during the cooldown.
        Play.Run("wait 5", "click DashBtn", "wait 20");
        Assert.Null(Play.Find("DashBtn"));
        // Shift during the cooldown does nothing. After 160 waits in all the button is back and
        // dashes again.
        Play.Run("press LeftShift", "wait 100");
        Assert.Equal(1, Engine.Log.Count(l => l == "[sound] Dash"));
        Play.Run("wait 40", "click DashBtn");
        Assert.Equal(2, Engine.Log.Count(l => l == "[sound] Dash"));
    }

    [Fact]
    public void ValueFromServerSplitsOptionFieldAndValue()
    {
        Play.Boot();
        // The value reads option#field#value. Without a third part the message ends up as an
        // [error] line naming the method and IndexOutOfRangeException.
        Play.Run("send ZenvirixCMS ValueFromServer daily#dailyReward#50", "send ZenvirixCMS ValueFromServer daily#dailyReward");
        Assert.True(Play.Said("Procitana vrednost za option:daily i field:dailyReward sa servera je: 50"));
        Assert.Contains(Engine.Log, l => l.StartsWith("[error] ZenvirixCMS.ValueFromServer: IndexOutOfRangeException"));
    }

    [Fact]
    public void ActionLoadedStartsAReadyRewardOnly()
    {
        Play.Boot();
        // The value reads status#name. Only Ready with reward starts the Reward action, while
        // other ready names are just logged.
        Play.Run("send ZenvirixCMS isActionLoadedResult NotReady#reward", "send ZenvirixCMS isActionLoadedResult Ready#bonus");
        Assert.False(Play.Said("[android] startAction(Reward)"));
        Assert.True(Play.Said("Action sa imenom: bonus je dostupan"));
        Play.Run("send ZenvirixCMS isActionLoadedResult Ready#reward");
        Assert.True(Play.Said("[android] startAction(Reward)"));
    }

    [Fact]
    public void CurrentTimeTakesOnlyItsFormat()
    {
        Play.Boot();
        // The dotted date form is accepted and logged, while the dashed form logs a
        // FormatException.
        Play.Run("send ZenvirixCMS CurrentTime 05.03.2024 14:07:09", "send ZenvirixCMS CurrentTime 2024-03-05 14:07:09");
        Assert.Contains(Engine.Log, l => l.StartsWith("Trenutno vreme na serveru je: ") && l.Contains("2024"));
        Assert.Contains(Engine.Log, l => l.StartsWith("[error] ZenvirixCMS.CurrentTime: FormatException"));
    }

    [Fact]
    public void AdDidWaitLoadsOnlyAfterAnAdWasAskedFor()
    {
        Play.Boot();
        // With false, AdDidWait sent before any ShowAdInLoading leaves the loading scene up.
        Play.Run("send ZenvirixCMS InitializeLoading Level2 Next false", "wait 1", "send ZenvirixCMS AdDidWait", "wait 1");
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        // ShowAdInLoading then loads Level2 straight away, and no Next action is reported.
        Play.Run("send ZenvirixCMS ShowAdInLoading", "wait 1");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.False(Play.Said("[android] startAction(Next)"));
    }
}
