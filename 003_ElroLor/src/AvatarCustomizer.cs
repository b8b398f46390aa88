/*
 * Builds avatar face and eye textures by stamping small style layers onto a base texture and
 * showing the result on a renderer. Each Replace method gathers layer textures with a pixel offset
 * for each, and passes them to st_FaceTexture_Merge_with_MainTex. Layers are loaded from Resources
 * by style index and may be tinted. That method copies the base into a new render texture, draws
 * the stamps over it in list order, and makes the result the material's main texture. Tinting is
 * done on the CPU: st_ChangeTextureColor scales a colour by the stamp's alpha, and
 * st_ChangeTextureColor_with_DetailTex also blends in a detail layer by its alpha. The
 * Load*Texture methods return one prepared layer without merging.
 */
using System;
using UnityEngine;


namespace ElroLor
{
    /// <summary>
    /// One layer request. TextureType picks the layer kind by exact string match. StyleIdx picks
    /// the style folder, and 0 or below means the layer is skipped. CanChangeColor decides whether
    /// RGBColor and Alpha are applied as a tint.
    /// </summary>
    [Serializable]
    public struct TextureInfo
    {
        public string TextureType;
        public int StyleIdx;
        /// <summary>
        /// Channels are on a 0–255 scale, not 0–1, because GetColor casts each component straight
        /// to a byte: (255, 128, 0) with Alpha 255 gives opaque orange.
        /// </summary>
        public Vector3 RGBColor;
        public byte Alpha;
        public bool CanChangeColor;

        /// <summary>
        /// The float-to-byte cast truncates toward zero, so a channel of 127.9 becomes 127.
        /// </summary>
        public Color32 GetColor()
        {
            return new Color32((byte)RGBColor.x, (byte)RGBColor.y, (byte)RGBColor.z, Alpha);
        }
    }

    public class AssembleAvatarTexture : MonoBehaviour
    {
        /// <summary>
        /// Valid style numbers run from 1 up to these counts. LoadEyelidTexture and
        /// LoadEyeshadowTexture reject anything outside that range.
        /// </summary>
        public const int kEyebrowStyleCount = 24;
        public const int kEyelidStyleCount = 24;
        public const int kEyeshadowStyleCount = 24;
        public const int kBeardStyleCount = 24;

        /// <summary>
        /// A style path is folder + prefix + two-digit index, with the same name repeated for the
        /// file. Eyebrow style 3 resolves to textures/face_eyebrow/face_eyebrow_03/face_eyebrow_03,
        /// and its detail layer adds _w.
        /// </summary>
        private const string kEyebrowTexPath = "textures/face_eyebrow/";
        private const string kEyelidTexPath = "textures/face_double/";
        private const string kEyeshadowTexPath = "textures/face_eyeshadow/";
        private const string kBeardTexPath = "textures/face_huzi/";

        private const string kFaceTexPath = "textures/face";
        private const string kEyeTexPath = "textures/Eyeball";

        /// <summary>
        /// Pixel position of each layer's top-left corner on the base texture. It is measured from
        /// the base's top-left corner, because the merge sets a pixel matrix in which y grows
        /// downward.
        /// </summary>
        private static Vector2 kEyebrowOffset = new Vector2(422, 278);
        private static Vector2 kEyelidOffset = new Vector2(500, 468);
        private static Vector2 kEyeshadowOffset = new Vector2(423, 468);
        private static Vector2 kEyeballOffset = new Vector2(292, 287);
        private static Vector2 kBeardOffset = new Vector2(330, 797);

        public Renderer BodyRenderer;

        /// <summary>
        /// Loaded on first use by the TextureInfo-based Replace methods and kept for later calls.
        /// The int-based overloads reload the face on every call instead.
        /// </summary>
        private Texture2D BaseFaceTex = null;
        private Texture2D BaseEyeTex = null;

        /// <summary>
        /// Eyeball textures, loaded once on the first ReplaceEyeTexture item with a positive
        /// StyleIdx. They are reused for every later item and every later call.
        /// </summary>
        private Texture2D EyeWTex = null;
        private Texture2D EyeDTex = null;
        
        void Start()
        {
        }

