// Stand-in for Unity's Physics2D and Rigidbody2D (UnityEngine): a plain integrator that moves dynamic bodies
// by their velocity and angular velocity each fixed step (no gravity, no contacts; the host reports contacts).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public enum CollisionDetectionMode2D
    {
        Discrete = 0,
        Continuous = 1
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static bool autoSimulation { get; set; } = true;

        internal static readonly HashSet<Rigidbody2D> Bodies =
            new HashSet<Rigidbody2D>(System.Collections.Generic.ReferenceEqualityComparer.Instance);

        internal static void InternalStep(float dt)
        {
            if (!autoSimulation)
            {
                return;
            }
            Rigidbody2D[] bodies = new Rigidbody2D[Bodies.Count];
            Bodies.CopyTo(bodies);
            foreach (Rigidbody2D body in bodies)
            {
                if (body == null)
                {
                    Bodies.Remove(body);
                    continue;
                }
                // Kinematic bodies are skipped, so their velocity never moves them, unlike Unity,
                // where a Kinematic Rigidbody2D still moves by its velocity and angular velocity.
                if (body.bodyType != RigidbodyType2D.Dynamic || !body.gameObject.activeInHierarchy
                    || UnityHost.IsAsset(body.gameObject))
                {
                    continue;
                }
                body.Integrate(dt);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        private Vector2 _velocity;
        private float _angularVelocity;
        private Vector2 _force;
        private float _torque;
        private float _rotation;
        private float _writtenZ;
        private bool _hasZ;

        public Rigidbody2D()
        {
            Physics2D.Bodies.Add(this);
        }

        public Vector2 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        // Degrees per second.
        public float angularVelocity
        {
            get { return _angularVelocity; }
            set { _angularVelocity = value; }
        }

        // Unwrapped angle in degrees; follows the transform's z rotation when something else turns it.
        public float rotation
        {
            get
            {
                SyncFromTransform();
                return _rotation;
            }
            set
            {
                _rotation = value;
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
                _writtenZ = transform.eulerAngles.z;
                _hasZ = true;
            }
        }

        public float mass { get; set; } = 1f;

        /// <summary>
        /// The flag is only stored, and mass stays as set, whereas Unity with useAutoMass computes
        /// mass from the attached colliders' density and area.
        /// </summary>
        public bool useAutoMass { get; set; }

        public float drag { get; set; }

        public float angularDrag { get; set; } = 0.05f;

        public float gravityScale { get; set; } = 1f;

        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;

        public CollisionDetectionMode2D collisionDetectionMode { get; set; }

        public void MoveRotation(float angle)
        {
            rotation = angle;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            // An impulse changes the velocity at once; a force waits for the next physics step.
            if (mode == ForceMode2D.Force)
            {
                _force += force;
            }
            else
            {
                _velocity += force / mass;
            }
        }

        public void AddTorque(float torque)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            _torque += torque;
        }

        internal void Integrate(float dt)
        {
            _velocity += _force / mass * dt;
            _angularVelocity += _torque / mass;
            _force = Vector2.zero;
            _torque = 0f;
            _velocity *= 1f / (1f + drag * dt);
            _angularVelocity *= 1f / (1f + angularDrag * dt);
            transform.position += (Vector3)(_velocity * dt);
            rotation = rotation + _angularVelocity * dt;
        }

        private void SyncFromTransform()
        {
            float z = transform.eulerAngles.z;
            if (!_hasZ)
            {
                _rotation = z;
            }
            else
            {
                float delta = Mathf.DeltaAngle(_writtenZ, z);
                if (Mathf.Abs(delta) > 0.001f)
                {
                    _rotation += delta;
                }
            }
            _writtenZ = z;
            _hasZ = true;
        }
    }
}
