// Stand-in for the Unity player's frame loop (engine not available here): messages, Start/Update/LateUpdate,
// coroutines, Invoke, animators' clip events, end-of-frame destruction and application events. The host and the
// tests run frames here.
namespace UnityEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;

    public static class Engine
    {
        internal sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Repeat;
        }

        private static readonly object EndOfFrame = new object();
        private static readonly object NextFrame = new object();

        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly HashSet<Component> Awoken = new HashSet<Component>();
        private static readonly HashSet<Component> Enabled = new HashSet<Component>();
        private static readonly HashSet<Component> Started = new HashSet<Component>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Seconds of game time that one frame advances.</summary>
        public static float FrameTime = 0.05f;

        /// <summary>Set by Application.Quit; the host stops running frames.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Actions run once at the end of the current frame (scene loading uses it).</summary>
        internal static readonly List<Action> EndOfFrameActions = new List<Action>();

        public static void RunFrames(int count)
        {
            for (var i = 0; i < count && !QuitRequested; i++)
                RunFrame();
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames(Mathf.CeilToInt(seconds / FrameTime));
        }

        /// <summary>
        /// Unlike Unity's player loop, a frame here has no FixedUpdate, physics or rendering step;
        /// it runs only Start, Update, Invokes, coroutines, animators, LateUpdate, end-of-frame
        /// actions, end-of-frame coroutines and due destruction, in that order.
        /// </summary>
        public static void RunFrame()
        {
            var busyAtStart = BusyPoolThreads();
            Time.Advance(FrameTime);
            var behaviours = LiveBehaviours();
            foreach (var b in behaviours)
                if (Enabled.Contains(b) && !Started.Contains(b) && !b.IsDestroyed)
                {
                    Started.Add(b);
                    if (CallMethod(b, "Start", null, out var result) && result is IEnumerator routine)
                        StartCoroutine((MonoBehaviour)b, routine);
                }
            foreach (var b in behaviours)
                if (Enabled.Contains(b) && Started.Contains(b) && !b.IsDestroyed)
                    CallMethod(b, "Update", null);
            RunInvokes();
            RunCoroutines(false);
            foreach (var animator in SceneObjects.ToArray().SelectMany(g => g.Components.OfType<Animator>()).ToArray())
                if (animator.isActiveAndEnabled)
                    animator.Advance(FrameTime);
            foreach (var b in LiveBehaviours())
                if (Enabled.Contains(b) && Started.Contains(b) && !b.IsDestroyed)
                    CallMethod(b, "LateUpdate", null);
            var actions = EndOfFrameActions.ToArray();
            EndOfFrameActions.Clear();
            foreach (var action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            RunCoroutines(true);
            foreach (var pending in PendingDestroy.Where(p => p.Value <= Time.time).ToArray())
            {
                PendingDestroy.Remove(pending);
                DestroyNow(pending.Key);
            }
            // A player's frame takes real time, in which the thread pool finishes the work that the frame queued (the
            // game writes its save files there); frames here take almost none, so the frame waits for it, briefly.
            SpinWait.SpinUntil(() => ThreadPool.PendingWorkItemCount == 0 && BusyPoolThreads() <= busyAtStart, 200);
        }

        private static int BusyPoolThreads()
        {
            ThreadPool.GetMaxThreads(out var max, out _);
            ThreadPool.GetAvailableThreads(out var available, out _);
            return max - available;
        }

        /// <summary>Unity's OnApplicationPause on every live behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in LiveBehaviours())
                CallMethod(b, "OnApplicationPause", paused);
        }

        /// <summary>Unity's quit: OnApplicationQuit on every live behaviour, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            foreach (var b in LiveBehaviours())
                CallMethod(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>Forgets every object and timer: a new boot of the player in the same process.</summary>
        public static void Reset()
        {
            foreach (var go in SceneObjects.Where(g => g.transform.parent == null).ToArray())
                DestroyNow(go);
            SceneObjects.Clear();
            Invokes.Clear();
            Coroutines.Clear();
            PendingDestroy.Clear();
            Awoken.Clear();
            Enabled.Clear();
            Started.Clear();
            EndOfFrameActions.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            SceneManagement.SceneManager.Reset();
        }

        private static List<Component> LiveBehaviours()
        {
            var list = new List<Component>();
            foreach (var go in SceneObjects.ToArray())
                if (!go.IsDestroyed && go.activeInHierarchy)
                    list.AddRange(go.Components.Where(c => c is MonoBehaviour));
            return list;
        }

        /// <summary>Brings the Awake/OnEnable/OnDisable calls of an object tree in line with its activation.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.IsAsset && go.transform.parent == null && !go.activeInHierarchy)
                return;
            foreach (var component in go.Components.ToArray())
                Activate(component);
            foreach (var child in go.transform.Children.ToArray())
                Refresh(child.gameObject);
        }

        /// <summary>Brings a component's Awake/OnEnable/OnDisable calls in line with its state.</summary>
        internal static void Activate(Component component)
        {
            if (component is Animator animator)
                animator.OnActivation();
            if (component.IsDestroyed || !(component is MonoBehaviour behaviour))
                return;
            var go = component.gameObject;
            if (go.activeInHierarchy && Awoken.Add(component))
                CallMethod(component, "Awake", null);
            if (component.IsDestroyed)
                return;
            var on = behaviour.isActiveAndEnabled;
            if (on && Enabled.Add(component))
                CallMethod(component, "OnEnable", null);
            else if (!on && Enabled.Remove(component))
            {
                if (!go.activeInHierarchy)
                    StopCoroutines(behaviour, null);
                CallMethod(component, "OnDisable", null);
            }
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            PendingDestroy.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.Children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (var component in go.Components.ToArray().Reverse())
                    DestroyComponent(component);
                go.transform.parent?.Children.Remove(go.transform);
                go.IsDestroyed = true;
                SceneObjects.Remove(go);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.gameObject.Components.Remove(component);
            }
            else
                obj.IsDestroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutines(behaviour, null);
                Invokes.RemoveAll(i => i.Target == (object)behaviour);
                if (Enabled.Remove(component))
                    CallMethod(component, "OnDisable", null);
                if (Awoken.Remove(component))
                    CallMethod(component, "OnDestroy", null);
                Started.Remove(component);
            }
            component.IsDestroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (Methods.TryGetValue((type, name), out var cached))
                return cached;
            MethodInfo found = null;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            Methods[(type, name)] = found;
            return found;
        }

        internal static bool CallMethod(Component target, string name, object value)
        {
            return CallMethod(target, name, value, out _);
        }

        private static bool CallMethod(Component target, string name, object value, out object result)
        {
            result = null;
            var method = FindMethod(target.GetType(), name);
            if (method == null)
                return false;
            try
            {
                var parameters = method.GetParameters();
                result = method.Invoke(target, parameters.Length == 0 ? null : new[] { value ?? DefaultOf(parameters[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = owner, Root = routine };
            coroutine.Routines.Push(routine);
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator root)
        {
            foreach (var c in Coroutines.Where(c => c.Owner == (object)owner && (root == null || c.Root == root)))
                c.Stopped = true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c.Stopped || c.Finished || c.Owner.IsDestroyed)
                {
                    c.Finished = true;
                    Coroutines.Remove(c);
                    continue;
                }
                if (endOfFrame != (c.Waiting == EndOfFrame) || !IsReady(c))
                    continue;
                Step(c);
            }
        }

        private static bool IsReady(Coroutine c)
        {
            switch (c.Waiting)
            {
                case WaitForSeconds _:
                    return Time.time >= c.WaitUntilTime;
                case Coroutine other:
                    return other.Finished || other.Stopped;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return c.Waiting == EndOfFrame || Time.frameCount >= c.WaitUntilTime;
            }
        }

        private static void Step(Coroutine c)
        {
            while (c.Routines.Count > 0 && !c.Stopped)
            {
                var top = c.Routines.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Routines.Clear();
                    break;
                }
                if (!moved)
                {
                    c.Routines.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.Routines.Push(nested);
                    continue;
                }
                c.Waiting = current is WaitForEndOfFrame ? EndOfFrame : current ?? NextFrame;
                if (current is WaitForSeconds wait)
                    c.WaitUntilTime = Time.time + wait.Seconds;
                else if (!(current is YieldInstruction) || current is WaitForFixedUpdate)
                {
                    c.Waiting = NextFrame;
                    c.WaitUntilTime = Time.frameCount + 1;
                }
                return;
            }
            c.Finished = true;
        }

        private static void RunInvokes()
        {
            foreach (var entry in Invokes.Where(i => i.Time <= Time.time).ToArray())
            {
                if (entry.Target.IsDestroyed)
                {
                    Invokes.Remove(entry);
                    continue;
                }
                if (entry.Repeat < 0f)
                    Invokes.Remove(entry);
                else
                    entry.Time += Mathf.Max(entry.Repeat, FrameTime);
                CallMethod(entry.Target, entry.Method, null);
            }
        }
    }
}
