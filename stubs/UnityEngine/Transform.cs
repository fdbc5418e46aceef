// Stand-in for the UnityEngine library: Transform (hierarchy, FindChild, position, scale, rotation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (value == mParent) return;
                GameObject go = mGameObject;
                Engine.ChangeActivity(go, () =>
                {
                    if (mParent != null) mParent.mChildren.Remove(this);
                    mParent = value;
                    if (value != null) value.mChildren.Add(this);
                });
            }
        }

        public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(mChildren).GetEnumerator(); }

        public Vector3 position
        {
            // World position sums the parents' positions, ignoring their rotation and scale,
            // unlike Unity, which applies both.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        /// <summary>The child at a name or "a/b/c" path; missing children on the path are made (empty and active).</summary>
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.mChildren)
                    if (c.name == part) { next = c; break; }
                if (next == null)
                {
                    var go = new GameObject(part, t.mGameObject.mTemplate);
                    go.transform.parent = t;
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.mParent) if (t == p) return true;
            return false;
        }
    }
}
