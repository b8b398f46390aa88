using FairyGUI;
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Beebyte.Obfuscator;
using UnityEngine.Rendering.LWRP;

namespace AvatarProject
{
    /// <summary>
    /// 捏脸
    /// </summary>
    [Skip, Obfuscation(Exclude = true, Feature = "rename(classes, mapping=namespace:simpleclasspool);rename(methods,parameters,fields,properties=!namespace:!type:!synonym:simplenamepool)")]
    [SceneHandler(SceneData.ESceneName.FaceChangeScene, "ManualPitchFacePackage", "ManualPitchFaceComponent", SceneData.SceneMode.DontUseCommoneScene)]
    public class FaceChangeScene : BaseScene
    {
        public PitchFaceManager MPFMgr{ get{ return mPitchFaceLogicManager; } }
        private PitchFaceUIManager mUIMananger;
        private PitchFaceParam Param;


        private PitchFaceManager mPitchFaceLogicManager = new PitchFaceManager();
        private Dictionary<SERVERMATTYPE, string> curMatDic = new Dictionary<SERVERMATTYPE, string>();

        public Dictionary<SERVERMATTYPE, string> CurMatDic
        {
            get
            {
                return curMatDic;
            }
        }

        public void AddToMatDic(SERVERMATTYPE type, string name)
        {
            if (curMatDic.ContainsKey(type)) 
            {
                curMatDic[type] = name;
                return;
            }

            curMatDic.Add(type, name);
        }

        public bool IsEmptyMat(SERVERMATTYPE type, string name)
        {
            switch (type)
            {
                case SERVERMATTYPE.HAIR:
                case SERVERMATTYPE.GLASSES:
                    return DressDataMgr.Instance.DressModel.unDress[(int)AvatarManager.Manager<BackDataMgr>().GetDressType(type)].Equals(name); 
                case SERVERMATTYPE.EYELID:
                    return string.Equals(name , "Body_P000");
                case SERVERMATTYPE.LENTIGO:
                    return string.Equals(name , "lentigo_000");
                case SERVERMATTYPE.BLUSH:
                    return string.Equals(name , "blush_000");
                case SERVERMATTYPE.EYESHADOW:
                    return string.Equals(name , "eyeshadow_000");
                case SERVERMATTYPE.BEARD:
                    return string.Equals(name , "E00000");
            }

            return false;
        }

        public string GetCurMatKey(SERVERMATTYPE type)
        {
            switch(type)
            {
                case SERVERMATTYPE.HAIR:
                case SERVERMATTYPE.GLASSES:
                    return DressDataMgr.Instance.DressModel.GetCurDressName(AvatarManager.Manager<BackDataMgr>().GetDressType(type).ToString().ToLower());   
                case SERVERMATTYPE.FACE:
                case SERVERMATTYPE.NOSE:
                case SERVERMATTYPE.MOUTH:
                case SERVERMATTYPE.EYE:
                case SERVERMATTYPE.EYEBROW:
                    return string.Empty;
                case SERVERMATTYPE.EYELID:
                    return MonoSingleton<AvatarTextureManager>.instance[AvatarManager.Manager<BackDataMgr>().GetMenuType(type)].TextureName;
                case SERVERMATTYPE.EYELASH:
                    return MonoSingleton<AvatarTextureManager>.instance[AvatarManager.Manager<BackDataMgr>().GetMenuType(type)].TextureName;
                case SERVERMATTYPE.LENTIGO:
                    return MonoSingleton<AvatarTextureManager>.instance[AvatarManager.Manager<BackDataMgr>().GetMenuType(type)].TextureName;
                case SERVERMATTYPE.LIPSTICK:
                    return MonoSingleton<AvatarTextureManager>.instance[AvatarManager.Manager<BackDataMgr>().GetMenuType(type)].TextureName;
                case SERVERMATTYPE.BLUSH:
                    return MonoSingleton<AvatarTextureManager>.instance[AvatarManager.Manager<BackDataMgr>().GetMenuType(type)].TextureName;
                case SERVERMATTYPE.EYESHADOW:
                    return MonoSingleton<AvatarTextureManager>.instance[AvatarManager.Manager<BackDataMgr>().GetMenuType(type)].TextureName;
                case SERVERMATTYPE.PUPIL:
                    return MonoSingleton<AvatarTextureManager>.instance[AvatarManager.Manager<BackDataMgr>().GetMenuType(type)].TextureName;
                case SERVERMATTYPE.BEARD:
                    return MonoSingleton<AvatarTextureManager>.instance[AvatarManager.Manager<BackDataMgr>().GetMenuType(type)].TextureName;
            }
            return string.Empty;
        }

