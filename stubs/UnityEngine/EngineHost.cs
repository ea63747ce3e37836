// Stand-in for the Unity engine: the host-facing side. It plays the engine's loop at a fixed step,
// sends the messages, runs coroutines and Invoke, loads scenes from the host's build list and clears
// everything between runs. The host (the example, a test) drives it: frames, input, clicks, drags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        /// <summary>The build settings' scene list: LoadScene(int) reads it.</summary>
        public static readonly List<string> BuildScenes = new List<string>();
        /// <summary>Every call that reached the Android activity stand-in.</summary>
        public static readonly List<string> ActivityCalls = new List<string>();
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int deferDepth;
        static bool atEndOfFrame;
        internal static string pendingScene;
        internal static string activeScene = "";
        internal static int frameCount;
        internal static float time, levelLoadTime;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public int frame;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            deferDepth = 0;
            pendingScene = null;
            activeScene = "";
            frameCount = 0;
            time = levelLoadTime = 0;
            BuildScenes.Clear();
            ActivityCalls.Clear();
            OpenedURLs.Clear();
            QuitRequested = false;
            PlayerPrefs.DeleteAll();
            Resources.table.Clear();
            Input.Clear();
            SceneManager.ClearHandlers();
            EventSystem.s_Current = null;
            Camera.s_Main = null;
            AudioListener.pause = false;
            Random.InitState(0);
        }

        // ---- the loop ----

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Run(float seconds) { Frames((int)Math.Round(seconds / FrameTime)); }

        public static void Frame()
        {
            frameCount++;
            time = frameCount * FrameTime;
            foreach (Behaviour b in Live())
            {
                if (b.onEnabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame at the fixed 0.02 s step. Unity instead runs
            // it zero or more times per rendered frame, depending on how much time has passed.
            SendAll("FixedUpdate");
            RunCoroutines(c => c.wait is WaitForFixedUpdate && frameCount > c.frame);
            SendAll("Update");
            RunCoroutines(ReadyInUpdate);
            foreach (Invocation inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || frameCount <= inv.frame || time < inv.due - 0.0001f) continue;
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(FindMethod(inv.owner.GetType(), inv.method), inv.owner, null);
            }
            SendAll("LateUpdate");
            atEndOfFrame = true;
            RunCoroutines(c => c.wait is WaitForEndOfFrame && (frameCount > c.frame || !c.yieldedAtEndOfFrame));
            atEndOfFrame = false;
            // Queued destroys happen only after end-of-frame coroutines have run. In Unity,
            // destroyed objects are already gone before rendering, and so before WaitForEndOfFrame
            // resumes.
            foreach (Object o in destroyQueue.ToList())
            {
                if (o is GameObject go) DestroyNow(go);
                else DestroyComponentNow((Component)o);
            }
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                OpenScene(scene);
            }
            Input.EndFrame();
        }

        static bool ReadyInUpdate(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForFixedUpdate _:
                case WaitForEndOfFrame _:
                    return false;
                case WaitForSeconds _:
                    return frameCount > c.frame && time >= c.until - 0.0001f;
                case Coroutine other:
                    return other.done;
                default:
                    return frameCount > c.frame;
            }
        }

        static List<Behaviour> Live()
        {
            var live = new List<Behaviour>();
            foreach (GameObject go in objects.ToList())
            {
                foreach (Component c in go.components)
                {
                    if (c is Behaviour b && b.onEnabled) live.Add(b);
                }
            }
            return live;
        }

        static void SendAll(string message)
        {
            foreach (Behaviour b in Live())
            {
                if (b.onEnabled && b.started) Send(b, message);
            }
        }

        // ---- scenes ----

        /// <summary>
        /// Loads a scene now: the old scene's objects go (DontDestroyOnLoad ones stay), then build and
        /// SceneManager.sceneLoaded make the new scene's objects, which wake once both are done.
        /// </summary>
        public static void OpenScene(string name, Action build = null)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null && go.inScene && !go.dontDestroyOnLoad) DestroyNow(go);
            }
            activeScene = name;
            levelLoadTime = time;
            Build(() =>
            {
                build?.Invoke();
                // Build holds messages back until this action returns, so sceneLoaded fires here
                // before any Awake or OnEnable of the new scene's objects. In Unity, sceneLoaded
                // comes after Awake and OnEnable and before Start.
                SceneManager.RaiseSceneLoaded();
            });
        }

        /// <summary>Runs build with messages held back, then sends Awake and OnEnable, as a scene load does.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try
            {
                build();
            }
            finally
            {
                deferDepth--;
            }
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null) Sync(go);
            }
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static GameObject[] SceneObjects() { return objects.Where(go => go.inScene).ToArray(); }

        // ---- assets and input, for the host ----

        /// <summary>An object kept out of the scene: it gets no messages until it is instantiated.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name) { isAsset = true }; }

        /// <summary>A blank placeholder sprite.</summary>
        public static Sprite Sprite(string name) { return new Sprite { name = name }; }

        public static void Resource(string path, Object asset) { Resources.table[path] = asset; }

        public static void KeyDown(KeyCode key) { Input.keysDown.Add(key); }
        public static void ButtonDown(string button) { Input.buttonsDown.Add(button); }

        public static void MouseDown(Vector2 position)
        {
            Input.mousePosition = position;
            Input.mouseDown[0] = true;
        }

        public static void MouseUp(Vector2 position)
        {
            Input.mousePosition = position;
            Input.mouseUp[0] = true;
        }

        public static void Touch(Vector2 position, TouchPhase phase) { Input.touches.Add(new Touch { position = position, phase = phase }); }

        /// <summary>A tap as the event system sends it: select, pointer down, up and click.</summary>
        public static void Click(GameObject target)
        {
            // The target is used as given, with no raycast, so nothing lying over it can block the
            // tap as it would in Unity.
            EventSystem.current.SetSelectedGameObject(target);
            var data = new PointerEventData(EventSystem.current) { position = target.transform.position, pressPosition = target.transform.position };
            Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Execute<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Execute<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        /// <summary>A drag from one screen point to another in steps, one frame a step.</summary>
        public static void Drag(GameObject target, Vector2 from, Vector2 to, int steps = 5)
        {
            var data = new PointerEventData(EventSystem.current) { position = from, pressPosition = from, pointerPress = HandlerOf<IPointerDownHandler>(target) ?? HandlerOf<IPointerClickHandler>(target) };
            Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            for (int i = 1; i <= steps; i++)
            {
                Vector2 next = Vector2.Lerp(from, to, (float)i / steps);
                data.delta = next - data.position;
                data.position = next;
                // OnBeginDrag fires on the first step, however short, and
                // EventSystem.pixelDragThreshold is ignored. Unity waits for the pointer to pass
                // that threshold first.
                if (i == 1) Execute<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
                Execute<IDragHandler>(target, h => h.OnDrag(data));
                Frame();
            }
            // OnEndDrag is sent here before OnPointerUp, and no drop is sent. Unity's input module
            // sends pointer up first, then click and drop, then end drag.
            Execute<IEndDragHandler>(target, h => h.OnEndDrag(data));
            Execute<IPointerUpHandler>(target, h => h.OnPointerUp(data));
        }

        /// <summary>The nearest object, from target up, with a T handler: the object a press goes to.</summary>
        static GameObject HandlerOf<T>(GameObject target)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponents<T>().Length > 0) return t.gameObject;
            }
            return null;
        }

        /// <summary>Calls the handlers on the nearest object, from target up, that has any.</summary>
        public static void Execute<T>(GameObject target, Action<T> call)
        {
            GameObject handler = HandlerOf<T>(target);
            if (handler == null) return;
            foreach (T h in handler.GetComponents<T>())
            {
                if (!(h is Behaviour b) || b.isActiveAndEnabled) call(h);
            }
        }

        // ---- messages ----

        internal static void Sync(GameObject go)
        {
            if (deferDepth > 0) return;
            foreach (Component c in go.components.ToList()) SyncComponent(c);
            foreach (Transform child in go.transform.children.ToList()) Sync(child.gameObject);
        }

        /// <summary>Brings a component's Awake, OnEnable and OnDisable in line with its object's state.</summary>
        internal static void SyncComponent(Component c)
        {
            if (deferDepth > 0 || !(c is Behaviour b)) return;
            if (!b.awoken && Live(b))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.awoken && !b.onEnabled && b.enabled && Live(b))
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
            else if (b.onEnabled && (!b.enabled || !Live(b)))
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
            if (!Live(b)) StopCoroutines(co => co.owner == b);
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy && b.gameObject.inScene; }

        static void Send(Behaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message, 0);
            if (m == null) return;
            // Any message that returns an IEnumerator is run as a coroutine here. Unity does this
            // for Start, but Awake and Update cannot be coroutines.
            if (Call(m, b, null) is IEnumerator routine) StartCoroutine((MonoBehaviour)b, routine, null);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters = -1)
        {
            if (methods.TryGetValue((type, name + parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (parameters < 0 || m.GetParameters().Length == parameters));
            }
            methods[(type, name + parameters)] = found;
            return found;
        }

        static object Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception from a message escapes Frame and ends the rest of that frame. Unity
                // logs such an exception and goes on calling the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!Live(owner))
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch
            {
                // A throwing coroutine is stopped and its exception rethrown out of the frame.
                // Unity logs it and only ends that coroutine.
                Stop(c);
                throw;
            }
            if (!more)
            {
                Stop(c);
                return;
            }
            object wait = c.routine.Current;
            if (wait is IEnumerator nested) wait = StartCoroutine(c.owner, nested, null);
            c.wait = wait;
            c.frame = frameCount;
            c.yieldedAtEndOfFrame = atEndOfFrame;
            if (wait is WaitForSeconds w) c.until = time + w.seconds;
        }

        static void Stop(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && ready(c)) Step(c);
            }
        }

        internal static void StopCoroutines(Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.Where(match).ToList()) Stop(c);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, frame = frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object o)
        {
            if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            var all = go.GetComponentsInChildren<Component>(true);
            foreach (Component c in all)
            {
                if (c is Behaviour b && b.onEnabled)
                {
                    b.onEnabled = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (Component c in all)
            {
                if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
            }
            go.transform.Attach(null);
            foreach (Component c in all)
            {
                c.destroyed = true;
                c.gameObject.destroyed = true;
                objects.Remove(c.gameObject);
                coroutines.RemoveAll(co => co.owner == c);
                invokes.RemoveAll(i => i.owner == c);
            }
        }

        internal static void DestroyComponentNow(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.onEnabled) Send(b, "OnDisable");
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            coroutines.RemoveAll(co => co.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }
    }
}
