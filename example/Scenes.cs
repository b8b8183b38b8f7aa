// The start's scenes: what Unity's scene files hold, built in code from the game's own classes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer number shared by the ground and by the player's isWalkable mask, which is 1 &lt;&lt; 8
    /// = 256.
    /// </summary>
    public const int Walkable = 8;

    /// <summary>
    /// One sentence list per tutorial dialogue trigger: lessons[code - 1] goes to the trigger with
    /// that code, from 1 to 6.
    /// </summary>
    static readonly string[][] lessons =
    {
        new[] { "Welcome, young samurai. The road runs on by itself.", "Tap Jump to leap over what stands in your way." },
        new[] { "Good. In the air, tap Jump once more.", "That is the double jump." },
        new[] { "Now tap Jump twice, quickly, from the ground.", "The second tap throws you high: the power jump." },
        new[] { "Swipe right to dash.", "The dash breaks boxes and needs a moment to return." },
        new[] { "Tap Slice to cut through boxes and enemies.", "A cut box may hold coins." },
        new[] { "Swipe down in the air to dive.", "Now run, and reach the goal.", "Go!" }
    };

    /// <summary>
    /// Scenes get build indexes in the order they are added: MainMenu is 0 and Level1 to Level31
    /// are 1 to 31, so a level's number is its index; loading, which builds nothing, is 32.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("MainMenu", MainMenu);
        for (int i = 1; i <= 31; i++)
        {
            // A copy per pass, so each lambda keeps its own level number; capturing the shared
            // loop variable i would give every level the value 32 that the loop ends with.
            int n = i;
            Engine.AddScene("Level" + n, () => Level(n));
        }
        Engine.AddScene("loading", () => { });
    }

    /// <summary>
    /// Builds one object at localPosition (x, y) under parent, or as a root when parent is null;
    /// the active state is set last, after parent, position and tag.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        g.tag = tag;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// A clickable object: Engine.Click finds it by this name among active objects and calls
    /// onClick.
    /// </summary>
    static GameObject Button(string name, GameObject parent, Action onClick, bool active = true, string tag = "Untagged")
    {
        GameObject g = Make(name, parent, active: active, tag: tag);
        g.AddComponent<Image>();
        g.AddComponent<Button>().onClick = onClick;
        return g;
    }

    static Collider2D Box(GameObject g, float width, float height, bool trigger = false)
    {
        Collider2D c = g.AddComponent<Collider2D>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Adds a new Animator whose trigger, when played, sends the named methods as messages to every
    /// script on the object; the empty trigger is the one played when the object wakes.
    /// </summary>
    static Animator Clip(GameObject g, string trigger, params string[] events)
    {
        Animator a = g.AddComponent<Animator>();
        a.events[trigger] = events;
        return a;
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static void MainMenu()
    {
        AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
        // Eight sounds at volume and pitch 1; only Background loops.
        audio.sounds = new[] { "Background", "Jump", "DoubleJump", "Leap", "Dive", "Dash", "Slice", "LevelFinish" }
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 1, pitch = 1, Loop = n == "Background" }).ToArray();
        audio.soundmute = Art("soundmute");
        audio.sound = Art("sound");
        audio.musicmute = Art("musicmute");
        audio.music = Art("music");
        Make("XMLManager").AddComponent<XMLManager>();
        Make("ZenvirixCMS").AddComponent<ZenvirixCMS>();
        Make("EventSystem").AddComponent<EventSystem>();
        Make("MainCamera", tag: "MainCamera").AddComponent<Camera>();

        GameObject menu = Make("MainMenu");
        MainMenu mm = menu.AddComponent<MainMenu>();
        Button("Play", menu, mm.Play);
        Button("MoreApps", menu, mm.MoreApps);
        mm.musicBtn = Button("Music", menu, mm.Music, tag: "MusicBtn");
        mm.soundBtn = Button("Sound", menu, mm.Sound, tag: "SoundBtn");
        Button("Reset", menu, mm.OpenResetPrompt);
        mm.resetPanel = Prompt("ResetPanel", menu, mm.ResetProgress);
        mm.exitPanel = Prompt("ExitPanel", menu, mm.ExitGame);
        // The map, its fader and its particles start hidden; playing the map's Back clip sends
        // Deactivate.
        mm.mapFader = Make("MapFader", menu, active: false);
        mm.mapParticles = Make("MapParticles", menu, active: false);
        mm.map = Make("Map", menu, active: false);
        mm.mapAnim = Clip(mm.map, "Back", "Deactivate");
        mm.notYetUnlockedSprite = Art("notYetUnlocked");
        MapControl mc = mm.map.AddComponent<MapControl>();
        mc.mapFader = mm.mapFader;
        mc.medals = new List<Sprite> { Art("bronze"), Art("silver"), Art("gold") };
        mc.nextLevel = Art("nextLevel");
        for (int i = 1; i <= 31; i++)
        {
            // b is declared per pass and assigned before any click can happen, so each lambda
            // hands LoadLevel its own button, whose name is the level number.
            GameObject b = null;
            b = Button(i.ToString(), mm.map, () => mm.LoadLevel(b));
            b.GetComponent<Image>().sprite = mm.notYetUnlockedSprite;
            mc.buttons.Add(b);
        }
        Button("CloseMap", mm.map, mm.CloseMap);
    }

    /// <summary>
    /// Both prompts have buttons named Yes and No; Click takes the first active match, so each is
    /// reached by name only while its own panel shows.
    /// </summary>
    static GameObject Prompt(string name, GameObject parent, Action yes)
    {
        GameObject panel = Make(name, parent, active: false);
        ResetGamePanelCntrl control = panel.AddComponent<ResetGamePanelCntrl>();
        Clip(panel, "No", "Deactivate");
        Button("Yes", panel, yes);
        Button("No", panel, control.No);
        return panel;
    }

    static void Level(int n)
    {
        // Only Level1 is the tutorial: it uses the Tut variants, hides the dash button and adds
        // the sensei dialogue.
        bool tutorial = n == 1;
        GameObject cam = Make("MainCamera", null, 0, 2, tag: "MainCamera");
        // Make set z to 0; the camera is pulled back to z -10, so Camera_follow's Start, with the
        // player at (0, 1), records an offset of (0, 1, -10).
        cam.transform.position = new Vector3(0, 2, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<Camera_follow>();
        Make("EventSystem").AddComponent<EventSystem>();

        // Prefabs sit under an inactive root, so they never wake themselves.
        GameObject prefabs = Make("Prefabs", active: false);
        GameObject woodBreak = Make("WoodBreak", prefabs);
        woodBreak.AddComponent<Destroyer>();
        GameObject coinBurst = Make("CoinBurst", prefabs);
        coinBurst.AddComponent<ParticleSystem>();
        coinBurst.AddComponent<CoinCollector>();
        coinBurst.AddComponent<Destroyer>().timeToDie = 2;
        GameObject coinCollect = Make("CoinCollect", prefabs);
        coinCollect.AddComponent<Destroyer>().timeToDie = 0.5f;
        GameObject doorBreak = Make("DoorBreak", prefabs);
        doorBreak.AddComponent<Destroyer>();

        // The control buttons' lambdas read player when clicked, so it can stay null here and is
        // set once the player is built below.
        GameObject player = null;
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Swipe>();
        GameObject fader = Make("Fader", canvas);
        fader.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        fader.AddComponent<Fader>();
        GameObject coinsAndTime = Make("CoinsAndTime", canvas);
        Text coinText = Make("CoinText", coinsAndTime).AddComponent<Text>();
        Text timerText = Make("TimerText", coinsAndTime).AddComponent<Text>();
        GameObject control = Make("ControlPanel", canvas);
        // Each tap sends its message to every script on the player.
        Button("Jump", control, () => player.SendMessage("Jump"));
        Button("Slice", control, () => player.SendMessage("Slice"));
        // Hidden in the tutorial and handed to PlayerControllerTutorial as dashBtn, active in
        // other levels, and tagged Dash in both.
        GameObject dashBtn = Button("DashBtn", control, () => player.SendMessage("Dash"), !tutorial, "Dash");

        GameObject ui = Make("GameUI");
        UIController uic = ui.AddComponent<UIController>();
        uic.controlPanel = control;
        uic.coinsAndTime = coinsAndTime;
        uic.optionsButton = Button("Options", canvas, uic.PauseGame);
        GameObject options = uic.optionsPanel = Make("OptionsPanel", canvas, active: false);
        options.AddComponent<PauseMenuController>();
        // Playing MenuClosing sends TimeScaleSetting and then Disable to the panel's scripts.
        Clip(options, "MenuClosing", "TimeScaleSetting", "Disable");
        Button("Resume", options, uic.ResumeGame);
        Button("Restart", options, uic.RestartLevel);
        Button("Menu", options, uic.MainMenu);
        uic.musicButton = Button("Music", options, uic.Music, tag: "MusicBtn");
        uic.soundButton = Button("Sound", options, uic.Sound, tag: "SoundBtn");
        GameObject complete = uic.levelCompletePanel = Make("LevelCompletePanel", canvas, active: false);
        Animator medalAnim = complete.AddComponent<Animator>();
        GameObject next = Button("Next", complete, uic.NextLevel);
        Button("Retry", complete, uic.RestartLevel);
        Button("Home", complete, uic.MainMenu);

        // A clean run of about 5 s leaves some 55 s on the timer: 1100 points and up.
        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        gm.coinPrefab = coinBurst;
        gm.timerTxt = timerText;
        gm.anim = medalAnim;
        gm.nextLvlBtn = next;
        gm.goldMedalScore = 1000;
        gm.silverMedalScore = 800;
        gm.bronzeMedalScore = 500;

        player = gm.player = Make("Player", null, 0, 1, tag: "Player");
        Rigidbody2D rb = player.AddComponent<Rigidbody2D>();
        rb.mass = 2;
        rb.gravityScale = 8;
        // A box 1 by 2 on a player standing at y 1 puts its bottom at y 0, the ground's top.
        Box(player, 1, 2);
        // The slice hitbox sits 1.5 to the right and starts hidden; when it is woken, its empty
        // clip sends PlaySound and EndSlice in the next frame.
        GameObject slice = Make("Slice", player, 1.5f, 0, false);
        Box(slice, 2, 2, true);
        slice.AddComponent<SliceControlTut>();
        Clip(slice, "", "PlaySound", "EndSlice");
        GameObject poweredUp = Make("PoweredUp", player, 0.5f, 0, false);
        Box(poweredUp, 2, 2, true);
        poweredUp.AddComponent<PoweredUpTut>();
        // dynamic lets one set of assignments fill either controller, since both have these
        // fields; a name that one of them lacks fails only at run time.
        dynamic pc = tutorial ? player.AddComponent<PlayerControllerTutorial>() : player.AddComponent<PlayerController>();
        pc.rb = rb;
        pc.anim = player.AddComponent<Animator>();
        pc.groundCheck = Make("GroundCheck", player, 0, -1);
        pc.ceilingCheck = Make("CeilingCheck", player, 0, 1);
        pc.isWalkable = (LayerMask)(1 << Walkable);
        pc.canv = canvas;
        pc.slice = slice;
        pc.coinText = coinText;
        pc.poweredUp = poweredUp;
        pc.coinCollect = coinCollect;
        if (tutorial)
        {
            pc.dashBtn = dashBtn;
        }

        // The ground spans x -50 to 250 and y -2 to 0, on layer Walkable, which matches the
        // player's isWalkable mask.
        GameObject ground = Make("Ground", null, 100, -1);
        ground.layer = Walkable;
        Box(ground, 300, 2);
        // Three trigger coins, 1 by 1 and tagged Coin, just above the ground at x 10, 12 and 14.
        foreach (float x in new[] { 10f, 12f, 14f })
        {
            Box(Make("Coin", null, x, 1, tag: "Coin"), 1, 1, true);
        }
        // In the tutorial both boxes get the Tut subclass, which also sets the player's x speed
        // when contact ends; each ternary adds only the chosen component, typed as its base class,
        // so woodBreakPrefab can be set on either.
        GameObject basicBox = Make("BasicBox", null, 30, 1);
        Box(basicBox, 2, 2);
        (tutorial ? basicBox.AddComponent<BasicBoxTut>() : basicBox.AddComponent<BasicBox>()).woodBreakPrefab = woodBreak;
        GameObject coinBox = Make("CoinBox", null, 50, 1);
        Box(coinBox, 2, 2);
        (tutorial ? coinBox.AddComponent<CoinBoxTut>() : coinBox.AddComponent<CoinBox>()).woodBreakPrefab = woodBreak;
        GameObject samurai = Make("SamuraiKiller", null, 70, 1);
        Box(samurai, 1, 2);
        samurai.AddComponent<SamuraiKiller>();
        GameObject launcher = Make("Launcher", null, 100, 1);
        Box(launcher, 2, 2, true);
        launcher.AddComponent<Launcher>().doorBreak = doorBreak;
        GameObject clouds = Make("Clouds", null, 0, 8);
        for (int i = 0; i < 3; i++)
        {
            // Clouds at x 0, 8 and 16, at heights 8, 9 and 8 from the parent's y of 8.
            Make("Cloud", clouds, i * 8, i % 2).AddComponent<Cloud>();
        }
        GameObject background = Make("Background", null, 0, 4);
        background.transform.localScale = new Vector3(5, 1, 1);
        background.AddComponent<PlatformReplicator>();
        // A trigger 10 tall centred at y 5, so it spans y 0 to 10 and the player meets it at any
        // height in that range.
        GameObject goal = Make("Goal", null, 150, 5);
        Box(goal, 2, 10, true);
        goal.AddComponent<LevelGoalControl>().GameUI = ui;

        if (tutorial)
        {
            DialogueManager dm = Make("DialogueManager", canvas).AddComponent<DialogueManager>();
            dm.Player = player;
            dm.activeSensei = Make("Sensei", canvas, active: false);
            dm.activeDialogueBox = Make("DialogueBox", canvas, active: false);
            dm.activeText = Make("DialogueText", dm.activeDialogueBox);
            dm.activeText.AddComponent<Text>();
            // Both start hidden and advance the dialogue by one sentence.
            dm.Continue = Button("Continue", canvas, dm.DisplayNextSentence, false);
            dm.tapAnywhere = Button("TapAnywhere", canvas, dm.DisplayNextSentence, false);
            for (int code = 1; code <= 6; code++)
            {
                // Triggers at x 6, 10, 14, 18, 22 and 26, each spanning y 0 to 10, so a player
                // moving right from x 0 enters them in code order.
                GameObject t = Make("DialogueTrigger" + code, null, 2 + 4 * code, 5);
                Box(t, 1, 10, true);
                DialogueTrigger trigger = t.AddComponent<DialogueTrigger>();
                trigger.code = code;
                trigger.dialogue = new Dialogue { name = "Sensei", sentences = lessons[code - 1] };
            }
        }
    }
}
