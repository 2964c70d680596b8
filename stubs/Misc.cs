// Stand-in for the Unity engine, not Unity's code: time, input, logging, the application, the
// animator, gizmos and scene loading, as the scripts call them. The example sets the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        W,
        A,
        S,
        D,
        E,
        Escape
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<int> clicked = new HashSet<int>();

        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key) || pressed.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButtonDown(int button) => clicked.Contains(button);

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld) held.Add(key);
            else held.Remove(key);
        }

        /// <summary>
        /// Down for the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static void PressMouseButton(int button) => clicked.Add(button);

        internal static void EndFrame()
        {
            pressed.Clear();
            clicked.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the example ends its run.
        /// </summary>
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    /// <summary>
    /// Keeps its parameters and counts its triggers; nothing is animated.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, int> triggers = new Dictionary<string, int>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => triggers[name] = GetTriggerCount(name) + 1;
        public int GetTriggerCount(string name) => triggers.TryGetValue(name, out int count) ? count : 0;
    }

    /// <summary>
    /// Prints each draw, in world space.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawCube(Vector3 center, Vector3 size) =>
            Debug.Log("Gizmos.DrawCube " + matrix.MultiplyPoint(center) + " size " + size + " " + color);

        public static void DrawWireSphere(Vector3 center, float radius) =>
            Debug.Log("Gizmos.DrawWireSphere " + matrix.MultiplyPoint(center) + " radius " + radius + " " + color);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame every scene object is destroyed and the named scene is built.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
