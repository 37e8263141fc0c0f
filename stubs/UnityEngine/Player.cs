// Stand-in for the Unity engine: the player loop, scenes and the placeholders a scene file
// would have wired.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Player
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
        static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        static readonly List<Task> network = new List<Task>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static int deferring;
        static object pendingScene;
        internal static long frame;
        internal static int activeScene = -1;
        /// <summary>Everything the player prints (logs, the device's intents, the console's answers).</summary>
        public static TextWriter Output = Console.Out;
        public static readonly List<string> Lines = new List<string>();
        /// <summary>Real milliseconds each frame sleeps while a hub connection is open, so its messages can arrive.</summary>
        public static int idleSleep;

        public static void Print(string line)
        {
            lock (Lines) Lines.Add(line);
            Output.WriteLine(line);
        }

        public static void AddScene(string name, Action build)
        {
            int at = scenes.FindIndex(s => s.name == name);
            if (at >= 0) scenes[at] = (name, build); else scenes.Add((name, build));
        }
        internal static (string name, int index) ActiveScene => activeScene < 0 ? ("", -1) : (scenes[activeScene].name, activeScene);

        /// <summary>Ends the current game: every object goes, scenes and prefs stay as set.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToList()) DestroyNow(go);
            roots.Clear(); coroutines.Clear(); delayedDestroys.Clear(); pendingAwake.Clear();
            while (mainThread.TryDequeue(out _)) { }
            network.Clear(); pendingScene = null; activeScene = -1; deferring = 0; idleSleep = 0;
            Time.time = 0;
        }

        public static void Post(Action action) => mainThread.Enqueue(action);
        public static void Track(Task task) { lock (network) network.Add(task); }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static bool IsRoot(GameObject go) => roots.Contains(go);
        static readonly HashSet<(Component, string)> leftUnset = new HashSet<(Component, string)>();
        /// <summary>A reference the scene leaves empty on purpose: it gets no placeholder.</summary>
        public static void LeaveUnset(Component c, string field) => leftUnset.Add((c, field));
        public static void MakePrefab(GameObject go) { go.isPrefab = true; roots.Remove(go); }
        internal static void KeepOnLoad(Object obj) { var go = obj as GameObject ?? (obj as Component)?.gameObject; if (go != null) go.Root.persistent = true; }

        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var r in roots.ToList())
                foreach (var go in Tree(r)) yield return go;
        }
        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.rect.children.ToList())
                foreach (var g in Tree(c.gameObject)) yield return g;
        }

        public static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var go in SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform; bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == parts[i]; }
                if (ok) return go;
            }
            return null;
        }

        internal static Object FindObjectOfType(Type type) =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        // ---- life cycle ----
        internal static void Call(MonoBehaviour mb, string method)
        {
            var m = MonoBehaviour.FindMethod(mb.GetType(), method);
            if (m == null || m.GetParameters().Length > 0) return;
            try
            {
                var result = m.Invoke(mb, null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        public static void LogException(Exception e) => Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + Where(e));
        /// <summary>The game's own line the exception came from.</summary>
        public static string Where(Exception e) => e.StackTrace?.Split('\n').FirstOrDefault(l => !l.Contains(" UnityEngine.") && !l.Contains(" System.") && !l.Contains(" Org.") && !l.Contains(" Newtonsoft."))?.Trim();

        internal static IDisposable Deferred() { deferring++; return new EndDefer(); }
        sealed class EndDefer : IDisposable
        {
            public void Dispose()
            {
                if (--deferring > 0) return;
                var list = pendingAwake.ToList(); pendingAwake.Clear();
                foreach (var mb in list) Wake(mb);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.InScene || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (deferring > 0) pendingAwake.Add(mb);
            else Wake(mb);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (!go.InScene) return;
            var behaviours = Tree(go).Where(g => g.activeInHierarchy == nowActive).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in behaviours)
            {
                if (nowActive) { if (deferring > 0) pendingAwake.Add(mb); else Wake(mb); }
                else
                {
                    foreach (var co in coroutines.Where(c => c.owner == mb)) co.done = true;
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t > 0) delayedDestroys.Add((obj, Time.time + t));
            else Post(() => DestroyNow(obj));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var g in Tree(go).ToList())
                {
                    foreach (var c in g.components) { c.destroyed = true; }
                    g.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else
            {
                obj.destroyed = true;
                if (obj is Component c) c.gameObject.components.Remove(c);
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Print("[error] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, method = routine.GetType().Name };
            co.stack.Push(routine);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string method)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && (method == null || c.method.Contains("<" + method + ">")))) co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case null: return co.stepFrame < frame;
                // WaitForSeconds is measured against Time.time, which moves only by the fixed
                // deltaTime on each Frame call, so a wait depends on how many frames run, not on
                // the real clock.
                case WaitForSeconds _: return Time.time >= co.resumeAt && co.stepFrame < frame;
                case WWW w: return w.isDone;
                case Coroutine c: return c.done;
                // Any other yielded object causes no wait here: the coroutine goes on at the next
                // coroutine pass, which can be later in the same Frame if it was started during
                // Start or Update.
                default: return true;
            }
        }

        static void Step(Coroutine co)
        {
            co.stepFrame = frame;
            co.waitFor = null;
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.waitFor = co.owner.StartCoroutine(nested); if (co.waitFor == null) continue; }
                else co.waitFor = y;
                if (y is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
                // As in the engine, waiting coroutines resume in the order they yielded.
                coroutines.Remove(co);
                coroutines.Add(co);
                return;
            }
            co.done = true;
        }

        // ---- the frame ----
        public static void Frame()
        {
            // Unlike the engine, which never holds a frame for the network, each frame first
            // blocks until every tracked task has ended, for up to 15 seconds, then sleeps 20 ms.
            WaitForNetwork();
            while (mainThread.TryDequeue(out var action))
            {
                try { action(); } catch (Exception e) { LogException(e); }
            }
            var behaviours = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken).ToList();
            foreach (var mb in behaviours)
                if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in behaviours)
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            foreach (var co in coroutines.ToList())
                if (!co.done && !co.owner.destroyed && Ready(co)) Step(co);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (var d in delayedDestroys.Where(d => d.at <= Time.time).ToList()) { delayedDestroys.Remove(d); DestroyNow(d.obj); }
            while (mainThread.TryDequeue(out var action))
            {
                try { action(); } catch (Exception e) { LogException(e); }
            }
            if (pendingScene != null) LoadNow();
            frame++;
            Time.time += Time.deltaTime;
            if (idleSleep > 0) System.Threading.Thread.Sleep(idleSleep);
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.deltaTime - 1e-4));
            for (int i = 0; i < frames; i++) Frame();
        }

        static void WaitForNetwork()
        {
            Task[] pending;
            lock (network) { network.RemoveAll(t => t.IsCompleted); pending = network.ToArray(); }
            if (pending.Length == 0) return;
            Task.WaitAll(pending.Select(t => t.ContinueWith(_ => { })).ToArray(), TimeSpan.FromSeconds(15));
            System.Threading.Thread.Sleep(20);
        }

        // ---- scenes ----
        internal static void RequestScene(object scene) => pendingScene = scene;

        static void LoadNow()
        {
            var wanted = pendingScene; pendingScene = null;
            int index = wanted is int i ? i : scenes.FindIndex(s => s.name == (string)wanted);
            if (index < 0 || index >= scenes.Count) { Print("[error] Scene '" + wanted + "' couldn't be loaded: it is not in the build"); return; }
            foreach (var go in roots.Where(r => !r.persistent).ToList()) DestroyNow(go);
            coroutines.RemoveAll(c => c.owner.destroyed);
            delayedDestroys.RemoveAll(d => d.obj.destroyed);
            activeScene = index;
            var before = new HashSet<GameObject>(SceneObjects());
            using (Deferred())
            {
                scenes[index].build();
                var built = SceneObjects().Where(g => !before.Contains(g)).ToList();
                Placeholders(built);
            }
        }

        /// <summary>Start the game: build index 0.</summary>
        public static void Boot() { Reset(); RequestScene(0); LoadNow(); }

        /// <summary>A reference field the scene left unset gets a plain placeholder.</summary>
        static void Placeholders(List<GameObject> built)
        {
            var scripts = built.SelectMany(g => g.components).Where(c => Serialization.Scripted(c.GetType())).ToList();
            foreach (var c in scripts)
                foreach (var f in Serialization.Fields(c.GetType()))
                {
                    // In Unity a reference the scene leaves unassigned stays null; here every such
                    // field of a newly built script is filled unless it was named through
                    // LeaveUnset.
                    if (!typeof(Object).IsAssignableFrom(f.FieldType) || (f.GetValue(c) is Object o && !(o is null)) || leftUnset.Contains((c, f.Name))) continue;
                    f.SetValue(c, Placeholder(f.FieldType, f.Name));
                }
        }

        static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject)) { var go = new GameObject(name); go.SetActive(false); return go; }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (Serialization.Scripted(type))
                {
                    // A script-typed field reuses the first component of that type already in the
                    // scene, active or not, so several fields can end up sharing one instance.
                    var found = SceneObjects().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
                    if (found != null) return found;
                    var holder = new GameObject(name); holder.SetActive(false);
                    return holder.AddComponent(type);
                }
                var g2 = new GameObject(name);
                return g2.AddComponent(type == typeof(Component) ? typeof(Transform) : type);
            }
            // ScriptableObject fields and fields typed as plain Object stay null.
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)) return null;
            var obj = (Object)Activator.CreateInstance(type, true);
            obj.name = name;
            return obj;
        }
    }
}
