// Plain stand-ins for rendering: renderers, meshes, cameras, materials, textures' pixels, layers, GL and
// the immediate-mode GUI. They hold what is set on them and draw nothing. A camera maps between world
// and screen as a plain orthographic view of Screen's size (orthographicSize world units above and below
// its position), whatever its projection.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get; set; } = new Material[0];
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value ?? new Material[0]; } }
        public Material material
        {
            get
            {
                if (sharedMaterials.Length == 0) { Material m = new Material((Shader)null); m.name = name; sharedMaterials = new[] { m }; }
                return sharedMaterials[0];
            }
            set { sharedMaterials = new[] { value }; }
        }
    }
    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public bool updateWhenOffscreen { get; set; }
    }
    public partial class MeshFilter : Component { }

    public partial class Mesh : Object
    {
        public int subMeshCount { get; private set; } = 1;
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            subMeshCount = mergeSubMeshes ? 1 : System.Math.Max(1, combine.Length);
        }
    }
    public partial struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
        /// <summary>A material has the texture properties that were set on it.</summary>
        public bool HasProperty(string propertyName) { return m_Textures.ContainsKey(propertyName); }
        public bool SetPass(int pass) { return true; }
    }
    public partial class Shader : Object { }

    public partial class Texture : Object { }
    public partial class Texture2D : Texture
    {
        Color[] m_Pixels;
        Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_Pixels = new Color[width * height]; }
        public int width { get; private set; }
        public int height { get; private set; }
        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return new Color(0f, 0f, 0f, 0f);
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }
        public void SetPixels(Color[] colors) { if (colors.Length == m_Pixels.Length) m_Pixels = (Color[])colors.Clone(); }
        public void Apply() { }
        /// <summary>Takes the image's size from a PNG header (the pixels stay blank); false for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            m_Pixels = new Color[width * height];
            return true;
        }
    }
    public partial class RenderTexture : Texture
    {
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { }
        public void Release() { }
    }

    public partial class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public int cullingMask { get; set; } = -1;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float near { get; set; } = 0.3f;
        public float far { get; set; } = 1000f;
        public float fov { get; set; } = 60f;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public Rect pixelRect { get { return new Rect(0f, 0f, pixelWidth, pixelHeight); } }

        float Scale { get { return orthographicSize == 0f ? 1f : pixelHeight / (2f * orthographicSize); } }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - p.x) * Scale + pixelWidth / 2f, (position.y - p.y) * Scale + pixelHeight / 2f, position.z - p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - pixelWidth / 2f) / Scale + p.x, (position.y - pixelHeight / 2f) / Scale + p.y, position.z + p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 position) { return ScreenToViewportPoint(WorldToScreenPoint(position)); }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
    }
    public partial class GUITexture : Behaviour { }

    /// <summary>The project's layers: Unity's built-in ones and the game's own, at fixed numbers.</summary>
    public static class LayerMask
    {
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "2D", "3D", "Background", "Player", "Dialog1", "Notice", "GUIDE", "BAG", "Recharge", "Tips",
        };
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return System.Array.IndexOf(s_Names, layerName);
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < s_Names.Length ? s_Names[layer] : ""; }
    }

    /// <summary>Immediate-mode drawing: draws nothing.</summary>
    public static class GL
    {
        public const int LINES = 1;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    /// <summary>The immediate-mode GUI: holds its settings, shows nothing, and no button is ever pressed.</summary>
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static GUISkin skin { get; set; }
        public static bool Button(Rect position, string text) { return false; }
    }
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
    }
    public sealed class GUILayoutOption { }
    public partial class GUISkin : Object { }
}