        /// <summary>
        /// Goes through Resources.Load, so the path is relative to a Resources folder and has no
        /// file extension. The as cast yields null when nothing is found or the asset is not a
        /// Texture2D, and callers check for that null.
        /// </summary>
        static private Texture2D LoadTextureFromStreamingAsset(string tex_path)
        {
            string full_path = tex_path;
            Debug.Log("full texture path: " + full_path);
            return Resources.Load(full_path) as Texture2D;
        }

        /// <summary>
        /// Composes eyeball layers over the cached base eye texture and shows the result on eyeRD.
        /// Returns false if the renderer is null, the base texture can't be loaded, or the merge
        /// rejects its inputs.
        /// </summary>
        public bool ReplaceEyeTexture(Renderer eyeRD, TextureInfo[] textures)
        {

            if (null == eyeRD)
            {
                Debug.LogError("input renderer is invalid");
                return false;
            }

            if (null == BaseEyeTex)
            {
                BaseEyeTex = LoadTextureFromStreamingAsset(kEyeTexPath + "/eye_b");

                if (null == BaseEyeTex)
                {
                    Debug.LogError("load eye base texture failed: " + kEyeTexPath);
                    return false;
                }
            }

            System.Collections.ArrayList all_tex = new System.Collections.ArrayList();
            System.Collections.ArrayList all_offsetX = new System.Collections.ArrayList();
            System.Collections.ArrayList all_offsetY = new System.Collections.ArrayList();
            foreach (var item in textures)
            {
                // A style index of 0 or below means the layer is switched off, so it adds no
                // stamp.
                if (item.StyleIdx <= 0)
                    continue;

                string strStyle = item.StyleIdx.ToString("D2");
                string tex_path = "";
                string tex_w = "";
                Vector2 offset = Vector2.zero;
                // == no need choose path, eye only one case==
                if ("Eyeball" == item.TextureType)
                {
                    // The eyeball paths are textures/Eyeball/eye_w for tex_w and
                    // textures/Eyeball/eye_d for tex_path, so StyleIdx only decides whether the
                    // item is used.
                    tex_path = "textures/Eyeball" + "/eye";
                    tex_w = tex_path + "_w";
                    tex_path += "_d";
                    offset = kEyeballOffset;
                }

                // Once EyeDTex is set it is never reloaded, so every item stamps the same eyeball
                // texture and only its tint can differ.
                if (EyeDTex == null)
                {
                    EyeDTex = LoadTextureFromStreamingAsset(tex_path);
                }

                Texture2D tex_stamp = EyeDTex;
                
                // With a detail path and tinting on, the tint goes under the detail layer. With
                // tinting off, the cached texture itself is stamped unchanged.
                if (tex_w != "" && item.CanChangeColor)
                {
                    if (EyeWTex == null )
                    {
                        EyeWTex = LoadTextureFromStreamingAsset(tex_w);
                    }
					tex_stamp = st_ChangeTextureColor_with_DetailTex(EyeDTex, EyeWTex, item.GetColor());
                }
                else if (item.CanChangeColor)
                {
                    tex_stamp = st_ChangeTextureColor(EyeDTex, item.GetColor());
                }

                // The three lists stay parallel: entry i of each one describes the same stamp.
                // Later entries are drawn over earlier ones.
                all_tex.Add(tex_stamp);
                all_offsetX.Add(offset.x);
                all_offsetY.Add(offset.y);
            }

            // The boxed values are copied into typed arrays because the merge takes Texture2D and
            // float arrays. The offsets were boxed as float, so the unboxing casts match.
            int len = all_tex.Count;
            Texture2D[] t = new Texture2D[len];
            float[] x = new float[len];
            float[] y = new float[len];

            for (int i = 0; i < len; i++)
            {
                t[i] = (Texture2D)all_tex[i];
                x[i] = (float)all_offsetX[i];
                y[i] = (float)all_offsetY[i];
            }

            return st_FaceTexture_Merge_with_MainTex(eyeRD, BaseEyeTex, t, x, y);
        }

