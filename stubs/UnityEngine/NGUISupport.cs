// Engine members the NGUI stand-in uses: a camera's culling mask, a box collider's box, a material's texture and shader.
namespace UnityEngine
{
    public partial class Camera
    {
        /// <summary>The layers the camera renders, one bit per layer; all of them by default.</summary>
        public int cullingMask { get; set; } = -1;
    }

    public partial class BoxCollider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public partial class Material
    {
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
    }
}
