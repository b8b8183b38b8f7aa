/*
 * Boots the game in a temporary folder, drives it with text commands and reads back objects,
 * positions, sprites, texts, the log and saved progress. Boot must run first: it resets the
 * engine, optionally writes a progress file, registers the scenes and starts build index 0. Tests
 * run one at a time because this engine state and the folder are static.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's game in its own folder and drives it as a player would.</summary>
static class Play
{
    /// <summary>
    /// The current game's folder. It is kept when sameFolder is true; otherwise it is deleted and
    /// replaced.
    /// </summary>
    static string dir;

    public static void Boot(int[] passed = null, bool sameFolder = false)
    {
        Engine.Reset();
        global::Input.overRideNeeded = false;
        if (!sameFolder)
        {
            if (dir != null)
            {
                Directory.Delete(dir, true);
            }
            dir = Directory.CreateTempSubdirectory().FullName;
        }
        Application.persistentDataPath = dir;
        // Writes progress with the same serializer type the game reads, so a test can start with
        // any medals.
        if (passed != null)
        {
            using (FileStream f = File.Create(Path.Combine(dir, "GameProgress.xml")))
            {
                new XmlSerializer(typeof(GameProgress)).Serialize(f, new GameProgress { Passed = passed.ToList() });
            }
        }
        Scenes.Register();
        Engine.Start(0);
    }

    /// <summary>Opens level n from the map, with the levels before it passed with gold unless given.</summary>
    public static void Level(int n, params int[] passed)
    {
        // The n - 1 levels before level n are passed with gold; for example, n = 3 gives 3,3.
        Boot(passed.Length > 0 ? passed : Enumerable.Repeat(3, n - 1).ToArray());
        Run("click Play", "wait 2", "click " + n, "wait 1");
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    public static void RunTo(float x)
    {
        // Capped at 2000 frames so that a player that stops moving cannot hang the test.
        for (int i = 0; i < 2000 && At("Player").x < x; i++)
        {
            Engine.Frame();
        }
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static Vector3 At(string name) { return Find(name).transform.position; }
    public static Rigidbody2D Body { get { return Find("Player").GetComponent<Rigidbody2D>(); } }
    public static string Sprite(string name) { return Find(name).GetComponent<Image>().sprite?.name; }
    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }
    public static bool Said(string line) { return Engine.Log.Contains(line); }
    public static List<int> Passed { get { return XMLManager.ins.le.Passed; } }
    public static string Saved { get { return File.ReadAllText(Path.Combine(dir, "GameProgress.xml")); } }
}
