// Stand-in for the Unity engine's player loop (UnityEngine): one static world of objects, run a
// frame at a time by the example, with scene loading, time, input, PlayerPrefs and the small
// engine services the scripts call (Random, Debug, Application, QualitySettings, Handheld).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The builders of the scenes, by name; the example fills it.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName = "";
        public static int frameCount;
        internal static string pendingScene;
        internal static bool building;
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Empties the world and the services' state, for a new run in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) Remove(g);
            destroyQueue.Clear();
            coroutines.Clear();
            iTween.tweens.Clear();
            Physics.Reset();
            PlayerPrefs.values = null;
            Input.mouse = false;
            Input.NextFrame();
            Input.NextFrame();
            Time.time = 0;
            frameCount = 0;
            pendingScene = null;
            sceneName = "";
            IronSource.Reset();
            Facebook.Unity.FB.IsInitialized = false;
            Facebook.Unity.FB.activations = 0;
            GameAnalyticsSDK.GameAnalytics.initialized = false;
            GameAnalyticsSDK.GameAnalytics.events.Clear();
            MoreMountains.NiceVibrations.MMVibrationManager.haptics.Clear();
        }

        /// <summary>Builds objects outside any scene, wakes them, and runs the builder given.</summary>
        public static void Build(Action builder)
        {
            int first = objects.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (GameObject g in objects.Skip(first).ToList())
                if (g.activeInHierarchy) g.Enable();
        }

        /// <summary>Takes an object and its children out of the scene, as an asset to instantiate.</summary>
        public static T Prefab<T>(T root) where T : Object
        {
            GameObject g = root as GameObject ?? ((Component)(Object)root).gameObject;
            foreach (GameObject part in g.Hierarchy())
            {
                part.asset = true;
                objects.Remove(part);
            }
            return root;
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad and builds the scene of that name.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("No scene named " + name);
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.persistent).ToList())
                Remove(g);
            sceneName = name;
            Build(scenes[name]);
        }

        public static void Frame()
        {
            frameCount++;
            // Time.time advances by a fixed 1/60 per frame, so 60 frames are one second exactly.
            Time.time = frameCount * Time.deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && b.gameObject.activeInHierarchy && !b.destroyed)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, followed by one physics step. Unity
            // may run it zero or several times per frame.
            foreach (MonoBehaviour b in Live()) b.Call("FixedUpdate");
            Physics.Simulate();
            foreach (MonoBehaviour b in Live()) b.Call("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.lastFrame < frameCount && Time.time >= c.wakeTime - 1e-5f) c.Step();
            }
            iTween.Tick();
            foreach (MonoBehaviour b in Live()) b.Call("LateUpdate");
            foreach (Object o in destroyQueue.ToList())
            {
                if (o is GameObject g) Remove(g);
                else if (o is Component c && c.gameObject.components.Remove(c)) c.destroyed = true;
            }
            destroyQueue.Clear();
            if (pendingScene == null) return;
            string scene = pendingScene;
            pendingScene = null;
            LoadScene(scene);
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy && !g.destroyed)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Remove(GameObject root)
        {
            if (root.destroyed) return;
            foreach (GameObject g in root.Hierarchy().ToList())
            {
                if (g.activeInHierarchy) g.Send("OnDisable");
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            root.transform.parent = null;
        }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// deltaTime is a fixed 1/60 in this stub; in Unity it is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
    }

    public static class Input
    {
        /// <summary>Whether mouse button 0 is held this frame; the example sets it.</summary>
        public static bool mouse;
        static bool held, wasHeld;

        internal static void NextFrame()
        {
            wasHeld = held;
            held = mouse;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
    }

    /// <summary>Ints kept in a plain text file, one "key=value" a line, at path.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        internal static Dictionary<string, int> values;

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            if (File.Exists(path))
                foreach (string[] kv in File.ReadAllLines(path).Select(l => l.Split('=')).Where(kv => kv.Length == 2))
                    values[kv[0]] = int.Parse(kv[1]);
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            // Every SetInt rewrites the whole file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllLines(path, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        /// <summary>
        /// This stub draws nothing, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Handheld
    {
        /// <summary>
        /// This does nothing here, unlike Unity, which vibrates a mobile device.
        /// </summary>
        public static void Vibrate() { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