        /// <summary>
        /// Composes face layers over the cached base face in the order given in textures, so a
        /// later entry covers an earlier one where they overlap.
        /// </summary>
        public bool ReplaceBodyTexture(Renderer bodyRD, TextureInfo[] textures)
        {

            if (null == bodyRD)
            {
                Debug.LogError("input renderer is invalid");
                return false;
            }

            if (null == BaseFaceTex)
            {
                BaseFaceTex = LoadTextureFromStreamingAsset(kFaceTexPath);

                if (null == BaseFaceTex)
                {
                    Debug.LogError("load face base texture failed: " + kFaceTexPath);
                    return false;
                }
            }

            // 渲染主要依据两个东西，一个是当前的样式，和颜色
            System.Collections.ArrayList all_tex = new System.Collections.ArrayList();
            System.Collections.ArrayList all_offsetX = new System.Collections.ArrayList();
            System.Collections.ArrayList all_offsetY = new System.Collections.ArrayList();
            foreach (var item in textures)
            {
                if (item.StyleIdx <= 0)
                    continue;

                string strStyle = item.StyleIdx.ToString("D2");
                string tex_path = "";
                string tex_w = "";
                Vector2 offset = Vector2.zero;
                // Only eyebrow and beard set a _w detail path. Eyelid and eyeshadow get only plain
                // alpha tinting.
                if ("Eyebrow" == item.TextureType)
                {
                    strStyle = "face_eyebrow_" + strStyle;
                    tex_path = kEyebrowTexPath + strStyle + "/" + strStyle;
                    tex_w = tex_path + "_w";
                    offset = kEyebrowOffset;
                }
                else if ("Eyelid" == item.TextureType)
                {
                    strStyle = "face_double_" + strStyle;
                    tex_path = kEyelidTexPath + strStyle + "/" + strStyle;
                    offset = kEyelidOffset;
                }
                else if("Eyeshadow" == item.TextureType)
                {
                    strStyle = "face_eyeshadow_" + strStyle;
                    tex_path = kEyeshadowTexPath + strStyle + "/" + strStyle;
                    offset = kEyeshadowOffset;
                }
                else if("Beard" == item.TextureType)
                {
                    strStyle = "face_huzi_" + strStyle;
                    tex_path = kBeardTexPath + strStyle + "/" + strStyle;
                    tex_w = tex_path + "_w";
                    offset = kBeardOffset;
                }

                // Layer textures are loaded fresh for every item on every call, unlike the cached
                // base face.
                Texture2D tex_d = LoadTextureFromStreamingAsset(tex_path);
                Texture2D tex_stamp = tex_d;
                
                // When CanChangeColor is false, the loaded texture is stamped as is and keeps its
                // own colours.
                if (tex_w != "" && item.CanChangeColor)
                {
                    Texture2D tex_w_tex = LoadTextureFromStreamingAsset(tex_w);
					tex_stamp = st_ChangeTextureColor_with_DetailTex(tex_d, tex_w_tex, item.GetColor());
                }
                else if (item.CanChangeColor)
                {
                    tex_stamp = st_ChangeTextureColor(tex_d, item.GetColor());
                }

                all_tex.Add(tex_stamp);
                all_offsetX.Add(offset.x);
                all_offsetY.Add(offset.y);
            }

            int len = all_tex.Count;
            Texture2D[] t = new Texture2D[len];
            float[] x = new float[len];
            float[] y = new float[len];

            for (int i = 0; i < len; i++)
            {
                t[i] = (Texture2D)all_tex[i];
                x[i] = (float)all_offsetX[i];
                y[i] = (float)all_offsetY[i];
            }

            return st_FaceTexture_Merge_with_MainTex(bodyRD, BaseFaceTex, t, x, y);
        }




