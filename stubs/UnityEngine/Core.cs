/*
 * Stand-in for Unity's object model: Object, GameObject, Component, Transform, RectTransform,
 * Behaviour, MonoBehaviour, ScriptableObject and StateMachineBehaviour. Objects live in the host's
 * loaded scenes (see Host.cs), which also runs their messages, Invokes and coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object {
        string objectName = "";
        internal bool destroyed;

        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        public static void Destroy(Object obj) {
            Host.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj) {
            // A child object marks its whole root to be kept here, while Unity's DontDestroyOnLoad
            // works only on root objects.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original) {
            return Host.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            return Host.Instantiate(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Host.Instantiate(original, null, null);
        }

        internal Object CloneShallow() {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        static bool IsNull(Object o) {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool assetRoot;
        Transform ownTransform;
        bool isActive = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.gameObject = this;
            components.Add(ownTransform);
            Host.Register(this);
        }

        public Transform transform { get { return ownTransform; } }
        public bool activeSelf { get { return isActive; } }
        public bool activeInHierarchy {
            get { return !destroyed && isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool active {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }
        internal bool IsAsset { get { return transform.root.gameObject.assetRoot; } }

        public void SetActive(bool value) {
            if (isActive == value)
                return;
            bool was = activeInHierarchy;
            isActive = value;
            Host.ActiveChanged(this, was);
        }

        internal void SetActiveSilently(bool value) {
            isActive = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type) {
            if (type == typeof(RectTransform) || typeof(UI.Graphic).IsAssignableFrom(type)) {
                if (!(ownTransform is RectTransform))
                    ownTransform = ownTransform.BecomeRect();
                if (type == typeof(RectTransform))
                    return ownTransform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Host.ComponentAdded(c);
            return c;
        }

        internal void ReplaceTransform(Transform t) {
            components[components.IndexOf(ownTransform)] = t;
            ownTransform = t;
        }

        public T GetComponent<T>() {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type) {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) {
            if (!Host.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) {
            bool received = false;
            foreach (GameObject go in Host.Tree(this))
                if (go.activeInHierarchy)
                    received |= Host.Send(go, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) {
            // Only each object's own name is compared, so a path such as "Parent/Child" is not
            // followed down the hierarchy as Unity's Find does.
            foreach (GameObject go in Host.SceneObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Host.SceneObjects())
                if (go.tag == tag && go.activeInHierarchy)
                    found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public string tag {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }
        public override string name {
            get { return gameObject != null ? gameObject.name : base.name; }
            set {
                if (gameObject != null)
                    gameObject.name = value;
                else
                    base.name = value;
            }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object value) { gameObject.BroadcastMessage(methodName, value); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, value, options); }

        /// <summary>
        /// Called on a component copied by Instantiate, to give it its own engine state.
        /// </summary>
        internal virtual void OnCloned() { }
    }

    public class Transform : Component {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            // With worldPositionStays, only position and rotation are restored and localScale is
            // left as it was, whereas Unity also adjusts the scale to keep the world scale.
            Vector3 p = position;
            Quaternion r = rotation;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays) {
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 lossyScale {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p) {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        /// <summary>
        /// Moves along the transform's own axes, as Unity's default Space.Self.
        /// </summary>
        public void Translate(Vector3 translation) {
            position += rotation * translation;
        }

        public void LookAt(Vector3 worldPosition) {
            Vector3 dir = worldPosition - position;
            if (dir.magnitude > 1e-5f)
                rotation = Quaternion.LookRotation(dir);
        }

        internal Transform BecomeRect() {
            RectTransform rect = new RectTransform();
            rect.gameObject = gameObject;
            rect.localPosition = localPosition;
            rect.localRotation = localRotation;
            rect.localScale = localScale;
            rect.children = children;
            rect.parentTransform = parentTransform;
            if (parentTransform != null)
                parentTransform.children[parentTransform.children.IndexOf(this)] = rect;
            foreach (Transform child in children)
                child.parentTransform = rect;
            gameObject.ReplaceTransform(rect);
            return rect;
        }

        internal override void OnCloned() {
            children = new List<Transform>();
            parentTransform = null;
        }
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }

    public class Behaviour : Component {
        bool isEnabled = true;

        public bool enabled {
            get { return isEnabled; }
            set {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                Host.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time) {
            Host.Invoke(this, methodName, time);
        }

        public void CancelInvoke() {
            Host.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName) {
            Host.CancelInvoke(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine) {
            return Host.StartCoroutine(this, routine);
        }

        public static void print(object message) {
            Debug.Log(message);
        }

        internal override void OnCloned() {
            awoken = false;
            started = false;
        }
    }

    public class ScriptableObject : Object { }

    public class StateMachineBehaviour : ScriptableObject {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Coroutine { }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute {
        /// <summary>
        /// The stub drops min and max, while Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
