// Stand-ins for Unity's 2D physics types (UnityEngine.Rigidbody2D, Collider2D, EdgeCollider2D, Collision2D,
// Joint2D, HingeJoint2D, WheelJoint2D, JointMotor2D, JointSuspension2D, Physics2D). Data only: nothing is
// simulated.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector2 velocity { get; set; }

        // Torque added since the last physics step; with no simulation it only adds up.
        public float totalTorque { get; set; }

        public void AddTorque(float torque) { totalTorque += torque; }
    }

    public class Collider2D : Behaviour { }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public int edgeCount => points.Length - 1;
    }

    // What OnCollisionEnter2D/Exit2D/Stay2D receive: gameObject is the other collider's object.
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject => collider.gameObject;
    }

    public class Joint2D : Behaviour { }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public class HingeJoint2D : Joint2D
    {
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; } = new JointMotor2D { maxMotorTorque = 10000f };
    }

    public struct JointSuspension2D
    {
        public float angle { get; set; }
    }

    public class WheelJoint2D : Joint2D
    {
        public JointSuspension2D suspension { get; set; } = new JointSuspension2D { angle = 90f };
    }

    public static class Physics2D
    {
        static Physics2D() { Host.OnReset += () => gravity = new Vector2(0f, -9.81f); }

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
    }
}
