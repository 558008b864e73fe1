// Plain stand-ins for rendering, audio, physics, animation and particles: they hold what is set on them,
// play nothing and find nothing.
namespace UnityEngine
{
    public class Renderer : Component { public bool enabled { get; set; } = true; }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }
    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class Camera : Behaviour { }
    public class Animation : Behaviour { }
    public class AudioSource : Behaviour { }
    public class Rigidbody : Component { }
    public class ParticleSystem : Component { }
}
