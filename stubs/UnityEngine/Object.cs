// Stand-in for the Unity engine, written from what src/ calls: the base of every engine object.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }
        internal virtual bool Dead => destroyed;

        // Destroyed objects compare equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.Dead, bn = b is null || b.Dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.Dead;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original) => Engine.Clone(original, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Searches only the components of live objects, so a GameObject or ScriptableObject type
        /// finds nothing here. Unity's FindObjectOfType does find those.
        /// </summary>
        public static Object FindObjectOfType(Type t) => Engine.Live<Component>().FirstOrDefault(t.IsInstanceOfType);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<Component>().OfType<T>().ToArray();
    }
}
