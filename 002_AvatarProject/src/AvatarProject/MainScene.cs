using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using FairyGUI;
using LitJson;
using Random = UnityEngine.Random;
using System.Collections;

namespace AvatarProject
{
    /// <summary>
    /// Main feed scene. It hosts the moment list, the navigation buttons and the unread dot on the
    /// friends button.
    /// </summary>
    public class MainScene : BaseScene
    {
        MainMomentList mMomentList;
        private List<Data> msguserdata = null;
        private List<Data> msgdata = null;
        public override void Start(SceneParam param)
        {
            // The main camera stays off while this scene is up, and Reset switches it back on.
            if (MonoSingleton<AvatarManager>.instance.mMainCamera != null) MonoSingleton<AvatarManager>.instance.mMainCamera.enabled = false;
            // Reset restores this to AddForever when the scene leaves.
            MaterialManager.MMatClipToOpIndexType = MatClipToOpIndexType.AddOneTime;
            GRoot.inst.AddChild(CurrentCom);
            CurrentCom.MakeFullScreen();
            CurrentCom.GetChild("personalBtn").onClick.Set(OnPersonal);
            CurrentCom.GetChild("friendsBtn").onClick.Add(OnFriend);
            CurrentCom.GetChild("topicBtn").onClick.Add(OnTopic);
            CurrentCom.GetChild("addBtn").onClick.Add(OnAdd);

            // A list left from an earlier visit is torn down, so InitMomentList builds a new one.
            if (mMomentList != null)
            {
                Clear();
            }
            msguserdata = new List<Data>();
            msgdata = new List<Data>();
            GetDyMsg();
            AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, null, MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString());
            base.Start(param);
        }

        public override void SelfInit()
        {
            base.SelfInit();
            // The list is built, or refreshed on later opens, only when the async open completes,
            // not in Start.
            AsyncOpenComplete += InitMomentList;
        }

        public override void Update()
        {
            base.Update();
            // Null until the async open has finished.
            if (mMomentList != null)
            {
                mMomentList.Update();
            }
        }

        public void InitMomentList(BaseScene basePanel = null, SceneData.ESceneName ePanelType = SceneData.ESceneName.None)
        {
            if (mMomentList == null)
            {
                mMomentList = new MainMomentList(CurrentCom);
            }
            else
            {
                mMomentList.MainMomentListUpdate();
            }
        }

        private void OnPersonal()
        {
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.PersonAgeScene, null, null, null);
            // The paging cursor goes back to index zero with no last timeline, so the list starts
            // over next time it is shown.
            ClearData();
        }

        private void OnFriend()
        {
            ClearData();
            if (CurrentCom.GetChild("friendsBtn").asButton.GetChild("dot").visible == true)
            {
                CurrentCom.GetChild("friendsBtn").asButton.GetChild("dot").visible = false;
            }
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.ARScene, null, null, null);
        }

        private void OnAdd()
        {

            MainMomentWindow mainMomentWindow = new MainMomentWindow();
            GRoot.inst.ShowPopup(mainMomentWindow);
        }

        public override void Reset()
        {
            if (MonoSingleton<AvatarManager>.instance.mMainCamera != null) MonoSingleton<AvatarManager>.instance.mMainCamera.enabled = true;
            base.Reset();
            MaterialManager.MMatClipToOpIndexType = MatClipToOpIndexType.AddForever;
            // Expects InitMomentList to have run, since mMomentList is used without a null check.
            mMomentList.ClearMomentItemmList();
            AvatarManager.Manager<VideoPlayerManager>().StopVideo();

        }

        public override void Clear()
        {
            base.Clear();
            ClearData();
            mMomentList.Clear();
            mMomentList = null;
        }

        public void ClearData()
        {
            if (mMomentList == null)
                return;
            mMomentList.childItemIndex = 0;
            mMomentList.lastItemTimeLine = null;
        }

        public void OnTopic()
        {
            AvatarManager.Manager<NewGameManager>().StartGame(10003);
        }

        public void GetDyMsg()
        {
            Dictionary<string, string> loginVerification = new Dictionary<string, string>();
            loginVerification.Add("startId", "");
            // Asks for at most five notices.
            loginVerification.Add("limit", "5");
            loginVerification.Add("loadType", "2");
            loginVerification.Add("Token", MonoSingleton<AvatarManager>.instance.UserInfo.token);
            HttpClient.instance.ReqPostHttp("/notice/list", loginVerification, (_json) =>
            {
                // The reply is handled in a coroutine started from the HTTP callback.
                Coroutines.Run(Roomdata1(_json));
            });
        }

        public IEnumerator Roomdata1(string data)
        {
            DynamicMsg dymsg = JsonMapper.ToObject<DynamicMsg>(data);
            // A 200 reply with no data leaves the dot as it is and sends nothing back.
            if (dymsg.code == 200 && dymsg.data == null)
            {
                yield break;
            }
            // Any other reply lights the dot. Each fetched id is then sent back as a repeated
            // "ids" field, followed by status 1 and the token.
            CurrentCom.GetChild("friendsBtn").asButton.GetChild("dot").visible = true;
            msguserdata = new List<Data>(dymsg.data);
            int[] id = dymsg.data.Select(d => d.id).ToArray();
            WWWForm mConfig = new WWWForm();
            for (int i = 0; i < id.Length; i++)
            {
                mConfig.AddField("ids", id[i]);
            }
            mConfig.AddField("status", 1);
            mConfig.AddField("token", MonoSingleton<AvatarManager>.instance.UserInfo.token);
            HttpClient.instance.ReqPostHttp("/notice/update/status", mConfig, (_json) =>
            {
                Roomdata2(_json);
            });

            yield break;
        }

        public void Roomdata2(string data)
        {
            DebugHelper.Log(data + "???????");
        }
    }
}
