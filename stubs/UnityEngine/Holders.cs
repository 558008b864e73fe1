// Plain stand-ins for rendering, audio, physics, animation, particles and assets: they hold what is set
// on them, play nothing and find nothing.
namespace UnityEngine
{
    public partial class Renderer : Component { public bool enabled { get; set; } = true; }
    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { }
    public partial class MeshFilter : Component { }
    public partial class Collider : Component { public bool enabled { get; set; } = true; }
    public partial class BoxCollider : Collider { }
    public partial class Camera : Behaviour { }
    public partial class Animation : Behaviour { }
    public partial class Animator : Behaviour { }
    public partial class AudioSource : Behaviour { }
    public partial class AudioListener : Behaviour { }
    public partial class Rigidbody : Component { }
    public partial class ParticleSystem : Component { }
    public partial class GUITexture : Behaviour { }
    public partial class AudioClip : Object { }
    public partial class AnimationClip : Object { }
    public partial class Texture : Object { }
    public partial class Texture2D : Texture { }
    public partial class RenderTexture : Texture { }
    public partial class TextAsset : Object { }
    public partial class Material : Object { }
    public partial class Shader : Object { }
    public partial class GUISkin : Object { }
    public partial class AssetBundle : Object { }
    public partial class AnimationCurve { }
    public partial struct RaycastHit { }
    public partial class AndroidJavaObject { }
    public partial class AndroidJavaClass : AndroidJavaObject { }
}
