// Stands in for UnityEngine.Object: name, Instantiate (copies a GameObject tree), Destroy, Unity's "destroyed equals null".
namespace UnityEngine
{
    public class Object
    {
        private string objName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        #region null semantics
        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = IsNull(a), bIsNull = IsNull(b);
            if (aIsNull || bIsNull) return aIsNull && bIsNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region Instantiate
        public static GameObject Instantiate(GameObject original)
        {
            return Cloner.Clone(original, null);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Cloner.Clone(original, parent);
        }
        #endregion

        #region Destroy
        public static void Destroy(Object obj)
        {
            Frame.Destroy(obj);
        }
        #endregion
    }
}
