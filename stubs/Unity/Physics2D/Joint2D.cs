// Stand-in for Unity's 2D joints (Joint2D, AnchoredJoint2D, Distance/Spring/Hinge/FixedJoint2D, JointMotor2D)
// and 2D effectors (Effector2D, Area/Point/SurfaceEffector2D) (UnityEngine): they only hold their values.
namespace UnityEngine
{
    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }

        public float maxMotorTorque { get; set; }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }

        public bool enableCollision { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }

        public Vector2 connectedAnchor { get; set; }

        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    public class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1f;

        public bool autoConfigureDistance { get; set; } = true;
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1f;

        public bool autoConfigureDistance { get; set; } = true;

        public float frequency { get; set; } = 1f;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor { get; set; }

        public JointMotor2D motor { get; set; }
    }

    public class FixedJoint2D : AnchoredJoint2D
    {
    }

    public class Effector2D : Behaviour
    {
    }

    public class AreaEffector2D : Effector2D
    {
        public float forceMagnitude { get; set; }
    }

    public class PointEffector2D : Effector2D
    {
        public float forceMagnitude { get; set; }
    }

    public class SurfaceEffector2D : Effector2D
    {
        public float speed { get; set; }
    }
}
