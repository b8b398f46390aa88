/*
 * Builds and edits textures for an avatar. It generates flat, two-color and three-band gradient
 * textures or gradient materials from HTML color strings. It swaps textures and colors on the body
 * and eye materials through cached shader property IDs, and renders pose or head snapshots with a
 * lazily created orthographic capture camera. Menu types are mapped to shader properties by
 * GetPropertyID and GetColorID, which the texture and color setters call. The snapshot methods
 * share one static camera that each call re-parents and repositions before rendering into
 * temporary render textures and reading the pixels back.
 */
using System;
using UnityEngine;
using AvatarProject;
using DG.Tweening;
using Google.Protobuf.Collections;

namespace AvatarProject
{
    public static class RobotTexture
    {
        /// <summary>
        /// Child object names looked up under the avatar root with transform.Find; most textures go
        /// to the body mesh, pupil textures to both eye meshes.
        /// </summary>
        public const string AvatarBodyMeshName = "body";
        public const string AvatarEyeLMeshName = "e_L";
        public const string AvatarEyeRMeshName = "e_R";
        /// <summary>
        /// Property IDs are resolved once when the class initializes, so each SetTexture or
        /// SetColor call below passes an int instead of a string.
        /// </summary>
        private static int mEyebrowID = Shader.PropertyToID("_EyeBrowMap");
        private static int mEyeShadowID = Shader.PropertyToID("_EyeShadowMap");    //眼影
        private static int mEyelidID = Shader.PropertyToID("_EyeLidMap"); //眼圈
        private static int mEyelashID = Shader.PropertyToID("_EyeLash");    //眼线
        private static int mBlushID = Shader.PropertyToID("_Blush");       //腮红
        private static int mSpotID = Shader.PropertyToID("_Spot");       //斑点
        private static int mNevusID = Shader.PropertyToID("_Nevus");
        private static int mLipStickID = Shader.PropertyToID("_MouthMap");  //口红    
        private static int mMoustacheID = Shader.PropertyToID("_Moustache");    //胡子
        private static int mBeautyEyeID = Shader.PropertyToID("_MainTex");  //白瞳
        private static int mEyebrowColorID = Shader.PropertyToID("_EyebrowColor");
        private static int mLipstickColorID = Shader.PropertyToID("_LipstickColor");
        private static int mBlushColorID = Shader.PropertyToID("_BlushColor");
        private static int mEyeshadowColorID = Shader.PropertyToID("_EyeshadowColor");
        private static int mEyelashColorID = Shader.PropertyToID("_EyelashColor");
        private static int mBodyColorID = Shader.PropertyToID("_Color");

        /// <summary>
        /// Capture camera shared by every snapshot method, created on first use by
        /// GetCaptureCamera.
        /// </summary>
        private static Camera cam;

        public static Texture2D GetTexture(GameObject avatar, EMenuType type)
        {
            Material av;
            // Pupil textures are read from the left eye's material only.
            if (type == EMenuType.pupil)
            {
                av = avatar.transform.Find(AvatarEyeLMeshName).GetComponent<SkinnedMeshRenderer>().material;
            }
            else
            {
                av = avatar.transform.Find(AvatarBodyMeshName).GetComponent<SkinnedMeshRenderer>().material;
            }
            // The as cast returns null when the property holds no texture or a texture that is not
            // a Texture2D.
            return av.GetTexture(GetPropertyID(type)) as Texture2D;

        }
        /// <summary>
        /// 根据颜色生成对应的贴图
        /// </summary>
        /// <param name="colorInfo"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Texture2D CreateTextureGradient(MixedColorInfo colorInfo,int width = 512, int height = 1024)
        {
            // A null input and an empty color list both log an error and return null instead of a
            // texture.
            if (colorInfo == null)
            {
                DebugHelper.LogError("Color info 为 null");
                return null;
            }
            if (colorInfo.ColorInfos == null || colorInfo.ColorInfos.Length == 0)
            {
                DebugHelper.LogError("Color info data 不包含颜色信息");
                return null;
            }
            // Exactly three colors take the three-band path; any other count goes to the
            // string-array overload, which draws one color flat and otherwise uses only the first
            // two.
            if (colorInfo.ColorInfos.Length == 3)
            {
                return CreateThreeLevelGrandient(width,height, colorInfo.ColorInfos[0],
  colorInfo.ColorInfos[1], colorInfo.ColorInfos[2]);
            }
            return CreateTextureGradient(width, height, colorInfo.ColorInfos);
        }

