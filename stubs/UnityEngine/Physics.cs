// Plain stand-ins for physics: colliders and bodies hold what is set on them; nothing collides or is hit.
namespace UnityEngine
{
    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>The collider's box in the world: at its object's position, of no size.</summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public partial class Rigidbody : Component { }
    public partial struct RaycastHit
    {
        public Collider collider { get; set; }
    }
}
