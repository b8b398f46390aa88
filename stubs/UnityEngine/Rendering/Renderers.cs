// Stand-in for UnityEngine's renderer components (Renderer, MeshRenderer, SkinnedMeshRenderer with blend-shape weights and BakeMesh, MeshFilter, LineRenderer): they keep meshes, materials and settings; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        // The materials this renderer made or was given as its own; a clone starts with none, so its first
        // .material/.materials makes its own copies (as Unity does for instantiated renderers).
        readonly HashSet<Material> owned = new HashSet<Material>();

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>This renderer's own copy of its first material (made on first use, as Unity).</summary>
        public Material material
        {
            get
            {
                if (shared.Length == 0) return null;
                Instance(0);
                return shared[0];
            }
            set
            {
                sharedMaterial = value;
                if (value != null) owned.Add(value);
            }
        }

        /// <summary>Copies of this renderer's own materials (each made on first use).</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++) Instance(i);
                return (Material[])shared.Clone();
            }
            set
            {
                sharedMaterials = value;
                foreach (var m in shared) if (m != null) owned.Add(m);
            }
        }

        void Instance(int i)
        {
            if (shared[i] == null || owned.Contains(shared[i])) return;
            var copy = new Material(shared[i]);
            copy.name = shared[i].name + " (Instance)";
            shared[i] = copy;
            owned.Add(copy);
        }

        protected virtual Mesh BoundsMesh { get { return null; } }

        /// <summary>World-space bounds of the mesh (position and scale of the transform applied).</summary>
        public Bounds bounds
        {
            get
            {
                var m = BoundsMesh;
                if (m == null) return new Bounds(transform.position, Vector3.zero);
                Bounds b = m.bounds;
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        protected override Mesh BoundsMesh
        {
            get
            {
                var f = GetComponent<MeshFilter>();
                return f == null ? null : f.sharedMesh;
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> shapeWeights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];

        protected override Mesh BoundsMesh { get { return sharedMesh; } }

        public float GetBlendShapeWeight(int index)
        {
            float w;
            return shapeWeights.TryGetValue(index, out w) ? w : 0f;
        }

        public void SetBlendShapeWeight(int index, float value)
        {
            if (sharedMesh != null && (index < 0 || index >= sharedMesh.blendShapeCount)) return;
            shapeWeights[index] = value;
        }

        /// <summary>Writes the mesh with the current blend-shape weights applied into the given mesh (bind pose; bones are not posed).</summary>
        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null || sharedMesh == null) return;
            mesh.CopyFromMesh(sharedMesh, sharedMesh.DeformedVertices(GetBlendShapeWeight));
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, Math.Max(0, value)); }
        }

        public void SetPositions(Vector3[] positions)
        {
            if (positions == null) return;
            for (int i = 0; i < positions.Length && i < points.Length; i++) points[i] = positions[i];
        }
    }
}
