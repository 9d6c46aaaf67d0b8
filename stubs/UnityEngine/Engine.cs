// Stand-in for the Unity engine's player loop: the frame loop in Unity's order, coroutines, Invoke and
// Time. Engine is the host (the only member Unity does not have): it loads a prefab into the scene,
// steps frames, passes on focus, mouse and quit, and clears everything between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static double time, fixedTime;
        static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Invocation { public MonoBehaviour owner; public string method; public double due; }

        /// <summary>Instantiates the prefab at Resources/path into the scene, running Awake.</summary>
        public static GameObject Load(string path) => Object.Instantiate(Resources.Load<GameObject>(path));

        /// <summary>Every component of type T on an active object in the scene.</summary>
        public static IEnumerable<T> All<T>() => objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>();

        /// <summary>Runs frames of frameTime real seconds each; a longer one is a hitch.</summary>
        public static void Step(int frames = 1, float frameTime = FrameTime)
        {
            for (int i = 0; i < frames; i++)
            {
                frame++;
                Time.realtimeSinceStartup += frameTime;
                Time.unscaledDeltaTime = frameTime;
                time += frameTime * Time.timeScale;
                RunStarts();
                // No Time.maximumDeltaTime cap applies, so a long frame runs every fixed step it
                // spans; Unity stops catching up at that cap, a third of a second by default.
                while (fixedTime + Time.fixedDeltaTime <= time + 1e-9)
                {
                    fixedTime += Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    Each("FixedUpdate");
                    Resume(c => c.wait is WaitForFixedUpdate);
                }
                Time.deltaTime = frameTime * Time.timeScale;
                RunStarts();
                Each("Update");
                foreach (var inv in invokes.Where(v => v.due <= time + 1e-9).ToArray())
                {
                    invokes.Remove(inv);
                    if (inv.owner) Call(inv.owner, inv.method, null);
                }
                Resume(c => c.frame < frame && (c.wait == null || c.wait is WaitForSeconds w && w.due <= time + 1e-9));
                Each("LateUpdate");
                Resume(c => c.wait is WaitForEndOfFrame);
            }
        }

        public static void Focus(bool focus)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.isActiveAndEnabled) Call(mb, "OnApplicationFocus", focus);
        }

        /// <summary>Quits the player: every object is destroyed (OnDestroy) and PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            // No OnApplicationQuit message is sent before the objects are destroyed; Unity sends
            // it to the scripts first.
            foreach (var go in objects.Where(o => o.transform.parent == null).ToArray())
                Object.Destroy(go);
            PlayerPrefs.Save();
        }

        /// <summary>Names the file that PlayerPrefs are read from and saved to (null: memory only).</summary>
        public static void OpenPrefs(string path) => PlayerPrefs.Open(path);

        public static void SetMouse(bool held, Vector3 position)
        {
            Input.held = held;
            Input.position = position;
        }

        /// <summary>Clears the scene, time, input, loaded resources and PlayerPrefs (in memory).</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            time = fixedTime = 0;
            frame = 0;
            Time.timeScale = 1;
            Time.realtimeSinceStartup = Time.deltaTime = 0;
            SetMouse(false, Vector3.zero);
            Resources.cache.Clear();
            PlayerPrefs.Open(null);
        }

        static void RunStarts()
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
        }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, message, null);
        }

        internal static void Awaken(GameObject go)
        {
            if (!go.inScene || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    // Only Awake is sent. Unity also sends OnEnable after Awake and on every later
                    // activation, but it is never called here.
                    Call(mb, "Awake", null);
                }
            foreach (var child in go.transform.children.ToArray())
                Awaken(child.gameObject);
        }

        internal static void StopCoroutines(GameObject go)
        {
            routines.RemoveAll(c => c.owner.gameObject == go);
            foreach (var child in go.transform.children)
                if (child.gameObject.activeSelf) StopCoroutines(child.gameObject);
        }

        internal static void Dispose(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) Dispose(child.gameObject);
                foreach (var c in go.components.ToArray()) Dispose(c);
                objects.Remove(go);
            }
            else if (obj is MonoBehaviour mb)
            {
                if (mb.awoken) Call(mb, "OnDestroy", null);
                behaviours.Remove(mb);
                routines.RemoveAll(c => c.owner == mb);
                invokes.RemoveAll(v => v.owner == mb);
            }
            obj.destroyed = true;
        }

        /// <summary>Calls a message method (public or not, with no or one argument); false where there is none.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null) return false;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void Advance(Coroutine c)
        {
            try
            {
                if (c.routine.MoveNext())
                {
                    // A coroutine that yields another Coroutine, an IEnumerator or any value that
                    // is not handled below matches no Resume condition in Step, so it never
                    // continues. Unity waits for a nested routine to finish and then resumes the
                    // outer one.
                    c.wait = c.routine.Current;
                    c.frame = frame;
                    if (c.wait is WaitForSeconds w) w.due = time + w.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            routines.Remove(c);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in routines.Where(ready).ToArray())
                if (routines.Contains(c)) Advance(c);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal double due;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }
}
