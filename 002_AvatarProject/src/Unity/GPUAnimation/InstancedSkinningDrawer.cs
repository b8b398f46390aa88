using UnityEngine;
using UnityEngine.Rendering;

namespace Unity.GPUAnimation
{
    /// <summary>
    /// Draws one baked mesh with one material: each Draw hands the frame coordinate (v1, v2,
    /// interpolation on the animation textures) and the rig's matrix to the material and draws the
    /// mesh there. Every drawer gets its own index.
    /// </summary>
    public class InstancedSkinningDrawer
    {
        private static int sNextIndex;

        private readonly int mIndex;
        private readonly Material mMaterial;
        private readonly Mesh mMesh;
        private readonly AnimationTextures mAnimationTextures;
        private readonly int mSubMeshIndex;

        /// <summary>Draws made so far, and what the last one drew with (for checks).</summary>
        public int DrawCount { get; private set; }
        public Vector3 LastFrameCoordinate { get; private set; }
        public Matrix4x4 LastMatrix { get; private set; }

        public Mesh Mesh { get { return mMesh; } }
        public AnimationTextures AnimationTextures { get { return mAnimationTextures; } }

        public InstancedSkinningDrawer(Material material, Mesh mesh, AnimationTextures animationTextures, int subMeshIndex)
        {
            mIndex = ++sNextIndex;
            mMaterial = material;
            mMesh = mesh;
            mAnimationTextures = animationTextures;
            mSubMeshIndex = subMeshIndex;
            if (mMaterial != null)
            {
                mMaterial.SetTexture("_AnimationTexture0", animationTextures.Animation0);
                mMaterial.SetTexture("_AnimationTexture1", animationTextures.Animation1);
                mMaterial.SetTexture("_AnimationTexture2", animationTextures.Animation2);
            }
        }

        public int GetCurIndex()
        {
            return mIndex;
        }

        public void Draw(Vector3 frameCoordinate, Matrix4x4 localToWorld, ShadowCastingMode castShadows, bool receiveShadows,
            int matIndex, ECharacterType characterType)
        {
            DrawCount++;
            LastFrameCoordinate = frameCoordinate;
            LastMatrix = localToWorld;
            if (mMaterial != null)
            {
                mMaterial.SetVector("_TextureCoordinate", new Vector4(frameCoordinate.x, frameCoordinate.y, frameCoordinate.z, 0));
            }
            if (mMesh != null && mMaterial != null)
            {
                Graphics.DrawMesh(mMesh, localToWorld, mMaterial, 0);
            }
        }
    }
}
