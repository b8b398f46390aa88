/*
 * Runs the cooperative AR scene by building a separate avatar copy inside the AR world while the
 * main avatar is hidden. Open creates the world from WorldName, then sets up the UI and a
 * five-step CountRaiser whose tasks show the UI and wake the world script. Next it requests an
 * uninitialised avatar, and that callback places the avatar as "head" under the world's "Avatar"
 * object. CheckAvatarInfo may first fetch default data before StartConstruct attaches the hair
 * mask and applies the texture, face shape, headwear, hair and glasses. Those five steps each call
 * IncreaseRaiseTime. On app resume the user's info is fetched again and the same path rebuilds the
 * avatar, with isRefresh stopping a second driver init.
 */
using LitJson;
using System;
using System.Collections;
using UnityEngine;

namespace AvatarProject
{
    [SceneHandler(SceneData.ESceneName.ARScene_co, "ARPackage", "ARComponent")]
    public class ARScene_co : BaseScene
    {

        #region variable
        protected GameObject mARWorld;
        protected GameObject mUI;
        protected GameObject mAvatar;
        protected GameObject mWorldRoot;
        protected Transform mMask;
        /// <summary>
        /// Counter raised once by each of the five construction steps; InitUI creates it before the
        /// avatar callback can raise it.
        /// </summary>
        protected CountRaiser mConstructCount;
        protected IARWorld mzWorldScript;
        /// <summary>
        /// Set by Reset so that async construction or refresh callbacks arriving later stop, clear
        /// the flag and drop the resume listener.
        /// </summary>
        protected bool mIsReset;
        /// <summary>
        /// True after a resume refresh so InitAvatarDriver does not initialise the driver again;
        /// Open clears it.
        /// </summary>
        private bool isRefresh;
        /// <summary>
        /// Built in SetDress and shared by the headwear, hair and glasses callbacks.
        /// </summary>
        private ChangeContext mChangeContext;
        #endregion
        /// <summary>
        /// Subclasses returning false never register the resume listener, so RefreshAvatar never
        /// runs for them.
        /// </summary>
        protected virtual bool IsCoopScene => true;
        protected virtual void AnalysisEvent()
        {
            UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, (int)SceneData.ESceneName.ARScene_co, new UserAnalysisData()
            {
                inTime = InTime,
                outTime = OutTime
            },EAnalysisPlatform.UMeng);
        }
        /// <summary>
        /// Resources path of the world prefab; subclasses can swap in a different world.
        /// </summary>
        protected virtual string WorldName => "ARScene_CO";

        #region public
        public override void Open(SceneParam sceneParam = null)
        {
            base.Open(sceneParam);
            isRefresh = false;
            var avatar = AvatarManager.Manager<AvatarCreater>().MainAvatar;
            if (avatar != null)
            {
                // Hidden because this scene builds its own copy of the avatar.
                avatar.SetActive(false);
            }
            if (!mARWorld)
            {
                CreateWorld();
            }
            // Clears a reset flag left over from a previous visit whose async callbacks never
            // arrived.
            mIsReset = false;
            AvatarManager.Manager<LoadingManager>().Show(1.0f);
            // Must come before CreateAvatar so that mConstructCount and mzWorldScript exist when
            // the construction callbacks use them.
            InitUI();
            CreateAvatar();
            // Looked up before SetSceneState deactivates it, since GameObject.Find does not return
            // inactive objects.
            mWorldRoot = GameObject.Find("WorldRoot");
            SetSceneState(false);
            if (IsCoopScene)
            {
                EventManager.instance.AddListener(eSimpleEventID.AR_ApplicationResume, RefreshAvatar);
            }
           
        }

        

        public override void Reset()
        {
            // Set before Dispose so construction still in flight sees the reset and bails out.
            mIsReset = true;
            Debug.LogError("ARScene: Reset");
            Dispose();
            base.Reset();
            AnalysisEvent();
            if (IsCoopScene)
            {
                EventManager.instance.RemoveListener(eSimpleEventID.AR_ApplicationResume, RefreshAvatar);
            }
        }
        #endregion

        #region private
        protected void Dispose()
        {
            // Parents the mask back under the world so it is destroyed with the world; if the
            // world is already null, the mask is moved to the scene root.
            mMask?.SetParent(mARWorld?.transform);
            Debug.LogError("ARScene: Dispose");
            mzWorldScript?.Dispose();
            GameObject.Destroy(mARWorld);
            mARWorld = null;
            SetSceneState(true);
        }
        public override void Clear()
        {
            Debug.LogError("ARScene: Clear");
            base.Clear();
        }

