/*
 * Runs the AR scene on the app's existing avatar instead of a copy. Open loads the AR world once
 * and keeps it across scene loads, hides the normal world root and main camera, and gets the main
 * avatar or waits for one. SetHead runs at once when a main avatar already exists; otherwise it
 * waits for both the avatar callback and a DressOverEvent. It then swaps in a recording material,
 * moves the body out of view, attaches the hair mask to the neck bone and hands the avatar to
 * AvatarDriver. Reset undoes this in order: ResetHead restores the avatar, Dispose destroys the
 * world and re-enables the scene, and the visit times are reported.
 */
using UnityEngine;
using System;

namespace AvatarProject
{
    [SceneHandler(SceneData.ESceneName.ARScene, "ARPackage", "ARComponent")]
    public class ARScene : BaseScene
    {
        /// <summary>
        /// Open casts any non-null parameter to this type to read isFromNative, so a caller passing
        /// a different SceneParam subtype gets an InvalidCastException.
        /// </summary>
        public class ARSceneParams : SceneParam
        {

        }

        #region variable
        /// <summary>
        /// Created from the Resources prefab "ARScene" and kept alive with DontDestroyOnLoad;
        /// reused by Open until Dispose destroys it and sets it to null.
        /// </summary>
        GameObject mARWorld;
        GameObject mUI;
        private GameObject mAvatarDriver;
        private GameObject mWorldRoot;
        private Transform mHead;
        private IARWorld mWorldScript;
        /// <summary>
        /// The body's second material from before SetHeadProperty replaced it with a tuned copy;
        /// ResetHead puts it back.
        /// </summary>
        private Material mOriginMat;
        private Transform mMask;
        /// <summary>
        /// Pose captured in SetHead before SetHeadProperty moves the avatar away; ResetHead
        /// restores it.
        /// </summary>
        private Vector3 mOriginPos;
        private Quaternion mOriginRot;
        /// <summary>
        /// Eyelid texture saved in SetHead just before it is cleared to null, and restored in
        /// ResetHead.
        /// </summary>
        private Texture2D mEyelid;
        private bool isFromNative = false;
        private bool isDressOver = false;
        #endregion

        #region public
        public override void Open(SceneParam sceneParam = null)
        {
            base.Open(sceneParam);
            // No parameter means the scene was not opened from native.
            if (sceneParam != null)
            {
                isFromNative = ((ARSceneParams)sceneParam).isFromNative;
            }
            else
            {
                isFromNative = false;
            }
            DebugHelper.LogWarning($"==============Is From Native: {isFromNative}");
            AvatarManager.Manager<LoadingManager>().Show(1.0f);
            MonoSingleton<AvatarManager>.instance.InitHumanAction();
            // Because Dispose sets the field to null, the first Open after a Reset builds a fresh
            // world.
            if (!mARWorld)
            {
                CreateWorld();
            }
            mAvatarDriver = mARWorld.transform.Find("AvatarDriver").gameObject;
            mUI = GameObject.Find("RecordUICanvas").gameObject;
            mUI.SetActive(false);
            mWorldScript = GameObject.Find("WorldEngine").GetComponent<IARWorld>();
            // WorldRoot must be looked up while it is still active, because GameObject.Find skips
            // inactive objects and the next call deactivates it.
            mWorldRoot = GameObject.Find("WorldRoot");
            SetSceneState(false);
            CreateAvatar();
            // Registered after CreateAvatar and removed again in Reset.
            EventManager.instance.AddListener<DressOverEvent>(OnDressOver);
        }

        public override void Reset()
        {
            base.Reset();
            // Runs before Dispose because it parents the hair mask back under mARWorld, so the
            // mask is destroyed with the world instead of staying on the avatar's neck.
            ResetHead();
            Dispose();
            AnalysisEvent();
            EventManager.instance.RemoveListener<DressOverEvent>(OnDressOver);
        }
        #endregion

