/*
 * Builds a smaller mesh from a chosen set of vertices of a skinned mesh, keeping only the
 * triangles whose three corners are all chosen, and swaps it onto the renderer. ExtractHead caches
 * the renderer's first mesh and resets to it before each run, so vertex indices always refer to
 * that original mesh; RestoreHead puts it back. The chosen set grows to take in other vertices
 * lying at almost the same position, and their UVs, blend shape deltas and bone weights are
 * carried across. A private routine does a similar cut for a MeshFilter, reading indices from a
 * text file and spawning a separate object.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;

namespace ElroLor
{
    public class ExtractHeadMesh : MonoBehaviour
    {
        /// <summary>
        /// The renderer's mesh as first seen by ExtractHead; it stays cached across calls and is
        /// what RestoreHead reinstates.
        /// </summary>
        private Mesh originMesh = null;
        /// <summary>
        /// Compared against squared distance, so two vertices count as the same point when they are
        /// closer than 0.001 units.
        /// </summary>
        private const float vertex_dist_esp = 0.000001f;

        /// <summary>
        /// Adds an inclusive 1-based range as 0-based indices, creating the list when given null;
        /// for example (3, 5) adds 2, 3 and 4.
        /// </summary>
        private void AddIntRange2List(ref List<int> list,int lhs, int rhs)
        {
            if (list == null)
            {
                list = new List<int>();
            }
            for (int i = lhs; i <= rhs; ++i)
            {
                list.Add(i - 1);
            }
        }
        /// <summary>
        /// Same inclusive 1-based to 0-based conversion into a set, so a value already present is
        /// not added twice.
        /// </summary>
        private void AddIntRange2List(HashSet<int> list, int lhs, int rhs)
        {
            for (int i = lhs; i <= rhs; ++i)
            {
                list.Add(i - 1);
            }
        }
        public void ExtractHead(int[] indices, bool zeroBased)
        {
            SkinnedMeshRenderer smr = gameObject.GetComponent<SkinnedMeshRenderer>();
            if (null == smr)
            {
                Debug.LogError("no SkinnedMeshRenderer in go");
                return;
            }
            // Only the first call caches the mesh; later calls must not cache an extracted mesh,
            // or indices would point into it instead of the original.
            if (null == originMesh) {
                this.originMesh = smr.sharedMesh;
            }
            // Resetting before generation means repeated calls each cut from the full mesh rather
            // than from the previous result.
            smr.sharedMesh = this.originMesh;
            GenerateHeadObject(smr, indices, zeroBased);
        }

        public void RestoreHead()
        {
            SkinnedMeshRenderer smr = gameObject.GetComponent<SkinnedMeshRenderer>();
            // Does nothing until ExtractHead has cached a mesh.
            if (null != smr && null != originMesh) {
                smr.sharedMesh = this.originMesh;
            }
        }

        private void GenerateHeadObject(SkinnedMeshRenderer srcMesh, int[] indices, bool zeroBased) {
            HashSet<int> beginVertex = new HashSet<int>();
            // 标记基本点
            if (null != indices)
            {
                for (int i = 0; i < indices.Length; ++i)
                {
                    // 1-based input is shifted down, so with zeroBased false an index of 1 selects
                    // vertex 0.
                    int idx = zeroBased ? indices[i] : indices[i] - 1;
                    beginVertex.Add(idx);
                }
            }else {
                // Built-in selection used when no indices are given; each range is inclusive and
                // 1-based, so (1, 3491) adds vertices 0 to 3490.
                AddIntRange2List(beginVertex, 1, 3491);
                AddIntRange2List(beginVertex, 5922, 5924);
                beginVertex.Add(5926); beginVertex.Add(5929);
                AddIntRange2List(beginVertex, 5933, 5934);
                AddIntRange2List(beginVertex, 5939, 5940);
                AddIntRange2List(beginVertex, 5951, 5956);
                AddIntRange2List(beginVertex, 5961, 5972);
                AddIntRange2List(beginVertex, 8480, 8482);
                beginVertex.Add(8484); beginVertex.Add(8487); beginVertex.Add(8490); beginVertex.Add(8492);
                AddIntRange2List(beginVertex, 8495, 8496);
                AddIntRange2List(beginVertex, 8507, 8512);
                AddIntRange2List(beginVertex, 8515, 8525);
                AddIntRange2List(beginVertex, 8607, 8954);
            }
            // 扩展起始点
            List<Vector3> newVertices = new List<Vector3>();
            List<Vector2> newUV = new List<Vector2>();
            List<int> indicesList = new List<int>();

            Vector3[] oldVertices = srcMesh.sharedMesh.vertices;
            Vector2[] uv = srcMesh.sharedMesh.uv;
            // A default Bounds is a zero-size box at the origin, so after encapsulating the chosen
            // vertices the box also covers the origin.
            Bounds bounds = new Bounds();
            foreach (int oidx in beginVertex)
            {
                bounds.Encapsulate(oldVertices[oidx]);
            }
          
            // Unchosen vertices inside the box are the only candidates tested for matching
            // positions, which avoids comparing every vertex with every chosen one.
            List<int> sidePts = new List<int>();
            for (int i = 0; i < oldVertices.Length; ++i)
            {
                if (!beginVertex.Contains(i) && bounds.Contains(oldVertices[i]))
                {
                    sidePts.Add(i);
                }
            }
            // Split seams keep several vertices at one position; those matching a chosen vertex
            // are pulled in so triangles using either copy survive.
            HashSet<int> adjacentIdx = new HashSet<int>(); // 处理重复点
            foreach (int idx1 in beginVertex)
            {
                for (int i = 0; i < sidePts.Count; ++i)
                {
                    int idx = sidePts[i];
                    if (idx < 0) continue;
                    Vector3 dd = oldVertices[idx] - oldVertices[idx1];
                    float sqMagnitude = dd.sqrMagnitude;
                    if (sqMagnitude < vertex_dist_esp)
                    {
                        adjacentIdx.Add(idx);
                        // Marks the candidate as taken so later chosen vertices skip it.
                        sidePts[i] = -1;
                    }
                }
            }
            // List order fixes the new vertex numbering: position i here becomes vertex i of the
            // new mesh; chosen and matched sets never overlap, so each key is added to the map
            // once.
            List<int> newBeginVertex = new List<int>();
            newBeginVertex.AddRange(beginVertex);
            newBeginVertex.AddRange(adjacentIdx);
            // Maps each original vertex index to its new index, used to rewrite triangles.
            Dictionary<int, int> oldIdx2NewCache = new Dictionary<int, int>();
            for (int i = 0; i < newBeginVertex.Count; ++i) { // 从原始Mesh数据中提取顶点
                if (newBeginVertex[i] < oldVertices.Length)
                {
                    newVertices.Add(oldVertices[newBeginVertex[i]]);
                    newUV.Add(uv[newBeginVertex[i]]);
                    oldIdx2NewCache.Add(newBeginVertex[i], i);
                }
            }

            Mesh headMesh = new Mesh();
            headMesh.vertices = newVertices.ToArray();
            headMesh.uv = newUV.ToArray();
            // blend shapes
            for (int shapeIndex = 0; shapeIndex < srcMesh.sharedMesh.blendShapeCount; ++shapeIndex)
            {
                for (int frameIndex = 0; frameIndex < srcMesh.sharedMesh.GetBlendShapeFrameCount(shapeIndex); ++frameIndex) {
                    // Unity fills these arrays per original vertex, so they are sized to the
                    // source vertex count before being cut down to the kept vertices.
                    Vector3[] tempDeltaVertices = new Vector3[oldVertices.Length];
                    Vector3[] tempDeltaNormals = new Vector3[oldVertices.Length];
                    Vector3[] tempDeltaTangents = new Vector3[oldVertices.Length];
                    srcMesh.sharedMesh.GetBlendShapeFrameVertices(shapeIndex, frameIndex, tempDeltaVertices, tempDeltaNormals, tempDeltaTangents);
                    string name = srcMesh.sharedMesh.GetBlendShapeName(shapeIndex);
                    float weight = srcMesh.sharedMesh.GetBlendShapeFrameWeight(shapeIndex, frameIndex);
                    List<Vector3> frameDeltaVertices = new List<Vector3>();
                    List<Vector3> frameDeltaNormals = new List<Vector3>();
                    List<Vector3> frameDeltaTangents = new List<Vector3>();
                    foreach (int idx in newBeginVertex)
                    {
                        frameDeltaVertices.Add(tempDeltaVertices[idx]);
                        frameDeltaNormals.Add(tempDeltaNormals[idx]);
                        frameDeltaTangents.Add(tempDeltaTangents[idx]);
                    }
                    // Frames are added in source order under the same name and weight, so each
                    // shape keeps its frame sequence.
                    headMesh.AddBlendShapeFrame(name, weight, frameDeltaVertices.ToArray(), frameDeltaNormals.ToArray(), frameDeltaTangents.ToArray());
                }
            }
            // bones
            List<BoneWeight> weight1List = new List<BoneWeight>();
            foreach (int oidx in newBeginVertex)
            {
                // Bone weights are copied per kept vertex in the same order as the vertices.
                weight1List.Add(srcMesh.sharedMesh.boneWeights[oidx]);
            }
            headMesh.boneWeights = weight1List.ToArray();
            // Bind poses are copied unchanged, so bone indices in the weights still refer to the
            // renderer's existing bone list.
            headMesh.bindposes = srcMesh.sharedMesh.bindposes;
            
            // triangle indices
            headMesh.subMeshCount = srcMesh.sharedMesh.subMeshCount;
            // Setting subMeshCount first lets each part be filled at its own index, keeping
            // material slots aligned with the source.
            for (int part = 0; part < srcMesh.sharedMesh.subMeshCount; ++part)
            {
                indicesList.Clear();
                int[] oldIndices = srcMesh.sharedMesh.GetTriangles(part);
                for (int i = 0; i < oldIndices.Length; i += 3)
                {
                    int oidx1 = oldIndices[i];
                    int oidx2 = oldIndices[i + 1];
                    int oidx3 = oldIndices[i + 2];
                    // A triangle is kept only when all three corners were kept; any triangle
                    // crossing the selection edge is dropped.
                    if (oldIdx2NewCache.ContainsKey(oidx1) && oldIdx2NewCache.ContainsKey(oidx2) && oldIdx2NewCache.ContainsKey(oidx3))
                    {
                        indicesList.Add(oldIdx2NewCache[oidx1]);
                        indicesList.Add(oldIdx2NewCache[oidx2]);
                        indicesList.Add(oldIdx2NewCache[oidx3]);
                    }
                }
                headMesh.SetTriangles(indicesList, part);
                Debug.Log("ExtractHead: sub mesh triangle index count: " + indicesList.Count);
            }
               
            Debug.Log("ExtractHead: sub mesh count: " + headMesh.subMeshCount);
            headMesh.RecalculateBounds();
            // Normals are not copied from the source but recomputed from the kept triangles.
            headMesh.RecalculateNormals();
            // The renderer now shows the new mesh; the original stays reachable through
            // originMesh.
            srcMesh.sharedMesh = headMesh;
        }
      
        private void testExtractHead(MeshFilter srcMesh, MeshRenderer srcMr) {
            HashSet<int> idxSet = new HashSet<int>();
            // Reads one integer per line; values are used directly as 0-based indices, and a line
            // that is not an integer makes Int32.Parse throw.
            using (TextReader reader = File.OpenText(Application.streamingAssetsPath + "/extract_head/pick.txt"))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    idxSet.Add(Int32.Parse(line)); // 加载标记片段
                }
            }
            List<Vector3> newVertices = new List<Vector3>();
            List<Vector2> newUV = new List<Vector2>();
            List<int> newIndices = new List<int>();

            Vector3[] oldVertices = srcMesh.sharedMesh.vertices;
            Vector2[] uv = srcMesh.sharedMesh.uv;
            // Every vertex is compared with every chosen one, with a wider squared threshold of
            // 0.00001, about 0.0032 units, and no bounding box pre-filter.
            HashSet<int> idxSet2 = new HashSet<int>(); // 扩充标记
            foreach (int oidx1 in idxSet) {
                for (int i = 0; i < oldVertices.Length; ++i) {
                    if (!idxSet.Contains(i)) {
                        float sqMagnitude = (oldVertices[i] - oldVertices[oidx1]).sqrMagnitude;
                        if (sqMagnitude < 0.00001f) {
                            idxSet2.Add(i);
                        }
                    }
                }
            }
            List<int> idxList= new List<int>();
            idxList.AddRange(idxSet);
            idxList.AddRange(idxSet2);
            Dictionary<int, int> oldIdx2NewCache = new Dictionary<int, int>();
            Debug.Log("source mesh vertex count: " + oldVertices.Length);
            for (int i = 0; i < idxList.Count; ++i) { // 从原始Mesh数据中提取顶点
                // Indices past the end of the vertex array are left out, so they get no entry in
                // the map.
                if (idxList[i] < oldVertices.Length) {
                    newVertices.Add(oldVertices[idxList[i]]);
                    newUV.Add(uv[idxList[i]]);
                    oldIdx2NewCache.Add(idxList[i], i);
                }
            }
            Debug.Log("ExtractHead: vertex count: " + newVertices.Count);
            Debug.Log("ExtractHead: uv count: " + newUV.Count);
            Mesh headMesh = new Mesh();
            headMesh.vertices = newVertices.ToArray();
            headMesh.uv = newUV.ToArray();
            headMesh.subMeshCount = srcMesh.sharedMesh.subMeshCount;
            for (int part = 0; part < srcMesh.sharedMesh.subMeshCount; ++part)
            {
                newIndices.Clear();
                int[] oldIndices = srcMesh.sharedMesh.GetTriangles(part);
                for (int i = 0; i < oldIndices.Length; i += 3)
                {
                    int oidx1 = oldIndices[i];
                    int oidx2 = oldIndices[i + 1];
                    int oidx3 = oldIndices[i + 2];
                    if (oldIdx2NewCache.ContainsKey(oidx1) && oldIdx2NewCache.ContainsKey(oidx2) && oldIdx2NewCache.ContainsKey(oidx3))
                    {
                        newIndices.Add(oldIdx2NewCache[oidx1]);
                        newIndices.Add(oldIdx2NewCache[oidx2]);
                        newIndices.Add(oldIdx2NewCache[oidx3]);
                    }
                }
                headMesh.SetTriangles(newIndices, part);
                Debug.Log("ExtractHead: sub mesh triangle index count: " + newIndices.Count);
            }

            Debug.Log("ExtractHead: sub mesh count: " + headMesh.subMeshCount);
            headMesh.RecalculateBounds();
            headMesh.RecalculateNormals();

            var headName = "avatar_head";
            // The result goes on a new, unparented object with a plain MeshFilter and
            // MeshRenderer, so it carries no skinning or blend shapes.
            var newMeshObj = new GameObject(headName);
            var meshFilter = newMeshObj.AddComponent<MeshFilter>();
            meshFilter.sharedMesh = headMesh;
            var newMeshRender = newMeshObj.AddComponent<MeshRenderer>();
            newMeshRender.sharedMaterials = srcMr.sharedMaterials;
            var avatar = srcMesh.gameObject;
            // With no parent, local values equal world values, so the copy takes the source
            // object's world position, rotation and overall scale.
            newMeshObj.transform.localPosition = avatar.transform.position;
            newMeshObj.transform.localRotation = avatar.transform.rotation;
            newMeshObj.transform.localScale = avatar.transform.lossyScale;
            // Hiding the source object leaves only the extracted copy visible.
            avatar.SetActive(false);
        }
    }

}
