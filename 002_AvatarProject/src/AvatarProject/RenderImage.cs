/*
 * Renders a model through a camera into a RenderTexture and shows that texture on a quad placed
 * inside a FairyGUI GGraph via GoWrapper. The constructor builds a screen-sized texture, points
 * the AvatarManager main camera at it, and sizes the quad from the holder width and the texture
 * aspect. Each start method creates the texture, quad and camera if they are missing, places the
 * model in front of the camera, shows the holder and rebinds the quad material to the texture. The
 * static mLastRender is shared by every instance, so a new model started with SetModel or
 * BeginSetModel hides whichever model was rendered last. EndRender and Dispose release the texture
 * and detach the quad.
 */
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    public class RenderImage
    {
        /// <summary>
        /// Meaning depends on the placement method: SetModel applies it after unparenting, so it is
        /// a world position, while SetModels and BeginSetModel apply it under the camera, so it is
        /// camera-relative.
        /// </summary>
        public Vector3 DefaultLocation = new Vector3(0f, -1.15f, 2.6f);
        private Camera mPostProgressCamera;
        private RenderTexture mRTPostProgress;
        private Vector3 mDefaultScale = new Vector3(1920f, 1080f);
        private Camera mCamera;
        private GameObject mRenderTarget;
        private GoWrapper mTargetWrapper;
        private GGraph mHolder;
        private RenderTexture mRenderTexture;
        /// <summary>
        /// Static, so it is shared by all RenderImage instances rather than kept per holder.
        /// </summary>
        private static GameObject mLastRender = null;
        private float mWidth;
        private float mHeight;
        private const int RENDERLAYER = 10;
        private Coroutine mPostUpdate;

        /// <summary>
        /// CreateTexture runs before CreateCamera so the camera is given a real target texture.
        /// Quad width is the holder width and height keeps the texture's aspect: a 1920x1080 screen
        /// gives 1080/1920 = 0.5625, and an 800-wide holder then gets an 800x450 quad.
        /// </summary>
        public RenderImage(GGraph holder, bool isHighQuality = true)
        {
            holder.SetPivot(0.5f, 0.5f);
            mHolder = holder;
            CreateTexture(isHighQuality);
            CreateCamera();
            float height = (float)mRenderTexture.height / (float)mRenderTexture.width;
            mWidth = mHolder.width;
            mHeight = mWidth * height;
        }
        private void CreateTexture(bool isHighQuality = true)
        {
            // Keeps an existing texture; after EndRender sets the field to null, the next call
            // builds a new one.
            if (mRenderTexture != null)
            {
                return;
            }
            // Sized to the screen at the time of the call with a 16-bit depth buffer; later screen
            // changes do not resize it.
            mRenderTexture = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
            // Low quality leaves Unity's default wrap and filter modes.
            if (isHighQuality)
            {
                mRenderTexture.wrapMode = TextureWrapMode.Repeat;
                mRenderTexture.filterMode = FilterMode.Bilinear;
            }
            mRenderTexture.name = "mRenderTexture";
        }
        private void CreateRenderTarget()
        {
            // The quad is built once and reused. It reads mCamera.targetTexture, which is valid
            // because the constructor already ran CreateCamera, and ReSetMatTexture rebinds the
            // texture later anyway.
            if (mRenderTarget == null)
            {
                mRenderTarget = GameObject.CreatePrimitive(PrimitiveType.Quad);
                Material mat = new Material(Shader.Find("Transparent/SimpleAlphaBlend"));
                mRenderTarget.GetComponent<MeshRenderer>().sharedMaterial = mat;
                mRenderTarget.name = "RenderTextureQuad";
                mat.mainTexture = mCamera.targetTexture;
                // Scaled in holder units, using the size worked out in the constructor.
                mRenderTarget.transform.localScale = new Vector3(mWidth, mHeight, 1f);
                mTargetWrapper = new GoWrapper(mRenderTarget);
                // Embeds the quad in the GGraph so FairyGUI draws it as part of the UI.
                mHolder.SetNativeObject(mTargetWrapper);
            }
        }
        /// <summary>
        /// Needed whenever mRenderTexture is replaced, for example after a resize in
        /// EmoticonStartRender or after EndRender and a new CreateTexture, because the material
        /// still points at the old texture.
        /// </summary>
        public void ReSetMatTexture()
        {
            if (mRenderTarget != null && mCamera != null)
            {
                Material mat = mRenderTarget.GetComponent<MeshRenderer>().sharedMaterial;
                if (mat != null)
                {
                    mat.mainTexture = mRenderTexture;
                }
            }
        }
        /// <summary>
        /// Borrows the camera from the AvatarManager singleton instead of creating one, and only
        /// when no camera is set yet.
        /// </summary>
        private void CreateCamera(string name = null)
        {
            if (mCamera == null)
            {
                mCamera = MonoSingleton<AvatarManager>.instance.mMainCamera;
                mCamera.targetTexture = mRenderTexture;
            }
        }

        public Camera RenderCamera
        {
            get
            {
                return mCamera;
            }
        }

        public GameObject RenderTarget
        {
            get
            {
                return mRenderTarget;
            }
        }

        public GoWrapper TargetWrapper
        {
            get
            {
                return mTargetWrapper;
            }
        }
        public RenderTexture RenderTexture
        {
            get
            {
                return mRenderTexture;
            }
        }

        /// <summary>
        /// Order matters: texture, quad and camera must exist before SetModel parents the model to
        /// the camera and ReSetMatTexture binds the texture.
        /// </summary>
        public void StartRender(Transform model, Vector3? reletivePos = null, Vector3? scale = null)
        {
            if (model == null)
            {
                DebugHelper.LogError("传入的{0}为空","model");
                return;
            }
            CreateTexture();
            CreateRenderTarget();
            CreateCamera(model.name);
            SetModel(model, reletivePos, scale);
            SetActive(true);
            ReSetMatTexture();
            Render();
        }

        /// <summary>
        /// Unlike StartRender, the texture is sized from the width and height passed in, not from
        /// the screen, and always uses repeat wrap and bilinear filtering. CreateTexture is
        /// skipped, so no screen-sized texture is made here.
        /// </summary>
        public void EmoticonStartRender(Transform model , int width, int height, Vector3? reletivePos = null, Vector3? scale = null)
        {
            if (model == null)
            {
                DebugHelper.LogError("传入的{0}为空", "model");
                return;
            }
            if (mRenderTexture == null)
            {
                mRenderTexture = new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32);
                mRenderTexture.wrapMode = TextureWrapMode.Repeat;
                mRenderTexture.filterMode = FilterMode.Bilinear;
                mRenderTexture.name = "mRenderTexture";
            }
            else
            {
                // A size change releases the old texture and replaces it.
                if (mRenderTexture.width != width || mRenderTexture.height != height)
                {
                    mRenderTexture.Release();
                    GameObject.Destroy(mRenderTexture);
                    mRenderTexture = new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32);
                    mRenderTexture.wrapMode = TextureWrapMode.Repeat;
                    mRenderTexture.filterMode = FilterMode.Bilinear;
                    mRenderTexture.name = "mRenderTexture";
                }
            }

            if (mRenderTarget == null)
            {
                mRenderTarget = GameObject.CreatePrimitive(PrimitiveType.Quad);
                Material mat = new Material(Shader.Find("Transparent/SimpleAlphaBlend"));
                mRenderTarget.GetComponent<MeshRenderer>().sharedMaterial = mat;
                mRenderTarget.name = "RenderTextureQuad";
                mat.mainTexture = mCamera.targetTexture;
                // Fixed 680x680 quad instead of the holder-derived size.
                mRenderTarget.transform.localScale = new Vector3(680, 680, 1f);
                mTargetWrapper = new GoWrapper(mRenderTarget);
                mHolder.SetNativeObject(mTargetWrapper);
            }

            CreateCamera(model.name);
            SetModel(model, reletivePos, scale);
            SetActive(true);
            ReSetMatTexture();
            Render();
        }

        /// <summary>
        /// Same sequence as StartRender but uses BeginSetModel, which also moves the camera to the
        /// model.
        /// </summary>
        public void BeginRender(Transform model, Vector3? reletivePos = null, Vector3? scale = null)
        {
            if (model == null)
            {
                DebugHelper.LogError("传入的{0}为空", "model");
                return;
            }
            CreateTexture();
            CreateRenderTarget();
            CreateCamera(model.name);
            BeginSetModel(model, reletivePos, scale);
            SetActive(true);
            ReSetMatTexture();
            Render();
        }

        /// <summary>
        /// Moves the camera to the model's position, then sets the offset while the model is
        /// parented to the camera, so the offset is camera-relative. Unparenting keeps that world
        /// position. For example, with an unrotated camera and the default location, the model ends
        /// 2.6 units ahead of and 1.15 below the camera.
        /// </summary>
        private void BeginSetModel(Transform model, Vector3? reletivePos = null, Vector3? scale = null)
        {
            // Hides the previous model; the current model is reactivated a few lines below, so it
            // stays visible either way.
            if (mLastRender != null && model != mLastRender)
            {
                mLastRender.SetActive(false);
            }
            mCamera.transform.position = model.position;
            model.localScale = scale.HasValue ? scale.Value : Vector3.one;
            model.SetParent(mCamera.transform);
            mCamera.gameObject.SetActive(true);
            model.gameObject.SetActive(true);
            // Turns the model to face back toward the camera, keeping world up.
            model.rotation = Quaternion.LookRotation(-mCamera.transform.forward, Vector3.up);
            var pos = reletivePos.HasValue ? reletivePos.Value : DefaultLocation;
            model.localPosition = pos;
            model.SetParent(null);
            mLastRender = model.gameObject;
        }

        /// <summary>
        /// A model tagged Player uses the shared AvatarManager camera, while any other model gets
        /// its own clone of Camera.main. SetModels does not hide or record the previous model in
        /// mLastRender.
        /// </summary>
        public void StartRenders(Transform model, Vector3? reletivePos = null, Vector3? scale = null)
        {
            if (model == null)
            {
                DebugHelper.LogError("传入的{0}为空", "model");
                return;
            }
            CreateTexture();
            CreateRenderTarget();
            if (model.gameObject.CompareTag("Player")) //player的模型明确给出叫player
            {
                CreateCamera();
            }
            else
            {
                CreateMainCamera();
            }

            SetModels(model, reletivePos, scale);
            SetActive(true);
            ReSetMatTexture();
            Render();
        }

        /// <summary>
        /// Destroys an earlier clone, but never the shared AvatarManager camera, before cloning
        /// again. Untagging the clone keeps Camera.main from resolving to it.
        /// </summary>
        private void CreateMainCamera()
        {
            if (mCamera != null && mCamera != MonoSingleton<AvatarManager>.instance.mMainCamera)
            {
                GameObject.Destroy(mCamera.gameObject);
            }
            mCamera = GameObject.Instantiate(Camera.main.gameObject).GetComponent<Camera>();
            mCamera.tag = "Untagged";
            mCamera.targetTexture = mRenderTexture;
        }
        /// <summary>
        /// Detaches the camera and nulls the field so the next CreateTexture builds a fresh
        /// texture. mCamera is only touched when a texture exists. DestroyTexture then frees the
        /// post-process texture.
        /// </summary>
        public void EndRender()
        {
            if (mRenderTexture != null)
            {
                mRenderTexture.Release();
                GameObject.Destroy(mRenderTexture);
                mCamera.targetTexture = null;
                mRenderTexture = null;
            }
            DestroyTexture();
        }

        /// <summary>
        /// Toggles the last model and the quad without changing the holder's visibility or
        /// touchability.
        /// </summary>
        public void SetLastRenderActive(bool isActive)
        {
            if (mLastRender != null)
            {
                mLastRender.SetActive(isActive);
            }
            if (mRenderTarget != null)
            {
                mRenderTarget.SetActive(isActive);
            }
        }

        /// <summary>
        /// Visibility and touch input on the holder are switched together.
        /// </summary>
        private void SetActive(bool isActive)
        {
            mHolder.visible = isActive;
            mHolder.touchable = isActive;
            if (mRenderTarget != null)
            {
                mRenderTarget.SetActive(isActive);
            }
        }
        /// <summary>
        /// Dynamic bones are set up before the model is moved. Because the model is unparented
        /// before rotation and position are set, pos is applied as a world position when the model
        /// has no other parent.
        /// </summary>
        private void SetModel(Transform model, Vector3? reletivePos = null, Vector3? scale = null)
        {
            AvatarManager.Manager<AvatarCreater>().AvatarBoneController.SetAvatarDynamicBone(model.gameObject, false, true);
            if (mLastRender != null && model != mLastRender)
            {
                mLastRender.SetActive(false);
            }
            model.localScale = scale.HasValue ? scale.Value : Vector3.one;
            model.SetParent(mCamera.transform);
            mCamera.gameObject.SetActive(true);
            model.gameObject.SetActive(true);
            model.SetParent(null);
            model.rotation = Quaternion.LookRotation(-mCamera.transform.forward, Vector3.up);
            Vector3 pos = reletivePos.HasValue ? reletivePos.Value : DefaultLocation;
            model.localPosition = pos;
            mLastRender = model.gameObject;
        }
        /// <summary>
        /// Position is set while the model is still parented to the camera, so pos is
        /// camera-relative here, unlike SetModel.
        /// </summary>
        private void SetModels(Transform model, Vector3? reletivePos = null, Vector3? scale = null)
        {
            AvatarManager.Manager<AvatarCreater>().AvatarBoneController.SetAvatarDynamicBone(model.gameObject, false, true);
            model.localScale = scale.HasValue ? scale.Value : Vector3.one;
            model.SetParent(mCamera.transform);
            Vector3 pos = reletivePos.HasValue ? reletivePos.Value : DefaultLocation;
            model.localPosition = pos;
            mCamera.gameObject.SetActive(true);
            model.gameObject.SetActive(true);
            model.SetParent(null);
            model.rotation = Quaternion.LookRotation(-mCamera.transform.forward, Vector3.up);
        }

        /// <summary>
        /// Releases the textures through EndRender, then detaches and disposes the quad wrapper.
        /// </summary>
        public void Dispose()
        {
            EndRender();
            GameObject.Destroy(mRenderTexture);
            mRenderTexture = null;
            DestoryRenderTarget();
        }

        /// <summary>
        /// Destroys the GameObject of the current camera, which is the AvatarManager camera unless
        /// StartRenders replaced it with a clone.
        /// </summary>
        public void DestroyCamera()
        {
            GameObject.Destroy(mCamera.gameObject);
        }

        /// <summary>
        /// Runs only if a wrapper exists. The wrapper is removed from the holder before it is
        /// disposed, and the extra materials are destroyed while mRenderTarget is still set.
        /// </summary>
        private void DestoryRenderTarget()
        {
            if (mTargetWrapper != null)
            {
                mHolder.SetNativeObject(null);
                mTargetWrapper.Dispose();
                DestroyMats();
                mRenderTarget = null;
                mTargetWrapper = null;
            }
        }

        /// <summary>
        /// Keeps the base material at index 0 and destroys any added after it, such as the outline
        /// material from the post-process path.
        /// </summary>
        private void DestroyMats()
        {
            if (mRenderTarget != null)
            {
                var mats = mRenderTarget.GetComponent<MeshRenderer>().sharedMaterials;
                if (mats.Length >= 2)
                {
                    for (int i = 1; i < mats.Length; i++)
                    {
                        GameObject.Destroy(mats[i]);
                    }
                }
            }
        }


        /// <summary>
        /// This texture comes from GetTemporary, so it goes back through ReleaseTemporary rather
        /// than Destroy.
        /// </summary>
        private void DestroyTexture()
        {
            if (mRTPostProgress != null)
            {
                RenderTexture.ReleaseTemporary(mRTPostProgress);
                mRTPostProgress = null;
                mPostProgressCamera.targetTexture = null;
            }
        }

        private void Render(object param = null)
        {
            mCamera.targetTexture = mRenderTexture;
        }

        //------------------------------post progress-----------------------------------------
        private void CreatePostProgressRenderTarget()
        {
            // Clears any earlier second material first, so repeated calls do not pile up outline
            // materials. The new array keeps the base material at index 0 and puts at index 1 an
            // outline material that samples the post-process texture.
            DestroyMats();
            if (mRenderTarget != null)
            {
                Material mat = new Material(Shader.Find("Transparent/Simple Outline"));
                mat.mainTexture = mRTPostProgress;
                mat.SetFloat("_Outline", 0.4f);
                Material[] mats = new Material[2];
                Material[] src = mRenderTarget.GetComponent<MeshRenderer>().sharedMaterials;
                mats[0] = src[0];
                mats[1] = mat;
                mRenderTarget.GetComponent<MeshRenderer>().sharedMaterials = mats;
            }
        }
        /// <summary>
        /// Finds the post-process camera by scene name on first use, then lazily gets a
        /// screen-sized temporary texture with 2x antialiasing. A running follow coroutine is
        /// stopped before a new one starts, so only one loop copies the camera at a time.
        /// </summary>
        private void PostProgress()
        {
            if (mPostProgressCamera == null)
            {
                mPostProgressCamera = GameObject.Find("PostProgressCamera").GetComponent<Camera>();
            }
            if (mRTPostProgress == null)
            {
                mRTPostProgress = RenderTexture.GetTemporary((int)Screen.width, (int)Screen.height, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB, 2);
                mRTPostProgress.wrapMode = TextureWrapMode.Clamp;
                mRTPostProgress.filterMode = FilterMode.Bilinear;
                mRTPostProgress.anisoLevel = 2;
                mPostProgressCamera.targetTexture = mRTPostProgress;
            }
            CreatePostProgressRenderTarget();
            if (mPostUpdate != null)
            {
                Coroutines.Stop(mPostUpdate);
            }
            mPostUpdate = Coroutines.Run(PostUpdate());
        }
        /// <summary>
        /// Runs every frame until stopped. It copies the main camera's local transform, projection
        /// mode and field of view, so the outline render lines up with the main image.
        /// </summary>
        private IEnumerator PostUpdate()
        {
            for (;;)
            {
                mPostProgressCamera.transform.localPosition = mCamera.transform.localPosition;
                mPostProgressCamera.transform.localRotation = mCamera.transform.localRotation;
                mPostProgressCamera.transform.localScale = mCamera.transform.localScale;
                mPostProgressCamera.orthographic = mCamera.orthographic;
                mPostProgressCamera.fieldOfView = mCamera.fieldOfView;
                yield return null;
            }
        }
        //------------------------------------end post progress--------------------------
    }
}
