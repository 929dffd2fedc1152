// Stand-in for Unity's Transform and RectTransform (UnityEngine): hierarchy and local/world
// position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        protected Transform()
        {
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            if (worldPositionStays)
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                Attach(parent);
                position = worldPosition;
                rotation = worldRotation;
                localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
            else
            {
                Attach(parent);
            }
            UnityHost.RefreshTree(gameObject);
        }

        internal void Attach(Transform parent)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An out-of-range index throws ArgumentOutOfRangeException from the list, where Unity
            // throws a UnityException about the child being out of bounds.
            return m_Children[index];
        }

        /// <summary>Finds a child by name or by a path such as "Stick/Light" (inactive ones too).</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        found = child;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                current = found;
            }
            return current;
        }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return Wrap360(m_LocalRotation.eulerAngles); }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return Wrap360(rotation.eulerAngles); }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>World scale: the diagonal of the world rotation-scale matrix seen in the object's own axes.</summary>
        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent == null)
                {
                    return m_LocalScale;
                }
                Quaternion inverse = Quaternion.Inverse(rotation);
                Vector3 x = inverse * WorldVector(new Vector3(1f, 0f, 0f));
                Vector3 y = inverse * WorldVector(new Vector3(0f, 1f, 0f));
                Vector3 z = inverse * WorldVector(new Vector3(0f, 0f, 1f));
                return new Vector3(x.x, y.y, z.z);
            }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position = position + (relativeTo == Space.World ? translation : rotation * translation);
        }

        public void LookAt(Transform target)
        {
            if (target != null)
            {
                rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
            }
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Multiply(m_LocalScale, point);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }

        Vector3 WorldVector(Vector3 v)
        {
            Vector3 p = m_LocalRotation * Multiply(m_LocalScale, v);
            return m_Parent == null ? p : m_Parent.WorldVector(p);
        }

        static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }

        static float Wrap360(float a)
        {
            a %= 360f;
            if (a < 0f)
            {
                a += 360f;
            }
            return a >= 360f ? a - 360f : a;
        }

        static Vector3 Wrap360(Vector3 v)
        {
            return new Vector3(Wrap360(v.x), Wrap360(v.y), Wrap360(v.z));
        }
    }

    public sealed class RectTransform : Transform
    {
        RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            // Reads and writes the local x and y directly, ignoring anchors and pivot, unlike
            // Unity, where the anchored position is measured from the anchor reference point; the
            // two agree only when that point lies at the parent's pivot.
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        /// <summary>
        /// A plain stored value here, whereas in Unity it changes the rect's size, which this stub
        /// does not model.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
    }
}
