/*
 * Runs a one-to-one video call screen: a waiting or incoming view, then, once the call is
 * accepted, both avatars and a running clock until either side ends it. VideoChatParam's flags
 * isReq, isReqEvent and isCall travel as JSON through SingnaleManager and EventManager. They pick
 * the view in Show on open and in OnHandleVideoEvent for later agree or cancel messages. On the
 * incoming path, Open joins a private dialog, the join success asks for the caller's profile, and
 * the reply fills otherUserInfo and calls Show. Reset undoes the avatars, render image, wrappers
 * and timer.
 */
using DG.Tweening;
using FairyGUI;
using LitJson;
using System;
using UnityEngine;
namespace AvatarProject
{
    /// <summary>
    /// Under PanelInfo's mask test, this single mode bit makes IsNeedCommonScene false and leaves
    /// the other five properties true.
    /// </summary>
    [SceneHandler(SceneData.ESceneName.VideoChatScene, "VideoChatPackage", "VideoChatComponent", SceneData.SceneMode.DontUseCommoneScene)]
    public class VideoChatScene : BaseScene
    {
        static public string channel = "testchannel";
        static public string User1 = "User1";
        static public string User2 = "User2";
        /// <summary>
        /// Holds the remote party's profile. It comes from the first entry of a profile reply on
        /// the incoming path, or from PrivateChatScene on the outgoing one. It is then used for the
        /// name, icon, avatar uid and cleanup in Reset.
        /// </summary>
        private TIMUserInfo otherUserInfo = new TIMUserInfo();
        /// <summary>
        /// Replaced by the scene parameter in Open; its three flags choose the view in Show.
        /// </summary>
        private VideoChatParam videoChatParam = new VideoChatParam();
        /// <summary>
        /// Subscribes once. The agree and cancel listeners both decode their JSON and pass it to
        /// OnHandleVideoEvent. A ReqVideoEvent switches to this scene with its decoded parameter,
        /// which then reaches Open.
        /// </summary>
        public override void Init()
        {
            base.Init();
            EventManager.instance.AddListener<JoinSuccessNetEvent>(OnJoinDialogSuccess);
            EventManager.instance.AddListener<CancelVideoNetEvent>(cancelVideo =>
            {
                var data = GetParam(cancelVideo.data);
                OnHandleVideoEvent(data);
            });

            EventManager.instance.AddListener<AgreeVideoNetEvent>(agreeVideo =>
            {
                var data = GetParam(agreeVideo.data);
                OnHandleVideoEvent(data);
            });
            EventManager.instance.AddListener<GetUsersProfileNetEvent>(SingnaleNetEvent =>
            {
                DebugHelper.Log("Videochatscene GetUsersProfileNetEvent" + SingnaleNetEvent.data);
                // Replies are ignored unless this scene is running. Only the first profile in the
                // array is kept, matching the single uid requested in OnJoinDialogSuccess.
                if (MIsRunning)
                {
                    var userinfos = JsonMapper.ToObject<TIMUserInfo[]>(SingnaleNetEvent.data);
                    if (userinfos != null) 
                    {
                        otherUserInfo = userinfos[0];
                        Show();
                    }
                }
            });
            EventManager.instance.AddListener<ReqVideoEvent>(reqVideo =>
            {
                DebugHelper.Log($"reqVideo.data====================: {reqVideo.data}");
                var param = JsonMapper.ToObject<VideoChatParam>(reqVideo.data);
                AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.VideoChatScene, param);
            });
        }
        private VideoChatParam GetParam(string data)
        {
            DebugHelper.Log($"videoChatScene reqVideo.data====================: {data}");
            return JsonMapper.ToObject<VideoChatParam>(data);
        }
        /// <summary>
        /// Binds the controls before base.Start, and the refuse, cancel and end buttons all go
        /// through OnRefuseClick. Open reads videoTweenContrl, which is only set here.
        /// </summary>
        public override void Start(SceneParam param)
        {
            CurrentCom.MakeFullScreen(true);
            videoTweenContrl = CurrentCom.GetController("tween_contrl");
            CurrentCom.GetChild("accept_btn").onClick.Add(OnAcceptClick);
            CurrentCom.GetChild("refuse_btn").onClick.Add(OnRefuseClick);
            CurrentCom.GetChild("cancel_btn").onClick.Add(OnRefuseClick);
            CurrentCom.GetChild("end_btn").onClick.Add(OnRefuseClick);
            mtimeTxt = CurrentCom.GetChild("time");
            base.Start(param);
        }

