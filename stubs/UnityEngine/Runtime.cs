// Stands in for the Unity engine: animation, camera, time, logging, prefs, application, audio and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Small engine services: animator parameters with triggers passed to the engine, camera lookup
    /// by tag, time, logging and sound that print, float prefs kept in a file, and Android calls
    /// that print and return.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>Host side: the clips' animation events, trigger name to methods; "" plays on each activation.</summary>
        public Dictionary<string, string[]> events = new Dictionary<string, string[]>();

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            Engine.Animate(this, name);
        }

        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Engine.Live().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public static class Time
    {
        public static float deltaTime = Engine.Step;
        public static float timeScale = 1;
        public static float time { get { return (float)Engine.now; } }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message?.ToString());
        }
    }

    /// <summary>Kept in a plain file, key=value a line, under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Read()
        {
            return System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static float GetFloat(string key)
        {
            return Read().TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>
        /// Writes the file on every call; Unity keeps changes in memory until Save or quit.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            Dictionary<string, string> all = Read();
            all[key] = value.ToString(CultureInfo.InvariantCulture);
            System.IO.File.WriteAllLines(File, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        static string path;

        /// <summary>PERSISTENT_DATA_PATH when set, else save/ under the current folder; created when needed.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = path ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(p);
                return p;
            }
            set { path = value; }
        }

        public static void OpenURL(string url)
        {
            // Only prints the address; Unity opens it in the system browser.
            Engine.Print("[open] " + url);
        }

        public static void Quit()
        {
            Engine.Print("[quit]");
            Engine.QuitRequested = true;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            Engine.Print("[sound] " + clip?.name);
            // Stays true until Stop, whatever the clip; Unity clears it when a clip that does not
            // loop ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class TextArea : Attribute
    {
        public TextArea(int minLines, int maxLines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    /// <summary>What Unity's serializer gives an added component: empty strings, arrays, lists and [Serializable] classes.</summary>
    static class Serializer
    {
        internal static void FillDefaults(object target, int depth)
        {
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || depth > 5)
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(target, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(target, Activator.CreateInstance(t));
                }
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }
    }

    /// <summary>Stands in for the Android activity, a device that is not rebuilt: a call is printed and returns.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string method, params object[] args)
        {
            Engine.Print("[android] " + method + "(" + string.Join(", ", args) + ")");
        }

        public T GetStatic<T>(string field) where T : AndroidJavaObject, new()
        {
            // Ignores the field name and returns a new object; Unity reads the named static Java
            // field.
            return new T();
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
