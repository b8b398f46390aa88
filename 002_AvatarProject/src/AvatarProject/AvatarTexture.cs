/*
 * Reads and swaps makeup and material textures and colors on an avatar, builds gradient textures
 * and materials, and captures avatar images such as portraits, heads and poses. Each EMenuType is
 * turned into a cached shader property ID by GetPropertyID or GetColorID, then applied to
 * materials found on the "body", "e_L" and "e_R" children or supplied by AvatarTextureManager.
 * Reads for the main player go through a static per-type cache that holds copies of its default
 * textures. Captures create an orthographic camera with GetCaptureCamera and frame the avatar with
 * CalculateAvatarPos or SetCamPos. They then render into temporary RenderTextures, read the pixels
 * back, and crop, merge or shrink the result.
 */
using UnityEngine;
using UnityEngine.Rendering;

using System.Collections;
using System;
using System.Collections.Generic;

namespace AvatarProject/*换装*/
{
    /// <summary>
    /// Stateless apart from the cached property IDs, the main-player texture cache and the reusable
    /// pose camera; every member is static, so the cache is shared by all avatars and callers.
    /// </summary>
    public static class AvatarTexture
    {
        /// <summary>
        /// Child names passed to Transform.Find, which looks only at direct children of the avatar
        /// root, so the meshes must sit directly under it.
        /// </summary>
        public const string AvatarBodyMeshName = "body";
        public const string AvatarEyeLMeshName = "e_L";
        public const string AvatarEyeRMeshName = "e_R";

        /// <summary>
        /// Texture-slot IDs filled in by the static constructor and handed out by GetPropertyID;
        /// they are plain ints from Shader.PropertyToID and stay valid for the whole run.
        /// </summary>
        static int mEyebrowID;
        static int mEyeShadowID;
        static int mEyelidID;
        static int mEyelashID;
        static int mBlushID;
        static int mSpotID;
        static int mNevusID;
        static int mLipStickID;
        static int mMoustacheID;
        /// <summary>
        /// Pupil textures go into "_MainTex" of the eye materials rather than into a named makeup
        /// slot.
        /// </summary>
        static int mBeautyEyeID;

        /// <summary>
        /// Color-slot IDs handed out by GetColorID; face and faceshadow map to "_Color" and
        /// "_SColor".
        /// </summary>
        static int mEyebrowColorID;
        static int mLipstickColorID;
        static int mBlushColorID;
        static int mEyeshadowColorID;
        static int mEyelashColorID;
        static int mBodyColorID;
        static int mBodyShadowColorID;
        static int mBeardColorID;
        /// <summary>
        /// These material-map IDs also have string counterparts in GetTextureName, so a new map
        /// slot needs a new entry in both places.
        /// </summary>
        static int mDressMaskMapID;
        static int mMatCapID;
        static int mSpecularGlossID;
        static int mBumpID;
        static int mParallaxID;
        static int mOcclusionID;
        static int mEmissionID;
        static int mDetailMaskID;
        static int mDetailNormalID;

        /// <summary>
        /// Keyed by (int)EMenuType, this cache owns its textures. AddTextureToDic destroys an entry
        /// when it replaces it, and each entry is a copy that keeps the source texture's name,
        /// because the cache is compared by name.
        /// </summary>
        private static Dictionary<int, Texture2D> mMainPlayerDefaultTextures = new Dictionary<int, Texture2D>();
        /// <summary>
        /// Lazily created camera used by GetPoseTexture(Transform, int, int); that method destroys
        /// it after each capture.
        /// </summary>
        static Camera tempCam = null;
        /// <summary>
        /// 头像尺寸
        /// </summary>
        public static Vector2 headSize = new Vector2(200, 200);
        /// <summary>
        /// 立绘尺寸
        /// </summary>
        public static Vector2 portaitSize = new Vector2(380, 490);
        /// <summary>
        /// Runs once before any static member is used, so every ID field is set before
        /// GetPropertyID or GetColorID can return it.
        /// </summary>
        static AvatarTexture()
        {
            mEyebrowID = Shader.PropertyToID("_EyeBrowMap");
            // "_EyeLid" is used both as the eyelid texture slot here and as the eyelid color slot
            // in GetColorID.
            mEyelidID = Shader.PropertyToID("_EyeLid");
            mEyeShadowID = Shader.PropertyToID("_EyeShadowMap");
            mEyelashID = Shader.PropertyToID("_EyeLash");
            mBlushID = Shader.PropertyToID("_BlushMap");
            mLipStickID = Shader.PropertyToID("_LipMap");
            mNevusID = Shader.PropertyToID("_Nevus");
            mSpotID = Shader.PropertyToID("_MakeupMap");
            mMoustacheID = Shader.PropertyToID("_BeardMap");
            mBeautyEyeID = Shader.PropertyToID("_MainTex");

            mEyebrowColorID = Shader.PropertyToID("_EyebrowColor");
            mLipstickColorID = Shader.PropertyToID("_LipColor");
            mBlushColorID = Shader.PropertyToID("_BlushColor");
            mEyeshadowColorID = Shader.PropertyToID("_EyeShadowColor");
            mEyelashColorID = Shader.PropertyToID("_EyelashColor");
            mBodyColorID = Shader.PropertyToID("_Color");
            mBodyShadowColorID = Shader.PropertyToID("_SColor");
            mBeardColorID = Shader.PropertyToID("_BeardColor");
            mDressMaskMapID = Shader.PropertyToID("_DressMaskMap");
            mMatCapID = Shader.PropertyToID("_MatCapMap");
            mSpecularGlossID = Shader.PropertyToID("_SpecGlossMap");
            mBumpID = Shader.PropertyToID("_BumpMap");
            mParallaxID = Shader.PropertyToID("_ParallaxMap");
            mOcclusionID = Shader.PropertyToID("_OcclusionMap");
            mEmissionID = Shader.PropertyToID("_EmissionMap");
            mDetailMaskID = Shader.PropertyToID("_DetailMask");
            mDetailNormalID = Shader.PropertyToID("_DetailNormalMap");
        }

        /// <summary>
        /// Maps the numeric codes 70 to 78 onto the same material-map property names registered in
        /// the static constructor, for example 73 gives "_BumpMap"; any other code yields an empty
        /// string, which callers must treat as "no slot".
        /// </summary>
        public static string GetTextureName(int type)
        {
            switch (type)
            {
                case 70:
                    return "_DressMaskMap";
                case 71:
                    return "_MatCapMap";
                case 72:
                    return "_SpecGlossMap";
                case 73:
                    return "_BumpMap";
                case 74:
                    return "_ParallaxMap";
                case 75:
                    return "_OcclusionMap";
                case 76:
                    return "_EmissionMap";
                case 77:
                    return "_DetailMask";
                case 78:
                    return "_DetailNormalMap";
                default:
                    return "";
            }
        }

