// Stand-in for the UnityEngine library: Object, the base of everything the engine keeps
// (name, Instantiate, Destroy, DontDestroyOnLoad, FindObjectsOfType, the destroyed-is-null test).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        string mName;

        public virtual string name { get { return mName; } set { mName = value; } }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.mDestroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aa = Alive(a), ba = Alive(b);
            if (!aa || !ba) return !aa && !ba;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !Alive(this)); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// The type's short name is used here, while Unity prints the full name, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Engine.CloneTree(go, null);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                Engine.CloneTree(c.gameObject, map);
                return map[c];
            }
            // Any other kind of Object is copied field by field here, so its reference fields stay
            // shared with the original; Unity builds such a copy through serialization instead.
            return original.ShallowCopy();
        }

        public static void Destroy(Object o) { if (Alive(o)) Engine.QueueDestroy(o); }
        public static void DestroyImmediate(Object o) { if (Alive(o)) Engine.DestroyNow(o, true); }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (Alive(go)) go.transform.root.gameObject.mKeep = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.mComponents)
                    if (Alive(c) && type.IsInstanceOfType(c)) found.Add(c);
            }
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
    }
}
