// Stand-in for Unity's API (UnityEngine), written for this project from the game's call sites.
// It is not Unity: time, screen, application, logging, resources and platform calls kept plain.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Frame timing. The setters are the stand-in's hooks: the host sets the values each frame.</summary>
    public static class Time
    {
        private static float scale = 1f;

        /// <summary>Seconds the last frame took, already scaled by timeScale.</summary>
        public static float deltaTime { get; set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>Game time in seconds since the start (scaled by timeScale).</summary>
        public static float time { get; set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }
    }

    /// <summary>Screen size in pixels. The setters are the stand-in's hooks for the host.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    /// <summary>The running application.</summary>
    public static class Application
    {
        private static string saveFolderSetting;

        /// <summary>Stand-in record (not Unity API): every URL OpenURL was asked to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Stand-in record (not Unity API): set by Quit; the host stops when it sees it.</summary>
        public static bool QuitRequested;

        /// <summary>
        /// Stand-in hook (not Unity API): the save folder; when never set, the environment variable
        /// GAME_SAVE_DIR, else "./save".
        /// </summary>
        public static void SetSaveFolder(string folder)
        {
            saveFolderSetting = folder;
        }

        /// <summary>
        /// The save folder, created if missing, WITH a trailing separator: the game appends file
        /// names to it directly.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string folder = saveFolderSetting;
                if (string.IsNullOrEmpty(folder))
                    folder = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(folder))
                    folder = "./save";
                string full = Path.GetFullPath(folder);
                Directory.CreateDirectory(full);
                if (!full.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    full += Path.DirectorySeparatorChar;
                return full;
            }
        }

        /// <summary>This copy is taken as genuine.</summary>
        public static bool genuine
        {
            get { return true; }
        }

        public static bool genuineCheckAvailable
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>The phone is online; the services behind it stay stand-ins.</summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>Opens nothing: records and logs the URL.</summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>Raises QuitRequested; the host ends the run.</summary>
        public static void Quit()
        {
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        /// <summary>There is no rendered image here: nothing is written.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Debug.Log("Application.CaptureScreenshot: " + filename + " (no screen to capture, nothing written)");
        }
    }

    /// <summary>Logging to standard output (or the writer the host gives).</summary>
    public static class Debug
    {
        private static TextWriter output;

        /// <summary>Stand-in hook (not Unity API): where log lines go (standard output when null).</summary>
        public static void SetOutput(TextWriter writer)
        {
            output = writer;
        }

        private static void Write(string line)
        {
            TextWriter w = output ?? Console.Out;
            w.WriteLine(line);
        }

        public static void Log(object message)
        {
            Write(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Write("WARNING: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogError(object message)
        {
            Write("ERROR: " + (message == null ? "Null" : message.ToString()));
        }
    }

    /// <summary>A text file from the resources folder.</summary>
    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text
        {
            get { return content; }
        }
    }

    /// <summary>
    /// Loads from the resources root: Assets/Resources (found upward from the working folder or the
    /// program folder) or the folder in the environment variable GAME_RESOURCES. Text is read from
    /// &lt;path&gt;.txt; art (textures, materials, shaders, audio) is not shipped here, so a blank
    /// placeholder of the asked type stands in for it.
    /// </summary>
    public static class Resources
    {
        private static string rootSetting;

        /// <summary>Stand-in hook (not Unity API): sets the resources root folder.</summary>
        public static void SetRoot(string folder)
        {
            rootSetting = folder;
        }

        /// <summary>Stand-in hook (not Unity API): the resources root in use, or null if none was found.</summary>
        public static string Root
        {
            get
            {
                if (!string.IsNullOrEmpty(rootSetting))
                    return rootSetting;
                string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                if (!string.IsNullOrEmpty(env))
                    return env;
                string found = SearchUpward(Directory.GetCurrentDirectory()) ?? SearchUpward(AppContext.BaseDirectory);
                rootSetting = found;
                return found;
            }
        }

        private static string SearchUpward(string start)
        {
            DirectoryInfo dir = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start);
            while (dir != null)
            {
                string candidate = Path.Combine(dir.FullName, "Assets", "Resources");
                if (Directory.Exists(candidate))
                    return candidate;
                dir = dir.Parent;
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>
        /// The TextAsset of &lt;root&gt;/&lt;path&gt;.txt when it exists and fits the type; otherwise a blank
        /// placeholder for art types; otherwise null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == null)
                systemTypeInstance = typeof(Object);
            string root = Root;
            string name = Path.GetFileName(path);
            if (root != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar) + ".txt");
                if (File.Exists(file))
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(file));
                    asset.name = name;
                    return asset;
                }
            }
            Object placeholder = null;
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
                placeholder = new Texture2D(Texture.PlaceholderSize, Texture.PlaceholderSize);
            else if (systemTypeInstance == typeof(AudioClip))
                placeholder = new AudioClip();
            else if (systemTypeInstance == typeof(Material))
                placeholder = new Material(Shader.Find("Placeholder"));
            else if (systemTypeInstance == typeof(Shader))
                placeholder = Shader.Find(name);
            if (placeholder != null)
                placeholder.name = name;
            return placeholder;
        }
    }

    /// <summary>Vibration is recorded and logged (there is no motor here).</summary>
    public static class Handheld
    {
        /// <summary>Stand-in record (not Unity API): how many times Vibrate was called.</summary>
        public static int VibrateCount;

        public static void Vibrate()
        {
            VibrateCount++;
            Debug.Log("Handheld.Vibrate");
        }
    }

    /// <summary>
    /// There is no Java here: calls are recorded in Calls ("Class.method(args)"). A call asked for a
    /// Java object answers a recording handle standing for the returned object (named
    /// "Class.method"), so calls on it are recorded too; any other result is default(T).
    /// </summary>
    public class AndroidJavaObject
    {
        /// <summary>Stand-in record (not Unity API): every Java call made, in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new " + className, "<init>", args);
        }

        // used by AndroidJavaClass, which records its own line, and for the handles of returned objects
        protected AndroidJavaObject(string className, bool isClass)
        {
            this.className = className;
        }

        protected static void Record(string target, string method, object[] args)
        {
            string line = target + "." + method + "(" + (args == null ? "" : string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()))) + ")";
            Calls.Add(line);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(className, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(className, methodName, args);
            return Result<T>(className + "." + methodName);
        }

        // the answer of a recorded call: a handle for Java objects, otherwise the default value
        protected static T Result<T>(string handleName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(handleName, true);
            return default(T);
        }
    }

    /// <summary>A Java class: static calls and field reads are recorded and answer as Call&lt;T&gt; does.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
            Record(className, "<class>", null);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(className, fieldName, null);
            return Result<T>(className + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(className, methodName, args);
            return Result<T>(className + "." + methodName);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    /// <summary>One finger on the screen; position in pixels, origin bottom left.</summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>The touches of the current frame.</summary>
    public static class Input
    {
        private static Touch[] current = new Touch[0];

        /// <summary>
        /// Stand-in hook (not Unity API): the host gives the touches of the frame about to run.
        /// </summary>
        public static void SetTouches(params Touch[] touches)
        {
            current = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        public static int touchCount
        {
            get { return current.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }
    }
}