        /// <summary>
        /// 获取人脸标准节点下的材质(目前使用BodyFaceTextureChanger)
        /// </summary>
        /// <returns></returns>
        static Material getBodyFaceTextureChangerMat(GameObject avatar)
        {
            // Returns the first material on the body renderer whose shader name matches the
            // preloaded shader at index 16, or null when the avatar, its body child or a match is
            // missing. Renderer.materials hands back this renderer's own material instances, so
            // colors set on the result affect only this avatar.
            if (avatar != null)
            {
                var bodyTransform = avatar.transform.Find(AvatarBodyMeshName);
                if (bodyTransform != null)
                {
                    var skinRender = bodyTransform.GetComponent<SkinnedMeshRenderer>();
                    // The body child is expected to carry a SkinnedMeshRenderer once it is found.
                    foreach (var mat in skinRender.materials)
                    {
                        if (mat && mat.shader.name.Equals(AvatarManager.instance.shaderPreloader[16].name))
                        {
                            return mat;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取人脸标准节点下的材质(目前使用BodyNormal)
        /// </summary>
        /// <param name="avatar"></param>
        /// <returns></returns>
        static Material getBodyNormalMat(GameObject avatar)
        {
            // Same lookup as getBodyFaceTextureChangerMat but matching the preloaded shader at
            // index 8; SetAvatarBodyColor picks between the two by menu type.
            if (avatar != null)
            {
                var bodyTransform = avatar.transform.Find(AvatarBodyMeshName);
                if (bodyTransform != null)
                {
                    var skinRender = bodyTransform.GetComponent<SkinnedMeshRenderer>();
                    foreach (var mat in skinRender.materials)
                    {
                        if (mat && mat.shader.name.Equals(AvatarManager.instance.shaderPreloader[8].name))
                        {
                            return mat;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Shrinks the texture so its longer side equals size, keeping the aspect ratio. For
        /// example, 2048x1024 with size 512 takes the w &gt; h branch and becomes 512x256, while
        /// 1024x1024 takes the else branch and becomes 512x512. When neither side exceeds size, the
        /// same source object is returned rather than a copy, so a caller must not destroy the
        /// result as if it were separate.
        /// </summary>
        public static Texture2D DownSampleTexture(Texture2D source, int size = 512)
        {
            Texture2D dest = null;
            var w = source.width;
            var h = source.height;
            if (w > size || h > size)
            {
                
                if (w > h)
                {
                    h = (int)((float)h / (float)w * size);
                    w = size;
                }
                else
                {
                    w = (int)((float)w / (float)h * size);
                    h = size;
                }
                // Graphics.Blit scales on the GPU into the temporary target, and ReadPixels then
                // copies from whatever RenderTexture is active. That is why the active target is
                // switched before the read and the previous one is restored before the temporary
                // is released.
                RenderTexture tempRenderTexture = RenderTexture.GetTemporary(w, h, 16);
                RenderTexture curRT = RenderTexture.active;

                Graphics.Blit(source, tempRenderTexture);
                RenderTexture.active = tempRenderTexture;
                dest = new Texture2D(w, h);
                dest.ReadPixels(new Rect(0, 0, w, h), 0, 0);
                dest.Apply();

                
                RenderTexture.active = curRT;
                RenderTexture.ReleaseTemporary(tempRenderTexture);
            }
            else
            {
                dest = source;
            }
            return dest;
        }

        public static Texture2D GetTexture(GameObject avatar, EMenuType type, bool isMainPlayer = false, bool isUseMainPlayerDefaultTexture = false)
        {
            // Returns null for a missing avatar, a missing material, a type GetPropertyID rejects
            // (which also logs a warning), or a material that lacks the property.
            if (avatar == null)
                return null;
            Material mat;
            // Pupils are read from the left eye only; ChangeTexture always writes both eyes with
            // the same texture.
            if (type == EMenuType.pupil)
                mat = avatar.transform.Find(AvatarEyeLMeshName).GetComponent<SkinnedMeshRenderer>().material;
            else
                mat = AvatarTextureManager.instance.GetFaceTextureInMat(avatar, type);
            if (mat == null)
                return null;
            int matProptID = GetPropertyID(type);
            if (matProptID == -1)
                return null;
            if (!mat.HasProperty(matProptID))
                return null;
            // The main avatar, or any avatar flagged with isMainPlayer, is routed through the
            // default-texture cache and gets back a fresh copy. Other avatars get the material's
            // own texture reference, which is null when the slot holds something other than a
            // Texture2D.
            if (avatar == AvatarManager.Manager<AvatarCreater>().MainAvatar || isMainPlayer)
            {
                //获取主角的默认贴图
                return GetMainPlayerDefaultTexture(mat, matProptID, type, isUseMainPlayerDefaultTexture);
            }
            return mat.GetTexture(matProptID) as Texture2D;
        }

        /// <summary>
        /// Decides between the cached default and the material's current texture, and returns a new
        /// copy either way. With the flag set and a cache hit, the cached copy is used directly.
        /// Otherwise the current texture is compared by name with the cached one. For example, with
        /// "brow_01" cached and "brow_03" on the material, the caller gets a copy of brow_03 and
        /// the cache is replaced by a copy of brow_03. Null comes back only when neither exists.
        /// </summary>
        static Texture2D GetMainPlayerDefaultTexture(Material mat, int matProID, EMenuType type, bool isUseMainPlayerDefaultTexture = false)
        {
            if (isUseMainPlayerDefaultTexture)
            {
                if (mMainPlayerDefaultTextures.ContainsKey((int)type))
                {
                    return ReturnMainPlayerDefaultTexture((int)type);
                }
            }

            Texture2D objTex = mat.GetTexture(matProID) as Texture2D;
            if (mMainPlayerDefaultTextures.ContainsKey((int)type))
            {
                // A null current texture, or one whose name matches the cached entry, falls back
                // to the cached default; any other texture is treated as new and re-cached.
                if (objTex==null|| (objTex.name.Equals(mMainPlayerDefaultTextures[(int)type].name)&& mMainPlayerDefaultTextures[(int)type]!=null))
                {
                    return ReturnMainPlayerDefaultTexture((int)type);
                }
                return ReturnNewTexture2D(objTex, type);
            }
            else
            {
                if (objTex != null)
                {
                    return ReturnNewTexture2D(objTex, type);
                }
            }
            return null;
        }

        /// <summary>
        /// Makes two copies, one returned to the caller and one stored by AddTextureToDic, so the
        /// caller may edit or destroy its copy without touching the cache. GetPixels32 needs a
        /// CPU-readable source texture.
        /// </summary>
        static Texture2D ReturnNewTexture2D(Texture2D objTex, EMenuType type)
        {
            if (objTex != null)
            {
                Texture2D tex = new Texture2D(objTex.width, objTex.height);
                tex.SetPixels32(objTex.GetPixels32());
                tex.Apply();

                AddTextureToDic(objTex, (int)type);
                return tex;
            }

            return null;
        }

        //获取主角的默认贴图
        public static Texture2D GetMainPlayerDefaultTexture(int type)
        {
            // Unlike the other accessors, this returns the cached instance itself, or null when
            // the type was never cached. The cache still owns it and may destroy it when the entry
            // is replaced, so callers should copy rather than keep or destroy it.
            Texture2D tex = null;
            mMainPlayerDefaultTextures.TryGetValue(type, out tex);
            return tex;
        }

        public static void AddTextureToDic(Texture2D objTex,int type)
        {
            // Null textures are ignored, and an entry already cached under the same name is left
            // alone. Deduplication is by name only, so a texture edited in place under the same
            // name is not re-copied.
            if (objTex == null)
                return;

            if (mMainPlayerDefaultTextures.ContainsKey(type))
            {
                if (objTex.name.Equals(mMainPlayerDefaultTextures[type].name))
                    return;
            }

            // The copy keeps the source name because later lookups compare cached entries by name.
            Texture2D tex = new Texture2D(objTex.width, objTex.height);
            tex.SetPixels32(objTex.GetPixels32());
            tex.name = objTex.name;
            tex.Apply();

            if (mMainPlayerDefaultTextures.ContainsKey(type))
            {
                // The replaced copy is destroyed through CommonTools before the slot is
                // overwritten, so textures previously handed out by the int overload become
                // invalid.
                CommonTools.DestoryObject(mMainPlayerDefaultTextures[type], false);
                mMainPlayerDefaultTextures[type] = tex;
            }
            else
            {
                mMainPlayerDefaultTextures.Add(type, tex);
            }
        }
        /// <summary>
        /// Needs the key to be present; the dictionary indexer throws otherwise, which is why every
        /// caller checks ContainsKey first.
        /// </summary>
        static Texture2D ReturnMainPlayerDefaultTexture(int type)
        {
            var tex = new Texture2D(mMainPlayerDefaultTextures[type].width, mMainPlayerDefaultTextures[type].height);
            tex.SetPixels32(mMainPlayerDefaultTextures[type].GetPixels32());
            tex.Apply();
            return tex;
        }

        internal static Texture2D GetDefaulatTexture(EMenuType type)
        {
            // Same lookup as GetTexture but on the pooled avatar model, and always through the
            // cache path with the flag off, so the call can also seed or replace the cached
            // default.
            var avatar = ObjectPoolManager.instance.AvatarModel;
            Material mat;
            if (type == EMenuType.pupil)
                mat = avatar.transform.Find(AvatarEyeLMeshName).GetComponent<SkinnedMeshRenderer>().material;
            else
                mat = AvatarTextureManager.instance.GetFaceTextureInMat(avatar, type);
            if (mat == null)
                return null;
            int matProptID = GetPropertyID(type);
            if (matProptID == -1)
                return null;
            if (!mat.HasProperty(matProptID))
                return null;
            return GetMainPlayerDefaultTexture(mat, matProptID, type);

        }

        #region 着色相关
        /// <summary>
        /// Splits a "#RRGGBB-#RRGGBB-..." string on '-' into gradient stops and draws them from top
        /// to bottom; the default yields two stops.
        /// </summary>
        public static Texture2D CreateTextureGradient(int width = 512, int height = 1024, string color = "#3045FF-#C9EFFF")
        {
            var strTemp = color.Split('-');
            if (strTemp == null || strTemp.Length == 0)
            {
                DebugHelper.LogWarning("Color info data 不包含颜色信息");
                return null;
            }
            return CreateTextureGradientNoLimitT2B(width, height, strTemp);
        }

        /// <summary>
        /// Same as the string overload but takes its stops from MixedColorInfo.ColorInfos, logging
        /// and returning null when the info or its array is missing or empty.
        /// </summary>
        public static Texture2D CreateTextureGradient(MixedColorInfo colorInfo, int width = 512, int height = 1024)
        {
            if (colorInfo == null)
            {
                DebugHelper.LogWarning("Color info 为 null");
                return null;
            }
            if (colorInfo.ColorInfos == null || colorInfo.ColorInfos.Length == 0)
            {
                DebugHelper.LogWarning("Color info data 不包含颜色信息");
                return null;
            }

            return CreateTextureGradientNoLimitT2B(width, height, colorInfo.ColorInfos);

        }

        /// <summary>
        /// 无限渐变 由左至右
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="colors"></param>
        /// <returns></returns>
        public static Texture2D CreateTextureGradientNoLimitL2R(int width = 512, int height = 1024, params string[] colors)
        {
            // Colors are converted before the empty check; with no colors the method logs and
            // returns null.
            var comparisonColors = CommonTools.ConvertHexFmtColArrayToCol32Array(colors);
            if (colors.Length == 0)
            {
                DebugHelper.LogWarning("没有传入渐变颜色");
                return null;
            }
            var dest = new Texture2D(width, height, TextureFormat.RGBA32, false);
            //渐变插值点点数量
            int maxInterplatePntNum = (colors.Length - 1);
            // With a single color the count is clamped to 1, so one segment spans the full width
            // and current and next colors are equal, giving a flat fill.
            maxInterplatePntNum = Mathf.Max(1, maxInterplatePntNum);
            Color32[] allColors = new Color32[width * height];
            // Columns per segment. With width 512 and three colors, two segments give 256 columns
            // each. Column 300 then has index 1, lower 256, upper 512 and weight 44/256 ≈ 0.17, so
            // it is lerped from color 1 toward color 2.
            int linePixelCount = (int)(1f / maxInterplatePntNum * width);
            for (int i = 0; i < width; i++)
            {
                int index = i / linePixelCount;
                int lower = index * linePixelCount;
                int upper = (index + 1) * linePixelCount;
                float weight = (i - lower) / (float)(upper - lower);
                Color32 curColor = comparisonColors[index];
                // The next-color index is clamped to the last stop so the final segment cannot
                // read past the array.
                index = Mathf.Min((++index), comparisonColors.Length - 1);
                Color32 nextColor = comparisonColors[index];
                var renderColor = Color32.Lerp(curColor, nextColor, weight);
                for (int j = 0; j < height; j++)
                {
                    // The array is row-major from the bottom-left as SetPixels32 expects, so every
                    // row of column i gets the same color.
                    allColors[j * width + i] = renderColor;
                }
            }
            dest.SetPixels32(allColors);
            dest.Apply();
            return dest;
        }

        /// <summary>
        /// 无限渐变 由上至下
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="colors"></param>
        /// <returns></returns>
        public static Texture2D CreateTextureGradientNoLimitT2B(int width = 512, int height = 1024, params string[] colors)
        {
            // Reversed because texture row 0 is the bottom. For "#3045FF-#C9EFFF", the bottom row
            // gets #C9EFFF and the rows approach #3045FF toward the top, so the first listed color
            // ends up at the top.
            var comparisonColors = CommonTools.ConvertHexFmtColArrayToCol32Array(colors);
            Array.Reverse(comparisonColors);
            if (colors.Length == 0)
            {
                DebugHelper.LogWarning("没有传入渐变颜色");
                return null;
            }
            var dest = new Texture2D(width, height, TextureFormat.RGBA32, false);
            //渐变插值点点数量
            int maxInterplatePntNum = (colors.Length - 1);
            maxInterplatePntNum = Mathf.Max(1, maxInterplatePntNum);
            Color32[] allColors = new Color32[width * height];
            // Rows per segment, computed exactly as the columns are in the left-to-right variant.
            int linePixelCount = (int)(1f / maxInterplatePntNum * height);
            for (int i = 0; i < height; i++)
            {
                int index = i / linePixelCount;
                int lower = index * linePixelCount;
                int upper = (index + 1) * linePixelCount;
                float weight = (i - lower) / (float)(upper - lower);
                Color32 curColor = comparisonColors[index];
                index = Mathf.Min((++index), comparisonColors.Length - 1);
                Color32 nextColor = comparisonColors[index];
                var renderColor = Color32.Lerp(curColor, nextColor, weight);
                for (int j = 0; j < width; j++)
                {
                    // Fills a whole row with the row's interpolated color.
                    allColors[i * width + j] = renderColor;
                }
            }
            dest.SetPixels32(allColors);
            dest.Apply();
            return dest;
        }

        /// <summary>
        /// Picks the left-to-right shader only for LeftToRight; every other value, including the
        /// default, uses top to bottom.
        /// </summary>
        public static Material SetGradientMat(Color startCol, Color endCol, EColorGrandientDir gd = EColorGrandientDir.TopToBottom, int width = 512, int height = 1024)
        {
            if (gd == EColorGrandientDir.LeftToRight)
            {
                return SetGradientL2RMat(startCol, endCol, width, height);
            }
            else
            {
                return SetGradientT2BMat(startCol, endCol, width, height);
            }
        }

        private static Material SetGradientT2BMat(Color startCol, Color endCol, int width, int height)
        {
            // The main texture is allocated at the requested size but no pixels are written to it
            // here; the shader receives the two colors as _StartColor and _EndColor.
            var mat = new Material(Shader.Find("Gradient/GradientT2B"));
            Texture2D gradientTex = new Texture2D(width, height, TextureFormat.RGBAHalf, false);
            mat.mainTexture = gradientTex;
            mat.SetColor("_StartColor", startCol);
            mat.SetColor("_EndColor", endCol);
            return mat;
        }

        private static Material SetNoGradientMat(Color startCol, Color endCol, int width, int height)
        {
            var mat = new Material(Shader.Find("Gradient/GradientT2B"));
            Texture2D gradientTex = new Texture2D(width, height, TextureFormat.RGBAHalf, false);
            mat.mainTexture = gradientTex;
            mat.SetColor("_StartColor", startCol);
            // Both ends receive startCol, so the shader is given a single color.
            mat.SetColor("_EndColor", startCol);
            return mat;
        }

        private static Material SetGradientL2RMat(Color startCol, Color endCol, int width, int height)
        {
            var mat = new Material(Shader.Find("Gradient/GradientL2R"));
            Texture2D gradientTex = new Texture2D(width, height, TextureFormat.RGBAHalf, false);
            mat.mainTexture = gradientTex;
            mat.SetColor("_StartColor", startCol);
            mat.SetColor("_EndColor", endCol);
            return mat;
        }
        #endregion 着色相关


        public static Texture2D CreateBGTexture(int width = 512, int height = 1024)
        {
            // Takes the background's hex color string from AvatarTextureManager's bgcolor entry
            // and draws it with the same top-to-bottom gradient as CreateTextureGradient.
            var strTemp = AvatarTextureManager.instance[EMenuType.bgcolor].HexFmtColor.Split('-');
            if (strTemp == null || strTemp.Length == 0)
            {
                DebugHelper.LogWarning("Color info data 不包含颜色信息");
                return null;
            }
            return CreateTextureGradientNoLimitT2B(width, height, strTemp);
        }


        /// <summary>
        /// 更换贴图（在实例化的对象上使用）
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="type"></param>
        /// <param name="tex"></param>
        public static void ChangeTexture(GameObject avatar, EMenuType type, Texture2D tex)
        {
            if (avatar == null)
            {
                return;
            }
            // Types without a texture slot yield -1 and the call does nothing.
            int shaderPropertyID = GetPropertyID(type);
            if (shaderPropertyID < 0)
                return;
            Material mat;
            if (type == EMenuType.pupil)
            {
                // Renderer.material returns this renderer's own instance, so both eyes are changed
                // only on this avatar; left and right receive the same texture.
                mat = avatar.transform.Find(AvatarEyeLMeshName).GetComponent<SkinnedMeshRenderer>().material;
                avatar.transform.Find(AvatarEyeRMeshName).GetComponent<SkinnedMeshRenderer>().material.SetTexture(GetPropertyID(type), tex);
                mat.SetTexture(shaderPropertyID, tex);
                return;
            }

            mat = AvatarTextureManager.instance.GetFaceTextureInMat(avatar, type);
            // Non-pupil types are written only when the face material exists and actually declares
            // the slot.
            if (mat && mat.HasProperty(shaderPropertyID))
            {
                mat.SetTexture(shaderPropertyID, tex);
            }
        }


        /// <summary>
        /// 更换贴图（已经实例化获取到实例化出来的Material）
        /// </summary>
        /// <param name="bodyMat"></param>
        /// <param name="leyeMat"></param>
        /// <param name="reyeMat"></param>
        /// <param name="type"></param>
        /// <param name="tex"></param>
        public static void ChangeTexture(Material bodyMat, Material leyeMat, Material reyeMat, EMenuType type, Texture2D tex)
        {
            // Unlike the GameObject overload, this one does not check HasProperty before setting
            // the texture; it bails out only on an unsupported type or missing materials.
            int shaderPropertyID = GetPropertyID(type);
            if (shaderPropertyID < 0)
                return;
            if (type == EMenuType.pupil)
            {
                if (leyeMat == null || reyeMat == null)
                    return;
                leyeMat.SetTexture(shaderPropertyID, tex);
                reyeMat.SetTexture(shaderPropertyID, tex);
                return;
            }

            if (bodyMat == null)
                return;
            bodyMat.SetTexture(shaderPropertyID, tex);
        }
        /// <summary>
        /// Eyelash, eyebrow and eyelid are the only types that are not face colors; everything
        /// else, including unknown types, counts as one.
        /// </summary>
        static bool isFaceColor(EMenuType type)
        {
            if (type == EMenuType.eyelash || type == EMenuType.eyebrow || type == EMenuType.eyelid)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Face colors go to the material found by getBodyNormalMat, and eyelash, eyebrow and
        /// eyelid go to the one found by getBodyFaceTextureChangerMat. Nothing happens when the
        /// chosen material is absent.
        /// </summary>
        static void SetAvatarBodyColor(GameObject avatar, EMenuType type, Color col)
        {
            int colorID = GetColorID(type);
            if (isFaceColor(type))
            {
                var bodyNormalMat = getBodyNormalMat(avatar);
                if (null != bodyNormalMat)
                {
                    //设置替身的颜色
                    bodyNormalMat.SetColor(colorID, col);
                }
            }
            else
            {
                var bodyNormalMat = getBodyFaceTextureChangerMat(avatar);
                if (null != bodyNormalMat)
                {
                    //设置替身的颜色
                    bodyNormalMat.SetColor(colorID, col);
                }
            }
        }

        /// <summary>
        /// 更改颜色（在实例化的对象上使用）
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="type"></param>
        /// <param name="col"></param>
        public static void ChangeColor(GameObject avatar, EMenuType type, Color col)
        {
            // The guard needs a body child that has a SkinnedMeshRenderer; any failure is logged
            // and the color is not applied anywhere.
            if (avatar == null || avatar.transform == null || avatar.transform.Find(AvatarBodyMeshName) == null || avatar.transform.Find(AvatarBodyMeshName).GetComponent<SkinnedMeshRenderer>() == null)
            {
                DebugHelper.Log("Avatar is Null ");
                return;
            }
            //设置替身的颜色
            SetAvatarBodyColor(avatar, type, col);
            if (avatar.transform.GetComponent<SkinnedMeshRenderer>() == null)
            {//如果使用的是替身Avatar就 return
                return;
            }
            //设置真正的Avatar的颜色
            Material[] mats = avatar.transform.GetComponent<SkinnedMeshRenderer>().materials;
            if (mats == null)
                return;
            for (int i = 0; i < mats.Length; i++)
            {
                Material mat = mats[i];
                if (mat != null && mat.name != null && mat.name.Contains("Body"))
                {
                    mat.SetColor(GetColorID(type), col);
                    mat.SetFloat("_RimStrength", 0);
                    return;
                }
            }
        }

        /// <summary>
        /// 更换颜色（直接传入Material）
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="type"></param>
        /// <param name="col"></param>
        public static void ChangeColor(Material mat, EMenuType type, Color col)
        {
            if (mat == null)
            {
                DebugHelper.Log("mat is Null ");
                return;
            }
            // Lentigo and hair are ignored here, so callers must apply those elsewhere.
            if (type == EMenuType.lentigo || type == EMenuType.hair)
                return;
            mat.SetColor(GetColorID(type), col);
            if (type == EMenuType.face)
            {//设置face材质阴影颜色
                // Setting a face color also derives and sets the shadow color, so "_SColor" stays
                // in step with "_Color".
                mat.SetColor(GetColorID(EMenuType.faceshadow), AvatarTextureManager.instance.FaceColorToFaceShadowColor(col));
            }
        }

        /// <summary>
        /// Places the camera at the head's x, 0.5 below the head, and 2.6 along the avatar's local
        /// z, with coordinates taken in the avatar's local space. The result is right only when the
        /// camera is already parented to the avatar, as the callers do before calling.
        /// </summary>
        public static void SetCamPos(Transform avatar, ref Camera cam)
        {
            Transform head = avatar.FindChildWithName("Bip001_Head");
            Vector3 p = avatar.InverseTransformPoint(head.position);
            cam.transform.localPosition = new Vector3(
                p.x,
                p.y - 0.5f,
                2.6f);
        }

        /// <summary>
        /// Same as SetCamPos but at head height, giving a higher framing for portraits.
        /// </summary>
        public static void SetPortraitCamPos(Transform avatar, ref Camera cam)
        {
            Transform head = avatar.FindChildWithName("Bip001_Head");
            Vector3 p = avatar.InverseTransformPoint(head.position);
            cam.transform.localPosition = new Vector3(
                p.x,
                p.y,
            2.6f);
        }

        #region 获取一个完整的立绘图片
        /// <summary>
        /// 获取一个完整的立绘图片
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public static IEnumerator GetPortraitTextureCo(Transform avatar, Action<Texture2D> callback)
        {
            //替身入场
            var tempGo = GameObject.Instantiate(avatar.gameObject, Vector3.up * 1000, avatar.rotation).transform;

            AvatarManager.Manager<AvatarCreater>().AvatarBoneController.SetAvatarDynamicBone(tempGo.gameObject, false, true);

            tempGo.gameObject.SetActive(true);

            Camera cam = GetCaptureCamera();

            // Orthographic half-width equals size times aspect, so this fixes the visible
            // half-width at 0.6075 world units whatever the screen shape; a 1000x2000 screen gets
            // size 1.215. The size must be set before CalculateAvatarPos, which converts a screen
            // point through this camera.
            cam.orthographicSize = 0.6075f / ((float)Screen.width / Screen.height);
            CalculateAvatarPos(tempGo, cam);
            yield return new WaitForAvatarIdle(tempGo.GetComponent<AnimComponent>());

            // After waiting for the idle pose the animator is turned off, so the bone data applied
            // next is not overwritten before rendering.
            tempGo.GetComponent<Animator>().enabled = false;

            PitchFaceManager.ChangeAvatarWithJson(tempGo.gameObject, PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData));

            yield return null;


            // On a 1000-pixel-wide screen width is 711 and height (int)(711 × 1.25) = 888;
            // RenderWithoutPostEffect crops this block from the top centre of a screen-sized
            // render.
            int width = (int)(0.7111111f * Screen.width);
            int height = (int)(width * 1.25f);

            var RoleTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);

            RenderWithoutPostEffect(tempGo, cam, RoleTexture, width, height);

            GameObject.Destroy(tempGo.gameObject);

            GameObject.Destroy(cam.gameObject);

            // The role texture is composited onto a transparent texture of the same size;
            // MergeTexture destroys the role texture and returns the composited copy.
            var clearBGTexture = ClearBG(width, height);

            RoleTexture = MergeTexture(RoleTexture, clearBGTexture);

            if (callback != null)
            {
                callback(RoleTexture);
            }
        }

        /// <summary>
        /// 获取现有角色立绘
        /// </summary>
        /// <param name="tHeight"></param>
        /// <param name="avatar"></param>
        /// <returns></returns>
        public static Texture2D GetPortraitTexture(Transform avatar, int tHeight = 0, Camera cam = null)
        {
            // With no height given, width is 512 and height is 512·H/W in integer arithmetic, then
            // × 0.7. A 1080x1920 screen gives 910, then 637. With a height given, width follows
            // the screen aspect, so 800 gives 800·1080/1920 = 450.
            int tWidth = tHeight == 0 ? 512 : 0;
            tHeight = tHeight == 0 ? (int)(tWidth * Screen.height / Screen.width * 0.7f) : tHeight;
            tWidth = tWidth == 0 ? tHeight * Screen.width / Screen.height : tWidth;

            bool requireNewCam = cam == null;
            if (requireNewCam)
            {
                cam = GetCaptureCamera();
                // A new camera looks back along -avatar.forward to face the avatar's front, and is
                // destroyed after the render only when this method created it.
                cam.transform.rotation = Quaternion.LookRotation(-avatar.forward, Vector3.up);
                cam.transform.SetParent(avatar);
                cam.orthographicSize = 0.47f;
                SetPortraitCamPos(avatar, ref cam);
            }


            var tex = new Texture2D(tWidth, tHeight, TextureFormat.ARGB32, false);
            // The five-argument render crops from a screen-sized target, so the requested size
            // must fit within the screen.
            RenderWithoutPostEffect(avatar, cam, tex, tWidth, tHeight);

            if (requireNewCam)
            {
                GameObject.Destroy(cam.gameObject);
            }
            return tex;
        }

        public static Texture2D GetTextureWithNotEffect(Transform avatar, Camera cam, int tHeight = 0, int tWidth = 0, int antiAliasing = 2)
        {
            // Zero height or width falls back to the screen size.
            tHeight = tHeight == 0 ? Screen.height : tHeight;
            tWidth = tWidth == 0 ? Screen.width : tWidth;
            var tex = new Texture2D(tWidth, tHeight, TextureFormat.ARGB32, false);

            // Renders the camera once into a temporary target with the given anti-aliasing and
            // reads it back; no post-processing material is applied on this path.
            RenderPostTextureEffect(avatar, cam, tex, tWidth, tHeight, antiAliasing);

            return tex;
        }

        public static Texture2D GetPoseTexture(Transform avatar, int tHeight = 0, Camera cam = null)
        {
            int tWidth = tHeight == 0 ? 512 : 0;
            // Same sizing as GetPortraitTexture without the 0.7 factor, so the result matches the
            // screen aspect at 512 wide.
            tHeight = tHeight == 0 ? tWidth * Screen.height / Screen.width : tHeight;
            tWidth = tWidth == 0 ? tHeight * Screen.width / Screen.height : tWidth;

            bool requireNewCam = cam == null;
            if (requireNewCam)
            {
                cam = GetCaptureCamera();
                cam.transform.SetParent(avatar);
                // A local 180-degree yaw turns the parented camera to face the avatar; SetCamPos
                // must run after the parenting because it writes localPosition.
                cam.transform.localRotation = Quaternion.Euler(Vector3.up * 180);

                SetCamPos(avatar, ref cam);
            }


            var tex = new Texture2D(tWidth, tHeight, TextureFormat.ARGB32, false);

            RenderPostTextureEffect(avatar, cam, tex, tWidth, tHeight);

            if (requireNewCam)
            {
                GameObject.Destroy(cam.gameObject);
            }
            return tex;
        }

        public static Texture2D GetPoseTexture(Transform avatar, int width, int height)
        {
            // Unity reports a destroyed camera as null, so after the Destroy at the end a later
            // call creates a new one.
            if (tempCam == null)
            {
                tempCam = GetCaptureCamera();
            }
            tempCam.transform.rotation = Quaternion.LookRotation(-avatar.forward, avatar.up);
            tempCam.transform.SetParent(avatar);
            //使用相对坐标系
            tempCam.transform.position = avatar.gameObject.transform.position + new Vector3(0.0f, 1.1f, -2.6f);
            var tex = new Texture2D(width, height, TextureFormat.ARGB32, false);

            // The overload with the bool renders at exactly width x height and leaves the blend
            // shapes alone.
            RenderWithoutPostEffect(avatar, tempCam, tex, width, height, true);

            GameObject.Destroy(tempCam.gameObject);

            return tex;

        }

        /// <summary>
        /// 获取全身照 后处理
        /// </summary>
        /// <param name="avatar"></param>
        /// <returns></returns>
        public static Texture2D GetPostEffectPoseTexture(Transform avatar)
        {
            if (avatar == null)
            {
                DebugHelper.LogWarning("Avatar is null,Get pose texture failed");
                return null;
            }
            var cam = GetCaptureCamera();
            cam.transform.SetParent(avatar);
            cam.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            SetCamPos(avatar, ref cam);

            // Width is capped at 512 and height follows the screen aspect, so a 1080x1920 screen
            // gives 512x910.
            int tWidth = Screen.width < 512 ? Screen.width : 512;
            int tHeight = tWidth * Screen.height / Screen.width;
            var tex = new Texture2D(tWidth, tHeight, TextureFormat.ARGB32, false);

            RenderTexture rt = RenderTexture.GetTemporary(tWidth, tHeight, 16);
            // PostRenderTexture releases rt and returns a different temporary texture, which this
            // method must release after the readback.
            RenderTexture postRT = PostRenderTexture(cam, rt, avatar);
            RenderTexture currentRT = RenderTexture.active;
            RenderTexture.active = postRT;
            tex.ReadPixels(new Rect(0, 0, tWidth, tHeight), 0, 0, false);
            tex.Apply();
            RenderTexture.active = currentRT;
            RenderTexture.ReleaseTemporary(postRT);
            GameObject.Destroy(cam.gameObject);
            return tex;
        }

        public static void GetPostEffectPoseTexture(Transform avatar, Action<Texture2D> onSuccess)
        {
            if (avatar == null)
            {
                DebugHelper.LogWarning("Avatar is null,Get pose texture failed");
                return;
            }
            var cam = GetCaptureCamera();
            cam.transform.SetParent(avatar);
            cam.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            SetCamPos(avatar, ref cam);

            // Sizing matches the synchronous overload.
            int tWidth = Screen.width < 512 ? Screen.width : 512;
            int tHeight = tWidth * Screen.height / Screen.width;
            var tex = new Texture2D(tWidth, tHeight, TextureFormat.ARGB32, false);

            RenderTexture rt = RenderTexture.GetTemporary(tWidth, tHeight, 16);
            RenderTexture postRT = PostRenderTexture(cam, rt, avatar);

            // The camera is destroyed right away, but postRT stays checked out until the timer
            // callback reads it and releases it.
            GameObject.Destroy(cam.gameObject);
            // The readback and the release of the temporary run inside the callback registered
            // with TimerManager.AddFramer(30, 1, ...), and onSuccess is invoked before the active
            // target is restored.
            AvatarManager.Manager<TimerManager>().AddFramer(30, 1, (seq) =>
            {
                RenderTexture currentRT = RenderTexture.active;
                RenderTexture.active = postRT;
                tex.ReadPixels(new Rect(0, 0, tWidth, tHeight), 0, 0, false);
                tex.Apply();
                if (onSuccess != null)
                    onSuccess(tex);
                RenderTexture.active = currentRT;
                RenderTexture.ReleaseTemporary(postRT);
            });
        }
        #endregion

        #region 获取头像
        public static Texture2D GetHeadTexWithoutBG(Transform avatar)
        {
            // Unlike the coroutine variants, this moves the given avatar itself, then puts its
            // position back from the value CalculateAvatarPos returned.
            Camera cam = GetCaptureCamera();

            cam.orthographicSize = 0.6075f / ((float)Screen.width / Screen.height);
            Vector3 orignalPos = CalculateAvatarPos(avatar, cam);

            int width = (int)(0.7111111f * Screen.width);
            // The head capture is twice as tall as it is wide, cropped from the top centre of a
            // screen-sized render.
            int height = (width * 2);
            DebugHelper.Log(string.Format("Head Texture Height:{0}", height));
            var RoleTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);

            RenderWithoutPostEffect(avatar, cam, RoleTexture, width, height);

            GameObject.Destroy(cam.gameObject);
            avatar.position = orignalPos;
            return RoleTexture;

        }

        public static Texture2D GetHeadTexWithBG(Transform avatar, string hexfmtStartCol = "#3045FF", string hexfmtEndCol = "#C9EFFF")
        {
            Texture2D headTex = GetHeadTexWithoutBG(avatar);

            Texture2D mergeTexture;

            // The background is a transparent square as wide as the head texture, so MergeTexture
            // composites the top width x width block of the capture; headTex is destroyed by the
            // merge.
            int size = headTex.width;
            var clearBGTexture = ClearBG(size, size);
            mergeTexture = MergeTexture(headTex, clearBGTexture);

            return mergeTexture;
        }

        /// <summary>
        /// 获取头像
        /// </summary>
        public static void GetHeadTexAsync(Transform avatar, Action<Texture2D> callback)
        {
            // Coroutines.Run starts the capture; the callback receives the texture once it
            // completes.
            Coroutines.Run(__GetHeadTexAsync(avatar, callback));
        }

        private static IEnumerator __GetHeadTexAsync(Transform avatar, Action<Texture2D> callback)
        {
            //替身入场
            var tempGo = GameObject.Instantiate(avatar.gameObject, Vector3.up * 1000, avatar.rotation).transform;

            AvatarManager.Manager<AvatarCreater>().AvatarBoneController.SetAvatarDynamicBone(tempGo.gameObject, false, true);

            tempGo.gameObject.SetActive(true);

            Camera cam = GetCaptureCamera();
            cam.orthographicSize = 0.6075f / ((float)Screen.width / Screen.height);
            CalculateAvatarPos(tempGo, cam);
            yield return new WaitForAvatarIdle(tempGo.GetComponent<AnimComponent>());

            tempGo.GetComponent<Animator>().enabled = false;

            PitchFaceManager.ChangeAvatarWithJson(tempGo.gameObject, PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData));

            yield return null;


            int width = (int)(0.7111111f * Screen.width);
            int height = width * 2;

            var RoleTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);

            RenderWithoutPostEffect(tempGo, cam, RoleTexture, width, height);

            GameObject.Destroy(tempGo.gameObject);

            GameObject.Destroy(cam.gameObject);

            // A square background limits the merge to the top square of the 1:2 capture, where the
            // head is framed.
            var clearBGTexture = ClearBG(width, width);
            RoleTexture = MergeTexture(RoleTexture, clearBGTexture);
            if (callback != null)
            {
                callback(RoleTexture);
            }
        }

        /// <summary>
        /// Temporarily turns the avatar to a 180-degree yaw and puts an unparented camera 2 units
        /// toward world -z. It then moves the avatar root to the world y of a point 150 reference
        /// pixels below the top edge, scaled from a 2160-pixel height, so a 1080-high screen uses
        /// 75 pixels, and lowers it 1.7 along its up axis. Last, it parents the camera and restores
        /// the rotation so the camera turns with the avatar. The caller gets the original position
        /// back to restore it.
        /// </summary>
        private static Vector3 CalculateAvatarPos(Transform avatar, Camera cam)
        {
            Vector3 avatarOrigianlPos = avatar.position;
            Quaternion avatarOrginalRotation = avatar.rotation;
            //调整替身的位置为能完整显示在屏幕上的位置
            avatar.rotation = Quaternion.Euler(0f, 180f, 0f);
            cam.transform.position = new Vector3(avatar.position.x, avatar.position.y, avatar.position.z - 2);
            cam.transform.SetParent(null);
            var bounds = avatar.Find(AvatarBodyMeshName).GetComponent<SkinnedMeshRenderer>().bounds;

            Vector2 screenPos = new Vector2(Screen.width / 2, Screen.height - 150 * (Screen.height / 2160f));
            // A Vector2 screen point has z 0; with an orthographic camera only the y of the result
            // is used, and it depends on the orthographic size set beforehand.
            var worldPos = cam.ScreenToWorldPoint(screenPos);
            float heightOffset = 1.7f;
            avatar.position = new Vector3(avatar.position.x, worldPos.y, avatar.position.z);
            avatar.position -= avatar.up * heightOffset;
            cam.transform.SetParent(avatar);
            // The avatar is at 180 degrees at this point, so a local 180-degree yaw leaves the
            // camera's world rotation facing +z toward the avatar; restoring the avatar's rotation
            // then carries the camera round with it.
            cam.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            avatar.rotation = avatarOrginalRotation;
            return avatarOrigianlPos;
        }

        /// <summary>
        /// 计算头饰专属坐标
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="cam"></param>
        public static Vector3 CalculateAvatarPosWithHeadwear(Transform avatar, Camera cam)
        {
            Vector3 avatarOrigianlPos = avatar.position;
            Quaternion avatarOrginalRotation = avatar.rotation;
            //调整替身的位置为能完整显示在屏幕上的位置
            avatar.rotation = Quaternion.Euler(0f, 180f, 0f);
            cam.transform.position = new Vector3(avatar.position.x, avatar.position.y, avatar.position.z - 2);
            cam.transform.SetParent(null);

            Vector2 screenPos = new Vector2(Screen.width / 2, 0);
            var worldPos = cam.ScreenToWorldPoint(screenPos);
            float heightOffset = 1f;
            avatar.position = new Vector3(avatar.position.x, worldPos.y, avatar.position.z);
            avatar.position -= avatar.up * heightOffset;
            cam.transform.SetParent(avatar);
            cam.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            avatar.rotation = avatarOrginalRotation;
            return avatarOrigianlPos;
        }


        [Obsolete]
        private static void SetCamAspectRadio(Camera cam, float targetAspect)
        {
            // Ratio of the screen aspect to the target aspect. A 1080x1920 screen with target 0.75
            // gives 0.75, so the viewport keeps full width, takes 0.75 of the height and is
            // centred with y = 0.125; a ratio above 1 narrows the width instead.
            float currentAspect = (float)Screen.width / Screen.height / targetAspect;
            Rect rect;
            if (currentAspect < 1)
            {
                rect = cam.rect;
                rect.width = 1;
                rect.height = currentAspect;
                rect.x = 0;
                rect.y = (1 - currentAspect) * 0.5f;
                cam.rect = rect;
            }
            else
            {
                var rt = cam.rect;
                rt.height = 1;
                rt.width = 1 / currentAspect;
                rt.y = 0;
                rt.x = (1 - rt.width) * 0.5f;
                cam.rect = rt;
            }
        }

        /// <summary>
        /// 两张贴图合并
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        /// <returns></returns>
        public static Texture2D MergeTexture(Texture2D source, Texture2D dest)
        {
            if (source == null)
            {
                DebugHelper.LogWarning("source texture is null");
                return null;
            }
            if (dest == null)
            {
                DebugHelper.LogWarning("destination texure is null");
                return null;
            }
            // The destination must fit inside the source; otherwise the destination comes back
            // unchanged and the source is not destroyed.
            if (dest.height > source.height || dest.width > source.width)
            {
                DebugHelper.LogWarning("source size is less than destion size");
                return dest;
            }
            int width = dest.width;
            int height = dest.height;
            // Rows are taken from the top of the source: for a 711x1422 source and a 711x711
            // destination, destination row 0 reads source row 710 and row 710 reads row 1420.
            int offset = source.height;
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Color srcColor = source.GetPixel(i, offset - height + j - 1);
                    Color dstColor = dest.GetPixel(i, j);
                    //计算叠加后的颜色
                    Color mergerColor = srcColor * srcColor.a + dstColor * (1 - srcColor.a);
                    dest.SetPixel(i, j, mergerColor);
                }
            }


            dest.Apply();
            // The source texture is destroyed, so callers must only use the returned texture
            // afterwards.
            GameObject.Destroy(source);
            source = null;
            return dest;
        }

        public static Texture2D ClearBG(int width, int height)
        {
            // A fully transparent ARGB32 texture filled pixel by pixel; it serves as the blank
            // destination for MergeTexture.
            Texture2D tempTex = new Texture2D(width, height, TextureFormat.ARGB32, false);
            for (int i = 0; i < tempTex.width; ++i)
            {
                for (int j = 0; j < tempTex.height; ++j)
                {
                    tempTex.SetPixel(i, j, Color.clear);
                }
            }
            tempTex.Apply();
            return tempTex;
        }


        private static SkinnedMeshRenderer camRender(Transform avatar, RenderTexture temp, Camera cam)
        {
            // Zeroes body blend shapes 0 and 7, then renders into temp with temp made the active
            // target. The caller must put the weights back and reset the camera's target
            // afterwards.
            SkinnedMeshRenderer sr_Body = avatar.Find(AvatarBodyMeshName).GetComponent<SkinnedMeshRenderer>();
            sr_Body.SetBlendShapeWeight(0, 0f);
            sr_Body.SetBlendShapeWeight(7, 0f);


            cam.targetTexture = temp;
            RenderTexture.active = temp;
            cam.Render();

            return sr_Body;
        }
        #endregion

        /// <summary>
        /// 得到无后处理的图
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="tex"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private static void RenderPostTextureEffect(Transform avatar, Camera cam, Texture2D tex, int width, int height, int antiAliasing = 2)
        {
            RenderTexture temp = RenderTexture.GetTemporary(width, height, 16);
            // The sample count is applied to the temporary target before the camera renders into
            // it.
            temp.antiAliasing = antiAliasing;
            // Shapes 0 and 7 are read before camRender zeroes them, so the restore below puts
            // back their earlier values.
            float closeEye = avatar.Find(AvatarBodyMeshName).GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0);
            float openMouth = avatar.Find(AvatarBodyMeshName).GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(7);
            SkinnedMeshRenderer sr_Body = camRender(avatar, temp, cam);

            // camRender has already made temp the active target, so this read and ReadPixels both
            // see the fresh render.
            RenderTexture currentRT = RenderTexture.active;

            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
            tex.Apply();

            sr_Body.SetBlendShapeWeight(0, closeEye);
            sr_Body.SetBlendShapeWeight(7, openMouth);

            RenderTexture.active = currentRT;
            cam.targetTexture = null;
            RenderTexture.ReleaseTemporary(temp);
        }

        private static void RenderWithoutPostEffect(Transform avatar, Camera cam, Texture2D tex, int width, int height)
        {
            // Renders at full screen size and then crops, so width and height must not exceed the
            // screen.
            RenderTexture temp = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);

            SkinnedMeshRenderer sr_Body = avatar.Find(AvatarBodyMeshName).GetComponent<SkinnedMeshRenderer>();

            // Blend shapes 0 and 7 are saved, zeroed for the shot and restored after the readback,
            // leaving the avatar's expression as it was.
            float closeEye = sr_Body.GetBlendShapeWeight(0);
            float openMouth = sr_Body.GetBlendShapeWeight(7);
            sr_Body.SetBlendShapeWeight(0, 0);
            sr_Body.SetBlendShapeWeight(7, 0);

            RenderTexture currentRT = RenderTexture.active;
            cam.targetTexture = temp;
            RenderTexture.active = temp;
            cam.Render();

            int xOffset = (Screen.width - width) / 2;
            int yOffset = 0;
            // ReadPixels uses a bottom-left origin, so y = Screen.height − height takes the top
            // rows. A 1000x2000 screen with a 711x1422 texture reads from x 144, y 578, a block
            // centred horizontally and touching the top edge.
            tex.ReadPixels(new Rect(xOffset, Screen.height - yOffset - height, width, height), 0, 0, false);
            tex.Apply();

            sr_Body.SetBlendShapeWeight(0, closeEye);
            sr_Body.SetBlendShapeWeight(7, openMouth);


            RenderTexture.active = currentRT;
            cam.targetTexture = null;
            RenderTexture.ReleaseTemporary(temp);
        }

        private static void CaculateTexBound(Camera cam, Transform avatar)
        {
            // Grows the body bounds by the first renderer found under each child of "Head_S_N", so
            // headwear counts toward the top edge.
            Bounds tmp_bou = avatar.Find(AvatarBodyMeshName).GetComponent<SkinnedMeshRenderer>().bounds;
            //头发 梳子 
            Transform headSn = avatar.FindChildWithName("Head_S_N");
            for (int i = 0; i < headSn.childCount; i++)
            {
                Renderer child_render = headSn.GetChild(i).GetComponentInChildren<Renderer>();
                if (child_render)
                {
                    tmp_bou.Encapsulate(child_render.bounds);
                }
            }
            Vector2 screenPos = new Vector2(Screen.width / 2, Screen.height);
            var worldPos = cam.ScreenToWorldPoint(screenPos);
            // The offset runs from the avatar root to the top centre of the combined bounds.
            // Subtracting it after setting y puts the top edge 0.03 below the screen's top world y
            // and moves the bounds centre onto the root's previous x and z.
            Vector3 offset_bou = tmp_bou.center + tmp_bou.extents.y * avatar.transform.up - avatar.position;
            avatar.position = new Vector3(avatar.position.x, worldPos.y - 0.03f, avatar.position.z);
            avatar.position -= offset_bou;
        }

        private static void RenderWithoutPostEffect(Transform avatar, Camera cam, Texture2D tex, int width, int height, bool specialBS)
        {
            // Renders at exactly the requested size and reads the whole target; blend shapes are
            // left untouched here.
            RenderTexture temp = RenderTexture.GetTemporary(width, height, 16);
            RenderTexture currentRT = RenderTexture.active;

            cam.targetTexture = temp;
            RenderTexture.active = temp;
            cam.Render();
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
            tex.Apply();

            RenderTexture.active = currentRT;
            cam.targetTexture = null;
            RenderTexture.ReleaseTemporary(temp);
        }

        /// <summary>
        /// 处理后处理
        /// </summary>
        /// <param name="cam"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private static RenderTexture PostRenderTexture(Camera cam, RenderTexture source, Transform avatar)
        {
            // shader材质
            Material Desaturate = new Material(AvatarManager.instance.shaderPreloader[9]);
            Material GlowTest = new Material(AvatarManager.instance.shaderPreloader[10]);
            //临时缓存
            RenderTexture temp1 = RenderTexture.GetTemporary(source.width, source.height, 16);
            RenderTexture temp2 = RenderTexture.GetTemporary(source.width, source.height, 16);
            RenderTexture temp3 = RenderTexture.GetTemporary(source.width, source.height, 16);
            RenderTexture temp4 = RenderTexture.GetTemporary(source.width, source.height, 16);

            //将场景渲染进source中
            cam.targetTexture = source;
            // The camera renders into source with a transparent clear, keeping the alpha that
            // marks empty background.
            GL.Clear(true, true, Color.clear);
            cam.Render();
            cam.targetTexture = null;

            // The first pass goes into temp2, and temp2 is both the input to the blur and the base
            // for the pass-1 combine below.
            Graphics.Blit(source, temp2, GlowTest);

            //-------------------以下为模糊处理------------
            Desaturate.SetVector("_offsets", new Vector4(0f, 2f, 0f, 0f));
            Graphics.Blit(temp2, temp3, Desaturate, 0);
            Desaturate.SetVector("_offsets", new Vector4(2f, 0f, 0f, 0f));
            Graphics.Blit(temp3, temp4, Desaturate, 0);
            for (int i = 0; i < 8; i++)
            {
                Desaturate.SetVector("_offsets", new Vector4(0f, 2, 0f, 0f));
                Graphics.Blit(temp4, temp3, Desaturate, 0);
                Desaturate.SetVector("_offsets", new Vector4(2, 0f, 0f, 0f));
                Graphics.Blit(temp3, temp4, Desaturate, 0);
            }

            //-----------模糊处理结束，结果在temp4-----------

            Desaturate.SetTexture("_BlurTex", temp4);
            // Pass 1 combines temp2 with the blurred temp4 supplied as _BlurTex, writing into
            // temp3.
            Graphics.Blit(temp2, temp3, Desaturate, 1);

            //-----------temp3 + 场景原图（source）合并-----------
            Desaturate.SetTexture("_BlurTex", temp3);

            // Pass 2 combines the original render with temp3 into temp1, which is the only target
            // not released here.
            Graphics.Blit(source, temp1, Desaturate, 2);

            cam.targetTexture = null;

            //-----------释放中间临时缓存-----------
            RenderTexture.ReleaseTemporary(temp2);
            RenderTexture.ReleaseTemporary(temp3);
            // The caller's source texture is released here along with the intermediates, so
            // callers release only the returned temp1.
            RenderTexture.ReleaseTemporary(source);
            RenderTexture.ReleaseTemporary(temp4);
            return temp1;
        }



        private static Camera GetCaptureCamera()
        {
            // Each call creates a new GameObject, and the caller must destroy it.
            GameObject go = new GameObject("AvatarTexture_CaptureCamera");
            Camera cam = go.AddComponent<Camera>();
            // Renders only layer 10 against a transparent solid-colour clear, so anything not on
            // that layer stays out of the capture. The orthographic size of 1 is a default the
            // callers override.
            cam.cullingMask = 1 << 10;
            cam.clearFlags = CameraClearFlags.SolidColor;
            cam.backgroundColor = Color.clear;
            cam.orthographic = true;
            cam.orthographicSize = 1;
            cam.nearClipPlane = 0.03f;
            cam.farClipPlane = 100;
            cam.depth = -10;
            return cam;
        }

        public static int GetColorID(EMenuType type)
        {
            // Types without a color slot yield -1.
            switch (type)
            {
                case EMenuType.blush:
                    return mBlushColorID;
                case EMenuType.eyebrow:
                    return mEyebrowColorID;
                case EMenuType.eyeshadow:
                    return mEyeshadowColorID;
                case EMenuType.lipstick:
                    return mLipstickColorID;
                case EMenuType.eyelash:
                    return mEyelashColorID;
                case EMenuType.eyelid:
                    return mEyelidID;
                case EMenuType.face:
                    return mBodyColorID;
                case EMenuType.faceshadow:
                    return mBodyShadowColorID;
                case EMenuType.beard:
                    return mBeardColorID;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// Lentigo maps to "_MakeupMap" and pupil to "_MainTex". Any type not listed logs a warning
        /// and yields -1, which every caller in this class checks before setting a texture.
        /// </summary>
        public static int GetPropertyID(EMenuType type)
        {
            switch (type)
            {
                case EMenuType.eyebrow:
                    return mEyebrowID;
                case EMenuType.eyelash:
                    return mEyelashID;
                case EMenuType.eyelid:
                    return mEyelidID;
                case EMenuType.eyeshadow:
                    return mEyeShadowID;
                case EMenuType.blush:
                    return mBlushID;
                case EMenuType.lentigo:
                    return mSpotID;
                case EMenuType.lipstick:
                    return mLipStickID;
                case EMenuType.pupil:
                    return mBeautyEyeID;
                case EMenuType.beard:
                    return mMoustacheID;
                case EMenuType.nevus:
                    return mNevusID;
                case EMenuType.dressMask:
                    return mDressMaskMapID;
                case EMenuType.matcap:
                    return mMatCapID;
                case EMenuType.specularGloss:
                    return mSpecularGlossID;
                case EMenuType.bump:
                    return mBumpID;
                case EMenuType.parallax:
                    return mParallaxID;
                case EMenuType.occlusion:
                    return mOcclusionID;
                case EMenuType.emission:
                    return mEmissionID;
                case EMenuType.detailMask:
                    return mDetailMaskID;
                case EMenuType.detailNormal:
                    return mDetailNormalID;
                default:
                    DebugHelper.LogWarning(type.ToString() + "不可以更换贴图");
                    return -1;
            }
        }

        #region 获取立绘和头像
        public static void GetPortraitAndHeadAsync(Transform avatar, Action<Texture2D, Texture2D> callback)
        {
            // Coroutines.Run starts the combined capture; the callback receives the head texture
            // first and then the banner.
            Coroutines.Run(GetPortraitAndHeadCo(avatar, callback));
        }

        public static IEnumerator GetPortraitAndHeadCo(Transform avatar, Action<Texture2D, Texture2D> callback)
        {
            var goAvatar = avatar.gameObject;

            // Works on the given avatar directly rather than a clone, and the position from
            // CalculateAvatarPos is discarded, so the avatar stays at the capture position
            // afterwards.
            AvatarManager.Manager<AvatarCreater>().AvatarBoneController.SetAvatarDynamicBone(goAvatar, false, true);

            goAvatar.CustomSetActive(true);

            Camera cam = GetCaptureCamera();
            cam.orthographicSize = 0.6075f / ((float)Screen.width / Screen.height);
            CalculateAvatarPos(goAvatar.transform, cam);

            yield return null;


            int width = (int)(0.7111111f * Screen.width);
            // The 1:2 capture is the common source for both outputs.
            int height = width * 2;

            var RoleTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);

            RenderWithoutPostEffect(goAvatar.transform, cam, RoleTexture, width, height);
            // On a 1000-pixel-wide screen width is 711, height 1422 and headOffsetHeight (int)(711
            // × 1.29) = 917. The banner therefore starts at row 1422 − 917 = 505, about 0.355 of
            // the height, and runs to the top.
            int headOffsetHeight = (int)(width * 1.29f);
            GameObject.Destroy(cam.gameObject);

            //处理头像和半身照
            Texture2D bannerTex = null;
            Texture2D headTex = null;
            bannerTex = GetShrinkTexture(RoleTexture, (int)portaitSize.x, (int)portaitSize.y, RoleTexture.height - headOffsetHeight);
            //放缩图片后头像的背景是透明的，用三个都RGBA的图片去渲染处理之后会有很大的消耗，特地处理一下头像背景
            var emptyTex = CreateBGTexture(width, width);
            // The head starts at row height − width, which is the top square, and is blended over
            // the background gradient sampled at each destination row's relative height.
            headTex = GetShrinkHeadTexture(RoleTexture, emptyTex, (int)headSize.x, (int)headSize.y, RoleTexture.height - width);
            GameObject.Destroy(emptyTex);
            // Only the two shrunk textures survive; the full capture and the background are
            // destroyed before the callback.
            GameObject.Destroy(RoleTexture);
            if (callback != null)
            {
                callback(headTex, bannerTex);
            }
            yield return null;

        }

        /// <summary>
        /// 纵向压缩图片(纵坐标长按比例放缩|横坐标裁剪成指定大小)
        /// </summary>
        /// <param name="source"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="heightOffset">左下角起算起始坐标</param>
        /// <returns></returns>
        public static Texture2D GetShrinkTexture(Texture2D source, int width, int height, int heightOffset)
        {
            // Fills dest pixel by pixel with bilinear samples. u spans the whole source width, so
            // columns are resampled to the target width, and v runs from
            // heightOffset/source.height up to nearly 1. The source must be CPU-readable.
            Texture2D dest = new Texture2D(width, height);
            float heightScale = (float)heightOffset / source.height;//偏移的比例
            float lengthScale = 1 - heightScale;//缩小后的长度比
            for (int i = 0; i < width; ++i)
            {
                for (int j = 0; j < height; ++j)
                {
                    float xcoord = (float)i / width;
                    // For j = 0 this gives heightScale, the starting row as a fraction; for j =
                    // height − 1 it approaches 1, the top of the source.
                    float ycoord = ((lengthScale) * j) / height + heightScale;//纵坐标长按比例放缩
                    Color c = source.GetPixelBilinear(xcoord, ycoord);
                    dest.SetPixel(i, j, c);
                }
            }
            dest.Apply();

            return dest;
        }

        public static Texture2D GetShrinkHeadTexture(Texture2D source, Texture2D Head, int width, int height, int heightOffset)
        {
            // Same sampling as GetShrinkTexture, with a second readable texture supplying the
            // background under transparent pixels.
            Texture2D dest = new Texture2D(width, height);
            float heightScale = (float)heightOffset / source.height;//偏移的比例

            float lengthScale = 1 - heightScale;//缩小后的长度比
            for (int i = 0; i < width; ++i)
            {
                for (int j = 0; j < height; ++j)
                {
                    float xcoord = (float)i / width;
                    float ycoord = ((lengthScale) * j) / height + heightScale;//纵坐标长按比例放缩
                    Color c = source.GetPixelBilinear(xcoord, ycoord);


                    float yEmptyIcon = (float)j / height;
                    Color d = Head.GetPixelBilinear(xcoord, yEmptyIcon);

                    // Same alpha-over blend as MergeTexture, with the background sampled at the
                    // dest row's relative height, so the whole gradient spans the head picture.
                    Color e = c * c.a + d * (1 - c.a);

                    dest.SetPixel(i, j, e);
                }
            }
            dest.Apply();

            return dest;
        }
        #endregion
        /// <summary>
        /// Direction for SetGradientMat; TopToBottom is the default there.
        /// </summary>
        public enum EColorGrandientDir
        {
            TopToBottom,
            LeftToRight
        }
    }
}
