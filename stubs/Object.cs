// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// RectTransform, ScriptableObject): a scene of objects with components and no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>False when null or destroyed, as the engine answers.</summary>
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destruction takes effect at once: the object reads as false right after the call, while
        /// Unity delays destruction until after the current frame's update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject game_object) { game_object.DestroyHierarchy(); }
            else if (obj) { obj.destroyed = true; }
        }

        public static T[] FindObjectsOfType<T>() =>
            GameObject.sceneObjects.Where(game_object => game_object.activeInHierarchy).SelectMany(game_object => game_object.components.OfType<T>()).ToArray();

        /// <summary>
        /// Clones the original's GameObject with its children and components, copying their fields
        /// and pointing references inside the cloned hierarchy at the clones, as for a prefab.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> clones = new();
            CollectClones(source, clones);
            foreach (Object clone in clones.Values) { RemapFields(clone, clones); }

            GameObject copy = (GameObject)clones[source];
            copy.transform.ClearParent();
            copy.activeSelfField = false;
            GameObject.sceneObjects.AddRange(clones.Values.OfType<GameObject>());
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.SetParent(parent);
            copy.SetActive(source.activeSelf);
            return (T)clones[original];
        }

        private static void CollectClones(GameObject game_object, Dictionary<Object, Object> clones)
        {
            // MemberwiseClone copies every field and keeps the name, whereas Unity's Instantiate
            // copies only serialized fields and appends "(Clone)" to the name, so here
            // GameObject.Find by the original's name can match a clone.
            clones[game_object] = (Object)game_object.MemberwiseClone();
            foreach (Component component in game_object.components) { clones[component] = (Object)component.MemberwiseClone(); }
            foreach (Transform child in game_object.transform) { CollectClones(child.gameObject, clones); }
        }

        private static void RemapFields(Object clone, Dictionary<Object, Object> clones)
        {
            for (Type type = clone.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(clone);
                    if (value is Object reference && clones.TryGetValue(reference, out Object cloned_reference))
                    {
                        field.SetValue(clone, cloned_reference);
                    }
                    else if (value is IList list && typeof(Object).IsAssignableFrom(field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments().FirstOrDefault()))
                    {
                        // Lists and arrays of objects are copied, so the clone never shares them.
                        IList copy = field.FieldType.IsArray ? (IList)((Array)list).Clone() : (IList)Activator.CreateInstance(field.FieldType, list);
                        for (int i = 0; i < copy.Count; i++)
                        {
                            if (copy[i] is Object item && clones.TryGetValue(item, out Object cloned_item)) { copy[i] = cloned_item; }
                        }
                        field.SetValue(clone, copy);
                    }
                }
            }
        }

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The instance is named after its type here; Unity leaves the name of a new
        /// ScriptableObject empty.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> sceneObjects = new();
        internal readonly List<Component> components = new();
        internal bool activeSelfField = true;

        public Transform transform { get; private set; }
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && !destroyed && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] component_types)
        {
            this.name = name;
            // Of the given component types only RectTransform is used, to pick the transform; the
            // others are ignored, while Unity's constructor adds each of them.
            transform = component_types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            sceneObjects.Add(this);
        }

        public static GameObject Find(string name) => sceneObjects.FirstOrDefault(game_object => game_object.name == name && game_object.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour) { behaviour.Enable(); }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => ChangeActivation(() => activeSelfField = value);

        /// <summary>
        /// Applies a change, then sends Awake and OnEnable to the behaviours that it activated and
        /// OnDisable to those that it deactivated, as the engine does.
        /// </summary>
        internal void ChangeActivation(Action change)
        {
            List<GameObject> hierarchy = Hierarchy().ToList();
            HashSet<GameObject> were_active = hierarchy.Where(game_object => game_object.activeInHierarchy).ToHashSet();
            change();
            List<MonoBehaviour> enabled = new();
            List<MonoBehaviour> disabled = new();
            foreach (GameObject game_object in hierarchy)
            {
                bool is_active = game_object.activeInHierarchy;
                if (is_active == were_active.Contains(game_object)) { continue; }
                (is_active ? enabled : disabled).AddRange(game_object.components.OfType<MonoBehaviour>());
            }
            foreach (MonoBehaviour behaviour in disabled) { behaviour.Disable(); }
            foreach (MonoBehaviour behaviour in enabled.OrderBy(behaviour => behaviour.executionOrder))
            {
                if (behaviour.gameObject.activeInHierarchy) { behaviour.Enable(); }
            }
        }

        internal IEnumerable<GameObject> Hierarchy() =>
            new[] { this }.Concat(transform.Cast<Transform>().SelectMany(child => child.gameObject.Hierarchy()));

        internal void DestroyHierarchy()
        {
            if (destroyed) { return; }
            SetActive(false);
            transform.SetParent(null);
            foreach (GameObject game_object in Hierarchy().ToList())
            {
                game_object.destroyed = true;
                game_object.components.ForEach(component => component.destroyed = true);
                sceneObjects.Remove(game_object);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; !ReferenceEquals(current, null); current = current.parent)
            {
                T component = current.gameObject.GetComponent<T>();
                if (component != null) { return component; }
            }
            return default;
        }
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// Position is a plain field, so moving a parent does not move its children here, unlike
        /// Unity's world position.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = Vector3.one;

        private Transform _parent;
        private List<Transform> _children = new();

        public Transform parent => _parent;

        public void SetParent(Transform new_parent) => gameObject.ChangeActivation(() =>
        {
            _parent?._children.Remove(this);
            _parent = new_parent;
            new_parent?._children.Add(this);
        });

        internal void ClearParent() => _parent = null;

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }
}
