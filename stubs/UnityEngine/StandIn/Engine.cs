// Stand-in for Unity's engine (UnityEngine): the player loop that Unity runs and the host drives. It keeps the
// live objects, sends the life-cycle messages by name (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// OnDestroy, OnApplicationQuit), runs coroutines and Invoke, destroys objects at the end of the frame, runs the
// game's task continuations on the main loop between frames, and reports every exception that a callback throws
// while the loop goes on. The blank scene (blank inspector fields, growing children and components) lives in
// Blank.cs, cloning in Cloning.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    internal sealed class LifeState
    {
        public bool awoken, started, enabledCalled, destroyHandled;
    }

    public static partial class Engine
    {
        public const float FrameStep = 1f / 30f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly MainLoopScheduler scheduler = new MainLoopScheduler();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static bool quitting;

        /// <summary>Every exception that a callback, coroutine, invoked method or continuation threw.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Raised for each reported exception (the host prints it as an "error:" line).</summary>
        public static event Action<Exception> ErrorReported;

        /// <summary>Raised by Application.Quit.</summary>
        public static event Action QuitRequested;

        public static bool QuitWasRequested { get; private set; }

        public static TaskScheduler MainScheduler { get { return scheduler; } }

        /// <summary>Forgets every object, scene, timer and setting, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in all.ToArray()) go.destroyed = true;
            foreach (var mb in behaviours) mb.destroyed = true;
            roots.Clear();
            all.Clear();
            behaviours.Clear();
            startQueue.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            Errors.Clear();
            QuitWasRequested = false;
            quitting = false;
            buildQueue = null;
            Time.ResetClock();
            Random.InitState(Environment.TickCount);
            PlayerPrefs.Forget();
            Resources.Forget();
            Input.ResetState();
            SceneManager.ResetScenes();
            scheduler.Clear();
        }

        public static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            while (e is AggregateException ae && ae.InnerExceptions.Count == 1) e = ae.InnerException;
            Errors.Add(e);
            ErrorReported?.Invoke(e);
        }

        internal static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e); }
        }

        // ---------- registry ----------

        internal static void Register(GameObject go)
        {
            all.Add(go);
            roots.Add(go);
            go.registered = true;
            go.sceneHandle = SceneManager.CurrentTargetScene();
        }

        internal static IEnumerable<GameObject> AllGameObjects() { return all.Where(g => !g.destroyed).ToArray(); }

        internal static IEnumerable<GameObject> RootsOfScene(int handle) { return roots.Where(r => !r.destroyed && r.sceneHandle == handle).ToArray(); }

        internal static int RootIndex(Transform t) { return roots.Where(r => r.sceneHandle == t.gameObject.sceneHandle).ToList().IndexOf(t.gameObject); }

        internal static void Reparent(Transform t, Transform newParent, int index)
        {
            var old = t.parentTransform;
            if (old != null) old.children.Remove(t);
            else roots.Remove(t.gameObject);
            t.parentTransform = newParent;
            if (newParent != null)
            {
                if (index < 0 || index > newParent.children.Count) newParent.children.Add(t);
                else newParent.children.Insert(index, t);
            }
            else if (t.gameObject.registered)
            {
                if (old != null) t.gameObject.sceneHandle = old.root.gameObject.sceneHandle;
                roots.Add(t.gameObject);
            }
        }

        internal static IEnumerable<Component> Descendants(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset) yield break;
            foreach (var c in go.components.ToArray())
                if (!c.destroyed) yield return c;
            foreach (var child in go.transform.children.ToArray())
                foreach (var c in Descendants(child.gameObject, includeInactive))
                    yield return c;
        }

        /// <summary>Every live object of the type, active or not (the host's look-up of the scene's objects).</summary>
        public static IEnumerable<Object> FindAll(Type type) { return FindObjectsOfType(type, true).ToArray(); }

        internal static IEnumerable<Object> FindObjectsOfType(Type type, bool includeInactive)
        {
            foreach (var go in all.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled))
                        yield return c;
            }
        }

        // ---------- components and life cycle ----------

        internal static Component AddComponent(GameObject go, Type type, bool fromBlank)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            // An abstract class or interface is replaced by its entry in concreteTypes (a Collider
            // request adds a BoxCollider), and a type with no entry adds nothing and returns null
            // without any report, whereas Unity adds no component for an abstract type and logs an
            // error.
            if (type.IsAbstract || type.IsInterface) type = ConcreteFor(type);
            if (type == null) return null;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.components.All(c => !t.IsInstanceOfType(c))) AddComponent(go, t, fromBlank);
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.gameObject = go;
            go.components.Add(comp);
            if (comp is MonoBehaviour mb) behaviours.Add(mb);
            if (go.isAsset)
            {
                if (fromBlank) FillBlankFields(comp);
                return comp;
            }
            if (buildQueue != null)
            {
                buildQueue.Add(comp);
                return comp;
            }
            if (fromBlank) FillBlankFields(comp);
            if (go.activeInHierarchy) Awaken(comp);
            return comp;
        }

        /// <summary>Awake, then OnEnable when enabled: what Unity sends when a component becomes active.</summary>
        internal static void Awaken(Component comp)
        {
            var mb = comp as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.life.awoken)
            {
                mb.life.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledValue && !mb.life.enabledCalled)
            {
                mb.life.enabledCalled = true;
                Call(mb, "OnEnable");
                if (!mb.life.started && !startQueue.Contains(mb)) startQueue.Add(mb);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.life.enabledCalled) return;
            mb.life.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var c in Subtree(go).SelectMany(g => g.components.ToArray()).ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour mb)) continue;
                if (nowActive)
                {
                    if (mb.gameObject.activeInHierarchy && buildQueue == null) Awaken(mb);
                }
                else if (!mb.gameObject.activeInHierarchy)
                {
                    Disable(mb);
                    StopCoroutines(mb);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || mb.owner == null || !mb.owner.activeInHierarchy || !mb.life.awoken) return;
            if (b.enabledValue) Awaken(mb);
            else Disable(mb);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Subtree(child.gameObject))
                    yield return g;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, name), out var cached)) return cached;
                MethodInfo found = null;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                methodCache[(type, name)] = found;
                return found;
            }
        }

        /// <summary>Runs a message's method as Unity does: a returned IEnumerator runs as a coroutine, an exception is
        /// reported.</summary>
        internal static void Deliver(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(mb, args) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (Exception e) { Report(e); }
        }

        /// <summary>Sends a message by name, as Unity does: any access, a returned IEnumerator runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m != null) Deliver(mb, m, m.GetParameters().Length == 0 ? null : new object[m.GetParameters().Length]);
        }

        internal static object CallByName(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                Report(new MissingMethodException(mb.GetType().Name, name));
                return null;
            }
            var ps = m.GetParameters();
            var args = ps.Length == 0 ? null : new object[] { arg }.Concat(new object[ps.Length - 1]).ToArray();
            return m.Invoke(mb, args);
        }

        internal static void SendByName(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m != null) Deliver(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        // ---------- destruction ----------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Transform t)
            {
                Report(new UnityException("Destroying the transform component is not permitted. Destroy the GameObject instead."));
                return;
            }
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            bool wasActive = go.activeInHierarchy;
            var comps = Subtree(go).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
            if (wasActive)
                foreach (var mb in comps) Disable(mb);
            foreach (var mb in comps)
                if (mb.life.awoken && !mb.life.destroyHandled)
                {
                    mb.life.destroyHandled = true;
                    Call(mb, "OnDestroy");
                }
            if (go.destroyed) return;
            Reparent(go.transform, null, -1);
            roots.Remove(go);
            foreach (var g in Subtree(go).ToArray())
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
                all.Remove(g);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.owner.activeInHierarchy) Disable(mb);
                if (mb.life.awoken && !mb.life.destroyHandled)
                {
                    mb.life.destroyHandled = true;
                    Call(mb, "OnDestroy");
                }
                StopCoroutines(mb);
            }
            c.destroyed = true;
            c.owner?.components.Remove(c);
        }

        // ---------- the frame ----------

        /// <summary>Runs one frame of the player loop on the main loop, then the continuations it queued.</summary>
        public static void Frame() { RunOnMain(FrameBody); }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitWasRequested; i++) Frame();
        }

        /// <summary>Runs frames covering the given seconds of game time (unscaled).</summary>
        public static void RunSeconds(float seconds)
        {
            int n = Mathf.Max(1, Mathf.CeilToInt(seconds / FrameStep - 0.001f));
            RunFrames(n);
        }

        /// <summary>Runs frames until the condition holds or the frame budget is spent; true when it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Runs an action inside the main loop (TaskScheduler.Current is the main loop) and drains what it queued.</summary>
        public static void RunOnMain(Action action)
        {
            var task = Task.Factory.StartNew(() => Safe(action), CancellationToken.None, TaskCreationOptions.None, scheduler);
            scheduler.Drain();
        }

        static void FrameBody()
        {
            Time.Advance();
            SceneManager.ProcessLoads();

            var starting = startQueue;
            startQueue = new List<MonoBehaviour>();
            foreach (var mb in starting)
            {
                if (mb.destroyed || mb.life.started) continue;
                if (!mb.isActiveAndEnabled) continue;
                mb.life.started = true;
                Call(mb, "Start");
            }

            var snapshot = behaviours.ToArray();
            // FixedUpdate runs exactly once per frame, whatever the time step, whereas Unity runs
            // it once per fixed time step, which can be zero, one or several times in a frame.
            foreach (var mb in snapshot) RunMessage(mb, "FixedUpdate");
            ResumeCoroutines(Phase.FixedUpdate);
            foreach (var mb in snapshot) RunMessage(mb, "Update");
            RunInvokes();
            ResumeCoroutines(Phase.Update);
            foreach (var mb in snapshot) RunMessage(mb, "LateUpdate");
            ResumeCoroutines(Phase.EndOfFrame);
            ProcessDestroys();
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void RunMessage(MonoBehaviour mb, string name)
        {
            if (mb.destroyed || !mb.life.started || !mb.enabledValue || !mb.gameObject.activeInHierarchy) return;
            var m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            try { m.Invoke(mb, null); }
            catch (Exception e) { Report(e); }
        }

        static void ProcessDestroys()
        {
            if (pendingDestroy.Count == 0) return;
            var due = pendingDestroy.Where(p => p.Value <= Time.time + 1e-5f).ToList();
            foreach (var p in due) pendingDestroy.Remove(p);
            foreach (var p in due) Safe(() => DestroyNow(p.Key));
        }

        /// <summary>Ends the game as Unity does on quit: OnApplicationQuit to every live component, then every object
        /// destroyed (OnDisable, OnDestroy), then PlayerPrefs saved.</summary>
        public static void Quit()
        {
            if (quitting) return;
            quitting = true;
            RunOnMain(() =>
            {
                foreach (var mb in behaviours.ToArray())
                    if (!mb.destroyed && mb.life.awoken) Call(mb, "OnApplicationQuit");
                foreach (var root in roots.ToArray()) DestroyNow(root);
                PlayerPrefs.Save();
            });
        }

        internal static void RequestQuit()
        {
            // Only the flag is set and the event raised: OnApplicationQuit, the teardown and the
            // PlayerPrefs save wait until the host calls Quit, whereas quitting a Unity player
            // sends them itself.
            QuitWasRequested = true;
            QuitRequested?.Invoke();
        }

        sealed class MainLoopScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            [ThreadStatic] static bool draining;

            public void Clear()
            {
                lock (queue) queue.Clear();
            }

            protected override void QueueTask(Task task)
            {
                lock (queue) queue.Enqueue(task);
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return draining && !taskWasPreviouslyQueued && TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (queue) return queue.ToArray();
            }

            public void Drain()
            {
                bool outer = !draining;
                draining = true;
                try
                {
                    while (true)
                    {
                        Task task;
                        lock (queue)
                        {
                            if (queue.Count == 0) return;
                            task = queue.Dequeue();
                        }
                        TryExecuteTask(task);
                        if (task.IsFaulted) Report(task.Exception);
                    }
                }
                finally
                {
                    if (outer) draining = false;
                }
            }
        }
    }
}
