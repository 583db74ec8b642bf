// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts and the
// console player use. It draws nothing and plays nothing; the player in player/ does the engine's part.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        bool active = true;

        public bool activeSelf { get { return active; } }

        public void SetActive(bool value)
        {
            active = value;
        }
    }

    public class Component : Object
    {
        // Each component sits on its own object unless the scene hands it a shared one.
        public GameObject gameObject = new GameObject();

        // Calls the named method of this component, public or not, as the engine calls Start and Update.
        public void SendMessage(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the coroutine through to its end; nested coroutines run in place, waits are skipped.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator inner)
                    StartCoroutine(inner);
            }
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
        public static Color cyan { get { return new Color(0, 1, 1, 1); } }
    }

    public enum TextAnchor { MiddleLeft, MiddleRight }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioSource : Component
    {
        // There is no audio device here: the clip is only named.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.Error.WriteLine("sound " + (clip == null ? "none" : clip.name));
        }
    }

    public static class Resources
    {
        // The game's Resources folder, copied beside the program by the build.
        static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        static T make<T>(string file) where T : Object, new()
        {
            T o = new T();
            o.name = Path.GetFileNameWithoutExtension(file);
            if (o is TextAsset t)
                t.text = File.ReadAllText(file);
            return o;
        }

        // The files of a folder in name order; an empty array for a missing folder.
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir))
                return new T[0];
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            return Array.ConvertAll(files, make<T>);
        }

        // The file of that name, whatever its extension; null when there is none.
        public static T Load<T>(string path) where T : Object, new()
        {
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir))
                return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
            return files.Length == 0 ? null : make<T>(files[0]);
        }
    }

    public enum SystemLanguage { English, Portuguese }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolderOption.Create), "VideoPoker");

        public static SystemLanguage systemLanguage
        {
            get
            {
                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "pt" ?
                    SystemLanguage.Portuguese : SystemLanguage.English;
            }
        }

        // Where the game keeps its files; it exists once asked for. Tests point it elsewhere.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public static class Time
    {
        // Set by the player's frame loop.
        public static float deltaTime;
    }

    public static class Debug
    {
        // On the error stream, so that the screen stays readable.
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("error: " + message);
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        // Public fields only, as the engine's own.
        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
