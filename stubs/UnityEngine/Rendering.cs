// Part of the stand-in for the Unity engine: renderers, materials, meshes, texts and textures. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Shows its object with a material (when enabled).</summary>
    public class Renderer : Behaviour
    {
        [System.NonSerialized] Material m_material;

        /// <summary>This renderer's own material (made on first use).</summary>
        public Material material { get { return m_material ?? (m_material = new Material(Shader.Find("Diffuse"))); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    /// <summary>A shader, known by name.</summary>
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    /// <summary>A shader with its colour and texture offsets.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; name = shader.name; }

        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return m_offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }
    }

    /// <summary>Vertices, triangles and uvs; its bounds follow the vertices.</summary>
    public class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];

        public int[] triangles = new int[0];
        public Vector3[] normals;
        public Vector2[] uv;
        public Bounds bounds;

        public Vector3[] vertices
        {
            get { return m_vertices; }
            set { m_vertices = value; RecalculateBounds(); }
        }

        public void RecalculateBounds()
        {
            bounds = new Bounds(m_vertices.Length > 0 ? m_vertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in m_vertices) bounds.Encapsulate(v);
        }
    }

    /// <summary>Holds the mesh a renderer shows.</summary>
    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    /// <summary>Text shown in the world.</summary>
    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    /// <summary>A text file asset.</summary>
    public class TextAsset : Object
    {
        /// <summary>Stand-in only: an asset holding this text.</summary>
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }
}