        /// <summary>
        /// Int-based variant that loads the base face on every call. It builds eyebrow, eyeshadow
        /// and eyelid stamps in that fixed order, so the eyelid is drawn last and on top. It
        /// returns false without touching the renderer as soon as any requested layer fails.
        /// </summary>
        public bool ReplaceBodyTexture(Renderer bodyRD, int eyebrowIdx, int eyeshadowIdx, int eyelidIdx, Color32 browColor, Color32 eyeshadowColor)
        {
            if (null == bodyRD)
            {
                Debug.LogError("input renderer is invalid");
                return false;
            }

            Texture2D baseFace = LoadTextureFromStreamingAsset(kFaceTexPath);

            if (null == baseFace)
            {
                Debug.LogError("load face base texture failed: " + kFaceTexPath);
                return false;
            }

            // 渲染主要依据两个东西，一个是当前的样式，和颜色
            System.Collections.ArrayList all_tex = new System.Collections.ArrayList();
            System.Collections.ArrayList all_offsetX = new System.Collections.ArrayList();
            System.Collections.ArrayList all_offsetY = new System.Collections.ArrayList();

            //assemble eyebrow
            if (eyebrowIdx > 0)
            {
                string strStyle = "face_eyebrow_" + eyebrowIdx.ToString("D2");
                string tex_path = kEyebrowTexPath + strStyle + "/" + strStyle;
                Texture2D tex_w = LoadTextureFromStreamingAsset(tex_path + "_w");
                Texture2D tex_d = LoadTextureFromStreamingAsset(tex_path);

                // Tinting creates a new texture, so both loaded sources can be unloaded right
                // after. If either source failed to load, the tint returns null and the method
                // stops here.
                Texture2D tex = st_ChangeTextureColor_with_DetailTex(tex_d, tex_w, browColor);
                Resources.UnloadAsset(tex_w);
                Resources.UnloadAsset(tex_d);
                if(null == tex)
                {
                    Debug.LogError("assemble eyebrow texture failed.");
                    return false;
                }

                all_tex.Add(tex);
                all_offsetX.Add(kEyebrowOffset.x);
                all_offsetY.Add(kEyebrowOffset.y);
            }



            // assemble eyeshadow 
            if (eyeshadowIdx > 0)
            {
                string strStyle = "face_eyeshadow_" + eyeshadowIdx.ToString("D2");
                Texture2D tex_d = LoadTextureFromStreamingAsset(kEyeshadowTexPath + strStyle + "/" + strStyle);
                // Eyeshadow has no detail layer, so its colour comes only from the alpha-scaled
                // tint.
                Texture2D tex = st_ChangeTextureColor(tex_d, eyeshadowColor);
                Resources.UnloadAsset(tex_d);
                if(null == tex)
                {
                    Debug.LogError("assemble eyeshadow texture failed.");
                    return false;
                }

                all_tex.Add(tex);
                all_offsetX.Add(kEyeshadowOffset.x);
                all_offsetY.Add(kEyeshadowOffset.y);
            }


            // Eyelid
            if(eyelidIdx > 0)
            {
                string strStyle = "face_double_" + eyelidIdx.ToString("D2");
                string tex_path = kEyelidTexPath + strStyle + "/" + strStyle;
                // The eyelid is stamped with its own colours. It is not unloaded, because the
                // loaded asset itself is the stamp.
                Texture2D tex = LoadTextureFromStreamingAsset(tex_path);
                if(null == tex)
                {
                    Debug.LogError("assemble eyelid texture failed."+tex_path);
                    return false;
                }

                all_tex.Add(tex);
                all_offsetX.Add(kEyelidOffset.x);
                all_offsetY.Add(kEyelidOffset.y);
            }

            int len = all_tex.Count;
            Texture2D[] t = new Texture2D[len];
            float[] x = new float[len];
            float[] y = new float[len];

            for (int i = 0; i < len; i++)
            {
                t[i] = (Texture2D)all_tex[i];
                x[i] = (float)all_offsetX[i];
                y[i] = (float)all_offsetY[i];
            }
            
            return st_FaceTexture_Merge_with_MainTex(bodyRD, baseFace, t, x, y);
        }




