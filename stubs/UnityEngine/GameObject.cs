// Stand-in for the UnityEngine library: GameObject (active state, components, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mTemplate;
        internal bool mKeep;
        internal int mActivation;
        readonly Transform mTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            mTemplate = template;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (!template) Engine.Register(this);
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActive; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.mParent)
                    if (!t.mGameObject.mActive) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (mActive == value || mDestroyed) return;
            if (value) mActivation = ++Engine.sActivationCounter;
            Engine.ChangeActivity(this, () => mActive = value);
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        /// <summary>
        /// The first component assignable to the type, without adding one. A destroyed object keeps
        /// answering with its old components, so stale references do not throw.
        /// </summary>
        internal Component FindComponent(Type type)
        {
            foreach (Component c in mComponents)
                if ((Alive(c) || mDestroyed) && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            // A missing component whose type Engine.IsAutoComponent accepts is added and returned
            // here, unlike Unity, whose GetComponent returns null and never adds a component.
            if (c == null && Engine.IsAutoComponent(type)) c = AddComponent(type);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in mComponents) if (Alive(c) && type.IsInstanceOfType(c)) list.Add(c);
            Array arr = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
            return (Component[])arr;
        }

        public T[] GetComponents<T>() where T : Component { return (T[])GetComponents(typeof(T)); }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>An active object of that name in the scene; when there is none, a new root object of that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects)
                if (go.name == name && go.activeInHierarchy) return go;
            // Unity's Find returns null when no active object matches, instead of creating one.
            return new GameObject(name);
        }
    }
}
