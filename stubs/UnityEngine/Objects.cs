// Stand-in for the Unity engine, which can't run here: scene objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Marks a private field that the scene loader sets
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public enum PrimitiveType
    {
        Cylinder
    }

    /// <summary>
    /// Base of everything a scene or an asset holds
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// A copy of a material, or of a component's whole game object put into the active scene
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)original.Copy();
        }

        /// <summary>
        /// Takes a game object and its children out of their scene, or a material out of the live ones
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            obj.Release();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return SceneManager.active.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        internal virtual Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        internal virtual void Release()
        {
        }
    }

    /// <summary>
    /// A named object of the scene holding a transform and other components
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene scene;

        /// <summary>
        /// Creates the object in the active scene
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene = SceneManager.active;
            scene?.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public static GameObject Find(string name)
        {
            return SceneManager.active.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        /// <summary>
        /// A cylinder of height 2 and radius 0.5 along its local y axis
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var primitive = new GameObject(type.ToString());
            primitive.AddComponent<MeshRenderer>();
            primitive.AddComponent<CapsuleCollider>();
            return primitive;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Components of this object and of its active children, at any depth
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Descendants().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        internal IEnumerable<GameObject> Descendants()
        {
            return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Descendants()));
        }

        internal override Object Copy()
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components.Skip(1))
            {
                var componentCopy = (Component)component.MemberwiseCopy();
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
            }
            foreach (var child in transform.children)
            {
                var childCopy = (GameObject)child.gameObject.Copy();
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal override void Release()
        {
            transform.parent?.children.Remove(transform);
            foreach (var item in Descendants().ToList())
            {
                item.scene?.objects.Remove(item);
                item.scene = null;
            }
        }
    }

    /// <summary>
    /// A part of a game object
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal object MemberwiseCopy()
        {
            return MemberwiseClone();
        }

        internal override Object Copy()
        {
            var copy = (GameObject)gameObject.Copy();
            return copy.components[gameObject.components.IndexOf(this)];
        }
    }

    /// <summary>
    /// A component that can be switched on and off
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A script; the player loop calls its Awake, Start and Update and runs its coroutines
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;

        /// <summary>
        /// Runs the routine up to its first yield now, and on from there in the frames that follow
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                gameObject.scene.routines.Add(new Routine(routine));
            }
        }

        /// <summary>
        /// Calls the named message of the most derived class that declares it
        /// </summary>
        internal void Call(string message)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(this, null);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Suspends a coroutine for a time
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine, waiting for its next frame or for its seconds to pass
    /// </summary>
    internal sealed class Routine
    {
        private readonly IEnumerator body;
        private readonly int startFrame = Time.frameCount;
        private float wait;

        internal Routine(IEnumerator body)
        {
            this.body = body;
            wait = (body.Current as WaitForSeconds)?.seconds ?? 0f;
        }

        /// <summary>
        /// Goes on to the next yield when its wait is over; false once the routine has ended
        /// </summary>
        internal bool Step()
        {
            if (startFrame == Time.frameCount || (wait -= Time.deltaTime) > 0f)
            {
                return true;
            }
            if (!body.MoveNext())
            {
                return false;
            }
            wait = (body.Current as WaitForSeconds)?.seconds ?? 0f;
            return true;
        }
    }

    /// <summary>
    /// Position, rotation and scale, relative to the parent
    /// </summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Setting the parent keeps the world position, rotation and scale
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                var worldScale = lossyScale;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                localScale = value == null ? worldScale : Vector3.Scale(worldScale, Inverse(value.lossyScale));
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        /// <summary>
        /// World rotation in degrees around x, y and z
        /// </summary>
        public Vector3 eulerAngles
        {
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>
        /// From this transform's local space to world space
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            var inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? inParent : parent.TransformPoint(inParent);
        }

        /// <summary>
        /// From world space to this transform's local space
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var inParent = parent == null ? point : parent.InverseTransformPoint(point);
            return Vector3.Scale(Quaternion.Inverse(localRotation) * (inParent - localPosition), Inverse(localScale));
        }

        /// <summary>
        /// The direct child of that name
        /// </summary>
        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(child => child.gameObject.name == name);
        }

        private static Vector3 Inverse(Vector3 scale)
        {
            return new Vector3(1f / scale.x, 1f / scale.y, 1f / scale.z);
        }
    }
}