        /// <summary>
        /// Tints baseTex with baseColor under detailTex, then stamps the result once at
        /// eyebrowOffset on a copy of bodyTex. That copy becomes the main texture of bodyRd's
        /// material.
        /// </summary>
        public bool ReplaceEyebrowTexture(Renderer bodyRd, Texture2D bodyTex, Vector2 eyebrowOffset, Texture2D baseTex, Color baseColor, Texture2D detailTex)
        {
			Texture2D texStamp = st_ChangeTextureColor_with_DetailTex(baseTex, detailTex, baseColor);

            if (null == texStamp)
            {
                Debug.LogError("assemble eyebrow texture failed.");
                return false;
            }

            Texture2D[] t = new Texture2D[1];
            t[0] = texStamp;

            float[] x = new float[1] { 0 };
            float[] y = new float[1] { 0 };
            x[0] = eyebrowOffset.x;
            y[0] = eyebrowOffset.y;

            return st_FaceTexture_Merge_with_MainTex(bodyRd, bodyTex, t, x, y);
        }

        /// <summary>
        /// Loads the base face and the eyelid style fresh, then shows the face with that one
        /// untinted eyelid stamp. The style is not range-checked here, so a missing style file
        /// shows up as a logged load failure and false.
        /// </summary>
        public bool ReplaceEyelidTexture(Renderer bodyRd, int style)
        {
            if (null == bodyRd)
            {
                Debug.LogError("input renderer is invalid");
                return false;
            }


            Texture2D baseFace = LoadTextureFromStreamingAsset(kFaceTexPath);

            if (null == baseFace)
            {
                Debug.LogError("load face base texture failed: " + kFaceTexPath);
                return false;
            }

            string strStyle = "face_double_" + style.ToString("D2");
            string tex_path = kEyelidTexPath + strStyle + "/" + strStyle;
            Texture2D texStamp = LoadTextureFromStreamingAsset(tex_path);                      

            if(null == texStamp)
            {
                Debug.LogError("assemble eyelid texture failed."+ tex_path);
                return false;
            }

            Texture2D[] t = new Texture2D[1];
            t[0] = texStamp;

            float[] x = new float[1] { 0 };
            float[] y = new float[1] { 0 };
            x[0] = kEyelidOffset.x;
            y[0] = kEyelidOffset.y;

            return st_FaceTexture_Merge_with_MainTex(bodyRd, baseFace, t, x, y);
        }


        /// <summary>
        /// Same flow for a single eyeshadow layer. A missing style file makes st_ChangeTextureColor
        /// return null, which is logged as an assembly failure.
        /// </summary>
        public bool ReplaceEyeshadowTexture(Renderer bodyRd, int style,Color32 color)
        {
            if (null == bodyRd)
            {
                Debug.LogError("input renderer is invalid");
                return false;
            }


            Texture2D baseFace = LoadTextureFromStreamingAsset(kFaceTexPath);

            if (null == baseFace)
            {
                Debug.LogError("load face base texture failed: " + kFaceTexPath);
                return false;
            }

            string strStyle = "face_eyeshadow_" + style.ToString("D2");
            Texture2D tex = st_ChangeTextureColor(LoadTextureFromStreamingAsset(kEyeshadowTexPath + strStyle + "/" + strStyle), color);
                                      
            if(null == tex)
            {
                Debug.LogError("assemble eyeshadow texture failed.");
                return false;
            }

            Texture2D[] t = new Texture2D[1];
            t[0] = tex;

            float[] x = new float[1] { 0 };
            float[] y = new float[1] { 0 };
            x[0] = kEyeshadowOffset.x;
            y[0] = kEyeshadowOffset.y;

            return st_FaceTexture_Merge_with_MainTex(bodyRd, baseFace, t, x, y);
        }


        /// <summary>
        /// Resolves the eyebrow style's main and _w textures, then delegates to the texture-based
        /// overload with the fixed eyebrow offset. If either texture is missing, that overload's
        /// null check reports the failure.
        /// </summary>
        public bool ReplaceEyebrowTexture(Renderer bodyRd, int style, Color32 detail_color)
        {
            if (null == bodyRd)
            {
                Debug.LogError("input renderer is invalid");
                return false;
            }

            Texture2D baseFace = LoadTextureFromStreamingAsset(kFaceTexPath);

            if (null == baseFace)
            {
                Debug.LogError("load face base texture failed: " + kFaceTexPath);
                return false;
            }

            string strStyle = "face_eyebrow_" + style.ToString("D2");
            string tex_path = kEyebrowTexPath + strStyle + "/" + strStyle;
            Texture2D tex_w = LoadTextureFromStreamingAsset(tex_path + "_w");
            Texture2D tex_d = LoadTextureFromStreamingAsset(tex_path);

            return ReplaceEyebrowTexture(bodyRd, baseFace, kEyebrowOffset, tex_d, detail_color, tex_w);
        }

