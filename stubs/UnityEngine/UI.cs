// Stands in for the Unity engine: UI images, texts and buttons, scene management and the event system.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    /// <summary>Host side: a click target that the scene wires to a handler (see Engine.Click).</summary>
    public class Button : Behaviour
    {
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int buildIndex)
        {
            Engine.RequestLoad(buildIndex);
        }

        public static void LoadScene(string name)
        {
            int index = Engine.scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Engine.Print("[error] no scene named " + name);
                return;
            }
            Engine.RequestLoad(index);
        }

        public static Scene GetActiveScene()
        {
            int i = Engine.activeScene;
            return new Scene { buildIndex = i, name = i < 0 ? "" : Engine.scenes[i].name };
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Only what the game uses: which event system is current, and whether it is on.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            current = this;
        }
    }
}
