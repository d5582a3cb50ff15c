// Stand-in for the game engine's services (UnityEngine, UnityEngine.SceneManagement,
// UnityEngine.Analytics, UnityEngine.SocialPlatforms): time, input and screen as the host sets
// them, resources, player preferences in a file, logging, URLs, the phone's Java bridge, analytics
// and the social platform. What a person would see on a phone is printed as one tagged line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double exactTime;

        public static float time { get { return (float)exactTime; } }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float frame)
        {
            deltaTime = frame * timeScale;
            exactTime += deltaTime;
        }
    }

    public enum KeyCode { None, Escape }

    /// <summary>
    /// Holds what the host's player does in the current frame.
    /// </summary>
    public static class Input
    {
        private static bool buttonDown;
        private static bool button;
        private static KeyCode keyDown;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is ever down here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int index) { return index == 0 && buttonDown; }
        public static bool GetMouseButton(int index) { return index == 0 && button; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }

        public static void SetTouch(bool down, bool held, Vector3 position)
        {
            buttonDown = down;
            button = held;
            mousePosition = position;
        }

        public static void SetKeyDown(KeyCode key) { keyDown = key; }
    }

    public enum ScreenOrientation { Portrait }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1080 by 1920 unless the host sets them, while Unity's are read-only
        /// and give the real screen size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }

        /// <summary>
        /// Prints the URL where Unity would open it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Generic Android Phone"; } }
        public static string operatingSystem { get { return "Android OS " + Environment.OSVersion.Version; } }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, null); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>
        /// Host prefabs by path, text assets from Resources/ beside the program, and a blank
        /// placeholder of the asked type for any other art.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (Engine.prefabs.TryGetValue(path, out Object prefab))
                return prefab;
            string key = path + "|" + type;
            if (loaded.TryGetValue(key, out Object asset))
                return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only .json files are read as text here, while Unity also loads .txt and other text
            // extensions.
            if (File.Exists(file) && (type == null || type == typeof(TextAsset)))
                asset = new TextAsset { text = File.ReadAllText(file), name = Path.GetFileName(path) };
            else if (type == typeof(TextAsset))
                return null;
            else
            {
                // For art that does not exist, Unity's Load gives null; here a blank asset of the
                // asked or guessed type is made and cached under path and type.
                if (type == null || type == typeof(Object))
                    type = path.StartsWith("Sounds") ? typeof(AudioClip) : path.Contains("Material") ? typeof(Material) : typeof(GameObject);
                asset = type == typeof(GameObject)
                    ? Engine.MakeAsset(() => new GameObject(Path.GetFileName(path)))
                    : (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
            }
            loaded[key] = asset;
            return asset;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            if (typeof(T) == typeof(GameObject))
                return Engine.LiveObjects(true).Cast<T>().ToArray();
            return Engine.LiveObjects(true).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working directory, so progress stays between launches.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string valuesFile;
        private static string File { get { return Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt"); } }

        /// <summary>
        /// The values are read once from the working directory's file, and again if the working
        /// directory changes.
        /// </summary>
        private static Dictionary<string, string> Values()
        {
            if (values == null || valuesFile != File)
            {
                valuesFile = File;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                {
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0)
                            values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                }
            }
            return values;
        }

        private static void Save()
        {
            // Every set rewrites the whole file at once, while Unity keeps changes until
            // PlayerPrefs.Save or quit.
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value)));
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static int GetInt(string key)
        {
            int v;
            return Values().TryGetValue(key, out string s) && int.TryParse(s, out v) ? v : 0;
        }

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            return Values().TryGetValue(key, out string s) ? s : "";
        }
    }

    /// <summary>
    /// The phone's Java side is not here: each call is printed with its arguments.
    /// </summary>
    public class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (!(this is AndroidJavaClass))
                Console.WriteLine("[android] new " + className + "(" + Describe(args) + ")");
        }

        internal static string Describe(object[] args)
        {
            return string.Join(", ", args.Select(a => (a ?? "null").ToString().Replace("\n", "\\n")));
        }

        public override string ToString() { return className; }

        /// <summary>
        /// Gives the dotted field name for string, a class object named by it for
        /// AndroidJavaObject, and default for any other type, where Unity reads the real Java
        /// field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            string field = className + "." + fieldName;
            if (typeof(T) == typeof(string))
                return (T)(object)field;
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaClass(field);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + className + "." + methodName + "(" + Describe(args) + ")");
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaClass(className + "." + methodName + "()");
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Social
    {
        internal static bool activated;
        internal static Dictionary<string, long> scores = new Dictionary<string, long>();
        private static LocalUser user = new LocalUser();

        public static SocialPlatforms.ILocalUser localUser { get { return user; } }

        /// <summary>
        /// Keeps the best score reported to each board.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board) || scores[board] < score)
                scores[board] = score;
            // The callback always gets true, unlike Unity, where success depends on the platform.
            callback(true);
        }

        private class LocalUser : SocialPlatforms.ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback(activated); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// The scene is replaced at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        internal static void RaiseLoaded(string name)
        {
            if (sceneLoaded != null)
                Engine.Guard(() => sceneLoaded(new Scene { name = name }, LoadSceneMode.Single));
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static void LevelStart(string levelName) { Console.WriteLine("[analytics] level_start " + levelName); }

        public static void LevelComplete(int levelIndex) { Console.WriteLine("[analytics] level_complete " + levelIndex); }

        public static void Custom(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("[analytics] " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
