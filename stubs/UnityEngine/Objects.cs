// Stand-in for the Unity engine's scene objects: game objects, components, transforms, behaviours,
// coroutines and the frame loop, which the host drives by hand through Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
    }

    public class Object
    {
        private string objectName;

        internal bool destroyed;

        public virtual string name
        {
            get { return this.objectName; }
            set { this.objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        /// <summary>
        /// Only this conversion treats a destroyed object as missing; there is no == overload here,
        /// so a destroyed object still compares unequal to null, unlike Unity, where it compares
        /// equal.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, copies);
            copy.name = source.name + "(Clone)";
            foreach (Object made in copies.Values)
            {
                if (made is Component madeComponent && !(madeComponent is Transform))
                {
                    RemapFields(madeComponent, copies);
                }
            }
            copy.AwakenTree();
            return (T)copies[original];
        }

        /// <summary>
        /// Unity defers destruction until after the current Update loop and calls OnDestroy; here
        /// the object is detached and marked destroyed at once, and no callback runs.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                gameObject.MarkDestroyed();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.MarkDestroyed();
            }
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.parent = parent;
            copies[source] = copy;
            copies[source.transform] = copy.transform;

            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }

                // Unity clones through serialization, so fields it does not serialize get their
                // initial values; MemberwiseClone here copies every field and leaves lists and
                // arrays shared with the original.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.destroyed = false;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }

                copy.components.Add(clone);
                if (clone is Behaviour registered)
                {
                    Engine.behaviours.Add(registered);
                }

                copies[component] = clone;
            }

            foreach (Transform child in source.transform.Children())
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }

            return copy;
        }

        // Points every field that refers to something in the original hierarchy at its copy.
        private static void RemapFields(Component component, Dictionary<Object, Object> copies)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object counterpart))
                    {
                        field.SetValue(component, counterpart);
                    }
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            this.transform = new Transform();
            this.transform.gameObject = this;
            this.components.Add(this.transform);
        }

        public Transform transform { get; }

        /// <summary>
        /// Any string is accepted here, whereas Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = this.transform.parent;
                return this.activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is called here, and deactivating calls nothing at
        /// all.
        /// </summary>
        public void SetActive(bool value)
        {
            this.activeSelf = value;
            if (value)
            {
                this.AwakenTree();
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in this.components)
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = this.GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            this.CollectComponents(found, includeInactive);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            this.components.Add(component);
            if (component is Behaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }

            if (component is MonoBehaviour monoBehaviour && this.activeInHierarchy)
            {
                monoBehaviour.Awaken();
            }

            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in this.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    MethodInfo method = MonoBehaviour.FindMessageMethod(behaviour.GetType(), methodName);
                    if (method != null)
                    {
                        object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
                        method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
                        received = true;
                    }
                }
            }

            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Calls Awake on every behaviour in this subtree that is now active in the hierarchy and has not had it yet.
        internal void AwakenTree()
        {
            if (!this.activeInHierarchy)
            {
                return;
            }

            foreach (Component component in this.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    behaviour.Awaken();
                }
            }

            foreach (Transform child in this.transform.Children())
            {
                child.gameObject.AwakenTree();
            }
        }

        internal void MarkDestroyed()
        {
            this.destroyed = true;
            foreach (Component component in this.components)
            {
                component.MarkDestroyed();
            }

            foreach (Transform child in this.transform.Children())
            {
                child.gameObject.MarkDestroyed();
            }
        }

        private void CollectComponents<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !this.activeInHierarchy)
            {
                return;
            }

            foreach (Component component in this.components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }

            foreach (Transform child in this.transform.Children())
            {
                child.gameObject.CollectComponents(found, includeInactive);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public override string name
        {
            get { return this.gameObject.name; }
            set { this.gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return this.gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return this.gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal void MarkDestroyed()
        {
            this.destroyed = true;
            if (this is Behaviour behaviour)
            {
                Engine.behaviours.Remove(behaviour);
            }
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get
            {
                return this.parentTransform;
            }

            // Unity keeps the world position, rotation and scale when the parent changes; this
            // keeps the local values, so the world pose moves with the new parent.
            set
            {
                if (this.parentTransform != null)
                {
                    this.parentTransform.children.Remove(this);
                }

                this.parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return this.localRotation.eulerAngles; }
            set { this.localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 position
        {
            get
            {
                return this.parentTransform == null ? this.localPosition : this.parentTransform.TransformPoint(this.localPosition);
            }

            set
            {
                this.localPosition = this.parentTransform == null ? value : this.parentTransform.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return this.parentTransform == null ? this.localRotation : this.parentTransform.rotation * this.localRotation;
            }

            set
            {
                this.localRotation = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value;
            }
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = this.localPosition + this.localRotation * Vector3.Scale(this.localScale, point);
            return this.parentTransform == null ? local : this.parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = this.parentTransform == null ? point : this.parentTransform.InverseTransformPoint(point);
            Vector3 unrotated = Quaternion.Inverse(this.localRotation) * (inParent - this.localPosition);
            return new Vector3(unrotated.x / this.localScale.x, unrotated.y / this.localScale.y, unrotated.z / this.localScale.z);
        }

        internal Transform[] Children()
        {
            return this.children.ToArray();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Changing this calls no OnEnable or OnDisable, unlike Unity; it only gates Start, Update
        /// and the other steps through isRunning.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> lifecycleMethods = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;

        internal bool isRunning
        {
            get { return !this.destroyed && this.enabled && this.gameObject.activeInHierarchy; }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.Step(coroutine);
            if (!coroutine.done)
            {
                Engine.coroutines.Add(coroutine);
            }

            return coroutine;
        }

        internal void Awaken()
        {
            if (this.awoken)
            {
                return;
            }

            this.awoken = true;
            this.CallLifecycle("Awake");
        }

        internal object CallLifecycle(string methodName)
        {
            Type type = this.GetType();
            if (!lifecycleMethods.TryGetValue((type, methodName), out MethodInfo method))
            {
                method = FindLifecycleMethod(type, methodName);
                lifecycleMethods[(type, methodName)] = method;
            }

            return method == null ? null : method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static MethodInfo FindMessageMethod(Type type, string methodName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(flags))
                {
                    if (method.Name == methodName && method.GetParameters().Length <= 1)
                    {
                        return method;
                    }
                }
            }

            return null;
        }

        private static MethodInfo FindLifecycleMethod(Type type, string methodName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }

            return null;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal double wakeTime;
        internal int steppedFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // The frame loop. Not Unity API: the host calls Frame once per frame.
    public static class Engine
    {
        // Game time is kept in double and compared with this slack, so that float steps
        // such as 5 x 0.02 still reach a 0.1 second wait in the fifth frame.
        private const double Slack = 1e-6;

        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        private static double clock;
        private static double fixedClock;

        public static void Frame(float deltaTime)
        {
            float scaled = deltaTime * Time.timeScale;
            clock += scaled;
            Time.time = (float)clock;
            Time.deltaTime = scaled;
            Time.frameCount++;

            while (fixedClock + Time.fixedDeltaTime <= clock + Slack)
            {
                fixedClock += Time.fixedDeltaTime;
                // FixedUpdate sees the whole frame's Time.time and Time.deltaTime, unlike Unity,
                // which gives fixedTime and fixedDeltaTime there; behaviours that have not had
                // Start yet skip these steps, whereas Unity calls Start before the first
                // FixedUpdate.
                RunAll("FixedUpdate");
            }

            foreach (MonoBehaviour behaviour in Snapshot())
            {
                if (!behaviour.started && behaviour.isRunning)
                {
                    behaviour.started = true;
                    if (behaviour.CallLifecycle("Start") is IEnumerator routine)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }

            RunAll("Update");

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                    continue;
                }

                if (coroutine.steppedFrame == Time.frameCount || coroutine.wakeTime > clock + Slack)
                {
                    continue;
                }

                Step(coroutine);
                if (coroutine.done)
                {
                    coroutines.Remove(coroutine);
                }
            }

            RunAll("LateUpdate");
            Input.ClearKeys();
        }

        internal static void Step(Coroutine coroutine)
        {
            coroutine.steppedFrame = Time.frameCount;
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                return;
            }

            // Only WaitForSeconds delays; any other yielded value, a Coroutine included, resumes
            // in the next frame after Update, whereas Unity waits for a yielded coroutine to
            // finish.
            coroutine.wakeTime = coroutine.routine.Current is WaitForSeconds wait ? clock + wait.seconds : clock;
        }

        private static void RunAll(string methodName)
        {
            foreach (MonoBehaviour behaviour in Snapshot())
            {
                if (behaviour.started && behaviour.isRunning)
                {
                    behaviour.CallLifecycle(methodName);
                }
            }
        }

        private static List<MonoBehaviour> Snapshot()
        {
            List<MonoBehaviour> snapshot = new List<MonoBehaviour>();
            foreach (Behaviour behaviour in behaviours)
            {
                if (behaviour is MonoBehaviour monoBehaviour)
                {
                    snapshot.Add(monoBehaviour);
                }
            }

            return snapshot;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type argument is ignored, so AddComponent adds no required components, unlike Unity.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }
}
