// Stand-in for the Unity engine: colliders (trigger boxes in the camera's x-y plane) and Rigidbody.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool isEnabled = true;
        public bool enabled { get => isEnabled; set { isEnabled = value; if (!Engine.building && awoken) Engine.RefreshComponent(this); } }
        internal override bool SelfEnabled => isEnabled;

        /// <summary>World box (centre, half size) in x and y.</summary>
        internal virtual void Box(out Vector3 center, out Vector3 half) { center = transform.position; half = Vector3.zero; }

        internal bool Overlaps(Collider other)
        {
            Box(out Vector3 ca, out Vector3 ha);
            other.Box(out Vector3 cb, out Vector3 hb);
            return System.Math.Abs(ca.x - cb.x) < ha.x + hb.x && System.Math.Abs(ca.y - cb.y) < ha.y + hb.y;
        }
    }

    /// <summary>The box is center and size scaled by lossyScale, around the object's position (rotation ignored).</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override void Box(out Vector3 c, out Vector3 half)
        {
            Vector3 s = transform.lossyScale;
            c = transform.position + Vector3.Scale(center, s);
            Vector3 h = Vector3.Scale(size, s) * 0.5f;
            half = new Vector3(System.Math.Abs(h.x), System.Math.Abs(h.y), System.Math.Abs(h.z));
        }
    }

    /// <summary>Compile-only: no physics runs here.</summary>
    public class Rigidbody : Component { }

    /// <summary>Compile-only: OnCollisionEnter is never sent.</summary>
    public class Collision { }
}
