// Stand-in for the Unity engine (the host program), which can't be had here: only the types and
// members that the scripts in src/ call, and what a host needs to build a scene and run frames
// (Engine). It renders nothing; it keeps objects, runs their scripts frame by frame, casts rays
// against box colliders and does the transform math.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// This stub ignores the type; in Unity, RequireComponent makes AddComponent also add the
    /// required component.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    /// <summary>What the host calls: runs frames, loads scenes, starts anew.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static string sceneToLoad;
        /// <summary>Builds the scene of the given name, for SceneManager.LoadScene.</summary>
        public static Action<string> BuildScene;
        public static string scene;
        public static bool quitRequested;

        /// <summary>Destroys every object and sets time and input back to their start.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) o.Kill();
            doomed.Clear();
            sceneToLoad = null;
            quitRequested = false;
            Time.time = 0;
            Input.mousePosition = default;
            Array.Clear(Input.held); Array.Clear(Input.wasHeld);
        }

        /// <summary>One frame: Awake, Start (not for what Awake destroyed), Update, the due coroutines, LateUpdate, then destruction and scene loading.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            foreach (var b in Live()) if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in Live()) if (!b.started && b.enabled && !doomed.Contains(b.gameObject)) { b.started = true; Call(b, "Start"); }
            foreach (var b in Live()) if (b.started && b.enabled) Call(b, "Update");
            foreach (var b in Live()) b.Resume();
            foreach (var b in Live()) if (b.started && b.enabled) Call(b, "LateUpdate");
            foreach (var o in doomed) o.Kill();
            doomed.Clear();
            Array.Copy(Input.held, Input.wasHeld, 3);
            if (sceneToLoad == null) return;
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) o.Kill();
            scene = sceneToLoad;
            sceneToLoad = null;
            BuildScene(scene);
        }

        static List<MonoBehaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Call(MonoBehaviour b, string name)
        {
            if (!b.gameObject.activeInHierarchy) return;
            for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m == null) continue;
                try { m.Invoke(b, null); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                return;
            }
        }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool Dead => destroyed;
        internal virtual void Kill() => destroyed = true;

        public static bool operator ==(Object a, Object b) => (a is null || a.Dead) && (b is null || b.Dead) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null || o.Dead);
        public override bool Equals(object o) => o is Object x && this == x;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) => Engine.doomed.Add(o);
        /// <summary>
        /// This stub casts to GameObject, so passing a component throws, whereas Unity keeps the
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public Transform transform;
        public bool activeSelf = true;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// A name containing '/' is matched whole here, whereas Unity reads it as a path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal override void Kill()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (var child in transform.children) child.gameObject.Kill();
        }

        /// <summary>Adds a component without waking it, and gives its serialized strings, arrays and lists an empty value, as the serializer does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Frame here, whereas Unity runs Awake inside
            // AddComponent when the object is active.
            var c = new T { gameObject = this };
            for (var t = typeof(T); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var type = f.FieldType;
                    if (f.GetValue(c) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (type == typeof(string)) f.SetValue(c, "");
                    else if (type.IsArray) f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(type));
                }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(o => o.components.OfType<T>()).ToArray();

        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return Enumerable.Empty<GameObject>();
            return transform.children.SelectMany(c => c.gameObject.Tree(includeInactive)).Prepend(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        List<(IEnumerator routine, float due)> routines = new List<(IEnumerator, float)>();

        /// <summary>Runs the routine to its first yield at once.</summary>
        public void StartCoroutine(IEnumerator routine) => Step(routine);
        public void StopAllCoroutines() => routines.Clear();

        void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        /// <summary>
        /// Coroutines of an inactive object are only paused here and resume when it is activated
        /// again, whereas Unity stops them when the object is deactivated.
        /// </summary>
        internal void Resume()
        {
            var due = routines.Where(r => r.due <= Time.time).ToList();
            routines.RemoveAll(due.Contains);
            foreach (var r in due) Step(r.routine);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Sets the parent; the local position, rotation and scale stay as they are.</summary>
        public void SetParent(Transform p)
        {
            // Unity's SetParent keeps the world position by default and changes the local values.
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Scale(parent.rotation.Inverse() * (value - parent.position), parent.lossyScale.Inverse());
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.Inverse() * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.Num), angle * Mathf.Deg2Rad));
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>Turns the forward axis to the point, keeping the world's up (no roll).</summary>
        public void LookAt(Vector3 point)
        {
            var d = point - position;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        public void Translate(Vector3 move, Space space) => position += space == Space.Self ? rotation * move : move;
    }

    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        internal N.Vector3 Num => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal Vector3 Inverse() => new Vector3(1 / x, 1 / y, 1 / z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.Num + b.Num);
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.Num - b.Num);
        public static Vector3 operator *(Vector3 a, float k) => From(a.Num * k);
        public static Vector3 operator *(float k, Vector3 a) => From(a.Num * k);
        public static Vector3 operator /(Vector3 a, float k) => From(a.Num / k);
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        internal Quaternion(N.Quaternion q) => this.q = q;
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        internal Quaternion Inverse() => new Quaternion(N.Quaternion.Inverse(q));

        /// <summary>Rotates about z, then x, then y, as the engine does; a positive x looks down.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        /// <summary>The angles of Euler, each in 0..360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                var f = this * new Vector3(0, 0, 1);
                var r = this * new Vector3(1, 0, 0);
                var u = this * new Vector3(0, 1, 0);
                float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
            }
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Num, a.q));
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float SmoothStep(float from, float to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            t = -2 * t * t * t + 3 * t * t;
            return to * t + from * (1 - t);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Errors go to standard output like Log, mixed in with the tour's output.
        /// </summary>
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// This stub only sets the flag; Tour.Run stops running frames once it is set.
        /// </summary>
        public static void Quit() => Engine.quitRequested = true;
    }

    public enum KeyCode { Mouse0, Mouse1, Mouse2 }

    /// <summary>The host sets the mouse frame by frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool[] held = new bool[3];
        internal static bool[] wasHeld = new bool[3];
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => held[button] && !wasHeld[button];
        /// <summary>
        /// These key codes are 0, 1 and 2 and index the mouse arrays directly, unlike Unity's
        /// KeyCode values.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => !held[(int)key] && wasHeld[(int)key];
    }

    public struct LayerMask
    {
        int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box collider on an active object of a layer in the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            var nearest = maxDistance;
            var d = N.Vector3.Normalize(direction.Num);
            foreach (var box in Engine.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0).SelectMany(o => o.components.OfType<BoxCollider>()))
            {
                if (!box.enabled) continue;
                var t = box.transform;
                var inverse = t.rotation.Inverse();
                var scale = t.lossyScale.Inverse().Num;
                var o = (inverse * (origin - t.position)).Num * scale;
                var v = (inverse * Vector3.From(d)).Num * scale;
                float near = 0, far = nearest;
                for (int i = 0; i < 3; i++)
                {
                    float a = (-0.5f - o[i]) / v[i], b = (0.5f - o[i]) / v[i];
                    if (float.IsNaN(a) || float.IsNaN(b)) { far = -1; break; }
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (near > far) continue;
                nearest = near;
                hit.collider = box;
            }
            return hit.collider != null;
        }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The screen size is fixed here, whereas Unity takes it from the real display.
        /// </summary>
        public int pixelWidth = 1280, pixelHeight = 720;
        /// <summary>
        /// This gives the first active camera, whereas Unity picks the camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; values = new Dictionary<string, object>(source.values); }
        public void SetFloat(string property, float value) => values[property] = value;
        public void SetColor(string property, Color value) => values[property] = value;
        public float GetFloat(string property) => values.TryGetValue(property, out var v) ? (float)v : 0;
        public Color GetColor(string property) => values.TryGetValue(property, out var v) ? (Color)v : default;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material own;
        /// <summary>The first read makes this renderer's own copy of the shared material.</summary>
        public Material material { get => own ??= sharedMaterial = new Material(sharedMaterial ?? new Material()); set => own = sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Mesh : Object { public Vector2[] uv = new Vector2[0]; }
    public class MeshFilter : Component { public Mesh mesh = new Mesh(); }
    public class Canvas : Behaviour { }

    /// <summary>Plays no animation: only its speed is kept.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public void SetBool(string name, bool value) { }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>How often it was played: this stand-in makes no sound.</summary>
        public int timesPlayed;
        public void Play() => timesPlayed++;
    }
}

namespace UnityEngine.UI
{
    public class Scrollbar : Behaviour { public float value; }

    public class Image : Behaviour
    {
        public enum Type { Simple, Filled }
        public enum FillMethod { Radial360 }
        public enum Origin360 { Bottom }
        public Type type;
        public FillMethod fillMethod;
        public int fillOrigin;
        public float fillAmount = 1;
        public Color color = Color.white;
        Material own;
        public Material material { get => own ??= new Material(); set => own = value; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame, destroys what DontDestroyOnLoad did not keep and has the host build the scene.</summary>
        public static void LoadScene(string name) => Engine.sceneToLoad = name;
    }
}
