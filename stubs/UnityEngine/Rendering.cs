// Stand-in for the Unity engine's rendering types (UnityEngine): Material, Shader, Mesh, MeshFilter,
// the renderers, GL immediate drawing and the IMGUI label. They hold their values and draw nothing;
// GL batches and GUI labels are recorded for the host. Own code written from the project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private Shader() { }

        /// <summary>A shader with that name (host API as well: there is no shader library here).</summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        internal Renderer instanceOwner; // the renderer whose .material made this copy

        // For placeholder materials loaded from Resources.
        private Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        // Nothing is drawn; the pass is always available.
        public bool SetPass(int pass) { return true; }
    }

    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        internal MeshFilter instanceOwner; // the filter whose .mesh made this copy

        public Mesh() { }

        // Reads give a copy, as Unity does.
        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        protected internal override Object CloneObject()
        {
            Mesh m = (Mesh)base.CloneObject();
            m._vertices = (Vector3[])_vertices.Clone();
            return m;
        }
    }

    public class MeshFilter : Component
    {
        private Mesh _mesh;

        public Mesh sharedMesh
        {
            get { return _mesh; }
            set { _mesh = value; }
        }

        // The first read copies a shared mesh for this filter alone (a copied filter copies again);
        // with none, a new empty mesh.
        public Mesh mesh
        {
            get
            {
                if (_mesh == null)
                    _mesh = new Mesh { instanceOwner = this };
                else if (!ReferenceEquals(_mesh.instanceOwner, this))
                {
                    string n = _mesh.name;
                    _mesh = (Mesh)Object.Instantiate(_mesh);
                    _mesh.name = n + " Instance";
                    _mesh.instanceOwner = this;
                }
                return _mesh;
            }
            set { _mesh = value; }
        }
    }

    public abstract class Renderer : Component
    {
        private Material _material;

        public Material sharedMaterial
        {
            get { return _material; }
            set { _material = value; }
        }

        // The first read copies the shared material for this renderer alone (a copied renderer
        // copies again).
        public Material material
        {
            get
            {
                if (_material != null && !ReferenceEquals(_material.instanceOwner, this))
                {
                    string n = _material.name;
                    _material = (Material)Object.Instantiate(_material);
                    _material.name = n + " (Instance)";
                    _material.instanceOwner = this;
                }
                return _material;
            }
            set { sharedMaterial = value; }
        }

        internal virtual Mesh BoundsMesh()
        {
            MeshFilter f = GetComponent<MeshFilter>();
            return f != null ? f.sharedMesh : null;
        }

        // World box of the mesh's vertices; a zero box at the position without a mesh.
        public Bounds bounds
        {
            get
            {
                Mesh mesh = BoundsMesh();
                Vector3[] verts = mesh != null ? mesh.vertices : new Vector3[0];
                if (verts.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Matrix4x4 m = transform.localToWorldMatrix;
                Bounds b = new Bounds(m.MultiplyPoint3x4(verts[0]), Vector3.zero);
                foreach (Vector3 v in verts) b.Encapsulate(m.MultiplyPoint3x4(v));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;

        internal override Mesh BoundsMesh() { return sharedMesh; }

        // No bones here: the baked pose is the shared mesh as it is.
        public void BakeMesh(Mesh mesh)
        {
            mesh.vertices = sharedMesh != null ? sharedMesh.vertices : new Vector3[0];
        }
    }

    public class LineRenderer : Renderer
    {
        private readonly Vector3[] positions = new Vector3[2];

        public bool useWorldSpace = true;

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds: " + index);
                return;
            }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    // Render target of a camera; nothing is rendered into it.
    public class RenderTexture : Object
    {
    }

    /// <summary>Immediate-mode drawing; each Begin..End batch is recorded (LastBatch, Batches).</summary>
    public static class GL
    {
        public const int QUADS = 7;

        public static readonly List<Vector3> LastBatch = new List<Vector3>();
        public static int LastMode;
        public static int Batches;

        private static readonly List<Vector3> current = new List<Vector3>();
        private static bool inBatch;

        public static void Begin(int mode)
        {
            LastMode = mode;
            current.Clear();
            inBatch = true;
        }

        public static void Vertex(Vector3 v)
        {
            if (!inBatch) { Debug.LogError("GL.Vertex outside GL.Begin/GL.End"); return; }
            current.Add(v);
        }

        public static void End()
        {
            if (!inBatch) return;
            LastBatch.Clear();
            LastBatch.AddRange(current);
            current.Clear();
            inBatch = false;
            Batches++;
        }

        internal static void ResetState()
        {
            LastBatch.Clear();
            current.Clear();
            inBatch = false;
            LastMode = 0;
            Batches = 0;
            GUILayout.ResetState();
        }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text) { this.text = text; }
    }

    /// <summary>IMGUI layout; Labels holds the labels drawn in the latest frame that drew any.</summary>
    public static class GUILayout
    {
        public static readonly List<string> Labels = new List<string>();
        private static int labelFrame = -1;

        public static void Label(string text, GUIStyle style)
        {
            if (labelFrame != Time.frameCount)
            {
                Labels.Clear();
                labelFrame = Time.frameCount;
            }
            Labels.Add(text);
        }

        internal static void ResetState()
        {
            Labels.Clear();
            labelFrame = -1;
        }
    }
}
