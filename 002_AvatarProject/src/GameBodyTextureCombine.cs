/*
 * Merges makeup and facial-hair layer textures from an avatar's face and body materials into two
 * flat pixel buffers. Each layer is tinted with its matching color property and alpha-blended over
 * what earlier layers left. Combine runs as a coroutine, one layer per frame, or takes stored
 * textures from MergedTexturePool when the uid is already merged. Either way, SetNewMats builds
 * two new materials carrying the merged textures and puts them on the renderer. Those materials
 * are kept per uid in a static dictionary, so a later set for the same uid releases the earlier
 * one. After a two-second delay the layers' bundles are unloaded and the source materials handed
 * to the avatar material controller.
 */
using System.Collections.Generic;
using System.Collections;
using AvatarProject;
using System.IO;
using UnityEngine;

public class GameBodyTextureCombine
{
    /// <summary>
    /// Order is significant: Combine reads indices 0 to 2 from the face material and the rest from
    /// the body material, and later layers blend over earlier ones.
    /// </summary>
    static string[] texturesName = { "_EyeLash", "_EyeBrowMap", "_EyeLid", "_LipMap", "_MakeupMap", "_BeardMap", "_EyeShadowMap" };

    /// <summary>
    /// Material pairs built by SetNewMats, keyed by uid.
    /// </summary>
    static Dictionary<string, UnityEngine.Material[]> mDicMaterials = new Dictionary<string, UnityEngine.Material[]>();

    /// <summary>
    /// Built on the first Combine; maps a layer property to its tint color property. _EyeLid has no
    /// entry, so that layer keeps a white tint.
    /// </summary>
    static Dictionary<string, string> colorNames;

    /// <summary>
    /// Encodes the texture as PNG and writes it to the given path, replacing any existing file.
    /// </summary>
    public static void SavePNG(Texture2D texture, string name)
    {
        byte[] bytes = texture.EncodeToPNG();
        BinaryWriter writer = new BinaryWriter(File.Open(name, FileMode.Create));
        writer.Write(bytes);
        writer.Close();
    }

    /// <summary>
    /// Computes 1 - 4(1-origin)(1-target) without clamping: 0.5 and 0.5 give 0, an origin of 1
    /// gives 1, and 0 and 0 give -3.
    /// </summary>
    private static float GetNum(float origin, float target)
    {
        return (1 - 4 * (1 - origin) * (1 - target));
    }

    /// <summary>
    /// Applies GetNum to r, g and b and keeps the origin alpha.
    /// </summary>
    private static Color BlendColor(Color originColor, Color targetColor)
    {
        Color newColor = new Color(0, 0, 0, originColor.a);
        newColor.r = GetNum(originColor.r, targetColor.r);
        newColor.g = GetNum(originColor.g, targetColor.g);
        newColor.b = GetNum(originColor.b, targetColor.b);
        return newColor;
    }

    /// <summary>
    /// Plain per-channel multiply with the origin alpha restored; key is not used. Example: (1,
    /// 0.5, 0.5, 0.8) times (0.5, 1, 1, 1) gives (0.5, 0.5, 0.5, 0.8).
    /// </summary>
    private static Color GetBlendColor(string key, Color originColor, Color targetColor)
    {
        Color newColor = Color.white;
        newColor = originColor * targetColor;
        newColor.a = originColor.a;

        return newColor;
    }

    /// <summary>
    /// Multiplies when oc is non-zero and otherwise returns tc: (0, 0.4) gives 0.4, (0.5, 0.4)
    /// gives 0.2.
    /// </summary>
    private static float getRealColor(float oc, float tc)
    {
        if (oc != 0f)
            return oc * tc;
        return tc;
    }
    /// <summary>
    /// Sets the same four fixed float properties on both new materials; what they do is up to the
    /// shader.
    /// </summary>
    private static void setShaderPro(UnityEngine.Material mat)
    {
        mat.SetFloat("_MultiNum", 2);
        mat.SetFloat("_AddNum", 0);
        mat.SetFloat("_RampThreshold", 1f);
        mat.SetFloat("_RampSmooth", 0f);
    }

