// Stands in for the Unity engine: game objects, their components and transforms, and the
// behaviours' coroutines and timers.
using System.Collections;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only a GameObject can be destroyed here, while Unity's Destroy takes any Object,
        /// components included.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// SetActive only flips the flag here; Unity also calls OnEnable or OnDisable on the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Awake waits for the next Engine.Frame here, while Unity runs Awake at once when a
        /// component is added to an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.CompareTag(tag));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        /// <summary>Calls a message such as Update by name, private or public, as the engine does.</summary>
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>Position and rotation relative to the parent; rotations follow the engine's
    /// z, then x, then y order of Euler angles in degrees.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        Vector3 localPosition;
        N.Quaternion localRotation = N.Quaternion.Identity;

        public Transform parent
        {
            get => parentTransform;
            set { var p = position; var r = rotation; parentTransform = value; position = p; rotation = r; }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(parent.rotation, localPosition);
            set => localPosition = parent == null ? value : Turn(N.Quaternion.Inverse(parent.rotation), value - parent.position);
        }

        N.Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : N.Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => Turn(rotation, Vector3.forward);
        public Vector3 right => Turn(rotation, Vector3.right);
        public Vector3 up => Turn(rotation, Vector3.up);
        public Vector3 eulerAngles => Euler(rotation);

        public Vector3 localEulerAngles
        {
            get => Euler(localRotation);
            set => localRotation = Quaternion(value);
        }

        public void Rotate(Vector3 eulers) => localRotation *= Quaternion(eulers);

        public void LookAt(Vector3 worldPosition)
        {
            var f = (worldPosition - position).normalized;
            if (f.magnitude > 0)
                rotation = Quaternion(new Vector3(-MathF.Asin(f.y), MathF.Atan2(f.x, f.z), 0) * (180 / MathF.PI));
        }

        static N.Quaternion Quaternion(Vector3 degrees)
        {
            var r = degrees * (MathF.PI / 180);
            return N.Quaternion.CreateFromYawPitchRoll(r.y, r.x, r.z);
        }

        static Vector3 Euler(N.Quaternion q)
        {
            Vector3 f = Turn(q, Vector3.forward), r = Turn(q, Vector3.right), u = Turn(q, Vector3.up);
            return new Vector3(Degrees(MathF.Asin(Mathf.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
        }

        static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;

        static Vector3 Turn(N.Quaternion q, Vector3 v)
        {
            var t = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q);
            return new Vector3(t.X, t.Y, t.Z);
        }
    }
}