        private FairyGUI.GObject mtimeTxt;
        private FairyGUI.Controller videoTweenContrl;
        /// <summary>
        /// Set true once the call view is up. While it is set, OnShowReqVideo returns early, so a
        /// late request message cannot replace the call view.
        /// </summary>
        private bool isVideo = false;
        /// <summary>
        /// maxTime and preSec are only passed to TimerManager.AddTimer. UpdateTimeTxt adds one to
        /// time per call, and TimeToStr reads that count as seconds.
        /// </summary>
        public const int maxTime = 18000;
        private const int preSec = 1000;
        /// <summary>
        /// Each open resets the controller page, isVideo and the clock. isReq together with
        /// isReqEvent marks the side that received a request: it joins a private dialog with the
        /// sender's uid and waits for the profile reply before showing anything. Any other
        /// parameter takes the other user from PrivateChatScene and shows the view at once.
        /// </summary>
        public override void Open(SceneParam param)
        {
            base.Open(param);
            videoChatParam = param as VideoChatParam;
            videoTweenContrl.selectedIndex = 0;
            isVideo = false;
            time = 0;
            if (videoChatParam.isReq && videoChatParam.isReqEvent)
            {
                AvatarManager.Manager<SingnaleManager>().JoinDialog($"{AvatarManager.instance.UserInfo.uid}", SingnaleManager.RoomType.rPrivate, videoChatParam.uid);
            }
            else
            {
                var sceneManager = AvatarManager.Manager<SceneManager>();
                var basePrivateChat = sceneManager.GetPanel<PrivateChatScene>().basePrivateChat;
                otherUserInfo = basePrivateChat.GetUserInfo();
                Show();
            }

        }
        /// <summary>
        /// This is the second step of the incoming path: it asks for the profile of the uid from
        /// the request. The GetUsersProfileNetEvent listener turns the reply into otherUserInfo and
        /// a Show call.
        /// </summary>
        private void OnJoinDialogSuccess(JoinSuccessNetEvent joinSuccessNet)
        {
            if (MIsRunning)
            {
                DebugHelper.Log("视频聊天 请求加入会话成功");
                var userlist = new string[1] { $"{videoChatParam.uid}" };
                AvatarManager.Manager<SingnaleManager>().GetUsersProfile(userlist);
            }
        }
        /// <summary>
        /// isReq is checked before isCall, so a parameter with both set shows the request view, and
        /// one with neither set closes the scene. OnHandleVideoEvent checks the two flags in the
        /// opposite order.
        /// </summary>
        private void Show()
        {
            DebugHelper.Log($"in onHandle Param: {videoChatParam.isCall} + {videoChatParam.isReq} + {videoChatParam.isReqEvent}");
            if (videoChatParam.isReq)
            {
                OnShowReqVideo(videoChatParam.isReqEvent);
            }
            else if (videoChatParam.isCall)
            {
                OnShowTalkingVideo();
            }
            else
            {
                OnEndBtnClick();
            }
        }
        /// <summary>
        /// Undoes what the call view built (both avatars, the render image and both GoWrappers), so
        /// the next call rebuilds them.
        /// </summary>
        public override void Reset()
        {
            AvatarManager.Manager<AvatarCreater>().RemoveAvatar($"{AvatarManager.instance.UserInfo.uid}", EExpAvatarType.RotationAndBS);
            AvatarManager.Manager<AvatarCreater>().RemoveAvatar($"{otherUserInfo.uid}", EExpAvatarType.RotationAndBS);

            // A null targetTexture sends the main camera back to drawing to the screen.
            AvatarManager.instance.mMainCamera.targetTexture = null;
            if (mOtherRT != null)
            {
                mOtherRT.EndRender();
                mOtherRT = null;
            }
            if (mOtherMat != null)
            {
                GameObject.Destroy(mOtherMat);
                mOtherMat = null;
            }
            if (mOtherQuad != null)
            {
                GameObject.Destroy(mOtherQuad);
                mOtherQuad = null;
            }
            if (mGoWrapper != null)
            {
                if (mGoWrapper.parent != null) mGoWrapper.parent.RemoveChild(mGoWrapper);
            }
            mGoWrapper = null;
            if (otherGoWrapper != null)
            {
                if (otherGoWrapper.parent != null) otherGoWrapper.parent.RemoveChild(otherGoWrapper);
            }
            otherGoWrapper = null;
            // The call's clock stops with it, so the next call counts from zero on its own timer.
            AvatarManager.Manager<TimerManager>().RemoveTimer(UpdateTimeTxt);
            base.Reset();
        }
        private RenderImage mOtherRT;
        GameObject mOtherQuad;
        Material mOtherMat;


