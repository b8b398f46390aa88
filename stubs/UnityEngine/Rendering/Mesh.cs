// Stand-in for UnityEngine.Mesh, BoneWeight and CombineInstance: mesh data held for real (vertices, uv, triangles per submesh, bone weights, bind poses, blend shapes), with bounds/normals recalculation and combining.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Mesh keeps each vertex channel as its own array and copies it on every get and set. Its
    /// internal CopyData and CopyFromMesh give other stub code whole-mesh copies, optionally with a
    /// replaced vertex array.
    /// </summary>
    [Serializable]
    public struct BoneWeight
    {
        public float weight0, weight1, weight2, weight3;
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    public sealed class Mesh : Object
    {
        sealed class BlendFrame
        {
            public float Weight;
            public Vector3[] Vertices, Normals, Tangents;
        }

        sealed class BlendShape
        {
            public string Name;
            public List<BlendFrame> Frames = new List<BlendFrame>();
        }

        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        Vector4[] tans = new Vector4[0];
        Vector2[] uvs = new Vector2[0];
        Vector2[] uvs2 = new Vector2[0];
        Color[] cols = new Color[0];
        BoneWeight[] weights = new BoneWeight[0];
        Matrix4x4[] binds = new Matrix4x4[0];
        List<int[]> subMeshes = new List<int[]> { new int[0] };
        List<BlendShape> shapes = new List<BlendShape>();
        Bounds meshBounds;

        public Mesh() { }

        /// <summary>
        /// This is always true here, whereas in Unity a mesh imported without Read/Write enabled
        /// reports false and scripts cannot read its data.
        /// </summary>
        public bool isReadable { get { return true; } }
        public int vertexCount { get { return verts.Length; } }

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public Vector4[] tangents { get { return (Vector4[])tans.Clone(); } set { tans = value == null ? new Vector4[0] : (Vector4[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        public Vector2[] uv2 { get { return (Vector2[])uvs2.Clone(); } set { uvs2 = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = value == null ? new Color[0] : (Color[])value.Clone(); } }
        public BoneWeight[] boneWeights { get { return (BoneWeight[])weights.Clone(); } set { weights = value == null ? new BoneWeight[0] : (BoneWeight[])value.Clone(); } }
        public Matrix4x4[] bindposes { get { return (Matrix4x4[])binds.Clone(); } set { binds = value == null ? new Matrix4x4[0] : (Matrix4x4[])value.Clone(); } }

        /// <summary>All submeshes' indices, in order.</summary>
        public int[] triangles
        {
            get { return subMeshes.SelectMany(s => s).ToArray(); }
            set
            {
                // Unity rejects indices that point past the vertex count, but this setter stores
                // any indices unchecked.
                subMeshes = new List<int[]> { value == null ? new int[0] : (int[])value.Clone() };
                RecalculateBounds();
            }
        }

        public int subMeshCount
        {
            get { return subMeshes.Count; }
            set
            {
                while (subMeshes.Count < value) subMeshes.Add(new int[0]);
                while (subMeshes.Count > value && subMeshes.Count > 0) subMeshes.RemoveAt(subMeshes.Count - 1);
            }
        }

        public Bounds bounds { get { return meshBounds; } set { meshBounds = value; } }

        public int[] GetTriangles(int submesh)
        {
            if (submesh < 0 || submesh >= subMeshes.Count) throw new IndexOutOfRangeException("Failed getting triangles. Submesh index is out of bounds.");
            return (int[])subMeshes[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh) { SetTriangles(triangles, submesh, true); }

        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds)
        {
            if (submesh < 0 || submesh >= subMeshes.Count) throw new IndexOutOfRangeException("Failed setting triangles. Submesh index is out of bounds.");
            subMeshes[submesh] = triangles == null ? new int[0] : (int[])triangles.Clone();
            if (calculateBounds) RecalculateBounds();
        }

        public void SetTriangles(List<int> triangles, int submesh) { SetTriangles(triangles == null ? null : triangles.ToArray(), submesh, true); }

        public void SetTriangles(List<int> triangles, int submesh, bool calculateBounds) { SetTriangles(triangles == null ? null : triangles.ToArray(), submesh, calculateBounds); }

        // ---- blend shapes ----

        public int blendShapeCount { get { return shapes.Count; } }

        public string GetBlendShapeName(int shapeIndex) { return Shape(shapeIndex).Name; }

        public int GetBlendShapeFrameCount(int shapeIndex) { return Shape(shapeIndex).Frames.Count; }

        public float GetBlendShapeFrameWeight(int shapeIndex, int frameIndex) { return Frame(shapeIndex, frameIndex).Weight; }

        public void GetBlendShapeFrameVertices(int shapeIndex, int frameIndex, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            var f = Frame(shapeIndex, frameIndex);
            CopyDeltas(f.Vertices, deltaVertices);
            CopyDeltas(f.Normals, deltaNormals);
            CopyDeltas(f.Tangents, deltaTangents);
        }

        static void CopyDeltas(Vector3[] from, Vector3[] to)
        {
            if (to == null) return;
            for (int i = 0; i < to.Length; i++) to[i] = from != null && i < from.Length ? from[i] : Vector3.zero;
        }

        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            if (deltaVertices == null || deltaVertices.Length != verts.Length)
                throw new ArgumentException("Mesh.AddBlendShapeFrame: wrong length of deltaVertices array");
            var s = shapes.FirstOrDefault(x => x.Name == shapeName);
            if (s == null)
            {
                s = new BlendShape { Name = shapeName };
                shapes.Add(s);
            }
            else if (s.Frames.Count > 0 && frameWeight <= s.Frames[s.Frames.Count - 1].Weight)
                throw new ArgumentException("Mesh.AddBlendShapeFrame: frame weights must be increasing");
            s.Frames.Add(new BlendFrame
            {
                Weight = frameWeight,
                Vertices = (Vector3[])deltaVertices.Clone(),
                Normals = deltaNormals == null ? null : (Vector3[])deltaNormals.Clone(),
                Tangents = deltaTangents == null ? null : (Vector3[])deltaTangents.Clone()
            });
        }

        BlendShape Shape(int i)
        {
            if (i < 0 || i >= shapes.Count) throw new ArgumentException("Index (" + i + ") out of bounds (0-" + (shapes.Count - 1) + ")");
            return shapes[i];
        }

        BlendFrame Frame(int shape, int frame)
        {
            var s = Shape(shape);
            if (frame < 0 || frame >= s.Frames.Count) throw new ArgumentException("Frame index (" + frame + ") out of bounds");
            return s.Frames[frame];
        }

        /// <summary>Vertices with blend shape weights (0-100 each, by shape index) applied.</summary>
        internal Vector3[] DeformedVertices(Func<int, float> weightOf)
        {
            var v = (Vector3[])verts.Clone();
            for (int si = 0; si < shapes.Count; si++)
            {
                float w = weightOf(si);
                var frames = shapes[si].Frames;
                if (w == 0f || frames.Count == 0) continue;
                // between frames: interpolate from the previous frame (or zero) to the next
                int fi = 0;
                while (fi < frames.Count - 1 && frames[fi].Weight < w) fi++;
                var hi = frames[fi];
                float loW = fi == 0 ? 0f : frames[fi - 1].Weight;
                Vector3[] lo = fi == 0 ? null : frames[fi - 1].Vertices;
                float t = hi.Weight == loW ? 1f : (w - loW) / (hi.Weight - loW);
                for (int i = 0; i < v.Length && i < hi.Vertices.Length; i++)
                {
                    Vector3 a = lo == null ? Vector3.zero : lo[i];
                    v[i] += a + (hi.Vertices[i] - a) * t;
                }
            }
            return v;
        }

        // ---- whole-mesh operations ----

        public void Clear() { Clear(true); }

        /// <summary>
        /// keepVertexLayout is ignored, since the stub has no vertex attribute layout to keep.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            verts = new Vector3[0];
            norms = new Vector3[0];
            tans = new Vector4[0];
            uvs = new Vector2[0];
            uvs2 = new Vector2[0];
            cols = new Color[0];
            weights = new BoneWeight[0];
            subMeshes = new List<int[]> { new int[0] };
            shapes.Clear();
            meshBounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0)
            {
                meshBounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = verts[0], max = verts[0];
            foreach (var p in verts)
            {
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            meshBounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            foreach (var tris in subMeshes)
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                    if (a >= verts.Length || b >= verts.Length || c >= verts.Length) continue;
                    Vector3 face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
                    n[a] += face;
                    n[b] += face;
                    n[c] += face;
                }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }

        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }

        /// <summary>Appends each instance's submesh into this mesh (one submesh each, or one in all when merging).</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var v = new List<Vector3>();
            var n = new List<Vector3>();
            var uv0 = new List<Vector2>();
            var bw = new List<BoneWeight>();
            var bp = new List<Matrix4x4>();
            var subs = new List<int[]>();
            var merged = new List<int>();
            foreach (var ci in combine ?? new CombineInstance[0])
            {
                var m = ci.mesh;
                if (m == null) continue;
                int baseIndex = v.Count;
                foreach (var p in m.verts) v.Add(useMatrices ? MulPoint(ci.transform, p) : p);
                for (int i = 0; i < m.verts.Length; i++) n.Add(i < m.norms.Length ? m.norms[i] : Vector3.zero);
                for (int i = 0; i < m.verts.Length; i++) uv0.Add(i < m.uvs.Length ? m.uvs[i] : Vector2.zero);
                for (int i = 0; i < m.verts.Length; i++) bw.Add(i < m.weights.Length ? m.weights[i] : new BoneWeight());
                bp.AddRange(m.binds);
                // An out-of-range subMeshIndex is clamped here, so index 5 on a mesh with 2
                // submeshes takes submesh 1, where Unity reports an error.
                int sub = Math.Max(0, Math.Min(ci.subMeshIndex, m.subMeshes.Count - 1));
                int[] tris = m.subMeshes.Count == 0 ? new int[0] : m.subMeshes[sub].Select(x => x + baseIndex).ToArray();
                if (mergeSubMeshes) merged.AddRange(tris);
                else subs.Add(tris);
            }
            verts = v.ToArray();
            norms = n.ToArray();
            uvs = uv0.ToArray();
            weights = bw.ToArray();
            binds = bp.ToArray();
            subMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : (subs.Count == 0 ? new List<int[]> { new int[0] } : subs);
            RecalculateBounds();
        }

        static Vector3 MulPoint(Matrix4x4 m, Vector3 p)
        {
            // an all-zero matrix (unset) leaves the point as it is
            if (m.m33 == 0f && m.m00 == 0f && m.m11 == 0f && m.m22 == 0f) return p;
            return new Vector3(
                m.m00 * p.x + m.m01 * p.y + m.m02 * p.z + m.m03,
                m.m10 * p.x + m.m11 * p.y + m.m12 * p.z + m.m13,
                m.m20 * p.x + m.m21 * p.y + m.m22 * p.z + m.m23);
        }

        /// <summary>Instantiate gives a mesh with its own data.</summary>
        internal override Object CloneObject(Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            var m = CopyData();
            m.name = name + "(Clone)";
            return m;
        }

        internal Mesh CopyData(Vector3[] replaceVertices = null)
        {
            var m = new Mesh();
            m.verts = replaceVertices ?? (Vector3[])verts.Clone();
            m.norms = (Vector3[])norms.Clone();
            m.tans = (Vector4[])tans.Clone();
            m.uvs = (Vector2[])uvs.Clone();
            m.uvs2 = (Vector2[])uvs2.Clone();
            m.cols = (Color[])cols.Clone();
            m.weights = (BoneWeight[])weights.Clone();
            m.binds = (Matrix4x4[])binds.Clone();
            m.subMeshes = subMeshes.Select(s => (int[])s.Clone()).ToList();
            m.shapes = shapes.Select(x => new BlendShape { Name = x.Name, Frames = x.Frames.ToList() }).ToList();
            m.meshBounds = meshBounds;
            return m;
        }

        internal void CopyFromMesh(Mesh src, Vector3[] replaceVertices)
        {
            var c = src.CopyData(replaceVertices);
            verts = c.verts; norms = c.norms; tans = c.tans; uvs = c.uvs; uvs2 = c.uvs2; cols = c.cols;
            weights = c.weights; binds = c.binds; subMeshes = c.subMeshes; shapes = new List<BlendShape>();
            RecalculateBounds();
        }
    }
}
