// Stand-in for the Unity engine: 2D physics as plain state. Nothing is simulated: bodies keep the
// velocity that forces give them, and collisions reach scripts only when the host delivers them.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;

        /// <summary>An impulse changes the velocity at once; a force, by one physics step's worth.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Unity applies forces in its physics step and honours constraints; here velocity
            // changes at once and constraints are not applied. Example: with mass 2, an impulse of
            // (4, 0) adds (2, 0), and the same force in Force mode adds (2, 0) times
            // Host.FrameTime.
            if (bodyType != RigidbodyType2D.Dynamic || mass <= 0f) return;
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Host.FrameTime);
        }

        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(transform.TransformVector(force), mode);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }

    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);
        public CapsuleDirection2D direction;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    /// <summary>A collision the host builds and delivers to OnCollisionEnter2D.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public Vector2 relativeVelocity { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        /// <summary>There is no physics world here, so a ray hits nothing.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return new RaycastHit2D[0]; }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }

    public class Joint2D : Behaviour
    {
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
        public bool useLimits;
        public JointMotor2D motor;
        public JointAngleLimits2D limits;
    }

    /// <summary>The layer names the game uses, at fixed numbers.</summary>
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "StickmanA", "StickmanB" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }
}
