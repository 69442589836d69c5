// Stand-in for the Unity engine's player loop. The host and the tests drive it: RunFrame runs one frame
// (Start, Update, invokes, coroutines, LateUpdate, then the destroys and scene switch queued in it),
// SendApplicationPause/SendApplicationQuit send the application messages, the Set* calls feed the
// input, and Reset gives a clean engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly List<Exception> errors = new List<Exception>();
        static readonly List<(float due, int frame, Action action)> later = new List<(float, int, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool inFrame;
        static string pendingScene;

        internal static string ActiveSceneName = "";

        /// <summary>Raised as a text mesh is given a text, for the host to show what would be drawn.</summary>
        public static event Action<TextMesh, string> TextSet;

        internal static void TextShown(TextMesh mesh, string text)
        {
            TextSet?.Invoke(mesh, text);
        }

        /// <summary>Addresses given to Application.OpenURL, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Destroys every object and gives the engine its first state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            routines.Clear();
            invocations.Clear();
            operations.Clear();
            errors.Clear();
            later.Clear();
            OpenedUrls.Clear();
            pendingScene = null;
            mouseTarget = null;
            inFrame = false;
            Physics.Reset();
            ActiveSceneName = "";
            SceneManager.ClearHandlers();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>Runs one frame of deltaTime seconds of real time; throws what the game threw in it.</summary>
        public static void RunFrame(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                Input.BeginFrame();
                foreach (AsyncOperation op in operations.ToList())
                {
                    op.Tick();
                }
                operations.RemoveAll(op => op.isDone);
                foreach (MonoBehaviour mb in behaviours.ToList())
                {
                    if (!mb.started && mb.isActiveAndEnabled)
                    {
                        mb.started = true;
                        object result = CallMessage(mb, "Start");
                        if (result is IEnumerator routine)
                        {
                            StartCoroutine(mb, routine);
                        }
                    }
                }
                foreach (MonoBehaviour mb in behaviours.ToList())
                {
                    if (mb.started && mb.isActiveAndEnabled)
                    {
                        CallMessage(mb, "Update");
                    }
                }
                // Physics is stepped once here, after Update, and no FixedUpdate message is ever
                // sent. Unity sends FixedUpdate and runs its physics steps before Update, at a
                // fixed timestep, so one frame can hold zero or several steps.
                Physics.Step();
                MouseMessages();
                foreach (var item in later.Where(item => item.due <= Time.unscaledTime && item.frame < Time.frameCount).ToList())
                {
                    later.Remove(item);
                    item.action();
                }
                RunInvocations();
                RunRoutines();
                foreach (MonoBehaviour mb in behaviours.ToList())
                {
                    if (mb.started && mb.isActiveAndEnabled)
                    {
                        CallMessage(mb, "LateUpdate");
                    }
                }
                // OnPreRender is the only camera rendering message sent here. OnPostRender,
                // OnRenderObject and OnWillRenderObject never arrive in this stub.
                foreach (Camera cam in ActiveComponents<Camera>().Where(c => c.enabled).ToList())
                {
                    SendToObject(cam.gameObject, "OnPreRender");
                }
                EndOfFrame();
            }
            finally
            {
                inFrame = false;
            }
            // Exceptions that game code threw during the frame were logged and collected, and they
            // are rethrown here: a single one directly, several as an AggregateException. Unity
            // logs such exceptions and carries on, and never throws them to the caller of the
            // frame.
            ThrowErrors();
        }

        /// <summary>
        /// For the plug-in stand-ins: runs the action on the game thread in a later frame, after delaySeconds of
        /// real time, as a plug-in's hidden object does with its native callbacks.
        /// </summary>
        internal static void Later(Action action, float delaySeconds = 0f)
        {
            later.Add((Time.unscaledTime + delaySeconds, Time.frameCount, action));
        }

        /// <summary>Runs frames of deltaTime until the condition holds; false if it did not within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, float deltaTime, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                RunFrame(deltaTime);
            }
            return condition();
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            Input.SetKey(key, pressed);
        }

        /// <summary>Characters typed on the keyboard, seen in Input.inputString in the next frame.</summary>
        public static void TypeText(string characters)
        {
            Input.Type(characters);
        }

        /// <summary>The mouse (a single touch) at a screen position, pressed or not.</summary>
        public static void SetMouse(Vector2 position, bool pressed)
        {
            Input.SetMouse(position, pressed);
        }

        /// <summary>A finger of a multi-touch screen at a position, touching or lifted.</summary>
        public static void SetFinger(int fingerId, Vector2 position, bool touching)
        {
            Input.SetFinger(fingerId, position, touching);
        }

        public static void SetInternetReachability(NetworkReachability reachability)
        {
            Application.internetReachability = reachability;
        }

        public static void SendApplicationPause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        public static void SendApplicationQuit()
        {
            // Quitting here only sends the message and saves PlayerPrefs. Unity also destroys the
            // loaded objects on quit, so their OnDisable and OnDestroy run, which never happens
            // here.
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static GameObject mouseTarget;

        // As the engine does for colliders under the pointer: OnMouseDown, OnMouseDrag each frame held, OnMouseUp.
        static void MouseMessages()
        {
            // Only OnMouseDown, OnMouseDrag and OnMouseUp are sent, all to the object hit when the
            // button went down. Unity also sends OnMouseEnter, OnMouseOver, OnMouseExit and
            // OnMouseUpAsButton, which never arrive in this stub.
            if (Input.GetMouseButtonDown(0))
            {
                Camera cam = Camera.main;
                mouseTarget = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity)
                    ? hit.collider.gameObject : null;
                SendToObject(mouseTarget, "OnMouseDown");
            }
            else if (Input.GetMouseButton(0))
            {
                SendToObject(mouseTarget, "OnMouseDrag");
            }
            else if (Input.GetMouseButtonUp(0))
            {
                SendToObject(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }
        }

        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled)
                {
                    CallMessage(mb, message, args);
                }
            }
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.isActiveAndEnabled)
                {
                    CallMessage(mb, message, args);
                }
            }
            ThrowErrors();
        }

        static void ThrowErrors()
        {
            if (errors.Count > 0)
            {
                var thrown = errors.ToArray();
                errors.Clear();
                throw thrown.Length == 1 ? thrown[0] : new AggregateException(thrown);
            }
        }

        // ---- Objects and their lifecycle ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (c.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Enable(mb);
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            mb.onEnableCalled = true;
            CallMessage(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                CallMessage(mb, "OnDisable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    Disable(mb);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var queued = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object obj in queued)
                {
                    DestroyNow(obj);
                }
            }
            if (pendingScene != null)
            {
                SwitchScene();
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
                bool wasActive = go.activeInHierarchy;
                foreach (Component c in go.components.ToList())
                {
                    DestroyComponent(c, wasActive);
                }
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    // Destroying a Transform is silently ignored here. Unity logs an error that a
                    // Transform can't be destroyed apart from its GameObject.
                    return;
                }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                CancelInvokes(mb, null);
                if (wasActive)
                {
                    Disable(mb);
                }
                if (mb.awoken)
                {
                    CallMessage(mb, "OnDestroy");
                }
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        internal static IEnumerable<T> ActiveComponents<T>() where T : Component
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t && !c.destroyed)
                        {
                            yield return t;
                        }
                    }
                }
            }
        }

        internal static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t && !c.destroyed && (!(c is Behaviour b) || b.enabled))
                        {
                            return t;
                        }
                    }
                }
            }
            return null;
        }

        // ---- Messages ----

        internal static object CallMessage(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(mb, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                errors.Add(e.InnerException);
                return null;
            }
        }

        // The method of that name taking the message's argument, else the one taking none.
        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (!methods.TryGetValue((type, name + argCount), out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name).ToList();
                    found = candidates.FirstOrDefault(m => m.GetParameters().Length == argCount)
                        ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
                }
                methods[(type, name + argCount)] = found;
            }
            return found;
        }

        // ---- Invoke ----

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        internal static void ScheduleInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            invocations.Add(new Invocation { target = mb, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            invocations.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invocations.Any(i => i.target == (object)mb && i.method == method);
        }

        static void RunInvocations()
        {
            foreach (Invocation inv in invocations.OrderBy(i => i.due).ToList())
            {
                if (!invocations.Contains(inv) || inv.due > Time.time)
                {
                    continue;
                }
                if (inv.repeat > 0f)
                {
                    inv.due += inv.repeat;
                }
                else
                {
                    invocations.Remove(inv);
                }
                // As in the engine, an invoke runs on an inactive object too; only destroying it cancels it.
                if (!inv.target.destroyed)
                {
                    CallMessage(inv.target, inv.method);
                }
            }
        }

        // ---- Coroutines ----

        class Routine
        {
            public MonoBehaviour owner;
            public Coroutine handle;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitingFor;
            public float resumeTime;
            public bool realtime;
            public int lastFrame;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var r = new Routine { owner = mb, handle = new Coroutine() };
            if (routine == null)
            {
                r.handle.done = true;
                return r.handle;
            }
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Routine r in routines.Where(r => r.owner == (object)mb).ToList())
            {
                Finish(r);
            }
        }

        static void Finish(Routine r)
        {
            r.handle.done = true;
            routines.Remove(r);
        }

        static void Step(Routine r)
        {
            r.lastFrame = Time.frameCount;
            r.waitingFor = null;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    errors.Add(e);
                    Finish(r);
                    return;
                }
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    r.resumeTime = Time.time + wait.seconds;
                    r.realtime = false;
                }
                r.waitingFor = current;
                return;
            }
            Finish(r);
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r) || r.lastFrame == Time.frameCount)
                {
                    continue;
                }
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    Finish(r);
                    continue;
                }
                object w = r.waitingFor;
                // Any other yielded value, null included, counts as ready on the next frame's
                // pass. So a yielded WaitForEndOfFrame waits a whole frame here, whereas Unity
                // resumes it at the end of the same frame.
                bool ready = w is WaitForSeconds ? Time.time >= r.resumeTime
                    : w is Coroutine c ? c.done
                    : w is AsyncOperation op ? op.isDone
                    : true;
                if (ready)
                {
                    Step(r);
                }
            }
        }

        // ---- Scenes ----

        internal static void LoadScene(string sceneName, AsyncOperation op)
        {
            if (op != null)
            {
                op.sceneName = sceneName;
                operations.Add(op);
                return;
            }
            pendingScene = sceneName;
            if (!inFrame)
            {
                SwitchScene();
                ThrowErrors();
            }
        }

        internal static void SceneReady(string sceneName)
        {
            pendingScene = sceneName;
        }

        static void SwitchScene()
        {
            string sceneName = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToList())
            {
                if ((object)go.transform.parent == null && go.scene != DontDestroyOnLoadScene && !go.isAsset)
                {
                    DestroyNow(go);
                }
            }
            ActiveSceneName = sceneName;
            // The new scene starts with no objects of its own: only the old scene's root objects
            // are destroyed before sceneLoaded is raised. Unity creates the scene's saved objects
            // and runs their Awake and OnEnable before sceneLoaded.
            SceneManager.RaiseSceneLoaded(new Scene(sceneName), LoadSceneMode.Single);
        }

        internal static void AddOperation(AsyncOperation op)
        {
            operations.Add(op);
        }

        // ---- Serialized fields, copies and placeholders ----

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        yield return f;
                    }
                }
            }
        }

        // Like the engine's serializer: serialized fields of a [Serializable] class, array or list type start
        // filled, and so do the fields of those objects.
        internal static void InitSerializedFields(Component c)
        {
            if (c is MonoBehaviour)
            {
                InitSerializedFields(c, 0);
            }
        }

        static void InitSerializedFields(object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type ft = f.FieldType;
                // Filling stops below five levels of nested objects: objects made at depth 5 get
                // no fields filled. Unity's serializer goes down to a depth of ten before it
                // stops.
                if (f.GetValue(target) != null || depth > 4)
                {
                    continue;
                }
                if (ft.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)
                    || ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string)
                        && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(ft);
                    f.SetValue(target, value);
                    InitSerializedFields(value, depth + 1);
                }
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // An object that is neither a GameObject nor a component, such as a
                // ScriptableObject, comes back as the same instance here. Unity's Instantiate
                // returns a new copy of it.
                return original;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            if (parent != null)
            {
                Transform t = copy.transform;
                Vector3 lp = t.localPosition;
                Quaternion lr = t.localRotation;
                Vector3 ls = t.localScale;
                t.SetParent(parent, false);
                t.localPosition = lp;
                t.localRotation = lr;
                t.localScale = ls;
            }
            if (copy.activeInHierarchy)
            {
                Activate(copy);
            }
            return map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    if (cc is MonoBehaviour mb)
                    {
                        behaviours.Add(mb);
                    }
                    map[c] = cc;
                }
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CloneHierarchy(child.gameObject, map);
                childCopy.transform.SetParentSilently(copy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabled = b.enabled;
            }
            IEnumerable<FieldInfo> fields = from is MonoBehaviour ? SerializedFields(from.GetType()) : AllFields(from.GetType());
            foreach (FieldInfo f in fields)
            {
                object value = f.GetValue(from);
                if (value is Object o && map.TryGetValue(o, out Object mapped))
                {
                    value = mapped;
                }
                else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                {
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                        {
                            copy.SetValue(m, i);
                        }
                    }
                    value = copy;
                }
                // The copy is shallow except for fields that point into the cloned hierarchy and
                // arrays of engine objects. Lists, other arrays and [Serializable] class instances
                // end up shared by the original and the copy. Unity's Instantiate gives the copy
                // its own separate copies of such serialized data.
                f.SetValue(to, value);
            }
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly)
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>
        /// The blank stand-in for a prefab that is not shipped: an asset object carrying the component, whose
        /// serialized fields that reference objects hold blank placeholders of their types (a few for an array,
        /// or as many as the prefab holds), or the object above them that has that type. Its objects are blank
        /// imported models: each carries a MeshFilter with a blank mesh, a MeshRenderer (unless it holds another
        /// renderer) and an Animator.
        /// </summary>
        internal static GameObject PlaceholderPrefab(string path, Type componentType)
        {
            var go = new GameObject(System.IO.Path.GetFileName(path), true);
            BlankModel(go, componentType);
            if (componentType != null && componentType != typeof(Transform))
            {
                FillReferences(go.AddComponent(componentType), new List<Component>());
            }
            return go;
        }

        static void BlankModel(GameObject go, Type componentType)
        {
            go.AddComponent<Animator>();
            if (componentType == null || !typeof(Renderer).IsAssignableFrom(componentType))
            {
                go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
                go.AddComponent<MeshRenderer>();
            }
        }

        static void FillReferences(Component c, List<Component> holders)
        {
            if (!(c is MonoBehaviour) || holders.Count > 3)
            {
                return;
            }
            holders.Add(c);
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                string key = c.GetType().Name + "." + f.Name;
                if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                {
                    Array array = Array.CreateInstance(ft.GetElementType(), arraySizes.TryGetValue(key, out int size) ? size : 3);
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Placeholder(ft.GetElementType(), c, f, f.Name + i, holders), i);
                    }
                    f.SetValue(c, array);
                }
                else if (sharedObjects.Contains(key))
                {
                    Transform shared = holders[0].transform.Find(f.Name);
                    f.SetValue(c, shared != null ? shared.gameObject.GetComponent(ft) : Placeholder(ft, holders[0], f, f.Name, holders));
                    holders[0].transform.Find(f.Name).gameObject.SetActiveSilently(false);
                }
                else if (typeof(Object).IsAssignableFrom(ft) && f.GetValue(c) == null)
                {
                    f.SetValue(c, holders.LastOrDefault(ft.IsInstanceOfType) ?? Placeholder(ft, c, f, f.Name, holders));
                }
            }
            holders.Remove(c);
        }

        // The arrays of the game's prefabs that hold more than three entries, by holder type and field.
        static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
        {
            { "QuickUpgradesWindow.slots", 7 }, { "QuickUpgradesWindow.dots", 7 }, { "RankingWindow.items", 5 },
            { "ShiftButton.pressedSprites", 4 }, { "ShiftButton.releasedSprites", 4 }, { "ShiftButton.glowSprites", 4 }
        };

        // Fields of the game's prefabs that name one object of the prefab, by holder type and field: it sits under
        // the prefab's root and is inactive until something shows it.
        static readonly HashSet<string> sharedObjects = new HashSet<string> { "DealerPane.deliveryWindow", "UpgradePane.deliveryWindow" };

        // The objects that the game's prefabs hold as sprites, by holder type and field: they carry a SpriteRenderer.
        static readonly HashSet<string> spriteObjects = new HashSet<string> { "DailyListItem.bustedObject", "TierBossProgressIndicator.lockpads" };

        static Object Placeholder(Type type, Component holder, FieldInfo field, string name, List<Component> holders)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var child = new GameObject(name);
                child.transform.SetParentSilently(holder.transform);
                bool sprite = spriteObjects.Contains(holder.GetType().Name + "." + field.Name);
                BlankModel(child, sprite ? typeof(SpriteRenderer) : type);
                if (sprite)
                {
                    child.AddComponent<SpriteRenderer>();
                }
                if (type == typeof(GameObject) || type == typeof(Transform))
                {
                    return type == typeof(GameObject) ? (Object)child : child.transform;
                }
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
                {
                    return null;
                }
                Component c = child.GetComponent(type) ?? child.AddComponent(type);
                FillReferences(c, holders);
                return c;
            }
            return Resources.Blank(type, name);
        }

        internal static void SetActiveSilently(this GameObject go, bool value)
        {
            typeof(GameObject).GetField("selfActive", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go, value);
        }

        internal static void SetParentSilently(this Transform t, Transform parent)
        {
            typeof(Transform).GetField("parentTransform", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, parent);
            parent.children.Add(t);
            t.gameObject.scene = parent.gameObject.scene;
            t.gameObject.isAsset = parent.gameObject.isAsset;
        }
    }
}
