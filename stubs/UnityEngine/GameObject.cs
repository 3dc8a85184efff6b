// Stand-in for the Unity engine, written from what src/ calls: game objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab; // a root made by Engine.CreatePrefab: never in a scene

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.all.Add(this);
        }

        public SceneManagement.Scene scene => new SceneManagement.Scene { isLoaded = !Engine.loading };
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            // As the engine's serializer does: a serialized field of a [Serializable] class is never null.
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute), false)
                    && f.FieldType.GetConstructor(Type.EmptyTypes) != null && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            if (c is MonoBehaviour mb) Engine.RefreshOne(mb);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Active objects only, this one included.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> found)
        {
            if (!g.activeInHierarchy) return;
            found.AddRange(g.components.OfType<T>());
            foreach (var child in g.transform.children) Collect(child.gameObject, found);
        }


        static IEnumerable<GameObject> Active => Engine.Objects().Where(g => g.activeInHierarchy);
        /// <summary>
        /// Matches the name exactly. Unity's GameObject.Find also accepts a path through the
        /// hierarchy separated by '/'.
        /// </summary>
        public static GameObject Find(string name) => Active.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that was never defined just gives null or an empty array here. Unity throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Active.FirstOrDefault(g => g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(g => g.tag == tag).ToArray();
    }
}
