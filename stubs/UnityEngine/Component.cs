// Stand-in for the Unity engine, written from what src/ calls: components, behaviours, transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal override bool Dead => destroyed || gameObject is not null && gameObject.destroyed;

        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb) Engine.RefreshOne(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started, live; // had Awake, had Start, OnEnable without OnDisable since

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Invoke(Engine.Method(GetType(), methodName), this, null));
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }
    }

    // World position = parent's world position + localPosition; rotation and scale are not inherited.
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT is null ? value : value - parentT.position;
        }
        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }
        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get => parentT; set => SetParent(value); }
        /// <summary>
        /// Only the world position is kept when worldPositionStays is true. Unity also keeps world
        /// rotation and scale, which are not inherited here anyway.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.Refresh(gameObject);
        }

        public Transform GetChild(int index) => children[index];
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.Find(c => c.name == part)) is null) return null;
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>
    /// Derives from Component here. In Unity, RectTransform is a subclass of Transform and takes
    /// the place of the object's Transform.
    /// </summary>
    public class RectTransform : Component
    {
        public Vector3 anchoredPosition3D;
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(string typeName)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                if (a.GetType(typeName) is Type t) return (ScriptableObject)Activator.CreateInstance(t, true);
            return null;
        }
        /// <summary>
        /// Both overloads only construct the object. Unity's CreateInstance also sends Awake and
        /// OnEnable to the new ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