        #region private
        //恢复头的状态
        private void ResetHead()
        {
            if (mHead != null)
            {
                var body = mHead.Find("body").GetComponent<SkinnedMeshRenderer>();
                // Destroys the tuned copy made in SetHeadProperty before the original material is
                // restored in its slot.
                GameObject.DestroyImmediate(body.materials[1]);
                body.materials = new[]
                {
                    body.materials[0],
                    mOriginMat
                };
                mOriginMat.DisableKeyword("_ALVALOR_REC");
                mHead.name = "avatar";
                mHead.GetComponent<AnimComponent>().enabled = true;
                mHead.GetComponent<Animator>().enabled = true;
                mHead.GetComponent<SkinnedMeshRenderer>().enabled = true;
                // Detaches the avatar from wherever the driver placed it, so it survives the
                // world's destruction.
                mHead.SetParent(null);
                AvatarTexture.ChangeTexture(mHead.gameObject, EMenuType.eyelid, mEyelid);
                mHead.position = mOriginPos;
                mHead.rotation = mOriginRot;
                mHead.localScale = Vector3.one;
                mHead.GetComponent<AnimComponent>().ResetBlendShap();
                if (mMask)
                {
                    mMask.SetParent(mARWorld.transform);
                }
            }
        }

        private void Dispose()
        {
            // Null-conditional because the world script may not have been found.
            mWorldScript?.Dispose();
            GameObject.Destroy(mARWorld);
            mARWorld = null;
            // Re-enables the world root and main camera that Open turned off.
            SetSceneState(true);
            // Cleared so the next visit waits for a new DressOverEvent before calling SetHead.
            isDressOver = false;
        }
        
        private void CreateWorld()
        {
            mARWorld = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ARScene"));
            GameObject.DontDestroyOnLoad(mARWorld);
        }

        private void CreateAvatar()
        {
            // An existing main avatar is set up at once, without waiting for the dress event.
            if (AvatarManager.Manager<AvatarCreater>().MainAvatar != null)
            {
                DebugHelper.Log("ARScene,Have Main Avatar");
                var avatar = AvatarManager.Manager<AvatarCreater>().MainAvatar.transform;
                SetHead(avatar);
                return;
            }
            DebugHelper.Log("ARScene,Don't have Main Avatar");
            AvatarManager.Manager<LoadingManager>().Show(1.0f);
            // The callback only stores the head; SetHead runs here only if the dress event came
            // first, otherwise OnDressOver makes the call.
            AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, savatar =>
            {
                mHead = savatar.go.transform;
                if (isDressOver)
                {
                    SetHead(savatar.go.transform);
                }
            });

        }

