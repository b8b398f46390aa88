/*
 * Finds the avatar's "body" child and starts a coroutine that combines its skinned mesh's first
 * two shared materials at a fixed size, passing along the renderer and uid.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 该脚本用于角色形象简化
/// </summary>
public class GameAvatarSimplify
{
    public static int TopTextureNum = 1024 * 16;

    /// <summary>
    /// Passed as both the width and the height to the combine step.
    /// </summary>
    public const int TextureSize = 128;

    public static void Simplify(GameObject avatar_object,string uid)
    {
        if (avatar_object == null) return;
        //身体
        Transform BodyTransform = avatar_object.transform.Find("body");
        GameObject Body = BodyTransform != null ? BodyTransform.gameObject : null;
        if (Body != null)
        {
            SkinnedMeshRenderer smr = Body.GetComponentInChildren<SkinnedMeshRenderer>(true);
            if (smr)
            {
                Material[] materials = smr.sharedMaterials;

                // No materials means nothing to combine, so it returns early.
                if (materials.Length == 0) return;

                Material BodyMaterial = materials[0];
                // A one-material mesh passes null as the second material.
                Material TopMaterial = materials.Length > 1 ? materials[1] : null;

                Texture TopTexture = TopMaterial != null ? TopMaterial.mainTexture : null;

                Coroutines.Run(GameBodyTextureCombine.Combine(TopMaterial, BodyMaterial, TextureSize, TextureSize, smr, uid));
            }
        }
    }
}