        public class PitchFaceParam : SceneParam
        {
            public Action OnClose;
            public Action OnSave;
            public bool isPrimaryLogin;
        }


        #region 重载
        public override void SetInitData(GComponent parentCom, SceneParam param, PanelInfo panelInfo)
        {
            base.SetInitData(parentCom, param, panelInfo);
            UIObjectFactory.SetPackageItemExtension("ui://ManualPitchFacePackage/ListComponent", typeof(ContextList));
        }

        /// <summary>
        /// 换装完成
        /// </summary>
        /// <param name="e"></param>
        private void OnDressOver(DressOverEvent e)
        {
            if (e.AvatarObj.CompareTag("Player") && MIsRunning)
            {
                InitCom(null);
            }
        }

        public override void Open(SceneParam sceneParam)
        {
            base.Open(sceneParam);
            EventManager.instance.RemoveListener<DressOverEvent>(OnDressOver);
            EventManager.instance.AddListener<DressOverEvent>(OnDressOver);
            if (sceneParam != null)
            {
                Param = sceneParam as PitchFaceParam;
            }
            CurrentCom.MakeFullScreen(true);
            if (AvatarManager.Manager<AvatarCreater>().MainAvatar == null)
            {
                AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, null, MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString());
            }
            else
            {
                InitCom(null);
            }
        }

        private void InitCom(sAvatar savatar)
        {
            if (mUIMananger == null)
            {
                mUIMananger = new PitchFaceUIManager();
            }

            mUIMananger.OnOpen(CurrentCom, AvatarManager.Manager<AvatarCreater>().MainAvatar, Param);

            #if UNITY_ANDROID
			NativeMsgManager.Instance.OnBackPress.Add(mUIMananger.OnBackPressed);
			#endif
        }

        public void UpdatePF(Transform avatarTrans = null)
        {
            if (avatarTrans == null && AvatarManager.Manager<AvatarCreater>().MainAvatar != null)
            {
                avatarTrans = AvatarManager.Manager<AvatarCreater>().MainAvatar.transform;
            }
            mPitchFaceLogicManager.Init(avatarTrans);
        }

        public void UpdateGold()
        {
            if (mUIMananger != null)
            {
                mUIMananger.UpdateGold();
            }
        }

        public override void Reset()
        {
            base.Reset();
            DebugHelper.Log(">>>>>>>>>>>>Face Change Scene Reset");
            if (mUIMananger != null)
            {
                UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, 7,new UserAnalysisData() { inTime = InTime, outTime = OutTime }, EAnalysisPlatform.UMeng_QMNL);
                if (mUIMananger != null)
                {
                    mUIMananger.Clear();
                }
            }
            curMatDic.Clear();
            ShoppingMgr.Instance.Dispose();
            EventManager.instance.RemoveListener<DressOverEvent>(OnDressOver);
        }

        public override void OnClose()
        {
            base.OnClose();
            AvatarManager.Manager<AvatarCreater>().MainAvatar.GetComponent<AnimComponent>().SetBSLayerState(true);
            mUIMananger.ClearRT();

            #if UNITY_ANDROID
			NativeMsgManager.Instance.OnBackPress.Remove(mUIMananger.OnBackPressed);
			#endif
        }

        public void ReleaseParams()
        {
            Param = null;
            if (mUIMananger != null)
            {
                mUIMananger.ReleaseEventHandler();
            }
        }
        public void DisposeUIData()
        {
            if (mUIMananger != null)
            {
                mUIMananger.Dispose();
            }
        }

        public override void Clear()
        {
            DisposeUIData();
            mUIMananger = null;
            Param = null;
            base.Clear();
        }

        public override void Update()
        {
            base.Update();
            if (mUIMananger != null)
            {
                mUIMananger.Update();
            }
        }

        public void RefreshBackList(SERVERMATTYPE sERVERMATTYPE)
        {
            mUIMananger.RefreshBackList(sERVERMATTYPE);
        }
        #endregion
    }
}
