/*
 * Host side of the engine stand-in, used by play/ and the tests only: what the Unity player does
 * around the game's scripts. It keeps the scene list in build order, loads scenes (builders play
 * the part of Unity's scene files; fields Unity would deserialize and the builder left unset get
 * blank placeholders), runs frames (due Invokes, Start, Update, coroutines, end of frame, destroys,
 * a pending load), and delivers input, contacts, clicks, animation states and pauses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Drives the game's scripts the way a player would. Scenes are registered in build order, and
    /// Load rebuilds a scene by running its builder action. Fields the builder left unset are then
    /// filled with blank engine objects, empty strings and arrays, and created serializable groups.
    /// Step advances one frame in a fixed order: due Invokes, Start, Update, coroutines resumed in
    /// turn, end-of-frame coroutines, queued destroys, and finally any load requested during the
    /// frame. While a builder runs, the built list is non-null, which holds back Awake and OnEnable
    /// until the whole scene has been filled. The remaining public methods inject input, trigger
    /// and collision contacts, clicks, animator states and pauses by calling script messages
    /// through reflection.
    /// </summary>
    public static class Host {
        public const float FrameLength = 1f / 60f;
        /// <summary>
        /// How many blanks an unset array of engine objects gets: enough for the indexes the game's
        /// scripts use.
        /// </summary>
        public const int BlankCount = 30;

        class Scene {
            public string name;
            public Action build;
        }

        class Invocation {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
        }

        static readonly List<Scene> scenes = new List<Scene>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static List<Invocation> invocations = new List<Invocation>();
        static List<Routine> routines = new List<Routine>();
        static List<Routine> endOfFrame = new List<Routine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static List<GameObject> built;
        static int pendingLoad = -1;

        /// <summary>
        /// Every line the game logged, in order.
        /// </summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>
        /// Where log lines go as they come (play prints them).
        /// </summary>
        public static Action<string> Output;
        public static bool Quitted { get; internal set; }
        public static string LoadedScene { get; private set; }

        /// <summary>
        /// The scene's pointer event triggers, as a full-screen EventTrigger would call them.
        /// </summary>
        public static readonly List<Action> PointerDown = new List<Action>();
        public static readonly List<Action> PointerUp = new List<Action>();

        public static void AddScene(string name, Action build) {
            scenes.Add(new Scene { name = name, build = build });
        }

        public static int SceneCount { get { return scenes.Count; } }

        public static int SceneIndex(string name) {
            return scenes.FindIndex(s => s.name == name);
        }

        /// <summary>
        /// A fresh player: no objects, no prefs, time and input at their start.
        /// </summary>
        public static void Reset() {
            foreach (GameObject go in objects.ToList())
                MarkDestroyed(go);
            objects.Clear();
            invocations.Clear();
            routines.Clear();
            endOfFrame.Clear();
            toDestroy.Clear();
            PointerDown.Clear();
            PointerUp.Clear();
            Logs.Clear();
            pendingLoad = -1;
            LoadedScene = null;
            Quitted = false;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Cursor.Reset();
            AudioListener.volume = 1;
            Application.Reset();
            Physics.Reset();
            Random.InitState(0);
        }

        public static void Log(string line) {
            Logs.Add(line);
            if (Output != null)
                Output(line);
        }

        internal static void Register(GameObject go) {
            objects.Add(go);
            if (built != null)
                built.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() {
            return objects.Where(go => !go.destroyed && !go.IsAsset).ToList();
        }

        public static List<GameObject> ActiveObjects() {
            return SceneObjects().Where(go => go.activeInHierarchy).ToList();
        }

        internal static List<GameObject> Tree(GameObject root) {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform.children)
                    list.Add(child.gameObject);
            return list;
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go) {
            return go.components.OfType<MonoBehaviour>().ToList();
        }

        /// <summary>
        /// Keeps an object of the scene out of it, as a prefab asset that Instantiate copies.
        /// </summary>
        public static GameObject MakeAsset(GameObject go) {
            go.transform.parent = null;
            go.assetRoot = true;
            return go;
        }

        // ---- messages ----

        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int args) {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) {
                        found = m;
                        break;
                    }
            methodCache[key] = found;
            return found;
        }

        /// <summary>
        /// Calls a message on one behaviour, the way Unity does: an exception is logged and the
        /// frame goes on. Returns whether the behaviour has the method.
        /// </summary>
        public static bool Call(MonoBehaviour mb, string name, params object[] args) {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null && args.Length == 1)
                m = FindMethod(mb.GetType(), name, 0);
            if (m == null)
                return false;
            object[] actual = m.GetParameters().Length == 0 ? new object[0] : args;
            try {
                m.Invoke(mb, actual);
            }
            catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object value) {
            bool received = false;
            foreach (MonoBehaviour mb in Behaviours(go))
                received |= value == null ? Call(mb, name) : Call(mb, name, value);
            return received;
        }

        static void Awaken(GameObject root) {
            foreach (GameObject go in Tree(root)) {
                if (!go.activeInHierarchy)
                    continue;
                foreach (MonoBehaviour mb in Behaviours(go))
                    Awaken(mb);
            }
        }

        static void Awaken(MonoBehaviour mb) {
            if (!mb.awoken) {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy)
                Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool wasActive) {
            if (built != null || go.IsAsset || wasActive == go.activeInHierarchy)
                return;
            if (go.activeInHierarchy)
                Awaken(go);
            else
                foreach (GameObject child in Tree(go))
                    foreach (MonoBehaviour mb in Behaviours(child))
                        if (mb.awoken && mb.enabled)
                            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b) {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || built != null || !mb.gameObject.activeInHierarchy || !mb.awoken)
                return;
            Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void ComponentAdded(Component c) {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && built == null && !c.gameObject.IsAsset && c.gameObject.activeInHierarchy)
                Awaken(mb);
        }

        // ---- Invoke and coroutines ----

        internal static void Invoke(MonoBehaviour owner, string method, float time) {
            if (FindMethod(owner.GetType(), method, 0) == null) {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method) {
            invocations.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            Resume(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        static void Resume(Routine r) {
            bool more;
            try {
                more = r.body.MoveNext();
            }
            catch (Exception e) {
                Debug.LogException(e);
                return;
            }
            if (!more)
                return;
            // Any other yielded value, such as WaitForSeconds or a nested coroutine, resumes on
            // the very next frame in this stub, unlike Unity, which waits out the seconds or the
            // inner coroutine first.
            if (r.body.Current is WaitForEndOfFrame)
                endOfFrame.Add(r);
            else
                routines.Add(r);
        }

        static bool Alive(MonoBehaviour mb) {
            return mb.gameObject == null ? !mb.destroyed : (bool)mb.gameObject && !mb.destroyed;
        }

        // ---- frames ----

        /// <summary>
        /// One frame of FrameLength seconds, scaled by Time.timeScale.
        /// </summary>
        public static void Step() {
            Time.Advance(FrameLength);

            List<Invocation> due = invocations.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList();
            foreach (Invocation i in due) {
                if (!invocations.Remove(i) || !Alive(i.owner))
                    continue;
                Call(i.owner, i.method);
            }

            List<MonoBehaviour> running = SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(Behaviours).Where(mb => mb.enabled && mb.awoken).ToList();
            foreach (MonoBehaviour mb in running)
                if (!mb.started && Alive(mb) && mb.enabled) {
                    mb.started = true;
                    Call(mb, "Start");
                }
            // Unlike Unity, no FixedUpdate or LateUpdate runs in this frame; Update is the only
            // per-frame message these scripts receive.
            foreach (MonoBehaviour mb in running)
                if (Alive(mb) && mb.isActiveAndEnabled && mb.started)
                    Call(mb, "Update");

            List<Routine> waiting = routines;
            routines = new List<Routine>();
            foreach (Routine r in waiting)
                if (Alive(r.owner))
                    Resume(r);

            waiting = endOfFrame;
            endOfFrame = new List<Routine>();
            foreach (Routine r in waiting)
                if (Alive(r.owner))
                    Resume(r);

            foreach (Object o in toDestroy.ToList())
                MarkDestroyed(o);
            toDestroy.Clear();
            Input.EndFrame();

            if (pendingLoad >= 0) {
                int index = pendingLoad;
                pendingLoad = -1;
                Load(index);
            }
        }

        public static void Wait(float seconds) {
            int frames = Mathf.FloorToInt(seconds / FrameLength + 0.5f);
            for (int i = 0; i < frames && !Quitted; i++)
                Step();
        }

        // ---- destroy ----

        internal static void Destroy(Object obj) {
            if ((object)obj != null && !toDestroy.Contains(obj))
                toDestroy.Add(obj);
        }

        /// <summary>
        /// Unlike Unity, which calls OnDisable and then OnDestroy on the scripts of a destroyed
        /// object, this stub only flags the object and its components as destroyed and drops them
        /// from the object list, so neither message is sent.
        /// </summary>
        static void MarkDestroyed(Object obj) {
            GameObject go = obj as GameObject;
            if (go != null) {
                foreach (GameObject g in Tree(go)) {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                        c.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent = null;
            }
            else {
                Component c = obj as Component;
                if (c != null && c.gameObject != null)
                    c.gameObject.components.Remove(c);
                obj.destroyed = true;
            }
            invocations.RemoveAll(i => !Alive(i.owner));
        }

        // ---- scene loading ----

        internal static void RequestLoad(int index) {
            if (index < 0 || index >= scenes.Count) {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoad = index;
        }

        /// <summary>
        /// Loads a scene at once: the objects not kept by DontDestroyOnLoad go, the builder runs,
        /// unset fields are filled, then Awake, OnEnable and OnLevelWasLoaded.
        /// </summary>
        public static void Load(int index) {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep && !g.IsAsset).ToList())
                MarkDestroyed(go);
            objects.RemoveAll(g => g.IsAsset);
            routines.RemoveAll(r => !Alive(r.owner));
            endOfFrame.RemoveAll(r => !Alive(r.owner));
            PointerDown.Clear();
            PointerUp.Clear();
            Application.loadedLevel = index;
            LoadedScene = scenes[index].name;
            Time.LevelLoaded();
            Log("Loaded scene " + index + " " + LoadedScene);

            built = new List<GameObject>();
            try {
                scenes[index].build();
                foreach (GameObject go in built.ToList())
                    foreach (Component c in go.components.ToList())
                        if (!IsEngineType(c.GetType()))
                            Fill(c, go, new HashSet<object>());
            }
            finally {
                List<GameObject> made = built;
                built = null;
                foreach (GameObject go in made)
                    if (!go.IsAsset && go.activeInHierarchy)
                        foreach (MonoBehaviour mb in Behaviours(go))
                            Awaken(mb);
            }
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour mb in Behaviours(go))
                        if (mb.enabled)
                            Call(mb, "OnLevelWasLoaded", index);
        }

        static bool IsEngineType(Type t) {
            return t.Assembly == typeof(Object).Assembly;
        }

        static bool Serialized(FieldInfo f) {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        static bool IsGroup(Type t) {
            return t.IsClass && t.IsSerializable && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !IsEngineType(t)
                && !(t.Namespace ?? "").StartsWith("System");
        }

        static bool IsBlankable(Type t) {
            return typeof(Object).IsAssignableFrom(t) && IsEngineType(t) && !typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract;
        }

        static Object Blank(Type t, GameObject owner, string name) {
            if (t == typeof(GameObject)) {
                GameObject go = new GameObject(name);
                go.transform.SetParent(owner.transform, false);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(t)) {
                GameObject go = new GameObject(name);
                go.transform.SetParent(owner.transform, false);
                return t == typeof(Transform) ? go.transform : go.AddComponent(t);
            }
            Object asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// Gives the fields Unity would deserialize and the builder left unset what Unity's scene
        /// would: blank engine objects, empty strings and arrays, created [Serializable] groups.
        /// </summary>
        static void Fill(object target, GameObject owner, HashSet<object> seen) {
            if (!seen.Add(target))
                return;
            for (Type t = target.GetType(); t != null && !IsEngineType(t); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!Serialized(f))
                        continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(target);
                    if (ft == typeof(string)) {
                        if (value == null)
                            f.SetValue(target, "");
                    }
                    else if (IsBlankable(ft)) {
                        if (value == null)
                            f.SetValue(target, Blank(ft, owner, f.Name));
                    }
                    else if (ft.IsArray) {
                        Type et = ft.GetElementType();
                        if (value == null) {
                            Array array = Array.CreateInstance(et, IsBlankable(et) ? BlankCount : 0);
                            for (int i = 0; i < array.Length; i++)
                                array.SetValue(Blank(et, owner, f.Name + "[" + i + "]"), i);
                            f.SetValue(target, array);
                        }
                        else if (IsGroup(et) || et == typeof(string))
                            FillElements((IList)value, et, owner, seen);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
                        if (value == null) {
                            value = Activator.CreateInstance(ft);
                            f.SetValue(target, value);
                        }
                        FillElements((IList)value, ft.GetGenericArguments()[0], owner, seen);
                    }
                    else if (IsGroup(ft)) {
                        if (value == null) {
                            value = Activator.CreateInstance(ft, true);
                            f.SetValue(target, value);
                        }
                        Fill(value, owner, seen);
                    }
                }
            }
        }

        static void FillElements(IList list, Type et, GameObject owner, HashSet<object> seen) {
            for (int i = 0; i < list.Count; i++) {
                if (et == typeof(string) && list[i] == null)
                    list[i] = "";
                else if (IsGroup(et) && list[i] != null)
                    Fill(list[i], owner, seen);
            }
        }

        // ---- Instantiate ----

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            if (position.HasValue)
                clone.transform.position = position.Value;
            if (rotation.HasValue)
                clone.transform.rotation = rotation.Value;
            foreach (Object copy in map.Values.ToList())
                if (copy is Component && !IsEngineType(copy.GetType()))
                    Remap(copy, map, 0);
            if (built == null && clone.activeInHierarchy)
                Awaken(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.SetActiveSilently(source.activeSelf);
            map[source] = go;
            foreach (Component c in source.components) {
                Component copy = (Component)c.CloneShallow();
                copy.gameObject = go;
                copy.OnCloned();
                if (c is Transform)
                    go.ReplaceTransform((Transform)copy);
                else
                    go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        /// <summary>
        /// Points references that lead inside the original at the copy's parts, and gives the copy
        /// its own [Serializable] groups, arrays and lists.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map, int depth) {
            if (value == null || depth > 8)
                return value;
            Object obj = value as Object;
            if (obj != null && depth > 0) {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsArray) {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Remap(array.GetValue(i), map, depth + 1), i);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    list.Add(Remap(item, map, depth + 1));
                return list;
            }
            if (obj == null && !IsGroup(t))
                return value;
            object target = obj != null ? value : memberwiseClone.Invoke(value, null);
            for (Type tt = t; tt != null && !IsEngineType(tt); tt = tt.BaseType)
                foreach (FieldInfo f in tt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsValueType && f.FieldType != typeof(string))
                        f.SetValue(target, Remap(f.GetValue(target), map, depth + 1));
            return target;
        }

        // ---- what the player does ----

        public static void SetMouse(float x, float y) {
            Input.mousePosition = new Vector3(x, y, 0);
        }

        public static void Press() {
            Input.button = true;
            foreach (Action a in PointerDown.ToList())
                a();
        }

        public static void Release() {
            Input.button = false;
            foreach (Action a in PointerUp.ToList())
                a();
        }

        public static void Key(KeyCode key) {
            Input.keysDown.Add(key);
        }

        public static GameObject Find(string name) {
            GameObject go = GameObject.Find(name);
            if (go == null)
                throw new ArgumentException("no active object named " + name);
            return go;
        }

        public static void Click(GameObject go) {
            Send(go, "OnMouseDown", null);
            Send(go, "OnMouseUp", null);
        }

        static Collider ColliderOf(GameObject go) {
            Collider c = go.GetComponent<Collider>();
            return c ?? go.AddComponent<BoxCollider>();
        }

        /// <summary>
        /// A trigger contact between two objects: each side's scripts get OnTriggerEnter with the
        /// other's collider.
        /// </summary>
        public static void Touch(GameObject a, GameObject b, string phase = "Enter") {
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            Send(a, "OnTrigger" + phase, cb);
            Send(b, "OnTrigger" + phase, ca);
        }

        public static void Hit(GameObject a, GameObject b) {
            if (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) {
                Send(a, "OnCollisionEnter2D", new Collision2D(b));
                Send(b, "OnCollisionEnter2D", new Collision2D(a));
            }
            else {
                Send(a, "OnCollisionEnter", new Collision(b));
                Send(b, "OnCollisionEnter", new Collision(a));
            }
        }

        public static void PlayState(GameObject go, string state) {
            Animator animator = go.GetComponent<Animator>();
            if (animator == null)
                throw new ArgumentException(go.name + " has no Animator");
            animator.Play(state);
        }

        public static void ApplicationPause(bool paused) {
            foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour mb in Behaviours(go))
                    Call(mb, "OnApplicationPause", paused);
        }

        /// <summary>
        /// The active objects' texts, each as "name: text".
        /// </summary>
        public static List<string> Screen() {
            return SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<UI.Text>())
                .Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.name + ": " + t.text).ToList();
        }
    }
}
