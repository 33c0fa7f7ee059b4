// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object compares
// equal to null and converts to false, as in Unity.
namespace UnityEngine
{
    public partial class Object
    {
        string m_Name = string.Empty;
        internal bool m_Destroyed;

        /// <summary>A component's name is its object's name.</summary>
        public string name
        {
            get
            {
                Component c = this as Component;
                return c != null && c.m_GameObject != null ? c.m_GameObject.name : m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.m_GameObject != null) c.m_GameObject.name = value;
                else m_Name = value;
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public override bool Equals(object o)
        {
            return this == (o as Object);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gives only m_Name in this stub, unlike Unity, which adds the type in parentheses; a
        /// component's name is stored on its object, so its m_Name may stay empty.
        /// </summary>
        public override string ToString()
        {
            return m_Name;
        }
    }
}