        /// <summary>
        /// Returns the raw eyelid texture for styles 1 to kEyelidStyleCount. For an out-of-range
        /// style or a missing file, it logs and returns null.
        /// </summary>
        public Texture2D LoadEyelidTexture(int style)
        {
            if (style < 1 || style > kEyelidStyleCount)
            {
                Debug.LogError("Eyelid style invalid: " + style);
                return null;
            }
            string strStyle = "face_double_" + style.ToString("D2");
            Texture2D tex_stamp = LoadTextureFromStreamingAsset(kEyelidTexPath + strStyle + "/" + strStyle);

            if(null == tex_stamp)
            {
                Debug.LogError("load eyelid texture failed: " + strStyle);
                return null;
            }

            return tex_stamp;
        }

        /// <summary>
        /// Returns a new tinted copy of the eyeshadow style, so every call allocates a texture that
        /// the caller then holds.
        /// </summary>
        public Texture2D LoadEyeshadowTexture(int style, Color32 detail_color)
        {
            if (style < 1 || style > kEyeshadowStyleCount)
            {
                Debug.LogError("Eyeshadow style invalid: " + style);
                return null;
            }
            string strStyle = "face_eyeshadow_" + style.ToString("D2");
            Texture2D tex = LoadTextureFromStreamingAsset(kEyeshadowTexPath + strStyle + "/" + strStyle);

            if (null == tex)
            {
                Debug.LogError("load eyeshadowName texture failed: " + strStyle);
                return null;
            }

            return st_ChangeTextureColor(tex, detail_color);
        }

        public Texture2D LoadBeardTexture(int style, Color32 detail_color)
        {
            return null;
        }


        /// <summary>
        /// Accepts styles 1 to 24. Returns a new tinted texture combining the main and _w eyebrow
        /// textures, or null if either is missing.
        /// </summary>
        public Texture2D LoadEyebrowTexture(int style, Color32 detail_color)
        {
            if (style < 1 || style > 24)
            {
                Debug.LogError("Eyebrow Style is invalid: " + style.ToString());
                return null;
            }

            string strStyle = "face_eyebrow_" + style.ToString("D2");
            string tex_path = kEyebrowTexPath + strStyle + "/" + strStyle;
            Texture2D tex_w = LoadTextureFromStreamingAsset(tex_path + "_w");
            Texture2D tex_d = LoadTextureFromStreamingAsset(tex_path);

            if (null == tex_w || null == tex_d)
            {
                Debug.LogError("load eye brow texture from streaming asset failed: " + tex_path);
                return null;
            }

            return st_ChangeTextureColor_with_DetailTex(tex_d, tex_w, detail_color);
        }

