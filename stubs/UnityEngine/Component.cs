// Stand-in for the UnityEngine library: Component, Behaviour and MonoBehaviour (coroutines included).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public Animation animation { get { return mGameObject.animation; } }
        public Collider collider { get { return mGameObject.collider; } }

        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : Component { return mGameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb) Engine.UpdateEnabled(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted, mEnableSent;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        /// <summary>
        /// Only a parameterless method is found, so the string form here starts no coroutine that
        /// takes an argument; Unity has an overload that passes one value.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool mDone;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }
}