        private void OnDressOver(AvatarEvent e)
        {
            // Only the first event after a Dispose acts.
            if (isDressOver) return;
            isDressOver = true;
            if (mHead != null)
            {
                SetHead(mHead);
            }
        }
        private void SetHead(Transform head)
        {
            if(head == null)
            {
                return;
            }
            mHead = head;
            DebugHelper.Log($"head localScale{head.localScale}");
            head.localScale = Vector3.one;
            // Captured before SetHeadProperty moves the body to y = 10000 and turns it 180
            // degrees.
            mOriginRot = head.rotation;
            mOriginPos = head.position;
            SetHeadProperty();
            InitAvatarDriver();
            // The counter is created with 2 and holds two tasks, disabling animation and waking
            // the world script; SetAnimtionToIdle raises it once when the idle pose is ready.
            CountRaiser mConstructCount = new CountRaiser(2);
            mConstructCount.AddTask(DisableAnimation);
            mConstructCount.AddTask(() => mWorldScript.ManualAwake(isFromNative));
            SetAnimtionToIdle(mConstructCount);
            // Saves the eyelid texture and then clears it while in AR; ResetHead puts it back.
            mEyelid = AvatarTexture.GetTexture(mHead.gameObject, EMenuType.eyelid);
            AvatarTexture.ChangeTexture(mHead.gameObject, EMenuType.eyelid, null);
        }
        /// <summary>
        /// 设置头部的属性
        /// </summary>
        private void SetHeadProperty()
        {
            mHead.name = "head";
            var body = mHead.Find("body").GetComponent<SkinnedMeshRenderer>();
            // Works on a new material built from slot 1, so the original stays unchanged for
            // ResetHead to restore.
            var mat = new Material(body.materials[1]);
            mOriginMat = body.materials[1];
            mat.SetTexture("_DressMaskMap", AvatarManager.Manager<AvatarCreater>().AvatarMaterialController.DressMaskTex);
            mat.EnableKeyword("_ALVALOR_REC");
            mat.SetFloat("_RampThreshold", 0.288f);
            mat.SetFloat("_RampSmooth", 4);
            mat.SetFloat("_RampSmoothAdd", 0);
            mat.SetFloat("_RimStrength", 0.06f);
            mat.SetFloat("_RimMin", 1f);
            mat.SetFloat("_RimMax", 1f);
            body.materials = new[]
            {
                body.materials[0],
                mat
            };
            //目的在场景中把avatar位置遮住
            mHead.transform.localPosition = Vector3.up * 10000;
            mHead.transform.localEulerAngles = Vector3.up * 180;
            Transform neck = mHead.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/Head_S_N");
            mMask = GameObject.Find("HairMask")?.transform;
            // Without a HairMask the material and pose changes above still apply; only the mask
            // attachment is skipped.
            if (!mMask)
            {
                DebugHelper.Log($"Don't Find Hair Mask In Scene");
                return;
            }
            DebugHelper.Log("SetHairMask");
            mMask.SetParent(neck);
            // Fixed offset of the mask relative to the neck bone.
            mMask.localPosition = new Vector3(0, -1.7f, -0.09f);
            mMask.localEulerAngles = Vector3.up * -180;
        }
        /// <summary>
        /// 把动画设置到idle状态
        /// </summary>
        private void SetAnimtionToIdle(CountRaiser countRaiser)
        {
            mHead.GetComponent<AnimComponent>().InitOriginIdle(() =>
            {
                countRaiser.IncreaseRaiseTime();
            });
        }
        /// <summary>
        /// 禁用动画
        /// </summary>
        private void DisableAnimation()
        {
            // Also hides the skinned renderer; ResetHead re-enables all three.
            mHead.GetComponent<AnimComponent>().enabled = false;
            mHead.GetComponent<Animator>().enabled = false;
            mHead.GetComponent<SkinnedMeshRenderer>().enabled = false;
        }

        private void InitAvatarDriver()
        {
            mAvatarDriver.GetComponent<AvatarDriver>().InitDriver(mHead.gameObject);
        }

        private void DestroyExistHead()
        {
            var exitHead = mAvatarDriver.transform.Find("head");
            if (exitHead)
            {
                exitHead.SetParent(null);
                GameObject.Destroy(exitHead.gameObject);
            }
        }

        private void SetSceneState(bool state)
        {
            // Null checks let this run before WorldRoot has been found and when no main camera is
            // registered.
            if (mWorldRoot != null)
            {
                mWorldRoot.SetActive(state);
            }
            if (MonoSingleton<AvatarManager>.instance.mMainCamera != null)
            {
                MonoSingleton<AvatarManager>.instance.mMainCamera.enabled = state;
            }

        }

        private void AnalysisEvent()
        {
            // Reports the in and out times kept by BaseScene under this scene's id.
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, (int)SceneData.ESceneName.ARScene, new UserAnalysisData()
            {
                inTime = InTime,
                outTime = OutTime
            }, EAnalysisPlatform.UMeng);
        }

        private void TestHeadObject()
        {
            GameObject test = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            test.name = "Head_Test";
            test.transform.localPosition = new Vector3(0, 0, -1f);
            test.GetComponent<Renderer>().material = new Material(Shader.Find("Anoob/TestARShader"));
            test.transform.SetParent(mHead);
        }
        #endregion
    }
}