        public static Texture2D CreateThreeLevelGrandient(
            int width = 512, int height = 1024,
            string startCol = "#DABC32",
            string midCol = "#FEA34E",
            string endCol = "#FD2354")
        {
            // Trailing whitespace is removed so the strings parse as HTML colors.
            startCol = startCol.TrimEnd();
            midCol = midCol.TrimEnd();
            endCol = endCol.TrimEnd();

            if (!ColorUtility.TryParseHtmlString(endCol, out Color ec))
            {
                DebugHelper.LogError("start color is not #FFFFFF format");
                return null;
            }
            if (!ColorUtility.TryParseHtmlString(startCol, out Color sc))
            {
                DebugHelper.LogError("end color is not #FFFFFF format");
                return null;
            }
            if (!ColorUtility.TryParseHtmlString(midCol, out Color mc))
            {
                DebugHelper.LogError("mid color is not #FFFFFF format");
                return null;
            }

            // Unity's SetPixels fills rows from the bottom, so the lower half blends from endCol
            // at row 0 toward midCol and the upper half from midCol toward startCol. For height
            // 1024, midPos is 512, row 256 is halfway between end and mid, and the top row reaches
            // t = 511/512, just short of startCol.
            Texture2D resTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            Color[] cols = new Color[width * height];
            int midPos = height / 2;
            for (int i = 0; i < midPos; i++)
            {
                Color temp = Color.Lerp(ec, mc, ((float)i / midPos));
                for (int j = 0; j < width; j++)
                {
                    cols[i * width + j] = temp;
                }
            }
            for (int i = midPos; i < height; i++)
            {
                Color temp = Color.Lerp(mc, sc, (i - midPos) / (float)midPos);
                for (int j = 0; j < width; j++)
                {
                    cols[i * width + j] = temp;
                }
            }
            resTexture.SetPixels(cols);
            resTexture.Apply();
            return resTexture;
        }

        /// <summary>
        /// 根据数据 生成渐变色贴图
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="hexfmtColors"></param>
        /// <returns></returns>
        public static Texture2D CreateTextureGradient(int width = 512, int height = 1024,params string[] hexfmtColors)
        {
            // An empty array logs and returns null; a single color gives a flat texture by being
            // passed as both start and end.
            if(hexfmtColors.Length == 0)
            {
                DebugHelper.LogError("没有传入渐变颜色");
                return null;
            }
            if(hexfmtColors.Length == 1)
            {
                return CreateTextureGradient(hexfmtColors[0], hexfmtColors[0],EColorGrandientDir.NoGrandient,width,height);
            }
            // With two or more colors only indices 0 and 1 are used, drawn as a top-to-bottom
            // gradient.
            return CreateTextureGradient(hexfmtColors[0], hexfmtColors[1],EColorGrandientDir.TopToBottom,width,height);
        }


        /// <summary>
        /// 颜色为 html 编码的 。如 红 ：#FF0000
        /// </summary>
        /// <param name="hexfmtStartCol">#FFFFFF</param>
        /// <param name="hexfmtEndCol">#FFFFFF</param>
        /// <param name="gd"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Texture2D CreateTextureGradient(
            string hexfmtStartCol = "#3045FF",
            string hexfmtEndCol = "#C9EFFF",
            EColorGrandientDir gd = EColorGrandientDir.TopToBottom,
            int width = 512, int height = 1024)
        {
            // Both strings are trimmed and parsed before any texture is allocated, so a bad color
            // returns null without creating one.
            hexfmtEndCol = hexfmtEndCol.TrimEnd();
            hexfmtStartCol = hexfmtStartCol.TrimEnd();
            if (!ColorUtility.TryParseHtmlString(hexfmtStartCol, out Color sc))
            {
                DebugHelper.LogError("start color is not #FFFFFF format");
                return null;
            }
            if (!ColorUtility.TryParseHtmlString(hexfmtEndCol, out Color ec))
            {
                DebugHelper.LogError("end color is not #FFFFFF format");
                return null;
            }
            return CreateTextureGradient(sc, ec, gd, width, height);
        }

