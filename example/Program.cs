// The start: plays the Unity engine's part for the game's scripts, reading commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Register must come first: Start(0) builds the scene at build index 0, which is MainMenu,
        // the first scene Register adds.
        Scenes.Register();
        Engine.Start(0);
        string line;
        // Reading stops at the end of input or as soon as a script has asked to quit; a command
        // with missing or unparsable words is reported and the next line is read.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line.Trim());
            }
        }
    }

    public static void Run(string line)
    {
        // Splitting on spaces with empty entries dropped lets words be separated by any number of
        // spaces; a blank line or one starting with # does nothing.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        switch (w[0])
        {
            case "wait":
                // wait N runs N frames; zero or a negative N runs none.
                for (int i = int.Parse(w[1]); i > 0 && !Engine.QuitRequested; i--)
                {
                    Engine.Frame();
                }
                break;
            case "press":
                UnityEngine.Input.Press(Enum.Parse<KeyCode>(w[1]));
                Engine.Frame();
                break;
            case "drag":
                // drag x1 y1 x2 y2 holds the mouse button at the first point for a frame, at the
                // second for a frame, then releases it there; with fewer than four numbers,
                // indexing p throws and the line is reported as bad.
                float[] p = w.Skip(1).Take(4).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                UnityEngine.Input.SetMouse(new Vector3(p[0], p[1], 0), true);
                Engine.Frame();
                UnityEngine.Input.SetMouse(new Vector3(p[2], p[3], 0), true);
                Engine.Frame();
                UnityEngine.Input.SetMouse(new Vector3(p[2], p[3], 0), false);
                Engine.Frame();
                break;
            case "click":
                Engine.Click(w[1]);
                break;
            case "send":
                Engine.UnitySendMessage(w[1], w[2], w.Skip(3).ToArray());
                break;
            case "look":
                // With a name, only that object's subtree is printed, or nothing if Find gives
                // null; without one, every root object's subtree is printed.
                foreach (GameObject g in w.Length > 1 ? new[] { GameObject.Find(w[1]) }.Where(g => g != null) : Engine.Roots)
                {
                    Look(g, 0);
                }
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    static void Look(GameObject g, int depth)
    {
        // An inactive object is not printed, nor anything beneath it.
        if (!g.activeInHierarchy)
        {
            return;
        }
        string s = new string(' ', depth * 2) + g.name + " " + g.transform.position;
        Text text = g.GetComponent<Text>();
        Image image = g.GetComponent<Image>();
        Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
        s += text != null ? " \"" + text.text + "\"" : "";
        s += image != null && image.sprite != null ? " [" + image.sprite.name + "]" : "";
        s += rb != null ? " v=" + rb.velocity : "";
        Console.WriteLine(s);
        for (int i = 0; i < g.transform.childCount; i++)
        {
            Look(g.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
