// Stand-in for UnityEngine's renderer components (Renderer, MeshRenderer, SkinnedMeshRenderer with blend-shape weights and BakeMesh, MeshFilter, LineRenderer): they keep meshes, materials and settings; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool[] instanced = new bool[0];

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0) { shared = new Material[1]; instanced = new bool[1]; }
                shared[0] = value;
                instanced[0] = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = value == null ? new Material[0] : (Material[])value.Clone();
                instanced = new bool[shared.Length];
            }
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
                if (instanced.Length > 0) instanced[0] = true;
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
                for (int i = 0; i < instanced.Length; i++) instanced[i] = true;
            }
        }

        void Instance(int i)
        {
            if (instanced[i] || shared[i] == null) return;
            var copy = new Material(shared[i]);
            copy.name = shared[i].name + " (Instance)";
            shared[i] = copy;
            instanced[i] = true;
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
        public Transform rootBone { get; set; }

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

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }
}
