// Stand-in for the Unity engine's player loop: scenes, messages by name, frames, coroutines and
// animation events. The start (host/) builds the scenes and drives it; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public const float deltaTime = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly LoopScheduler scheduler = new LoopScheduler();
        internal static Thread mainThread;
        static bool building;
        internal static string pendingScene;
        internal static int frame;
        internal static double time;
        public static string sceneName { get; private set; }
        public static bool quitting { get; internal set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Builds objects with no messages, then wakes what stays in the scene, as Unity opens a scene.
        public static void Build(Action build)
        {
            int before = roots.Count;
            building = true;
            try { build(); } finally { building = false; }
            foreach (GameObject root in roots.Skip(before).ToList()) Activate(root);
        }

        // A prefab lives outside the scenes: it gets no messages and is never found.
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            roots.Remove(prefab);
            Resources.prefabs[path] = prefab;
        }

        public static void SetInput(Vector3 mousePosition, bool down, bool up, KeyCode? keyUp = null)
        {
            Input.position = mousePosition;
            Input.down = down;
            Input.up = up;
            Input.keyUp = keyUp;
        }

        // Runs game code on the loop's thread. As in Unity, a Task continuation that names no scheduler
        // runs on the thread pool; Firebase's ContinueWithOnMainThread brings it back to the loop.
        public static void Run(Action action)
        {
            mainThread = Thread.CurrentThread;
            Task task = new Task(action, TaskCreationOptions.HideScheduler);
            task.RunSynchronously(scheduler);
            if (task.Exception != null) LogException(task.Exception.InnerException);
        }

        public static void Frame()
        {
            Run(() =>
            {
                scheduler.RunQueued();
                if (pendingScene != null) LoadPendingScene();
                List<MonoBehaviour> pending;
                while ((pending = behaviours.Where(b => !b.started && b.awoken && IsActive(b)).ToList()).Count > 0)
                    foreach (MonoBehaviour b in pending)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                // Behaviours switched on during the pass get their first Update next frame.
                foreach (MonoBehaviour b in behaviours.Where(b => b.started && IsActive(b)).ToList()) if (IsActive(b)) Send(b, "Update");
                foreach (Coroutine c in coroutines.ToList())
                    if (!c.stopped && c.lastFrame < frame && c.Ready(time)) { c.lastFrame = frame; Step(c); }
                coroutines.RemoveAll(c => c.done || c.stopped);
                foreach (MonoBehaviour b in behaviours.Where(b => b.started && IsActive(b)).ToList()) if (IsActive(b)) Send(b, "LateUpdate");
                // Animators advance after LateUpdate here. Unity updates animation before
                // LateUpdate.
                foreach (Animator a in animators.ToList()) if (a.gameObject.live && a.gameObject.activeInHierarchy) a.Advance(deltaTime);
                foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
                destroyQueue.Clear();
            });
            time += deltaTime;
            frame++;
            Input.down = Input.up = false;
            Input.keyUp = null;
        }

        // Sends a message to every active behaviour, as Unity does for OnApplicationPause and the like.
        public static void Broadcast(string message, params object[] args)
        {
            Run(() =>
            {
                foreach (MonoBehaviour b in behaviours.ToList()) if (b.awoken && IsActive(b)) Send(b, message, args);
            });
        }

        // Live, active objects, depth first from the scene roots.
        public static IEnumerable<GameObject> ActiveObjects()
        {
            return roots.ToList().SelectMany(root => Tree(root, false));
        }

        internal static IEnumerable<GameObject> Tree(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject found in Tree(child.gameObject, includeInactive)) yield return found;
        }

        // The object and those below it that follow its state (stopping at ones switched off themselves).
        static IEnumerable<GameObject> Affected(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    foreach (GameObject found in Affected(child.gameObject)) yield return found;
        }

        static bool IsActive(MonoBehaviour b) { return !b.destroyed && b.gameObject.live && b.gameObject.activeInHierarchy; }

        internal static void Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) { Console.WriteLine("EXCEPTION: " + e); }

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (!building && b.gameObject.live && b.gameObject.activeInHierarchy) Enable(b);
            }
            if (component is Animator a) animators.Add(a);
        }

        static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            Send(b, "OnEnable");
        }

        static void Activate(GameObject root)
        {
            foreach (GameObject go in Tree(root, false).ToList())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) Enable(b);
        }

        internal static void ActivationChanged(GameObject go, bool before)
        {
            if (building || !go.live || go.activeInHierarchy == before) return;
            if (!before) { Activate(go); return; }
            foreach (GameObject inner in Affected(go).ToList())
                foreach (MonoBehaviour b in inner.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                {
                    Send(b, "OnDisable");
                    foreach (Coroutine c in coroutines.Where(c => c.owner == b)) c.stopped = true;
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, lastFrame = frame };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try { c.done = !c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); c.done = true; }
            if (!c.done) c.Wait(c.routine.Current, time);
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            DestroyNow(roots.Where(r => !r.keep).ToArray());
            sceneName = name;
            Build(scenes[name]);
        }

        static void DestroyNow(params Object[] targets)
        {
            List<GameObject> objects = targets.OfType<GameObject>().Where(go => !go.destroyed)
                .SelectMany(go => Tree(go, true)).ToList();
            List<Component> parts = objects.SelectMany(go => go.components)
                .Concat(targets.OfType<Component>().Where(c => !c.destroyed)).ToList();
            // Every OnDisable and OnDestroy runs before anything is marked destroyed.
            foreach (MonoBehaviour b in parts.OfType<MonoBehaviour>().Where(b => b.awoken && IsActive(b)).ToList()) Send(b, "OnDisable");
            foreach (MonoBehaviour b in parts.OfType<MonoBehaviour>().Where(b => b.awoken).ToList()) Send(b, "OnDestroy");
            foreach (GameObject go in targets.OfType<GameObject>())
                if (go.transform.parent is null) roots.Remove(go);
                else go.transform.parent.children.Remove(go.transform);
            foreach (Component part in parts)
            {
                part.destroyed = true;
                part.gameObject.components.Remove(part);
                if (part is MonoBehaviour b) behaviours.Remove(b);
                if (part is Animator a) animators.Remove(a);
            }
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Coroutine c in coroutines.Where(c => c.owner.destroyed)) c.stopped = true;
        }

        // Copies a game object and its children; references into the original point to the copy.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CopyTree(original, null, map);
                foreach (KeyValuePair<object, object> pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            finally { building = wasBuilding; }
            copy.name = original.name + "(Clone)";
            if (!building) Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component part in original.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(part.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                Added(made);
                map[part] = made;
            }
            foreach (Transform child in original.transform.children) CopyTree(child.gameObject, copy.transform, map);
            if (!original.activeSelf) copy.SetActive(false);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Every field is copied, private ones included. Unity's Instantiate copies only
            // serialized fields and leaves the rest at their defaults.
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(to, Map(field.GetValue(from), map));
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is UnityEventBase e) return e.Copy();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Map(item, map));
                return copy;
            }
            // Other references are shared with the original. Unity's Instantiate gives
            // serializable plain classes their own copies.
            return value;
        }

        internal sealed class LoopScheduler : TaskScheduler
        {
            readonly List<Task> queue = new List<Task>();

            protected override void QueueTask(Task task) { lock (queue) queue.Add(task); }
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) { return !taskWasPreviouslyQueued && TryExecuteTask(task); }
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }

            internal void RunQueued()
            {
                Task[] tasks;
                lock (queue) { tasks = queue.ToArray(); queue.Clear(); }
                foreach (Task task in tasks)
                {
                    TryExecuteTask(task);
                    if (task.IsFaulted) LogException(task.Exception.InnerException);
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, stopped;
        internal int lastFrame;
        object waitingFor;
        double resumeAt;

        internal void Wait(object instruction, double now)
        {
            waitingFor = instruction;
            resumeAt = now + (instruction is WaitForSeconds w ? w.seconds : instruction is WaitForSecondsRealtime r ? r.seconds : 0);
        }

        internal bool Ready(double now)
        {
            return waitingFor is Coroutine c ? c.done : now >= resumeAt - 1e-9;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Counts the loop's frames too, so runs repeat.
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
}
