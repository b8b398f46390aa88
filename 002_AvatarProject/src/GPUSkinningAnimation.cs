/*
 * Asset describing one baked GPU skinning animation: bones, clips, bounds, texture size and LOD
 * meshes with their distances. The manager loads it from Resources and passes it to
 * GPUSkinningUtil.CreateTexture2D.
 */
using UnityEngine;

public class GPUSkinningAnimation : ScriptableObject
{
	public string guid;
	public string name;

    public GPUSkinningBone[] bones;
    public int rootBoneIndex; // 当是整体动画时为-1
    public GPUSkinningClip[] clips;
	public Bounds bounds;	
	
	public int textureWidth, textureHeight;

	public float[] lodDistances;
	public Mesh[] lodMeshes;
	public float sphereRadius = 1f;
}
