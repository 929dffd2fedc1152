// Stand-in for Unity's Collider2D family, PhysicsMaterial2D, Collision2D and ContactPoint2D (UnityEngine):
// colliders only hold their values; contacts come from UnityHost.Contact / Separate.
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;

        public float bounciness { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public float density { get; set; } = 1f;

        public PhysicsMaterial2D sharedMaterial { get; set; }

        public bool usedByEffector { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
        private readonly List<Vector2[]> _paths = new List<Vector2[]>
        {
            new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
        };

        public Vector2[] points
        {
            get { return (Vector2[])_paths[0].Clone(); }
            set
            {
                _paths.Clear();
                _paths.Add((Vector2[])value.Clone());
            }
        }

        public void SetPath(int index, Vector2[] points)
        {
            while (_paths.Count <= index)
            {
                _paths.Add(new Vector2[0]);
            }
            _paths[index] = (Vector2[])points.Clone();
        }
    }

    /// <summary>
    /// Carries only the normal impulse, whereas Unity's ContactPoint2D also reports the contact's
    /// point, normal, separation and the two colliders.
    /// </summary>
    public struct ContactPoint2D
    {
        private readonly float _normalImpulse;

        internal ContactPoint2D(float normalImpulse)
        {
            _normalImpulse = normalImpulse;
        }

        public float normalImpulse
        {
            get { return _normalImpulse; }
        }
    }

    public class Collision2D
    {
        private readonly ContactPoint2D[] _contacts;

        // other: the incoming collider; own: the collider receiving the message.
        internal Collision2D(Collider2D other, Collider2D own, ContactPoint2D[] contacts)
        {
            collider = other;
            otherCollider = own;
            rigidbody = other.attachedRigidbody;
            gameObject = other.gameObject;
            transform = other.transform;
            _contacts = contacts;
        }

        public GameObject gameObject { get; private set; }

        public Collider2D collider { get; private set; }

        public Collider2D otherCollider { get; private set; }

        public Rigidbody2D rigidbody { get; private set; }

        public Transform transform { get; private set; }

        public int GetContacts(ContactPoint2D[] contacts)
        {
            int count = System.Math.Min(contacts.Length, _contacts.Length);
            System.Array.Copy(_contacts, contacts, count);
            return count;
        }
    }
}
