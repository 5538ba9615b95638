// Stand-in for Unity's physics types (colliders, Rigidbody, Collision): values only, nothing is simulated.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
        internal float m_Radius = 0.5f;
        internal float m_Height = 2f;

        public float radius { get => m_Radius; set => m_Radius = value; }
        public float height { get => m_Height; set => m_Height = value; }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Unity also defines None, FreezePosition, FreezeRotation and FreezeAll as combined
        /// values; this stub has only the single flags.
        /// </summary>
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    public enum ForceMode
    {
        /// <summary>
        /// Only Impulse of Unity's four force modes is defined here.
        /// </summary>
        Impulse = 1
    }

    public class Rigidbody : Component
    {
        [NonSerialized] internal Vector3 m_Velocity;
        internal bool m_IsKinematic;
        internal RigidbodyConstraints m_Constraints;
        [NonSerialized] internal bool m_Sleeping;

        public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        public RigidbodyConstraints constraints { get => m_Constraints; set => m_Constraints = value; }

        // Forces are accepted and dropped: nothing moves here.
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { }

        public bool IsSleeping() => m_Sleeping;
        public void WakeUp() => m_Sleeping = false;
    }

    // Nothing collides here, so the game's collision handlers are never called.
    public class Collision
    {
        public GameObject gameObject => null;
    }

    public static class Physics
    {
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
    }
}