    //人物合图unload assetBundle的ab
    private static void UnloadOriginBundle(string type, UserInfoMat infoMat)
    {
        // Maps a layer property to the UserInfoMat field naming its bundle; _MakeupMap uses the
        // lentigo field.
        string assetBundleName = "";

        switch (type)
        {
            case "_EyeLash":
                assetBundleName = infoMat.eyelash;
                break;
            case "_EyeBrowMap":
                assetBundleName = infoMat.eyebrow;
                break;
            case "_EyeLid":
                assetBundleName = infoMat.eyelid;
                break;
            case "_MakeupMap":
                assetBundleName = infoMat.lentigo;
                break;
            case "_LipMap":
                assetBundleName = infoMat.lipstick;
                break;
            case "_BeardMap":
                assetBundleName = infoMat.beard;
                break;
            case "_EyeShadowMap":
                assetBundleName = infoMat.eyeshadow;
                break;
        }

        AvatarManager.Manager<ResourcesManager>().UnloadBundle(assetBundleName, true);
    }

    //保存材质
    public static void AddDicMat(UnityEngine.Material[] mats, string uid)
    {
        // For an existing uid, the old materials are released through RemoveDicMat before the new
        // array replaces them, so only the newest set stays in the dictionary.
        if (mDicMaterials.ContainsKey(uid))
        {
            RemoveDicMat(uid);
            mDicMaterials[uid] = mats;
        }
        else
        {
            mDicMaterials.Add(uid, mats);
        }
    }

    public static void RemoveDicMat(string uid)
    {
        // Releases each material of the uid's set but leaves the key and array in place; AddDicMat
        // overwrites the entry right after calling this.
        if (mDicMaterials.ContainsKey(uid))
        {
            foreach (var mat in mDicMaterials[uid])
            {
                RemoveMat(mat);
                CommonTools.DestoryObject(mat, false);
            }
        }
    }

    public static void RemoveMat(UnityEngine.Material mat)
    {
        // Null entries are skipped.
        if (mat == null)
            return;

        CommonTools.DestoryObject(mat, false);
    }

    // 合图
    public static IEnumerator Combine(UnityEngine.Material body_material, UnityEngine.Material face_material, int width, int height, UnityEngine.SkinnedMeshRenderer renderer, string uid)
    {

        Color body_color = body_material.GetColor("_Color");
        // A uid already in MergedTexturePool skips the per-pixel work and reuses its stored face
        // and body textures.
        if (!MergedTexturePool.Instance.IsMergedTexture(uid))
        {
            //创建面部和身体的颜色
            Color32[] colorsFaces = new Color32[width * height];
            // Both buffers start zeroed, which SetColor treats as empty: a zero channel takes the
            // layer color directly instead of blending.
            Color32[] colorsBodys = new Color32[width * height];

            if (colorNames == null)
            {
                colorNames = new Dictionary<string, string>();
                colorNames.Add("_EyeLash", "_EyelashColor");
                colorNames.Add("_EyeBrowMap", "_EyebrowColor");
                colorNames.Add("_LipMap", "_LipColor");
                colorNames.Add("_BeardMap", "_BeardColor");
                colorNames.Add("_EyeShadowMap", "_EyeShadowColor");
                colorNames.Add("_MakeupMap", "_MakeupColor");
            }

            for (int i = 0; i < texturesName.Length; i++)
            {
                string texKey = texturesName[i];
                Color texCol = Color.white;
                Texture2D texture;
                // The first three layers come from the face material and go into the face buffer;
                // the others come from the body material and go into the body buffer.
                if (i <= 2)
                {
                    // A missing material or property skips the layer without yielding, so absent
                    // layers cost no frame.
                    if ((face_material == null) || !face_material.HasProperty(texKey))
                    {
                        continue;
                    }
                    texture = face_material.GetTexture(texKey) as Texture2D;
                    string name = "";
                    if (colorNames.TryGetValue(texKey, out name))
                    {
                        texCol = face_material.GetColor(name);
                    }
                }
                else
                {
                    if ((body_material == null) || !body_material.HasProperty(texKey))
                    {
                        continue;
                    }
                    texture = body_material.GetTexture(texKey) as Texture2D;
                    string name = "";
                    if (colorNames.TryGetValue(texKey, out name))
                    {
                        texCol = body_material.GetColor(name);
                    }

                }

                if (texture == null)
                    continue;
                // GetPixels32 needs a readable texture, so non-readable layers are skipped.
                if (!texture.isReadable)
                    continue;

                Texture2D temp = AvatarProject.AvatarTexture.DownSampleTexture(texture, 128);
                Color32[] temColors = temp.GetPixels32();

                // The pixel count is capped at GameAvatarSimplify.TopTextureNum, and j is also
                // checked against the buffer length below. Pixel j lands in slot j with no row
                // remapping, so rows line up only when the layer and merged widths match.
                int downSampleTexLength = temColors.Length > GameAvatarSimplify.TopTextureNum ?
                                     GameAvatarSimplify.TopTextureNum : temColors.Length;
                for (int j = 0; j < downSampleTexLength; j++)
                {
                    // Fully transparent pixels leave the buffer untouched.
                    if (temColors[j].a == 0)
                        continue;

                    if (j >= colorsFaces.Length)
                        continue;

                    if (i <= 2)
                    {
                        SetColor(temColors[j], texKey, texCol, ref colorsFaces[j]);

                    }
                    else
                    {
                        SetColor(temColors[j], texKey, texCol, ref colorsBodys[j]);
                    }
                }

                // Both the source layer texture and its downsampled copy go to
                // CommonTools.DestoryObject. The loop then yields, so each layer costs one frame.
                CommonTools.DestoryObject(texture, false);
                CommonTools.DestoryObject(temp, false);

                yield return null;
            }

            // Without a renderer, the merged buffers are discarded and _DressMaskMap is cleared on
            // the body material. The coroutine then ends before the bundle and material cleanup
            // below.
            if (renderer == null)
            {
                if (body_material && body_material.HasProperty("_DressMaskMap"))
                    body_material.SetTexture("_DressMaskMap", null);

                yield break;
            }

            SetNewMats(width, height, colorsFaces, colorsBodys, body_material, body_color, uid, renderer);
        }
        else
        {
            // As above, with no renderer no new materials are built.
            if (renderer == null)
                yield break;
            SetNewMats(MergedTexturePool.Instance.GetMergedTextureInfo(uid), body_material, body_color, uid, renderer);
        }

        //合图结束，延迟unloadbundle，删除合图时用到的材质
        yield return new WaitForSeconds(2f);

        // Bundles are unloaded only after the two-second wait, and only on paths that reached
        // SetNewMats.
        UnloadAbBundle(uid);

        // Runs the controller's removal routine for the original face and body materials as a
        // nested coroutine and waits for it to finish.
        yield return Coroutines.Run(AvatarManager.Manager<AvatarCreater>().AvatarMaterialController.YieldRemoveAvatarMat(body_material, face_material));
    }