        /// <summary>
        /// Draws the stamps onto a copy of mainTex and makes that copy the renderer material's main
        /// texture. Returns false only when the input checks fail; a null stamp is logged and
        /// skipped.
        /// </summary>
        static bool st_FaceTexture_Merge_with_MainTex(
            Renderer renderer,
            Texture2D mainTex,
            Texture2D[] stampTex,
            float[] offSetX,
            float[] offSetY
            )
        {
            // Rejects a null base, a non-empty stamp list whose length differs from offSetX, or a
            // stamp list whose length differs from offSetY. With no stamps and empty offsets, the
            // base is shown unchanged.
            if (null == mainTex || ((stampTex.Length != 0) && (stampTex.Length != offSetX.Length)) || stampTex.Length != offSetY.Length)
            {
                return false;
            }

            // A new render texture is created on every call, sized like the base texture, with a
            // 32-bit depth buffer. The render texture the material held before is released and
            // destroyed.
            RenderTexture rt = new RenderTexture(mainTex.width, mainTex.height, 32);

            // Freeing the old render texture first keeps repeated calls from piling up render
            // textures. An ordinary Texture2D held as the main texture is not destroyed.
            RenderTexture oldRt = renderer.material.mainTexture as RenderTexture;
            if (null != oldRt)
            {
                oldRt.Release();
                Destroy(oldRt);
            }

            renderer.material.mainTexture = rt;
            // The DrawTexture calls below draw into the active render target, so rt must be active
            // before them. It is reset to null afterwards.
            RenderTexture.active = rt;

            // Fills rt with the base texture. Sizes match because rt was created from mainTex's
            // width and height.
            UnityEngine.Graphics.Blit(mainTex, rt);

            GL.PushMatrix();
            // Maps one unit to one pixel with the top edge at 0. A stamp at (422, 278) therefore
            // has its top-left corner 422 pixels from the left and 278 from the top of the base.
            GL.LoadPixelMatrix(0, rt.width, rt.height, 0);

            for (int i = 0; i < stampTex.Length; ++i)
            {
                if (null == stampTex[i])
                {
                    Debug.LogError("input stamp texture is null, index: " + i);
                    continue;
                }

                // Each stamp is drawn at its own width and height, not scaled. A stamp drawn later
                // covers earlier ones where they overlap.
                Graphics.DrawTexture(new Rect(offSetX[i], offSetY[i], stampTex[i].width, stampTex[i].height), stampTex[i]);
            }

            // Restores the matrices saved by PushMatrix, so later rendering is not left in pixel
            // space.
            GL.PopMatrix();

            RenderTexture.active = null;

            return true;
        }

        /// <summary>
        /// Builds a solid-colour stamp whose shape comes only from the source alpha; the source RGB
        /// is ignored.
        /// </summary>
        static Texture2D st_ChangeTextureColor(Texture2D stamp_tex, Color color)
        {
            if (null == stamp_tex)
            {
                Debug.LogError("st_ChangeTextureColor input texture invalid");
                return null;
            }

            // GetPixels needs the source texture to be readable on the CPU.
            Color[] all_colors = stamp_tex.GetPixels();

            Color[] all_result = new Color[all_colors.Length];
            for (int i = 0; i < all_colors.Length; i++)
            {
                // Every channel, alpha included, is scaled. Source alpha 0.5 with colour (1, 0, 0,
                // 1) gives (0.5, 0, 0, 0.5), and a fully transparent pixel becomes (0, 0, 0, 0).
                all_result[i] = all_colors[i].a * color;
            }

            // The output is a new uncompressed RGBA32 texture without mipmaps, owned by the
            // caller. Apply uploads the pixels set above to the GPU.
            Texture2D result = new Texture2D(stamp_tex.width, stamp_tex.height, TextureFormat.RGBA32, false);
            result.SetPixels(all_result);
            result.Apply();

            return result;
        }

		/// <summary>
		/// Tints like st_ChangeTextureColor, then lays the detail texture over the tinted shape,
		/// weighted by each detail pixel's own alpha.
		/// </summary>
		static Texture2D st_ChangeTextureColor_with_DetailTex(Texture2D stamp_tex,Texture2D detail_tex, Color color)
        {
			if (null == stamp_tex || null == detail_tex)
			{
				Debug.LogError("st_ChangeTextureColor_with_DetailTex input texture invalid");
				return null;
			}

			// Pixels are paired by index. The detail texture must have at least as many pixels as
			// the stamp, with the same layout, for them to line up.
			Color[] detail_colors = detail_tex.GetPixels();
            Color[] stamp_colors = stamp_tex.GetPixels();

            Color[] all_result = new Color[stamp_colors.Length];
			for (int i = 0; i < stamp_colors.Length; i++)
			{
				// Lerp by detail alpha: stamp alpha 1, red tint (1, 0, 0, 1) and white detail at
				// alpha 0.25 give (1, 0.25, 0.25, 0.8125). Where detail alpha is 0 only the tint
				// shows; where it is 1 only the detail shows.
				all_result[i] = Color.Lerp(stamp_colors[i].a * color, detail_colors[i], detail_colors[i].a);
			}

            Texture2D result = new Texture2D(stamp_tex.width, stamp_tex.height, TextureFormat.RGBA32, false);
            result.SetPixels(all_result);
            result.Apply();

            return result;
        }


    }
}
