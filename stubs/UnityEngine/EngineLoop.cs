// Stand-in for the Unity engine's player loop, for the host to run frames (plain, for running the scripts without Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The host's frame loop. A frame lasts 0.02 s of unscaled time:
    // fixed steps of 0.02 s while the scaled time allows (one a frame at timeScale 1, none at 0), then Start for new components, Update, coroutines and invokes, LateUpdate, the
    // destroys due, then a pending scene load.
    public static class EngineLoop
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();

        // Runs one frame.
        public static void Step()
        {
            const double frame = 0.02;
            Time.frameCount = Time.frameCount + 1;
            Time.frameDelta = frame * Time.timeScale;
            Time.unscaledTimeD += frame;
            Time.timeD += Time.frameDelta;

            RunStarts();
            if (Time.timeScale > 0f)
            {
                // The fixed step is a constant 0.02 s here, whereas Unity uses
                // Time.fixedDeltaTime. Each frame adds 0.02 s times timeScale, so a timeScale of 2
                // gives two fixed steps a frame, and 0.5 gives one fixed step every other frame.
                const double step = 0.02;
                while (Time.fixedTimeD + step <= Time.timeD + 1e-6)
                {
                    Time.fixedTimeD += step;
                    Time.fixedStepCount++;
                    Time.inFixedStep = true;
                    try
                    {
                        RunStarts();
                        CallAll(ScriptInfo.Kind.FixedUpdate);
                        RunCoroutines(Coroutine.Wait.Fixed);
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                }
            }
            RunStarts();
            CallAll(ScriptInfo.Kind.Update);
            RunCoroutines(Coroutine.Wait.Frame);
            RunInvokes();
            CallAll(ScriptInfo.Kind.LateUpdate);
            ProcessDestroys();
            SceneManager.ProcessPendingLoad();
            Compact();
        }

        // Runs frames until that many seconds of unscaled time have passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        // For tests: every object gone (DontDestroyOnLoad ones too, with their OnDisable and
        // OnDestroy), time, scene and settings back to their initial values, the sceneLoaded and
        // Application.quitting handlers dropped, Random reseeded.
        public static void Reset()
        {
            for (int pass = 0; pass < 10 && objects.Count > 0; pass++)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
                }
                Compact();
            }
            foreach (GameObject go in objects) go.m_Destroyed = true;
            objects.Clear();
            foreach (MonoBehaviour mb in behaviours) mb.m_Destroyed = true;
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            Time.Reset();
            SceneManager.Reset();
            Application.Reset();
            Screen.Reset();
            QualitySettings.Reset();
            Random.InitState(Random.DefaultSeed);
        }

        // ---- calling scripts ----

        // Calls a script method; an exception is logged and does not stop the loop.
        internal static object Call(object target, MethodInfo method, object[] args = null)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        static void CallKind(Object target, ScriptInfo.Kind kind)
        {
            MethodInfo m = ScriptInfo.Get(target.GetType()).methods[(int)kind];
            if (m != null) Call(target, m);
        }

        internal static void CallAwakeAndEnable(Object target)
        {
            CallKind(target, ScriptInfo.Kind.Awake);
            CallKind(target, ScriptInfo.Kind.OnEnable);
        }

        // As in Unity, a behaviour enabled while a pass runs is first called in the next pass; one
        // disabled during it is not called.
        static void CallAll(ScriptInfo.Kind kind)
        {
            // Behaviours are called in the order they were attached. Unlike Unity, no script
            // execution order setting, such as the DefaultExecutionOrder attribute, changes that
            // order, here or for Start.
            List<MonoBehaviour> due = behaviours.FindAll(mb => mb.m_Started && mb.m_EnabledState && !mb.m_Destroyed);
            foreach (MonoBehaviour mb in due)
            {
                if (!mb.m_EnabledState || mb.m_Destroyed) continue;
                MethodInfo m = ScriptInfo.Get(mb.GetType()).methods[(int)kind];
                if (m != null) Call(mb, m);
            }
        }

        // Start once, before the first Update, in the order the components were added.
        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                Array.Sort(batch, (a, b) => a.m_Seq.CompareTo(b.m_Seq));
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_EnabledState) continue;
                    mb.m_Started = true;
                    MethodInfo m = ScriptInfo.Get(mb.GetType()).methods[(int)ScriptInfo.Kind.Start];
                    if (m == null) continue;
                    IEnumerator routine = Call(mb, m) as IEnumerator;
                    if (routine != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) mb.StartCoroutine(routine);
                }
            }
        }

        // ---- activation ----

        internal static void ActivateComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            MonoBehaviour mb = c as MonoBehaviour;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (mb != null)
                {
                    CallKind(mb, ScriptInfo.Kind.Awake);
                    if (c.m_Destroyed || !go.m_Active) return;
                }
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Enabled && !b.m_EnabledState) EnableBehaviour(b);
        }

        internal static void DeactivateComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_EnabledState) DisableBehaviour(b);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) StopCoroutines(mb);
        }

        internal static void EnableBehaviour(Behaviour b)
        {
            b.m_EnabledState = true;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null) return;
            if (!mb.m_Started && !mb.m_StartQueued)
            {
                mb.m_StartQueued = true;
                startQueue.Add(mb);
            }
            CallKind(mb, ScriptInfo.Kind.OnEnable);
        }

        internal static void DisableBehaviour(Behaviour b)
        {
            b.m_EnabledState = false;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null) CallKind(mb, ScriptInfo.Kind.OnDisable);
        }

        // ---- coroutines and invokes ----

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner) co.finished = true;
            }
        }

        static void RunCoroutines(Coroutine.Wait phase)
        {
            int count = coroutines.Count;
            for (int i = 0; i < count && i < coroutines.Count; i++)
            {
                Coroutine co = coroutines[i];
                if (co.finished || co.running) continue;
                if (co.owner.m_Destroyed)
                {
                    co.finished = true;
                    continue;
                }
                bool ready;
                switch (phase)
                {
                    case Coroutine.Wait.Fixed:
                        ready = co.wait == Coroutine.Wait.Fixed && Time.fixedStepCount > co.yieldFixedStep;
                        break;
                    default:
                        ready = co.IsReady();
                        break;
                }
                if (ready) co.Advance();
            }
        }

        static void RunInvokes()
        {
            int count = invokes.Count;
            for (int i = 0; i < count && i < invokes.Count; i++)
            {
                InvokeEntry e = invokes[i];
                if (e.cancelled) continue;
                if (e.owner.m_Destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (Time.timeD + 1e-6 < e.due) continue;
                e.cancelled = true;
                MethodInfo m = ScriptInfo.FindMessageMethod(e.owner.GetType(), e.methodName, false);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.methodName + " couldn't be called.");
                    e.cancelled = true;
                    continue;
                }
                Call(e.owner, m);
            }
        }

        // ---- messages ----

        // Calls the method on every script of the object (disabled ones too); true if any had it.
        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = ScriptInfo.FindMessageMethod(mb.GetType(), methodName, value != null);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) Call(mb, m);
                else if (value != null || !ps[0].ParameterType.IsValueType) Call(mb, m, new object[] { value });
                else Debug.LogError("Failed to call function " + methodName + " of class " + mb.GetType().Name
                    + ". Calling function " + methodName + " with no parameters but the function requires 1.");
            }
            return received;
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Object> due = new List<Object>();
                for (int i = destroyQueue.Count - 1; i >= 0; i--)
                {
                    if (destroyQueue[i].Value <= Time.timeD + 1e-6 || destroyQueue[i].Key.m_Destroyed)
                    {
                        due.Add(destroyQueue[i].Key);
                        destroyQueue.RemoveAt(i);
                    }
                }
                if (due.Count == 0) return;
                due.Reverse();
                foreach (Object obj in due) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(root, tree);
            foreach (GameObject go in tree) go.m_Destroying = true;
            root.RefreshActive();
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Awoken && !c.m_Destroyed && c is MonoBehaviour) CallKind(c, ScriptInfo.Kind.OnDestroy);
                }
            }
            if (root.m_Transform.m_Parent != null) root.m_Transform.SetParentInternal(null);
            foreach (GameObject go in tree)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) Forget(mb);
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, tree);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_GameObject.m_Active) DeactivateComponent(c);
            if (c.m_Awoken && c is MonoBehaviour) CallKind(c, ScriptInfo.Kind.OnDestroy);
            c.m_Destroyed = true;
            c.m_GameObject.m_Components.Remove(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Forget(mb);
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            foreach (InvokeEntry e in invokes) if (e.owner == (object)mb) e.cancelled = true;
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
            coroutines.RemoveAll(c => c.finished);
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---- finding ----

        // Components (or GameObjects) of the given type on active objects, in creation order.
        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            bool gameObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (gameObjects)
                {
                    found.Add(go);
                    if (firstOnly) return found;
                }
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                        if (firstOnly) return found;
                    }
                }
            }
            return found;
        }
    }

    // The lifecycle methods of a script type, found by name in any access on the type or its
    // base classes (the most derived declaration wins), cached per type.
    internal sealed class ScriptInfo
    {
        internal enum Kind { Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnDestroy }

        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, ScriptInfo> cache = new Dictionary<Type, ScriptInfo>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> messageCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        internal readonly MethodInfo[] methods;

        ScriptInfo(Type type)
        {
            string[] names = Enum.GetNames(typeof(Kind));
            methods = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                foreach (MethodInfo m in Methods(type, names[i]))
                {
                    if (m.GetParameters().Length == 0)
                    {
                        methods[i] = m;
                        break;
                    }
                }
            }
        }

        internal static ScriptInfo Get(Type type)
        {
            ScriptInfo info;
            if (!cache.TryGetValue(type, out info))
            {
                info = new ScriptInfo(type);
                cache[type] = info;
            }
            return info;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        // Instance methods of that name, the most derived first (overridden ones left out).
        static MethodInfo[] Methods(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] result;
            if (messageCache.TryGetValue(key, out result)) return result;
            List<MethodInfo> list = new List<MethodInfo>();
            List<int> seenArity = new List<int>();
            for (Type k = type; k != null && !IsEngineBase(k); k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int arity = m.GetParameters().Length;
                    if (arity > 1 || seenArity.Contains(arity)) continue;
                    seenArity.Add(arity);
                    list.Add(m);
                }
            }
            result = list.ToArray();
            messageCache[key] = result;
            return result;
        }

        // The method a message, an Invoke or StartCoroutine(name) calls: with an argument, the
        // one-parameter form is preferred, else the parameterless one.
        internal static MethodInfo FindMessageMethod(Type type, string name, bool hasArgument)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in Methods(type, name))
            {
                if (m.GetParameters().Length == 0) { if (none == null) none = m; }
                else if (one == null) one = m;
            }
            if (hasArgument) return one ?? none;
            return none ?? one;
        }
    }
}
