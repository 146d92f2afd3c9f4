// Stand-ins for Unity's 3D physics types (UnityEngine.Rigidbody, Collider, Collision, Joint, HingeJoint,
// Physics, ForceMode). Data only: nothing is simulated.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }

        // The velocity change one physics step of this force would make.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    // What OnCollisionEnter/Exit receive: gameObject is the other collider's object.
    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider.gameObject;
    }

    public class Joint : Component
    {
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
    }

    public class HingeJoint : Joint { }

    public static class Physics
    {
        // No layer pair is set to ignore each other (Unity's default collision matrix).
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => false;
    }
}