    /// <summary>
    /// Same per-pixel loop as in Combine, but over the full texture without downsampling or
    /// cleanup; i picks the face or body buffer as it does there.
    /// </summary>
    private static void SetRealPixel(int i, Texture2D texture, string textureName, Color texCol, ref Color32[] colorFaces, ref Color32[] colorBodys)
    {
        Color32[] temColors = texture.GetPixels32();

        for (int j = 0; j < (temColors.Length > GameAvatarSimplify.TopTextureNum ?
                             GameAvatarSimplify.TopTextureNum : temColors.Length); j++)
        {
            if (temColors[j].a == 0)
                continue;

            if (j >= colorFaces.Length)
                continue;
            if (i <= 2)
            {
                SetColor(temColors[j], textureName, texCol, ref colorFaces[j]);

            }
            else
            {
                SetColor(temColors[j], textureName, texCol, ref colorBodys[j]);
            }
        }
    }


    private static void UnloadAbBundle(string uid)
    {
        // Looks up the user's info and sends each layer's bundle name to UnloadOriginBundle; a uid
        // with no info unloads nothing.
        PersonInfoS2CData infoMat = AvatarManager.Manager<AvatarCreater>().GetUserInfo(uid);
        if (infoMat != null)
        {
            for (int i = 0; i < texturesName.Length; i++)
            {
                UnloadOriginBundle(texturesName[i], infoMat.material);
            }
        }
    }


    public static void SetNewMats(MergedTexturePool.MergedTextureInfo mergedTextureInfo, 
        UnityEngine.Material body_material, Color body_color,
        string uid, UnityEngine.SkinnedMeshRenderer renderer)
    {
        // Pool path: forwards the stored face and body textures to the texture overload.
        SetNewMats(mergedTextureInfo.texFace, mergedTextureInfo.texBody, body_color, body_material, uid, renderer);
    }


    private static void SetNewMats(int width, int height, Color32[] colorFaces, Color32[] colorBodys, UnityEngine.Material body_material, Color body_color, 
        string uid, UnityEngine.SkinnedMeshRenderer renderer)
    {
        // Each buffer becomes an RGBA32 texture of width by height without mipmaps, so each buffer
        // must hold width*height pixels, which Combine's allocation provides.
        Texture2D albedoFace_texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        albedoFace_texture.SetPixels32(colorFaces);
        Texture2DExtension.ApplyReadOnly(albedoFace_texture);

        Texture2D albedoBody_texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        albedoBody_texture.SetPixels32(colorBodys);
        Texture2DExtension.ApplyReadOnly(albedoBody_texture);

        SetNewMats(albedoFace_texture, albedoBody_texture, body_color, body_material, uid, renderer);

    }

