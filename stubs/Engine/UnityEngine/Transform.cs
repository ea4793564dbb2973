// Stands in for UnityEngine.Transform: the parent/children tree and local/world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTrans;
        internal List<Transform> children = new List<Transform>();
        private Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        #region tree
        public Transform parent
        {
            get { return parentTrans; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTrans) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy && gameObject.InScene;

            if (parentTrans != null) parentTrans.children.Remove(this);
            else Frame.RemoveRoot(gameObject);
            parentTrans = parent;
            if (parent != null) parent.children.Add(this);
            else Frame.AddRoot(gameObject);

            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                localScl = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
            }

            bool nowActive = gameObject.activeInHierarchy && gameObject.InScene;
            if (!wasActive && nowActive) Lifecycle.Activate(gameObject);
            else if (wasActive && !nowActive) Lifecycle.Deactivate(gameObject);
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        // "a/b/c": a path of child names below this transform
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        #endregion

        #region local
        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }
        #endregion

        #region world
        public Vector3 position
        {
            get { return parentTrans == null ? localPos : parentTrans.TransformPoint(localPos); }
            set { localPos = parentTrans == null ? value : parentTrans.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTrans == null ? localRot : parentTrans.rotation * localRot; }
            set { localRot = parentTrans == null ? value : Quaternion.Inverse(parentTrans.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parentTrans == null ? localScl : Vector3.Scale(parentTrans.lossyScale, localScl); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTrans == null ? inParent : parentTrans.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTrans == null ? p : parentTrans.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        public void Rotate(Vector3 eulers)
        {
            localRot = localRot * Quaternion.Euler(eulers);
        }

        #endregion

        // a RectTransform takes this one's place (a UI component was added), as Unity does
        internal void BecomeRect()
        {
            RectTransform rt = new RectTransform();
            rt.parentTrans = parentTrans;
            rt.children = children;
            rt.localPos = localPos;
            rt.localRot = localRot;
            rt.localScl = localScl;
            foreach (Transform c in children) c.parentTrans = rt;
            if (parentTrans != null) parentTrans.children[parentTrans.children.IndexOf(this)] = rt;
            GameObject owner = go;
            owner.components[owner.components.IndexOf(this)] = rt;
            rt.go = owner;
            owner.trans = rt;
            destroyed = true;
        }

        internal void CopyLocal(Transform from)
        {
            localPos = from.localPos;
            localRot = from.localRot;
            localScl = from.localScl;
        }
    }
}
