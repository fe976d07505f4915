// Stands in for the Unity engine: the frame loop, script messages and Time. Engine itself is the
// stand-in's hook for the host and the tests; Unity has no such class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // awoken, in Awake order
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool quitting;

        /// <summary>Set by Application.Quit(); the host ends when it sees it.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>One frame: pending Starts, Updates, coroutines, Invokes, then pending Destroys.</summary>
        public static void Step(float dt = 1f / 30f)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.frameCount++;

            // Objects made in another's Start start in the same frame.
            for (bool starting = true; starting; )
            {
                starting = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.enabledLive || mb.destroyed) continue;
                    mb.started = starting = true;
                    IEnumerator routine = SendMessage(mb, "Start") as IEnumerator;
                    if (routine != null) mb.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.enabledLive && !mb.destroyed) SendMessage(mb, "Update");
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.done || Time.frameCount < co.resumeFrame || Time.now < co.resumeAt) continue;
                    if (co.waitFor != null && !co.waitFor.done) continue;
                    Advance(co);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                for (int i = 0; i < mb.invokes.Count; i++)
                {
                    KeyValuePair<string, double> inv = mb.invokes[i];
                    if (inv.Value > Time.now || mb.destroyed) continue;
                    mb.invokes.RemoveAt(i--);
                    SendMessage(mb, inv.Key);
                }
            }
            FlushDestroys();
        }

        /// <summary>Frames of 1/30 s for that many unscaled seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 30f);
            for (int i = 0; i < frames; i++) Step(1f / 30f);
        }

        /// <summary>As a player quits: OnApplicationPause(true), OnApplicationQuit, every script disabled, PlayerPrefs saved.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.enabledLive && !mb.destroyed) SendMessage(mb, "OnApplicationPause", true);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.enabledLive && !mb.destroyed) SendMessage(mb, "OnApplicationQuit");
            // Unlike Unity, which also sends OnDestroy when the player quits, this Quit sends
            // none. Setting quitting makes every object stop being live, so the Refresh below only
            // sends OnDisable to each script that was enabled.
            quitting = true;
            foreach (GameObject root in roots.ToArray()) Refresh(root);
            PlayerPrefs.Save();
        }

        /// <summary>For tests: an empty scene without messages, time 0, timeScale 1, a fresh local Social
        /// platform, PlayerPrefs read again from the current persistent data folder. Loaded prefabs stay cached.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots) MarkDestroyed(root);
            roots.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            quitting = false;
            QuitRequested = false;
            Time.now = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Social.Active = new Local();
            PlayerPrefs.Load();
        }

        internal static void AddRoot(GameObject go)
        {
            go.sceneRoot = true;
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            go.sceneRoot = false;
            roots.Remove(go);
        }

        /// <summary>Active objects in the scene, depth first.</summary>
        internal static IEnumerable<GameObject> ActiveSceneObjects()
        {
            Stack<Transform> stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.activeSelf || t.gameObject.destroyed) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        /// <summary>Brings the scripts of go and its children in line with their state: Awake when first live,
        /// OnEnable / OnDisable as they become live and enabled or stop being so; coroutines stop when inactive.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (!mb.awoken && go.IsLive)
                {
                    mb.awoken = true;
                    behaviours.Add(mb);
                    SendMessage(mb, "Awake");
                }
                bool live = go.IsLive;
                if (live && mb.enabled && !mb.enabledLive && mb.awoken)
                {
                    mb.enabledLive = true;
                    SendMessage(mb, "OnEnable");
                }
                else if (!(live && mb.enabled) && mb.enabledLive)
                {
                    mb.enabledLive = false;
                    SendMessage(mb, "OnDisable");
                }
                if (!go.IsLive) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if ((object)obj != null && !obj.destroyed && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                GameObject go = (GameObject)obj;
                go.destroying = true;
                Refresh(go);
                SendOnDestroy(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else RemoveRoot(go);
                MarkDestroyed(go);
            }
        }

        static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) SendMessage((MonoBehaviour)c, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) SendOnDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Resumes a coroutine until its next yield; a yielded IEnumerator runs nested at once.</summary>
        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.Stop(); return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { co.Stop(); LogException(e); return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object yielded = top.Current;
                if (yielded is IEnumerator) { co.stack.Push((IEnumerator)yielded); continue; }
                WaitForSeconds wait = yielded as WaitForSeconds;
                // A coroutine that yields anything other than WaitForSeconds, a Coroutine or an
                // IEnumerator (null or WaitForEndOfFrame, for example) resumes in the next frame's
                // coroutine pass. In Unity, WaitForEndOfFrame resumes later in the same frame.
                co.resumeAt = wait != null ? Time.now + wait.seconds : 0;
                co.waitFor = yielded as Coroutine;
                co.resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        /// <summary>Calls a script's method by name (public or private, declared on it or a base class);
        /// returns its result, or null when there is none. An exception is logged, as Unity does.</summary>
        internal static object SendMessage(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
            methods[key] = found;
            return found;
        }

        static void LogException(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }

    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        internal static int frameCount;
    }
}
