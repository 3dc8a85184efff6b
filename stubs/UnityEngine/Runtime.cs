// Stand-in for the Unity engine, written from what src/ calls: time, input, application, logging,
// resources, scene loading, coroutine handles and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 and read-only here, whereas in Unity this property can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        F1, F2, F3, F5, F9, F12, Escape
    }

    public static class Input
    {
        internal static HashSet<string> previous = new HashSet<string>(), current = new HashSet<string>(), next = new HashSet<string>();

        public static bool GetKey(string name) => current.Contains(name);
        public static bool GetKeyDown(string name) => current.Contains(name) && !previous.Contains(name);
        public static bool GetKeyUp(string name) => previous.Contains(name) && !current.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
        public static bool GetKeyUp(KeyCode key) => GetKeyUp(Name(key));
        static string Name(KeyCode key) => key.ToString().ToLowerInvariant();

        public static float GetAxisRaw(string axis)
        {
            // An axis missing from the settings throws KeyNotFoundException here, while Unity
            // throws an ArgumentException saying the axis is not set up.
            var keys = Settings.axes[axis];
            return (keys[1].Any(GetKey) ? 1 : 0) - (keys[0].Any(GetKey) ? 1 : 0);
        }
        public static bool GetButton(string button) => Settings.buttons[button].Any(GetKey);
        public static bool GetButtonDown(string button) => Settings.buttons[button].Any(GetKeyDown);
    }

    // src/ProjectSettings.txt: "axis NAME: neg keys | pos keys", "button NAME: keys", "ignore LAYER LAYER".
    static class Settings
    {
        internal static readonly Dictionary<string, string[][]> axes = new Dictionary<string, string[][]>();
        internal static readonly Dictionary<string, string[]> buttons = new Dictionary<string, string[]>();
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        static Settings()
        {
            foreach (var raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings.txt")))
            {
                var line = raw.Trim();
                if (line == "" || line[0] == '#') continue;
                var words = line.Split(new[] { ' ', ':', '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (words[0] == "ignore")
                {
                    int a = int.Parse(words[1]), b = int.Parse(words[2]);
                    ignored.Add((a, b));
                    ignored.Add((b, a));
                    continue;
                }
                var sides = line.Substring(line.IndexOf(':') + 1).Split('|')
                    .Select(s => s.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
                if (words[0] == "axis") axes[words[1]] = sides;
                else buttons[words[1]] = sides[0];
            }
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always false here, while Unity gives true when the game runs inside the editor.
        /// </summary>
        public static bool isEditor => false;
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Print("ERROR: " + message);
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.prefabs.TryGetValue(path, out var o) ? o : null;
        public static Object Load(string path, Type type)
        {
            var o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;      // finished or stopped
        internal int frame;         // frame of its last step
        internal double resumeAt;   // scaled time a WaitForSeconds waits for
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// Both constructors drop their arguments, while Unity's TooltipAttribute and RangeAttribute
    /// keep them in public fields named tooltip, min and max.
    /// </summary>
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadSceneAsync(sceneName);
    }

    // Not loaded while it is being unloaded or built.
    public struct Scene
    {
        public bool isLoaded { get; internal set; }
    }
}
