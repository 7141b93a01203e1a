// Stand-in for the Unity player's frame loop and its small services (Time, Application,
// Resources, PlayerPrefs, Debug, WaitForSeconds, Animator): only what the game's scripts, the
// host and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The frame loop, driven by the host and the tests.</summary>
    public static class Engine
    {
        internal const float step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static string pendingLevel;
        static long frame;

        internal static double time => frame * (double)step;

        internal class Coroutine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal double resumeAt;

            /// <summary>Runs to the next yield; false once the routine has ended.</summary>
            internal bool Advance()
            {
                if (!routine.MoveNext())
                    return false;
                resumeAt = time + (routine.Current is WaitForSeconds wait ? wait.seconds : step);
                return true;
            }
        }

        /// <summary>Runs the frames of the given seconds.</summary>
        public static void Run(float seconds)
        {
            for (long i = (long)Math.Round(seconds / step); i > 0; i--)
                Step();
        }

        /// <summary>
        /// One frame: Awake then Start for new scripts, FixedUpdate, physics, Update, due
        /// coroutines, due destroys, then a pending level load.
        /// </summary>
        public static void Step()
        {
            frame++;
            behaviours.RemoveAll(b => b.destroyed);
            MonoBehaviour[] live = behaviours.ToArray();
            foreach (MonoBehaviour b in live.Where(b => Runs(b) && !b.awoken))
            {
                b.awoken = true;
                b.Send("Awake");
            }
            foreach (MonoBehaviour b in live.Where(b => Runs(b) && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in live.Where(b => Runs(b) && b.started))
                b.Send("FixedUpdate");
            Physics2D.Simulate();
            foreach (MonoBehaviour b in live.Where(b => Runs(b) && b.started))
                b.Send("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!Runs(c.owner))
                    coroutines.Remove(c);
                else if (c.resumeAt <= time + 1e-6 && !Resume(c))
                    coroutines.Remove(c);
            }
            foreach (var due in destroys.Where(d => d.at <= time + 1e-6).ToArray())
            {
                destroys.Remove(due);
                Object.Destroy(due.obj);
            }
            string level = pendingLevel;
            pendingLevel = null;
            if (level != null)
                SceneManager.Load(level);
        }

        static bool Resume(Coroutine c)
        {
            try
            {
                return c.Advance();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return false;
            }
        }

        internal static bool Runs(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;
    }

    public static class Time
    {
        public static float deltaTime => Engine.step;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>Loads the level at the end of this frame.</summary>
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        /// <summary>The host registers an asset; a GameObject leaves the scene to become one.</summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.inScene = false;
                Engine.objects.Remove(go);
                Engine.behaviours.RemoveAll(b => b.gameObject == go);
            }
            assets[path] = asset;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        /// <summary>The game's console is standard error.</summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>Holds the parameters that the scripts set; it plays no animation.</summary>
    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;

        public void SetInteger(string name, int value) => parameters[name] = value;
    }
}