        private void CreateWorld()
        {
            // Not marked DontDestroyOnLoad, so the world lives only as long as the loaded scene.
            mARWorld = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(WorldName));
        }

        private void CreateAvatar()
        {
            // The new copy is renamed "head" so StartConstruct and InitAvatarDriver can find it
            // under "Avatar"; its AnimComponent and Animator are destroyed.
            AvatarManager.Manager<AvatarCreater>().CreateAvatarNoInited(go =>
            {
                go.name = "head";
                GameObject.Destroy(go.GetComponent<AnimComponent>());
                GameObject.Destroy(go.GetComponent<Animator>());
                mAvatar = GameObject.Find("Avatar");
                // Removes a head left from an earlier construction so the name lookups find only
                // the new one.
                DestroyExistHead();
                go.transform.SetParent(mAvatar.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.up * 180;
                CheckAvatarInfo();
            });
        }

        private void DestroyExistHead()
        {
            var exitHead = mAvatar.transform.Find("head");
            if (exitHead)
            {
                // Detached first because Destroy is deferred to the end of the frame; otherwise
                // Find("head") could still return the old object.
                exitHead.SetParent(null);
                GameObject.Destroy(exitHead.gameObject);
            }
        }

        private void CheckAvatarInfo()
        {
            DebugHelper.Log("CheckAvatarInfo");
            var info = MonoSingleton<AvatarManager>.instance.UserInfo;
            DebugHelper.Log("AvatarInfo:"+info);
            // Only GARTALIN logins fill in missing dress, face or texture data from the server
            // default. Other logins construct with whatever data is present.
            if (NativeMsgManager.Instance.LoginFromMZ)
            {
                // Any one of dress, face or texture data being empty triggers the default-avatar
                // request.
                if (string.IsNullOrEmpty(info.dress)
                    || string.IsNullOrEmpty(info.face)
                    || string.IsNullOrEmpty(info.tex))
                {
                    DebugHelper.Log("Set Avatar With Default");
                    GetDefaultAvatarRequest request = new GetDefaultAvatarRequest();
                    // A null info or gender 0 sends "2"; any other value is sent as its number,
                    // for example gender 1 sends "1".
                    request.gender = info == null ? "2" : ((info.gender == 0) ? "2" : info.gender.ToString());
                    request.OnSuccess += delegate (DefaultAvatarData data)
                    {
                        DebugHelper.Log("Default avatar Request Success");
                        string defaultData = data.data;
                        DebugHelper.Log(defaultData);
                        AvatarData avatarData = JsonMapper.ToObject<AvatarData>(defaultData);
                        // An unparsable default is ignored and construction uses whatever data is
                        // already present.
                        if(avatarData == null)
                        {
                            DebugHelper.Log("AvatarData is null");
                            ConstructAvatar();
                            return;
                        }
                        if(MonoSingleton<AvatarManager>.instance.UserInfo == null)
                        {
                            DebugHelper.Log("UserInfo is null");
                        }
                        // This throws if UserInfo is null. The UserInfo null
                        // check above only logs.
                        MonoSingleton<AvatarManager>.instance.UserInfo.dress = avatarData.dress;
                        MonoSingleton<AvatarManager>.instance.UserInfo.face = avatarData.face;
                        MonoSingleton<AvatarManager>.instance.UserInfo.tex = avatarData.tex;
                        // Parsed into the DressModel so that SetHeadwear, SetHair and SetGlass
                        // read the default item names.
                        DressDataMgr.Instance.DressModel.DressData = JsonUtility.FromJson<DressData>(avatarData.dress);
                        //更新本地贴图数据
                        MonoSingleton<AvatarTextureManager>.instance.FromJson();
                        ConstructAvatar();
                    };
                    // A failed request still constructs the avatar, so the counter can still reach
                    // its five steps.
                    request.OnFailed += delegate (DefaultAvatarData data)
                    {
                        DebugHelper.Log("Default Avatar Request Failed");
                    //failed then set default info
                    ConstructAvatar();
                    };
                    request.Request();
                }
                else
                {
                    ConstructAvatar();
                }
            }
            else
            {
                ConstructAvatar();
            }
        }
    
       
        #endregion
    
        void InitUI()
        {
            DebugHelper.Log($"StartConstructAvatar====> UID:{MonoSingleton<AvatarManager>.instance.UserInfo.uid}");
            mUI = GameObject.Find("RecordUICanvas").gameObject;
            mUI.SetActive(false);
            // Five matches the construction steps that raise it: texture, face, headwear, hair and
            // glasses.
            mConstructCount = new CountRaiser(5);
            mConstructCount.AddTask(() =>
            {
                mUI.SetActive(true);
            });
            mzWorldScript = GameObject.Find("WorldEngine").GetComponent<IARWorld>();
            mConstructCount.AddTask(() =>
            {
                mzWorldScript.ManualAwake(true);
            });
        }
        private void ConstructAvatar()
        {
            StartConstruct();
        }

        private void StartConstruct()
        {
            // An avatar callback arriving after Reset does no construction and removes the resume
            // listener.
            if (mIsReset)
            {
                DebugHelper.Log("the Scene is Already Reset,So remove the OnResume Event");
                mIsReset = false;
                if (IsCoopScene)
                {
                    EventManager.instance.RemoveListener(eSimpleEventID.AR_ApplicationResume, RefreshAvatar);
                }
                return;
            }
            DebugHelper.Log("Excute Construct Here");
            var head = mAvatar?.transform.Find("head")?.gameObject;
            DebugHelper.Log("ARScene Get Info");
            Transform neck = head.transform.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/Head_S_N");
            // Keeps a mask already attached by an earlier construct, for example on a resume
            // refresh.
            if (!mMask)
            {
                mMask = GameObject.Find("HairMask")?.transform;
            }
            // A missing mask returns before texture, face and dress, so none of the five steps
            // raise the counter.
            if (!mMask)
            {
                DebugHelper.Log($"Don't Find Hair Mask In Scene");
                return;
            }
            mMask.SetParent(neck);
            mMask.localPosition = new Vector3(0, -1.7f, -0.09f);
            mMask.localEulerAngles = Vector3.up * -180;
            // The texture callback accounts for one of the five counter steps.
            AvatarManager.Manager<AvatarCreater>().AvatarMaterialController.SetAvatarTexture(
                go: head,
                uid: MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(),
                callback: () => mConstructCount.IncreaseRaiseTime(),
                avatarType: EAvatarType.APP_AVATAR);
            PinchFace(head.transform);
            SetDress(head);
           
        }
        private void PinchFace(Transform avatar)
        {
            // Without face data the driver is initialised and the counter raised at once.
            if (MonoSingleton<AvatarManager>.instance.UserInfo == null || string.IsNullOrEmpty(MonoSingleton<AvatarManager>.instance.UserInfo.face))
            {
                InitAvatarDriver();
                mConstructCount.IncreaseRaiseTime();
                DebugHelper.Log("No PinchFaceData");
                return;
            }
            // Both the success and failure callbacks raise the counter once and initialise the
            // driver; only success applies the downloaded face shape.
            PFDataManager.LoadConfigFromServer(MonoSingleton<AvatarManager>.instance.UserInfo.face, (buffer) =>
            {
                DebugHelper.Log("success set pinchface data");
                mConstructCount.IncreaseRaiseTime();
                PitchFaceManager.ChangeAvatarWithJson(avatar.gameObject, buffer);
                InitAvatarDriver();
            }, () =>
            {
                InitAvatarDriver();
                mConstructCount.IncreaseRaiseTime();
                DebugHelper.Log("Load pinchface Data failed");
            });
        }

        private void InitAvatarDriver()
        {
            // Skipped on a resume refresh so the driver is initialised only once per Open.
            if (isRefresh)
            {
                DebugHelper.Log("Refresh Userinfo  Reture method");
                return;
            }
            mAvatar.GetComponent<AvatarDriver>().Init(mAvatar.transform.Find("head").gameObject);
        }
        private void SetDress(GameObject avatar)
        {
            // Uses the current user's uid as text, shared by the three dress callbacks below.
            mChangeContext = new ChangeContext(avatar, MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(), EAvatarType.APP_AVATAR);
            SetHeadwear(avatar);
            SetHair(avatar);
            SetGlass(avatar);
        }

        private void SetHeadwear(GameObject avatar)
        {
            string name = DressDataMgr.Instance.DressModel.GetCurDressName("headwear");
            string prefabName = DressDataMgr.Instance.GetPrefabName((int)DressType.Headwear, name);
            // When a headwear item is set, the prefab is loaded asynchronously; when none is set,
            // any existing headwear is still removed.
            if (!string.IsNullOrEmpty(name))
            {
                AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(prefabName, (obj, str) =>
                {
                    if (str.Equals("error"))
                    {
                        DebugHelper.Log("download headwear failed");
                        mConstructCount.IncreaseRaiseTime();
                        return;
                    }
                    // With isHair false, the first child under the head bone whose name starts
                    // with "T" is removed before the new headwear is added.
                    DestroyHair(avatar.transform, false);
                    var param = new ChangeAdditive(avatar);
                    param.SetContext(mChangeContext);
                    // When the item name differs from its prefab name, the item name is passed as
                    // tex to the dress step.
                    if (!name.Equals(prefabName))
                    {
                        param.tex = name;
                    }
                    param.Dress(obj, str);
                    DebugHelper.Log("download headwear success");
                    mConstructCount.IncreaseRaiseTime();
                }, ELoadType.Async, false);

            }
            else
            {
                DestroyHair(avatar.transform, false);
                DebugHelper.Log("have no headwear");
                mConstructCount.IncreaseRaiseTime();
            }
        }

        private void SetGlass(GameObject avatar)
        {
            string name = DressDataMgr.Instance.DressModel.GetCurDressName("glasses");
            string prefabName = DressDataMgr.Instance.GetPrefabName((int)DressType.Glasses, name);
            DebugHelper.Log("glasses "+name+" prefab "+prefabName);
            // Glasses follow the same pattern as headwear: replace the child under eye_S_N when an
            // item is set, otherwise clear it.
            if (!string.IsNullOrEmpty(name))
            {
                AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(prefabName, (obj, str) =>
                {
                    DebugHelper.Log($"download glassed over: {obj == null}");
                    if (!str.Equals("error"))
                    {
                        DestroyGlass(avatar.transform);
                        var param = new ChangeAdditive(avatar);
                        param.SetContext(mChangeContext);
                        if (!name.Equals(prefabName))
                        {
                            param.tex = name;
                        }
                        param.Dress(obj, str);
                        DebugHelper.Log("download glassed success");
                        mConstructCount.IncreaseRaiseTime();
                    }
                    else
                    {
                        DebugHelper.Log("download galssed failed");
                        mConstructCount.IncreaseRaiseTime();
                    }
                }, ELoadType.Async, false);


            }
            else
            {
                DestroyGlass(avatar.transform);
                DebugHelper.Log("have no glasss");
                mConstructCount.IncreaseRaiseTime();
            }
        }

        private void SetHair(GameObject avatar)
        {
            string name = DressDataMgr.Instance.DressModel.GetCurDressName("hair");
            // If the user has no dress data at all, hair falls back to "F001G" regardless of what
            // the DressModel holds.
            name = string.IsNullOrEmpty(MonoSingleton<AvatarManager>.instance.UserInfo.dress) ? "F001G" : name;
            DebugHelper.Log("ARSCENE_Hair:" +name);
            string prefabName = DressDataMgr.Instance.GetPrefabName((int)DressType.Hair, name);
            // No hair name removes the existing hair and counts the step as done.
            if (string.IsNullOrEmpty(name))
            {
                DestroyHair(avatar.transform, true);
                mConstructCount.IncreaseRaiseTime();
                return;
            }
            AvatarManager.Manager<ResourcesManager>().LoadAsset<GameObject>(prefabName, (obj, str) =>
            {
                if (str.Equals("error"))
                {
                    DebugHelper.Log("download hair failed");
                    mConstructCount.IncreaseRaiseTime();
                    return;
                }
                // The old hair is removed only after the new asset loaded, so a failed download
                // keeps the current hair.
                DestroyHair(avatar.transform, true);
                var param = new ChangeAdditive(avatar);
                param.SetContext(mChangeContext);
                // Hair colour comes from the hair entry of the texture manager.
                param.SetHairColor(MonoSingleton<AvatarTextureManager>.instance[EMenuType.hair].Color);
                if (!name.Equals(prefabName))
                {
                    param.tex = name;
                }
                param.Dress(obj, str);
                DebugHelper.Log("set hair success");
                mConstructCount.IncreaseRaiseTime();
            }, ELoadType.Async, false);
        }

        /// <summary>
        /// 移除眼镜
        /// </summary>
        /// <param name="h"></param>
        private void DestroyGlass(Transform h)
        {
            var parent = h.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/eye_S_N");
            // Only the first child of the eye bone is removed.
            if (parent.childCount > 0)
            {
                GameObject.Destroy(parent.GetChild(0)?.gameObject);
            }
        }

        /// <summary>
        /// 移除发型，帽子，头盔
        /// </summary>
        /// <param name="h"></param>
        /// <param name="isHair">为True的时候移除除帽子以外的其他头发类型和头盔</param>
        private void DestroyHair(Transform h, bool isHair)
        {
            var parent = h.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/Head_S_N");
            Transform t = null;
            // Stops after the first match; for example, children "T01" then "F002" lose "F002" in
            // hair mode and "T01" otherwise.
            for (int i = 0; i < parent.childCount; i++)
            {
                t = parent.GetChild(i);
                if (isHair)
                {
                    // Hair mode removes the first child whose name starts with "F" or "GARTALIN".
                    // Other mode removes the first one starting with "T".
                    if (t.name.StartsWith("F") || t.name.StartsWith("GARTALIN"))
                    {
                        GameObject.Destroy(t?.gameObject);
                        break;
                    }
                }
                if (!isHair && t.name.StartsWith("T"))
                {
                    GameObject.Destroy(t?.gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// ARScene在第一次append的时候报NullReference
        /// </summary>
        /// <param name="state"></param>
        private void SetSceneState(bool state)
        {
            // Null checks allow a call before WorldRoot is found or when no main camera exists.
            if (mWorldRoot != null)
            {
                mWorldRoot.SetActive(state);
                Debug.Log("WorldRoot ： setActivite: " + state);
            }
            if (MonoSingleton<AvatarManager>.instance.mMainCamera != null)
            {
                MonoSingleton<AvatarManager>.instance.mMainCamera.enabled = state;
            }

        }

        /// <summary>
        /// Runs on app resume for GARTALIN logins only. It refetches the person info and rebuilds the
        /// dress.
        /// </summary>
        private void RefreshAvatar(AvatarEvent e)
        {
            // A resume after Dispose finds no world and does nothing.
            if (!mARWorld)
            {
                DebugHelper.LogError("AlvalorWorld is null");
                return;
            }
            if (!NativeMsgManager.Instance.LoginFromMZ)
            {
                DebugHelper.LogError("Is Not LoginFrom GARTALIN");
                return;
            }
            DebugHelper.Log("ARScene Refresh UserInfo");
            mUI?.SetActive(true);
            PersonInfoRequest request = new PersonInfoRequest()
            {
                uid = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()
            };
            request.OnSuccess += delegate (PersonInfoS2CDataNew data)
            {
                // Applies the new data in a coroutine rather than directly in the request
                // callback.
                Coroutines.Run(RefreshAvatar(data));
            };
            request.OnFailed += delegate (PersonInfoS2CDataNew data)
            {
                mUI?.SetActive(true);
            };
            request.Request();
        }

        private IEnumerator RefreshAvatar(PersonInfoS2CDataNew data)
        {
            // Waits 0.2 seconds and then checks whether the scene was reset in the meantime.
            yield return new WaitForSeconds(.2f);
            if (mIsReset)
            {
                DebugHelper.Log("the Scene is Already Reset,So remove the OnResume Event");
                mIsReset = false;
                if (IsCoopScene)
                {
                    EventManager.instance.RemoveListener(eSimpleEventID.AR_ApplicationResume, RefreshAvatar);
                }
                yield break;
            }
            MonoSingleton<AvatarManager>.instance.UserInfo.CopyFrom(data.data);
            // Texture data is reloaded only when the refreshed info carries some.
            if (!string.IsNullOrEmpty(MonoSingleton<AvatarManager>.instance.UserInfo.tex))
            {
                MonoSingleton<AvatarTextureManager>.instance.FromJson();
            }
            DressDataMgr.Instance.DressModel.DressData = JsonUtility.FromJson<DressData>(data.data.dress);
            // A fresh counter whose only task logs, so a rebuild does not re-run the UI and
            // ManualAwake tasks set up by InitUI.
            mConstructCount = new CountRaiser(5);
            mConstructCount.AddTask(() =>
            {
                DebugHelper.Log("UI Set Active To True");
            });
            // Set before CheckAvatarInfo so the rebuild skips InitAvatarDriver.
            isRefresh = true;
            CheckAvatarInfo();
        }
    }
}