        public void OnShowReqVideo(bool isEvent)
        {
            // Once a call is showing, request views are ignored.
            if (isVideo) return;
            // isEvent means the incoming side, and that branch shows the caller's name and icon.
            // The outgoing side shows the callee while "waiting for a response".
            CurrentCom.GetChild("name").text = otherUserInfo.name;
            CurrentCom.GetChild("title").text = isEvent ? "视频通话" : "正在等待对方回应";
            var url = otherUserInfo.icon;
            DebugHelper.Log("URL: " + url + "myself:　" + AvatarManager.instance.UserInfo.icon + "other: " + otherUserInfo.icon);
            AvatarManager.Manager<PictureManager>().SetPictureFromUrl(url, CurrentCom.GetChild("head_img").asLoader);
            // Controller page 2 is the incoming view and page 1 the waiting view; ShowAvatar uses
            // page 3 for the call, and page 0 is the reset state.
            videoTweenContrl.selectedIndex = isEvent ? 2 : 1;
        }
        /// <summary>
        /// Sends the caller an isCall message first, which its OnHandleVideoEvent turns into the
        /// call view, and then shows the call view here.
        /// </summary>
        private void OnAcceptClick()
        {
            OnEventAgreeVideo();
            OnShowTalkingVideo();
        }
        /// <summary>
        /// Marks the call active, loads the avatars and starts the clock that Reset and
        /// OnEndBtnClick later remove.
        /// </summary>
        private void OnShowTalkingVideo()
        {
            isVideo = true;
            var chanelId = "";
            var myUserId = AvatarManager.instance.UserInfo.uid;
            var otherUserId = otherUserInfo.uid;
            if (myUserId < otherUserId)
            {
                chanelId = $"{myUserId}{otherUserId}";
            }
            else
            {
                chanelId = $"{otherUserId}{myUserId}";
            }
            ShowAvatar();
            AvatarManager.Manager<TimerManager>().AddTimer(preSec, maxTime, UpdateTimeTxt);
        }
        private int time = 0;
        private GoWrapper mGoWrapper;
        private GoWrapper otherGoWrapper;
        /// <summary>
        /// Starts a chain: the local avatar's callback requests the remote avatar, and that
        /// avatar's callback hands it to SetAvatarToRT, so the two always load in this order.
        /// </summary>
        private void ShowAvatar()
        {
            CurrentCom.GetChild("end_btn").z = -400f;
            CurrentCom.GetChild("time").z = -400f;
            videoTweenContrl.selectedIndex = 3;
            AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, MyAvatarCallback, ($"{AvatarManager.instance.UserInfo.uid}"),
                new Vector3(404, -4904, -2), Vector3.one * 3000, new Vector3(0, 180, 0), null, EExpAvatarType.RotationAndBS);

        }

        private void MyAvatarCallback(sAvatar myself)
        {
            // A wrapper kept from an earlier call is reused here; Reset clears it, so a fresh one
            // wraps the next call's avatar.
            if (mGoWrapper == null)
            {
                mGoWrapper = new GoWrapper(myself.go);
            }
            CurrentCom.GetChild("myself").asGraph.SetNativeObject(mGoWrapper);
            AvatarManager.instance.mMainCamera.gameObject.CustomSetActive(true);
            AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, OtherAvatarCallback, ($"{otherUserInfo.uid}"),
                new Vector3(0, -14, 6.16f), Vector3.one * 10, new Vector3(0, 180, 0), null, EExpAvatarType.RotationAndBS);
        }
        private void OtherAvatarCallback(sAvatar other)
        {
            // Parenting to Camera.main and then setting localPosition places the remote avatar
            // relative to the camera, overriding the position given to GetAvatar.
            other.go.transform.SetParent(Camera.main.transform);
            other.go.transform.localPosition = new Vector3(0, -15, 5.66f);
            other.go.SetLayer(LayerMask.NameToLayer("RTModel"));

            SetAvatarToRT(other.go.transform);
        }

        private void SetAvatarToRT(Transform other)
        {
            var sw = Screen.width;
            var sh = Screen.height;

            // The RenderImage is built only once per call; later calls do nothing until Reset ends
            // and clears it.
            if (mOtherRT == null)
            {
                GGraph tempOtherTarget = CurrentCom.GetChild("other").asGraph;
                mOtherRT = new RenderImage(tempOtherTarget, true);
                mOtherRT.StartRender(other, null, null);
            }
        }

        private void UpdateTimeTxt(int seq)
        {
            time++;
            mtimeTxt.text = TimeToStr(time);
        }

        /// <summary>
        /// Splits a count of seconds into hours, minutes and seconds, with a literal leading 0
        /// before the hour. For example, 3725 gives h 1, hm 125, m 2, s 5 and "01:02:05", while 59
        /// gives "00:00:59".
        /// </summary>
        private string TimeToStr(int t)
        {
            int h = 0, m = 0, s = 0, hm = 0, ms = 0;
            h = System.Convert.ToInt16(t / 3600);
            hm = t % 3600;
            m = System.Convert.ToInt16(hm / 60);
            ms = hm % 60;
            s = System.Convert.ToInt16(ms);
            return string.Format("0{0}:{1}:{2}", h > 0 ? h.ToString() : "0", m > 0 ? (m < 10 ? "0" + m : m.ToString()) : "00", s > 0 ? (s < 10 ? "0" + s : s.ToString()) : "00");
        }
        /// <summary>
        /// Sends a cancel message with all flags false, which the other side's OnHandleVideoEvent
        /// turns into its own close, and then closes here.
        /// </summary>
        private void OnRefuseClick()
        {
            OnEventRefuseVideo();
            OnEndBtnClick();
        }
        /// <summary>
        /// Show and OnHandleVideoEvent also come here when no flag is set, so a cancel from either
        /// side ends in this close.
        /// </summary>
        private void OnEndBtnClick()
        {
            videoTweenContrl.selectedIndex = 0;
            isVideo = false;
            AvatarManager.Manager<TimerManager>().RemoveTimer(UpdateTimeTxt);
            AvatarManager.Manager<SceneManager>().CloseCurPanel(null, false, false);
        }
        /// <summary>
        /// The parameter hides the field of the same name, so messages drive the view without
        /// replacing the stored videoChatParam. This only acts while the scene is running: isCall
        /// shows the call, isReq shows the request view, and all flags false closes.
        /// </summary>
        public void OnHandleVideoEvent(VideoChatParam videoChatParam)
        {
            DebugHelper.Log($"OnHandleVideoEvent==============in onHandle: {MIsRunning.ToString()}");
            DebugHelper.Log($"OnHandleVideoEvent==============in onHandle Param: {videoChatParam.isCall} + {videoChatParam.isReq} + {videoChatParam.isReqEvent}");
            if (MIsRunning)
            {
                if (videoChatParam.isCall)
                {
                    OnShowTalkingVideo();
                }
                else if (videoChatParam.isReq)
                {
                    OnShowReqVideo(videoChatParam.isReqEvent);
                }
                else
                {
                    OnEndBtnClick();
                }

            }
        }
        /// <summary>
        /// uid is always the local user's, so the receiver learns who sent the message. The flag
        /// sets used below are: request message true, true, false; local request true, false,
        /// false; agree false, false, true; cancel all false.
        /// </summary>
        private VideoChatParam InitVideoChatParam(bool isReq, bool isReqEvent, bool isCall)
        {
            return new VideoChatParam
            {
                isReq = isReq,
                isReqEvent = isReqEvent,
                isCall = isCall,
                uid = $"{AvatarManager.instance.UserInfo.uid}",
            };
        }
        /// <summary>
        /// When this ReqVideoEvent arrives through EventManager, Init's listener turns it into a
        /// switch to this scene on the receiving side.
        /// </summary>
        public void OnEventReqVideo()
        {
            var reqVideo = new ReqVideoEvent();
            reqVideo.data = JsonMapper.ToJson(InitVideoChatParam(true, true, false));
            AvatarManager.Manager<SingnaleManager>().SendMsg(reqVideo);
        }
        /// <summary>
        /// Opens the scene on the calling side. isReqEvent false makes Open take the callee from
        /// PrivateChatScene instead of joining a dialog, and Show then gives the waiting view.
        /// </summary>
        public void OnReqVideo()
        {
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.VideoChatScene, InitVideoChatParam(true, false, false));

        }
        public void OnEventAgreeVideo()
        {
            var agreeVideo = new AgreeVideoNetEvent();
            DebugHelper.Log($"OnAcceptClick {otherUserInfo.uid.ToString()}");
            agreeVideo.data = JsonMapper.ToJson(InitVideoChatParam(false, false, true));
            AvatarManager.Manager<SingnaleManager>().SendMsg(agreeVideo);
        }
        public void OnEventRefuseVideo()
        {
            var cancelVideo = new CancelVideoNetEvent();
            DebugHelper.Log("OnRefuseClick" + otherUserInfo.uid.ToString());
            cancelVideo.data = JsonMapper.ToJson(InitVideoChatParam(false, false, false));
            AvatarManager.Manager<SingnaleManager>().SendMsg(cancelVideo);
        }
    }

}
