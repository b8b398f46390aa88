using System.Collections.Generic;
using UnityEngine;

namespace Unity.GPUAnimation
{
    /// <summary>
    /// Bakes a skinned renderer's clips into three textures, one row of the 3x4 skinning matrix each:
    /// x is the frame (clips side by side at framerate frames per second, first and last frame
    /// included), y the bone. Also makes the mesh to draw: the renderer's mesh with each vertex's
    /// strongest bone index and weight in uv2.
    /// </summary>
    public static class KeyframeTextureBaker
    {
        public class AnimationClipData
        {
            public AnimationClip Clip;
            public int PixelStart;
            public int PixelEnd;
        }

        public class BakedData
        {
            public AnimationTextures AnimationTextures;
            public Mesh NewMesh;
            public LodData lods;
            public float Framerate;
            public List<AnimationClipData> Animations = new List<AnimationClipData>();
            public Dictionary<string, AnimationClipData> AnimationsDictionary = new Dictionary<string, AnimationClipData>();
        }

        /// <summary>
        /// Bakes the clips for the renderer named rendererName (found in renderers by rendererNames, else under root).
        /// Returns data with no animations when that renderer or its mesh is missing.
        /// </summary>
        public static BakedData BakeClips(GameObject root, List<string> rendererNames, SkinnedMeshRenderer[] renderers,
            AnimationClip[] clips, float framerate, LodData lods, string rendererName)
        {
            var bakedData = new BakedData { lods = lods, Framerate = framerate };
            int index = rendererNames.IndexOf(rendererName);
            SkinnedMeshRenderer smr = index >= 0 && index < renderers.Length ? renderers[index] : null;
            if (smr == null)
            {
                // The lists come from an inactive copy and may be empty: look the renderer up by name.
                foreach (var r in root.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                {
                    if (r.name == rendererName)
                    {
                        smr = r;
                        break;
                    }
                }
            }
            if (smr == null || smr.sharedMesh == null || clips == null)
            {
                return bakedData;
            }
            Mesh mesh = smr.sharedMesh;
            Transform[] bones = smr.bones ?? new Transform[0];
            Matrix4x4[] bindposes = mesh.bindposes;
            int boneCount = Mathf.Max(bones.Length, 1);

            int width = 0;
            foreach (var clip in clips)
            {
                var data = new AnimationClipData { Clip = clip, PixelStart = width };
                int frames = FrameCount(clip, framerate);
                width += frames;
                data.PixelEnd = width - 1;
                bakedData.Animations.Add(data);
                if (clip != null && !bakedData.AnimationsDictionary.ContainsKey(clip.name))
                {
                    bakedData.AnimationsDictionary.Add(clip.name, data);
                }
            }
            width = Mathf.Max(width, 1);

            var textures = new Texture2D[3];
            for (int i = 0; i < 3; i++)
            {
                textures[i] = new Texture2D(width, boneCount, TextureFormat.RGBAHalf, false);
                textures[i].wrapMode = TextureWrapMode.Clamp;
                textures[i].filterMode = FilterMode.Point;
            }

            Matrix4x4 rootWorldToLocal = root.transform.worldToLocalMatrix;
            foreach (var data in bakedData.Animations)
            {
                int frames = data.PixelEnd - data.PixelStart + 1;
                for (int f = 0; f < frames; f++)
                {
                    for (int b = 0; b < boneCount; b++)
                    {
                        Matrix4x4 m = Matrix4x4.identity;
                        if (b < bones.Length && bones[b] != null)
                        {
                            Matrix4x4 bind = b < bindposes.Length ? bindposes[b] : Matrix4x4.identity;
                            m = rootWorldToLocal * bones[b].localToWorldMatrix * bind;
                        }
                        int x = data.PixelStart + f;
                        textures[0].SetPixel(x, b, new Color(m.m00, m.m01, m.m02, m.m03));
                        textures[1].SetPixel(x, b, new Color(m.m10, m.m11, m.m12, m.m13));
                        textures[2].SetPixel(x, b, new Color(m.m20, m.m21, m.m22, m.m23));
                    }
                }
            }
            foreach (var t in textures)
            {
                t.Apply(false, false);
            }
            bakedData.AnimationTextures = new AnimationTextures
            {
                Animation0 = textures[0],
                Animation1 = textures[1],
                Animation2 = textures[2],
            };
            bakedData.NewMesh = CreateMesh(mesh);
            return bakedData;
        }

        /// <summary>Frames of a clip at the rate, counting the first and the last (at least one).</summary>
        public static int FrameCount(AnimationClip clip, float framerate)
        {
            if (clip == null)
            {
                return 1;
            }
            return Mathf.Max(1, Mathf.CeilToInt(clip.length * framerate) + 1);
        }

        /// <summary>A copy of the mesh carrying each vertex's strongest bone index and its weight in uv2.</summary>
        private static Mesh CreateMesh(Mesh source)
        {
            var mesh = new Mesh();
            mesh.name = source.name + "_baked";
            mesh.vertices = source.vertices;
            mesh.normals = source.normals;
            mesh.tangents = source.tangents;
            mesh.uv = source.uv;
            mesh.subMeshCount = source.subMeshCount;
            for (int i = 0; i < source.subMeshCount; i++)
            {
                mesh.SetTriangles(source.GetTriangles(i), i);
            }
            BoneWeight[] weights = source.boneWeights;
            var boneInfo = new Vector2[mesh.vertexCount];
            for (int v = 0; v < boneInfo.Length && v < weights.Length; v++)
            {
                boneInfo[v] = new Vector2(weights[v].boneIndex0, weights[v].weight0);
            }
            mesh.uv2 = boneInfo;
            mesh.bounds = source.bounds;
            return mesh;
        }
    }
}
