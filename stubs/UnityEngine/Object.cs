// A stand-in for the Unity engine, not the engine: objects, components and the scene hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { DontRequireReceiver }

    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool alive { get { return true; } }

        public static implicit operator bool(Object o) { return o != null && o.alive; }

        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject;
            // Unity's Instantiate also clones a component or other object; this stub throws for
            // anything that is not a GameObject.
            if (source == null)
                throw new ArgumentException("Instantiate takes a GameObject here");
            List<Component> made = new List<Component>();
            GameObject copy = Clone(source, null, made);
            foreach (Component component in made)
                Engine.Awake(component);
            return copy;
        }

        /// <summary>Copies the hierarchy with its components: script fields as the inspector keeps them (public
        /// ones), engine components whole but for [NonSerialized] state.</summary>
        private static GameObject Clone(GameObject source, Transform parent, List<Component> made)
        {
            // Unity names the root copy with a "(Clone)" suffix; here the copy keeps the source's
            // name unchanged.
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                bool engineType = component.GetType().Assembly == typeof(Object).Assembly;
                // Unity also copies private script fields marked [SerializeField]; this stub
                // copies only the public fields of script types.
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (engineType ? !field.IsNotSerialized : field.IsPublic)
                            field.SetValue(clone, field.GetValue(component));
                clone.gameObject = copy;
                copy.components.Add(clone);
                made.Add(clone);
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, copy.transform, made);
            return copy;
        }

        /// <summary>Destroys a GameObject at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Unity's Destroy also removes a single component from its object; here anything other
            // than a GameObject is ignored.
            if (obj is GameObject)
                Engine.destroyed.Add((GameObject)obj);
        }

        /// <summary>
        /// Unity also accepts a component and keeps its GameObject; the cast here throws for one.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched, so asking for GameObject finds nothing, whereas Unity
            // returns GameObjects for that type.
            return Engine.Live().SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray<Object>();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!Engine.building)
                Engine.objects.Add(this);
        }

        internal override bool alive { get { return !destroyed; } }

        public Transform transform { get; private set; }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            // Inactive children are included; Unity's overload without an includeInactive argument
            // skips them.
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children)
                child.gameObject.SetActiveRecursively(state);
        }

        /// <summary>Calls the named method, public or not, on each MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName);
        }

        public static GameObject Find(string name)
        {
            // Unity's Find skips inactive objects and takes "a/b" paths; this one matches any
            // undestroyed object by its exact name.
            return Engine.objects.FirstOrDefault(go => go.name == name && !go.destroyed);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool alive { get { return gameObject != null && !gameObject.destroyed; } }

        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Animation animation { get { return gameObject.animation; } }
        public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
        public GUITexture guiTexture { get { return gameObject.guiTexture; } }
        public GUIText guiText { get { return gameObject.guiText; } }
        public Camera camera { get { return gameObject.camera; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
    }

    /// <summary>Position and parent; a child's position follows its parent's (rotation and scale aside).</summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = world;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        /// <summary>Finds a child by name, or a descendant by a "a/b" path.</summary>
        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
                if ((found = found.children.FirstOrDefault(c => c.name == part)) == null)
                    return null;
            return found;
        }

        public Transform FindChild(string name) { return Find(name); }

        /// <summary>Turns the object in place about a world axis by angle degrees.</summary>
        public void RotateAround(Vector3 axis, float angle)
        {
            rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
    }
}
