/*
 * Stand-in for Unity's built-in components and assets: Animator (parameters kept and readable,
 * states registered by the scene and played by the host), physics (bodies keep their values and
 * the forces added; Raycast against box colliders; contacts come from the host), and plain holders
 * for sound, particles, sprites, textures, text assets, the camera and the phone's Java bridge.
 * Nothing is rendered, simulated or animated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine {
    public struct AnimatorStateInfo {
        internal string stateName;
        internal string stateTag;

        public bool IsTag(string tag) { return stateTag != null && stateTag == tag; }
    }

    public class Animator : Behaviour {
        class State {
            public string name;
            public string tag;
            public int layer;
            public StateMachineBehaviour[] behaviours;
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<string, State> states = new Dictionary<string, State>();
        Dictionary<int, State> current = new Dictionary<int, State>();

        /// <summary>
        /// The hash here is built as hash times 31 plus each character, so it gives other numbers
        /// than Unity's StringToHash for the same name.
        /// </summary>
        public static int StringToHash(string name) {
            int hash = 0;
            foreach (char c in name)
                hash = hash * 31 + c;
            return hash;
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// Nothing consumes the trigger in this stub: it reads true until ResetTrigger. In Unity, a
        /// transition that fires on it resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }

        /// <summary>
        /// A bool or a trigger (true while set).
        /// </summary>
        public bool GetBool(string name) {
            object v;
            return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
        }

        public float GetFloat(string name) {
            object v;
            return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0;
        }

        /// <summary>
        /// Nothing plays here, so there is nothing to stop.
        /// </summary>
        public void Stop() { }

        /// <summary>
        /// Host side: a state of the controller, with its tag and StateMachineBehaviours.
        /// </summary>
        public void AddState(string name, string tag = "", int layer = 0, params StateMachineBehaviour[] behaviours) {
            states[name] = new State { name = name, tag = tag, layer = layer, behaviours = behaviours };
        }

        /// <summary>
        /// The animation now plays this state: the old state of its layer exits, the new one enters.
        /// </summary>
        public void Play(string stateName) {
            State next;
            if (!states.TryGetValue(stateName, out next)) {
                Debug.LogError("Animator.Play: State could not be found: " + stateName);
                return;
            }
            // The exit and enter callbacks run at once, inside this call, whereas Unity runs them
            // during a later Animator update.
            State old;
            if (current.TryGetValue(next.layer, out old))
                foreach (StateMachineBehaviour b in old.behaviours)
                    b.OnStateExit(this, Info(old), old.layer);
            current[next.layer] = next;
            foreach (StateMachineBehaviour b in next.behaviours)
                b.OnStateEnter(this, Info(next), next.layer);
        }

        static AnimatorStateInfo Info(State s) {
            return s == null ? new AnimatorStateInfo() : new AnimatorStateInfo { stateName = s.name, stateTag = s.tag };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            State s;
            current.TryGetValue(layerIndex, out s);
            return Info(s);
        }

        /// <summary>
        /// No transition is ever under way here.
        /// </summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) {
            return new AnimatorStateInfo();
        }

        internal override void OnCloned() {
            parameters = new Dictionary<string, object>(parameters);
            states = new Dictionary<string, State>(states);
            current = new Dictionary<int, State>(current);
        }
    }

    // ---- physics ----

    public class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public List<Vector3> forces = new List<Vector3>();

        /// <summary>
        /// The force is only recorded in forces and velocity is not changed, unlike Unity, where
        /// the physics step applies it.
        /// </summary>
        public void AddForce(Vector3 force) { forces.Add(force); }
        public void AddRelativeForce(Vector3 force) { forces.Add(transform.rotation * force); }

        internal override void OnCloned() {
            forces = new List<Vector3>();
        }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public List<Vector2> forces = new List<Vector2>();
        public float torque;

        public void AddForce(Vector2 force) { forces.Add(force); }
        public void AddTorque(float torque) { this.torque += torque; }

        internal override void OnCloned() {
            forces = new List<Vector2>();
        }
    }

    public class Collision {
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }

        public Collision(GameObject other) {
            gameObject = other;
        }
    }

    public class Collision2D {
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }

        public Collision2D(GameObject other) {
            gameObject = other;
        }
    }

    public static class Physics {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
                ignored.Add(pair);
            else
                ignored.Remove(pair);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) {
            return ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        internal static void Reset() {
            ignored.Clear();
        }

        /// <summary>
        /// The nearest enabled BoxCollider on the mask whose box (axis-aligned, scaled) the ray
        /// crosses within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Host.SceneObjects()) {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                // Only BoxColliders are tested, as axis-aligned boxes that ignore rotation, so a
                // sphere collider is never hit.
                foreach (BoxCollider box in go.components.OfType<BoxCollider>()) {
                    if (!box.enabled)
                        continue;
                    Vector3 s = Vector3.Scale(box.transform.lossyScale, box.size);
                    Vector3 c = box.transform.TransformPoint(box.center);
                    float d;
                    if (Crosses(ray, c - s / 2, c + s / 2, out d) && d <= maxDistance && d < best) {
                        best = d;
                        hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, distance = d, collider = box };
                    }
                }
            }
            return best < float.MaxValue;
        }

        static bool Crosses(Ray ray, Vector3 min, Vector3 max, out float distance) {
            // Because near starts at 0, a ray whose origin lies inside a box hits it at distance
            // 0, where Unity's Raycast does not detect a collider that contains the origin.
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            distance = 0;
            for (int i = 0; i < 3; i++) {
                if (Math.Abs(d[i]) < 1e-6f) {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                    return false;
            }
            distance = near;
            return true;
        }
    }

    public static class Physics2D {
        /// <summary>
        /// The setting is dropped here, unlike Unity, which stores it for 2D physics.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
    }

    // ---- plain holders ----

    public class AudioSource : Behaviour {
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public int timesPlayed { get; private set; }

        /// <summary>
        /// No sound plays, and isPlaying stays true after this, because nothing ends the clip as it
        /// does in Unity.
        /// </summary>
        public void Play() {
            isPlaying = true;
            timesPlayed++;
        }
    }

    public class ParticleSystem : Component {
        public float startRotation;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Component {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class Texture : Object {
        public int width;
        public int height;
    }

    public class Texture2D : Texture {
        public Texture2D() { }

        /// <summary>
        /// The format and mip chain are ignored, and the texture holds no pixels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true) {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Nothing is rendered here, so the texture stays blank.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>
        /// A blank (black) PNG of the texture's size.
        /// </summary>
        public byte[] EncodeToPNG() {
            int w = Math.Max(1, width), h = Math.Max(1, height);
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true)) {
                byte[] row = new byte[1 + w * 3];
                for (int y = 0; y < h; y++)
                    z.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)w);
            WriteBigEndian(header, 4, (uint)h);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBigEndian(byte[] b, int at, uint v) {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data) {
            byte[] head = new byte[8];
            WriteBigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
                head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Skip(4).Concat(data)) {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            WriteBigEndian(tail, 0, ~crc);
            s.Write(tail, 0, 4);
        }
    }

    public class TextAsset : Object {
        public string text = "";

        public TextAsset() { }

        public TextAsset(string text) {
            this.text = text;
        }
    }

    public class Camera : Behaviour {
        public float pixelsPerUnit = 100;

        /// <summary>
        /// The active camera tagged MainCamera.
        /// </summary>
        public static Camera main {
            get {
                // Unity's Camera.main returns only an enabled camera, but the component's enabled
                // flag is not checked here.
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null)
                        return c;
                }
                return null;
            }
        }

        /// <summary>
        /// A linear mapping: the screen's centre is the camera's position, pixelsPerUnit pixels
        /// make a unit, and z is the distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / pixelsPerUnit, c.y + (p.y - Screen.height / 2f) / pixelsPerUnit, c.z + p.z);
        }
    }

    /// <summary>
    /// The phone's Java side: nothing runs, each call is printed.
    /// </summary>
    public class AndroidJavaObject {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) {
            this.className = className;
            Print("new", args);
        }

        protected void Print(string member, object[] args) {
            Host.Log("Android " + className + "." + member + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        public void Call(string methodName, params object[] args) { Print(methodName, args); }

        public T Call<T>(string methodName, params object[] args) {
            Print(methodName, args);
            return Result<T>(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args) {
            Print(methodName, args);
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName) {
            Print(fieldName, new object[0]);
            return Result<T>(fieldName);
        }

        /// <summary>
        /// Results come from the member's name, not from Java: an object result is a new printing
        /// AndroidJavaObject named after the member, and a string result is the member's own name,
        /// so GetStatic&lt;string&gt;("ACTION_SEND") gives "ACTION_SEND". Any other type gives its
        /// default.
        /// </summary>
        static T Result<T>(string member) {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(member);
            if (typeof(T) == typeof(string))
                return (T)(object)member;
            return default(T);
        }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