        /// <summary>
        /// 渐变色贴图
        /// </summary>
        /// <param name="startCol"></param>
        /// <param name="endCol"></param>
        /// <param name="gd"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Texture2D CreateTextureGradient(
            Color startCol, Color endCol,
            EColorGrandientDir gd = EColorGrandientDir.TopToBottom,
            int width = 512, int height = 1024)
        {
            // Unrecognized directions fall through to the same top-to-bottom builder as
            // TopToBottom.
            switch (gd)
            {
                case (EColorGrandientDir.NoGrandient):
                    return CreateTextureNoGradient(startCol, endCol, width, height);
                case EColorGrandientDir.TopToBottom:
                    return CreateTextureGradientT2B(startCol, endCol, width, height);
                case EColorGrandientDir.LeftToRight:
                    return CreateTextureGradientL2R(startCol, endCol, width, height);
                default:
                    return CreateTextureGradientT2B(startCol, endCol, width, height);
            }
        }
        //左往右 渐变
        private static Texture2D CreateTextureGradientL2R(Color startCol, Color endCol, int width, int height)
        {
            // Each column i gets Color.Lerp(startCol, endCol, i / width), and every row j repeats
            // it at index j * width + i. With width 512, column 256 is the exact midpoint and the
            // last column stops at t = 511/512.
            Texture2D resTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            Color[] cols = new Color[width * height];
            for (int i = 0; i < width; i++)
            {
                Color temp = Color.Lerp(startCol, endCol, (float)i / width);
                for (int j = 0; j < height; j++)
                {
                    cols[j * width + i] = temp;
                }
            }
            resTexture.SetPixels(cols);
            resTexture.Apply();
            return resTexture;
        }
        //上往下 渐变
        private static Texture2D CreateTextureGradientT2B(Color startCol, Color endCol, int width, int height)
        {
            // The outer loop runs over width but writes runs of height consecutive entries
            // starting at i * height, so each run covers height / width rows of the row-major,
            // bottom-up pixel array. With 512 x 1024, every two rows share one color, blending
            // from endCol at the bottom to startCol near the top.
            Texture2D resTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            Color[] cols = new Color[width * height];
            for (int i = 0; i < width; i++)
            {
                Color temp = Color.Lerp(endCol, startCol, (float)i / width);
                for (int j = 0; j < height; j++)
                {
                    cols[i * height + j] = temp;
                }
            }
            resTexture.SetPixels(cols);
            resTexture.Apply();
            return resTexture;
        }

        private static Texture2D CreateTextureNoGradient(Color startCol, Color endCol, int width, int height)
        {
            // Every pixel is set to startCol; endCol plays no part here.
            Texture2D resTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            Color[] cols = new Color[width * height];
            for (int i = 0; i < height * width; i++)
            {
                cols[i] = startCol;
            }
            resTexture.SetPixels(cols);
            resTexture.Apply();
            return resTexture;
        }

        /// <summary>
        /// 渐变mat shader
        /// </summary>
        /// <param name="startCol"></param>
        /// <param name="endCol"></param>
        /// <param name="gd"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Material SetGradientMat(
            Color startCol, Color endCol,
            EColorGrandientDir gd = EColorGrandientDir.TopToBottom,
            int width = 512, int height = 1024)
        {
            // Unlike the texture builders, these return a material whose shader receives the
            // colors as _StartColor and _EndColor; each call creates a new Material and Texture2D
            // that the caller then holds.
            switch (gd)
            {
                case (EColorGrandientDir.NoGrandient):
                    return SetNoGradientMat(startCol, endCol, width, height);
                case EColorGrandientDir.TopToBottom:
                    return SetGradientT2BMat(startCol, endCol, width, height);
                case EColorGrandientDir.LeftToRight:
                    return SetGradientL2RMat(startCol, endCol, width, height);
                default:
                    return SetGradientT2BMat(startCol, endCol, width, height);
            }
        }

        private static Material SetGradientT2BMat(Color startCol, Color endCol, int width, int height)
        {
            // The main texture is allocated but its pixels are not written here; the two colors go
            // to the shader instead.
            Material mat = new Material(Shader.Find("Gradient/GradientT2B"));
            Texture2D resTexture = new Texture2D(width, height, TextureFormat.RGBAHalf, false);
            mat.mainTexture = resTexture;
            mat.SetColor("_StartColor", startCol);
            mat.SetColor("_EndColor", endCol);

            return mat;
        }
        private static Material SetNoGradientMat(Color startCol, Color endCol, int width, int height)
        {
            // The flat case reuses the top-to-bottom shader with startCol at both ends.
            Material mat = new Material(Shader.Find("Gradient/GradientT2B"));
            Texture2D resTexture = new Texture2D(width, height, TextureFormat.RGBAHalf, false);
            mat.mainTexture = resTexture;
            mat.SetColor("_StartColor", startCol);
            mat.SetColor("_EndColor", startCol);
            return mat;
        }
        private static Material SetGradientL2RMat(Color startCol, Color endCol, int width, int height)
        {
            Material mat = new Material(Shader.Find("Gradient/GradientL2R"));
            Texture2D resTexture = new Texture2D(width, height, TextureFormat.RGBAHalf, false);
            mat.mainTexture = resTexture;
            mat.SetColor("_StartColor", startCol);
            mat.SetColor("_EndColor", endCol);
            return mat;
        }

        /// <summary>
        /// 创建外轮廓背景时需要
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Texture2D CreateBGTexture(int width=512,int height=1024)
        {
            // The background entry stores its colors as one string joined by '-': three parts take
            // the three-band gradient, two the top-to-bottom one, one a flat fill.
            string[] hexfmtColors = MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].HexFmtColor.Split('-');
            if (hexfmtColors == null || hexfmtColors.Length == 0)
            {
                DebugHelper.LogError("Color info data 不包含颜色信息");
                return null;
            }
            if (hexfmtColors.Length == 3)
            {
                return CreateThreeLevelGrandient(width, height, hexfmtColors[0],hexfmtColors[1],hexfmtColors[2]);
            }
            return CreateTextureGradient(width, height, hexfmtColors);
        }

        //change texture
        public static void ChangeTexture(GameObject avatar, EMenuType type, Texture2D tex)
        {
            // A null avatar is ignored without logging.
            if (avatar == null)
            {
                return;
            }
            if (type == EMenuType.pupil)
            {
                // Reading .material gives each renderer its own material instance, so both eyes
                // are set separately with the same property and texture.
                var leye = avatar.transform.Find(AvatarEyeLMeshName).GetComponent<SkinnedMeshRenderer>();
                var reye = avatar.transform.Find(AvatarEyeRMeshName).GetComponent<SkinnedMeshRenderer>();
                reye.material.SetTexture(GetPropertyID(type), tex);
                leye.material.SetTexture(GetPropertyID(type), tex);
            }
            else
            {
                var bodyRender = avatar.transform.Find(AvatarBodyMeshName).GetComponent<SkinnedMeshRenderer>();
                bodyRender.material.SetTexture(GetPropertyID(type), tex);
            }
        }

        /// <summary>
        /// Variant for callers that already hold the materials; only the materials the type needs
        /// are null-checked, so a null body material is accepted for pupil changes and null eye
        /// materials for the rest.
        /// </summary>
        public static void ChangeTexture(Material bodyMat,Material leyeMat,Material reyeMat,EMenuType type,Texture2D tex)
        {
            if (type == EMenuType.pupil)
            {
                if (leyeMat == null || reyeMat == null)
                {
                    return;
                }
                leyeMat.SetTexture(GetPropertyID(type),tex);
                reyeMat.SetTexture(GetPropertyID(type), tex);
            }
            else
            {
                if(bodyMat == null)
                {
                    return;
                }
                bodyMat.SetTexture(GetPropertyID(type), tex);
            }
        }

        /// <summary>
        /// The color always goes to the body material, whatever the type; GetColorID only picks the
        /// property.
        /// </summary>
        public static void ChangeColor(GameObject avatar, EMenuType type, Color col)
        {
            if (avatar == null)
            {
                DebugHelper.Log("Avatar is Null ");
                return;
            }
            var bodyRender = avatar.transform.Find(AvatarBodyMeshName).GetComponent<SkinnedMeshRenderer>();
            bodyRender.material.SetColor(GetColorID(type), col);
        }
        public static void ChangeColor(Material mat, EMenuType type, Color col)
        {
            if (mat == null)
            {
                DebugHelper.Log("mat is Null ");
                return;
            }
            mat.SetColor(GetColorID(type), col);
        }

        /// <summary>
        /// 合并贴图 高于512像素为低像素
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        /// <returns></returns>
        public static Texture2D MegerTexture(Texture2D source, Texture2D dest)
        {
            // Null inputs log and return null; a destination larger than the source in either
            // dimension logs and returns dest unchanged.
            if (source == null)
            {
                DebugHelper.LogError("source texture is null");
                return null;
            }
            if (dest == null)
            {
                DebugHelper.LogError("destination texure is null");
                return null;
            }
            if (dest.height > source.height || dest.width > source.width)
            {
                DebugHelper.LogError("source size is less than destion size");
                return dest;
            }
            int width = dest.width;
            int height = dest.height;

            // Blends source over dest in place using source alpha: result = src * src.a + dst * (1
            // - src.a). Source rows are read flipped as height - j - 1 with height taken from
            // dest, so with a 512-high dest, dest row 0 takes source row 511.
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    //高像素高度要转换为低像素
                    var sco = source.GetPixel(i, height - j - 1);
                    var denco = dest.GetPixel(i, j);
                    var col = sco * sco.a + denco * (1 - sco.a);
                    dest.SetPixel(i, j, col);
                }
            }
            // The blended pixels are uploaded once after the loops, and the returned texture is
            // the same dest object that was passed in.
            dest.Apply();
            return dest;
        }

        public static Texture2D GetPoseTexture(Transform avatar)
        {
            // The shared camera is rotated to face back along -avatar.forward, then parented and
            // placed in the avatar's local space 0.8 up and 2.6 along its forward. The rotation is
            // set before SetParent, which keeps world orientation by default.
            var cam = GetCaptureCamera();
            cam.orthographicSize = 1f;
            cam.transform.rotation = Quaternion.LookRotation(-avatar.forward, Vector3.up);
            cam.transform.SetParent(avatar);
            cam.transform.localPosition = new Vector3(0, 0.8f, 2.6f);
            // Width is capped at 512 and height keeps the screen's aspect ratio through integer
            // division: a 1080 x 2340 screen gives 512 x 1109.
            var width = Screen.width < 512? Screen.width : 512;
            var height = width * Screen.height / Screen.width;
            var tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
            RenderWithoutPostEffect(cam, tex, width, height);
            return tex;
        }

        public static Texture2D GetPostEffectPoseTexture(Transform avatar)
        {
            var cam = GetCaptureCamera();
            cam.orthographicSize = 1f;
            cam.transform.rotation = Quaternion.LookRotation(-avatar.forward, Vector3.up);
            cam.transform.SetParent(avatar);
            cam.transform.localPosition = new Vector3(0, 0.8f, 2.6f);
            var width = Screen.width < 512 ? Screen.width : 512;
            var height = width * Screen.height / Screen.width;
            var tex = new Texture2D(width, height, TextureFormat.ARGB32, false);

            // This temporary texture is released inside PostRenderTexture; this method releases
            // only the returned texture after reading it back.
            var rt = RenderTexture.GetTemporary(width, height, 16);
            var rt1 = PostRenderTexture(cam, rt, avatar);
            // ReadPixels reads from whatever render texture is active, so the previous one is
            // saved and restored around it.
            var cacheActive = RenderTexture.active;
            RenderTexture.active = rt1;
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
            tex.Apply();
            RenderTexture.active = cacheActive;
            RenderTexture.ReleaseTemporary(rt1);
            return tex;
        }

        public static Texture2D GetHeadTexture(Transform avatar,
        string hexfmtStartCol = "#3045FF",
        string hexfmtEndCol = "#C9EFFF")
        {
            // Captures the head, then blends it over a transparent 512 x 512 texture with
            // MegerTexture.
            var poseTex = GetHeadTexture(avatar);

            Texture2D bgTex =  ClearBG();
            return MegerTexture(poseTex, bgTex);
        }

        public static Texture2D ClearBG()
        {
            // Builds a 512 x 512 ARGB32 texture with every pixel set to Color.clear, used as the
            // backdrop for head captures.
            Texture2D resTexture = new Texture2D(512, 512, TextureFormat.ARGB32, false);
            for (int i = 0; i < resTexture.width; i++)
            {
                for (int j = 0; j < resTexture.height; j++)
                {
                    resTexture.SetPixel(i, j, Color.clear);
                }
            }
            resTexture.Apply();
            return resTexture;
        }

        public static Texture2D GetHeadTexture(Transform avatar)
        {
            // Follows a fixed bone path under the avatar root; the camera is parented to that head
            // node, 0.35 below it and 2 along its local axis, with orthographic size 0.66 against
            // the full-body pose's 1.
            var neck = avatar.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/head_all_N");
            var cam = GetCaptureCamera();
            cam.orthographicSize = 0.66f;
            cam.transform.SetParent(neck);
            cam.transform.localPosition = new Vector3(0, -0.35f, 2);
            cam.transform.rotation = Quaternion.LookRotation(-neck.forward, Vector3.up);
            var width = Screen.width < 512 ? Screen.width : 512;
            var height = width * Screen.height / Screen.width;
            var tex = new Texture2D(width, width, TextureFormat.ARGB32, false);
            RenderWithoutPostEffect(cam, tex, width, height);
            return tex;
        }
        private static void RenderWithoutPostEffect(Camera cam, Texture2D tex, int width, int height)
        {
            //胶卷首先需要相机渲染
            var rt = RenderTexture.GetTemporary(width, height, 16);
            // The camera renders into rt while rt is the active target, so ReadPixels copies its
            // result straight away.
            var rt2 = RenderTexture.GetTemporary(width, height, 16);
            var cacheActive = RenderTexture.active;
            cam.targetTexture = rt;
            RenderTexture.active = rt;
            cam.Render();

            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
            //为了解决 反转相机渲染出来的结果
            if (!SystemInfo.graphicsUVStartsAtTop)
            {
                // When the platform's UV origin is at the bottom, rows are swapped top to bottom:
                // with height 1109, row 0 receives old row 1108.
                var tx = tex.width;
                var ty = tex.height;
                var ss = tex.GetPixels();
                for (int j = 0; j < tx; j++)
                {
                    for (int i = 0; i < ty; i++)
                    {
                        tex.SetPixel(j, i, ss[(ty - i - 1) * tx + j]);
                    }
                }
            }
            tex.Apply();
            // The previous active texture is restored and the shared camera is detached from rt
            // before both temporaries are released.
            RenderTexture.active = cacheActive;
            cam.targetTexture = null;
            RenderTexture.ReleaseTemporary(rt);
            RenderTexture.ReleaseTemporary(rt2);
        }

        /// <summary>
        /// 后处理
        /// </summary>
        /// <param name="cam"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private static RenderTexture PostRenderTexture(Camera cam, RenderTexture source, Transform avatar)
        {
            // Both materials are loaded from Resources on every call.
            var outlineMat = Resources.Load<Material>("Shaders/lwrp/OutLineShadowMat");
            var colorMat = Resources.Load<Material>("Shaders/lwrp/PreOutlineMat");
            var r1 = RenderTexture.GetTemporary(source.width, source.height, 16);
            var r1_1 = RenderTexture.GetTemporary(source.width, source.height, 16);
            var r2 = RenderTexture.GetTemporary(source.width, source.height, 16);
            var r2_1 = RenderTexture.GetTemporary(source.width, source.height, 16);
            // The camera renders into source, then colorMat turns that render into r1, the input
            // for the blur passes.
            cam.targetTexture = source;
            GL.Clear(true, true, Color.clear);
            cam.Render();
            cam.targetTexture = null;
            Graphics.Blit(source, r1, colorMat);

            //blur
            float off = 1;
            outlineMat.SetVector("_offsets", new Vector4(0, off, 0, 0));
            Graphics.Blit(r1, r1_1, outlineMat, 0);
            outlineMat.SetVector("_offsets", new Vector4(off, 0, 0, 0));
            Graphics.Blit(r1_1, r2, outlineMat, 0);
            for (int i = 0; i < 16; i++)
            {
                outlineMat.SetVector("_offsets", new Vector4(0, off, 0, 0));
                Graphics.Blit(r2, r1_1, outlineMat, 0);
                outlineMat.SetVector("_offsets", new Vector4(off, 0, 0, 0));
                Graphics.Blit(r1_1, r2, outlineMat, 0);
            }
            // Pass 1 combines r1 with the blurred r2 into r1_1; pass 2 then combines the original
            // render in source with that result into r2_1.
            outlineMat.SetTexture("_BlurTex", r2);
            Graphics.Blit(r1, r1_1, outlineMat, 1);

            outlineMat.SetTexture("_BlurTex", r1_1);
            Graphics.Blit(source, r2_1, outlineMat, 2);
            cam.targetTexture = null;
            // Every intermediate, including the caller's source, is released here; only r2_1
            // survives, and the caller must release it.
            RenderTexture.ReleaseTemporary(r1);
            RenderTexture.ReleaseTemporary(r1_1);
            RenderTexture.ReleaseTemporary(source);

            RenderTexture.ReleaseTemporary(r2);

            return r2_1;
        }

        private static Camera GetCaptureCamera()
        {
            // Created once and kept in the static field; it renders only layer 10, clears to a
            // solid color and has depth -10. A destroyed camera compares equal to null in Unity,
            // so it would be created again.
            if (cam == null)
            {
                GameObject camObj = new GameObject("AvatarTexture_CaptureCamera");

                cam = camObj.AddComponent<Camera>();
                cam.cullingMask = 1 << 10;
                cam.clearFlags = CameraClearFlags.SolidColor;
                cam.orthographic = true;
                cam.orthographicSize = 1;
                cam.nearClipPlane = 0.03f;
                cam.farClipPlane = 100f;
                cam.depth = -10f;
            }
            return cam;
        }
        public static int GetColorID(EMenuType type)
        {
            // Maps a menu type to its color property; unsupported types log an error and return
            // -1.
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
                case EMenuType.body:
                    return mBodyColorID;
                default:
                    DebugHelper.LogError(type.ToString() + "不可以更换颜色");
                    return -1;
            }
        }

        public static int GetPropertyID(EMenuType type)
        {
            // Maps a menu type to its texture property, with pupil using the eye material's
            // _MainTex; unsupported types log an error and return -1.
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
                default:
                    DebugHelper.LogError(type.ToString() + "不可以更换贴图");
                    return -1;
            }
        }

        /// <summary>
        /// Selects the builder in CreateTextureGradient and SetGradientMat; values outside these
        /// three fall through to the top-to-bottom builders.
        /// </summary>
        public enum EColorGrandientDir
        {
            NoGrandient,
            TopToBottom,
            LeftToRight,
        }
    }
}