    public static void SetNewMats(Texture2D albedoFace_texture, Texture2D albedoBody_texture, Color body_color, UnityEngine.Material body_material, 
        string uid, UnityEngine.SkinnedMeshRenderer renderer)
    {
        // The original body main texture and color are read from body_material before the new
        // materials replace it on the renderer.
        Texture2D albedoBody = null; //合图时，bodymainTex没有修改过,恢复
        Color bodyMainColor = Color.white;
        if (body_material.HasProperty("_MainTex"))
        {
            albedoBody = body_material.GetTexture("_MainTex") as Texture2D;
        }
        if (body_material.HasProperty("_Color"))
        {
            bodyMainColor = body_material.GetColor("_Color");
        }
        // Slot 0 gets the face material and slot 1 the body material, in the renderer's material
        // order.
        UnityEngine.Material[] mats = new UnityEngine.Material[2];
        UnityEngine.Material matFace = new UnityEngine.Material(MonoSingleton<AvatarManager>.instance.shaderPreloader[
                                                (int)ShaderName.SKIN_PBR_HUMAN_CARTOON]);
        matFace.EnableKeyword("_HUMAN_CARTOON");
        matFace.SetColor("_Color", body_color);

        UnityEngine.Material matBody = new UnityEngine.Material(MonoSingleton<AvatarManager>.instance.shaderPreloader[
                                                (int)ShaderName.SKIN_PBR_HUMAN_CARTOON]);
        matBody.EnableKeyword("_HUMAN_CARTOON");
        // This _Color is overwritten below with the original body material's color, which is white
        // when that property is absent.
        matBody.SetColor("_Color", body_color);

        setShaderPro(matFace);
        setShaderPro(matBody);
        // The merged textures go into _Blush, and the body material also gets back its original
        // _MainTex.
        matFace.SetTexture("_Blush", albedoFace_texture);
        matBody.SetTexture("_Blush", albedoBody_texture);
        matBody.SetTexture("_MainTex", albedoBody);
        matBody.SetColor("_Color", bodyMainColor);
        matFace.enableInstancing = true;
        matBody.enableInstancing = true;
        // With queue 3001, the face draws after the body at 3000.
        matBody.renderQueue = 3000;
        matFace.renderQueue = 3001;
        mats[0] = matFace;
        mats[1] = matBody;
        // Registering under uid releases any set built earlier for that uid before the renderer
        // gets the new pair.
        AddDicMat(mats, uid);
        renderer.materials = mats;
    }

    /// <summary>
    /// Blends one layer pixel into one buffer slot. The pixel is tinted by GetBlendColor, then each
    /// channel lerps from the stored value toward the tinted one by the tinted alpha, except that a
    /// stored channel of 0 takes the tinted value outright. Example: stored (0, 0, 255, 255) and
    /// tinted (255, 0, 0, 128) give t of about 0.502, so r becomes 255 by the zero rule, g stays 0,
    /// b goes 255 to 127 and a goes 255 to 191.
    /// </summary>
    private static void SetColor(Color32 pixel, string textureName, Color texCol, ref Color32 color)
    {
        Color color1 = new Color((pixel.r) / 255f, (pixel.g) / 255f, (pixel.b) / 255f, (pixel.a) / 255f);
        Color color2 = GetBlendColor(textureName, color1, texCol);
        Color color3 = new Color((color.r) / 255f, (color.g) / 255f, (color.b) / 255f, (color.a) / 255f);
        color2 *= 255;
        // color2 is in the 0 to 255 range here, so its alpha divided by 255 is the layer opacity
        // from 0 to 1; it is scaled back to 0 to 1 for the Color32 it becomes in the blend.
        Color32 blendColor = Color32.Lerp(color3, color2 * (1f / 255), color2.a / 255);

        // A zero channel in the buffer counts as unset, so a black or zero-alpha stored value is
        // replaced rather than blended.
        color = new Color32(
            (byte)(color3.r > 0 ? blendColor.r : color2.r),
            (byte)(color3.g > 0 ? blendColor.g : color2.g),
            (byte)(color3.b > 0 ? blendColor.b : color2.b),
            (byte)(color3.a > 0 ? blendColor.a : color2.a));
    }
}
