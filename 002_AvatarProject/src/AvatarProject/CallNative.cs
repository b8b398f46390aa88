/*
 * Wraps static calls into two Java classes: a media manager used only by the QMX recorder methods,
 * and a general native interface used by every other Java call here. The singleton is created with
 * its type, and its field initializers load both Java classes. RegisteInterface is the startup
 * step: it hands an AndroidMessageListener to Java and passes the returned user info string to
 * NativeMsgManager.AwakeUnity. IsRefreshNativeUserInfo is shared with that listener so that a
 * refresh requested from here suppresses the next self-info notification. Selector, keyboard, pay
 * and record callback objects are passed to Java as proxies and called back from there later.
 */
using LitJson;
using UnityEngine;

namespace AvatarProject
{

    public class CallNative
    {
        /// <summary>
        /// Destination codes for Navigate, sent unchanged as the dest argument, so they must agree
        /// with the numbers the Java side acts on.
        /// </summary>
        public const int DEST_CAMERA = 1001; // 摄像头
        public const int DEST_PERSONAL_MOMENT_LIST = 1002; // 个人涂鸦墙
        public const int DEST_SEND_MOMENT = 1003; // 发布帖子
        public const int DEST_SETTING = 1004; // 设置
        public const int DEST_MOMENT_LIST = 1005; // 涂鸦墙
        public const int DEST_LOGIN = 1006; // 登录
        public const int DEST_SET_GENDER = 1007; // 设置性别
        public const int DEST_SET_NAME_AND_BIRTH = 1008; // 设置性名字和生日
        public const int DEST_MOMENT_DETAIL = 1009; // 帖子详情
        public const int DEST_VIRTUALRECORDER_PUBLISHPREVIEW = 1010;
        private IMessageCallback mNativeCallback;

        /// <summary>
        /// Created eagerly during type initialization; because field initializers run first, the
        /// first touch of Instance also constructs both AndroidJavaClass objects.
        /// </summary>
        public static CallNative Instance { get; private set; } = new CallNative();
        private CallNative()
        {
        }

        private AndroidJavaClass mJC = new AndroidJavaClass("com.belvilia.unitylib.NativeInterface");
        private AndroidJavaClass mMediaMgr = new AndroidJavaClass("com.belvilia.unitylib.MediaManager");

        /// <summary>
        /// Set by RefreshUserInfo, then read and cleared by the self-info callbacks of
        /// AndroidMessageListener.
        /// </summary>
        public bool IsRefreshNativeUserInfo { get; set; }

        public void RegisteInterface()
        {
            DebugHelper.Log("UNITYLOG: RegisteCallback");
            // Overwritten by the Java return value, so AwakeUnity receives whatever
            // registeCallback returns.
            string userInfo = string.Empty;
            mNativeCallback = new AndroidMessageListener();
            userInfo = mJC.CallStatic<string>("registeCallback", mNativeCallback);
             NativeMsgManager.Instance.AwakeUnity(userInfo);

        }

        public AndroidJavaObject Context()
        {
            return mJC.CallStatic<AndroidJavaObject>("getNativeContext");
        }

        public void RefreshUserInfo()
        {
            // The flag is raised before calling Java so that a self-info callback triggered by the
            // refresh already sees it and is dropped.
            IsRefreshNativeUserInfo = true;
            mJC.CallStatic("refreshUserInfo");
        }

        public void selfInfoChangComplete()
        {
            mJC.CallStatic("selfInfoChangComplete");
        }
        public UserInfo selfInfo()
        {
            UserInfo user = null;
            // Logged through LogError whether or not a value came back; a null or empty string
            // yields a null UserInfo instead of a parse.
            var userinfo = mJC.CallStatic<string>("selfInfo");
            DebugHelper.LogError("userInfo:" + userinfo);
            if (!string.IsNullOrEmpty(userinfo))
            {
                user = JsonUtility.FromJson<UserInfo>(userinfo);
            }

            return user;
        }

        public void OnRestart(int currScene)
        {
            mJC.CallStatic("onRestart",currScene);
        }

        public void OnFinish()
        {
            // OnFinish and onFinish both invoke the same Java method, onFinish.
            mJC.CallStatic("onFinish");
        }

        public void Navigate(int dest, string arg = null)
        {
            DebugHelper.Log("Swtich to Native View");
            // arg defaults to null and is passed through as-is; SwitchToVirtualRecorderPreview
            // uses it to carry a JSON string.
            mJC.CallStatic("navigate", dest, arg);
        }

        /// <summary>
        /// Gate for OnBackPressed: it is false from the first press until the scheduled timer
        /// callback has made the Java call.
        /// </summary>
        private bool canPress = true;
        public void OnBackPressed()
        {
            // Presses that arrive while a call is pending are dropped, not queued; canPress
            // reopens only after the Java onBackPressed call inside the timer callback.
            if (canPress)
            {
                canPress = false;
                DebugHelper.Log("Call Native OnBackPressed");
                AvatarManager.Manager<TimerManager>().AddFramer(2, 1, (seq) =>
                {
                    mJC.CallStatic("onBackPressed");
                    canPress = true;
                });
            }
        }


        public void invalidToken()
        {
            mJC.CallStatic("invalidToken");
        }

        public bool IsTesting()
        {
            return mJC.CallStatic<bool>("isTesting");
        }

        public void initFinish()
        {
            mJC.CallStatic("initFinish");
        }

        public void requestPermission(string permission, IPermissionCallback p)
        {
            mJC.CallStatic("requestPermission", permission, p);
        }

        public void selectImage(IResouceSelectorCallback callback, bool systemCamera = false, bool isClipOpen = false,
            bool noGif = false)
        {
            mJC.CallStatic("selectImage", callback, systemCamera, isClipOpen, noGif);
        }

        public void selectAudio(IResouceSelectorCallback callback)
        {
            // Audio selection reuses the selector callback interface, and NativeAudioSelector
            // implements it; the Java method here is named startMusic.
            mJC.CallStatic("startMusic", callback);
        }

        public void startEmojiKeyboard(
            IResouceSelectorCallback flashCuteCallback,
            IResouceSelectorCallback localImageCallback,
            bool systemCamera = false,
            bool isClipOpen = false,
            bool noGif = false)
        {
            mJC.CallStatic("startEmojiKeyboard", flashCuteCallback, localImageCallback, systemCamera, isClipOpen,
                noGif);
        }

        public void OpenPhotoPreview(string path, bool isCoop)
        {
            // isCoop only chooses between two Java entry points; both receive the same path.
            if (isCoop)
            {
                DebugHelper.Log("start Photo AlvaLor");
                mJC.CallStatic("startPhoto", path);
            }
            else
            {
                DebugHelper.Log("Start photo 4 App,Self");
                mJC.CallStatic("startPhoto4App", path);
            }
        }

        public string getLatestPhoto()
        {
            // Two overloads share the Java name getLatestPhoto: this one returns a string
            // directly, and the other passes a callback.
            return mJC.CallStatic<string>("getLatestPhoto");
        }

        public void getLatestPhoto(IResouceSelectorCallback callback)
        {
            mJC.CallStatic("getLatestPhoto", callback);
        }

        public void alvalorARPause()
        {
            mJC.CallStatic("alvalorARPause");
        }

        public void scanFile(string path, IResouceSelectorCallback callback)
        {
            mJC.CallStatic("scanFile", path, callback);
        }

        public void startMZQMNL()
        {
            mJC.CallStatic("startMZQMNL");
        }

        public void onFinish()
        {
            mJC.CallStatic("onFinish");
        }


        public float getSystemVolume()
        {
            return mJC.CallStatic<float>("getSystemVolume");
        }

        public string checkMzAvatarInstalled()
        {
            return mJC.CallStatic<string>("checkMzAvatarInstalled");
        }

        /// <summary>
        ///  反馈操作
        /// </summary>
        /// <param name="type"></param>
        public void ClickFeedback(EFeedbackType type)
        {
            // Java receives the member name from ToString. For example, EFeedbackType.video_start
            // sends the string video_start, so renaming a member changes what Java receives, and
            // the numeric values are never sent.
            mJC.CallStatic("feedback", type.ToString());
        }

        public enum EFeedbackType
        {
            shutter = 0,
            video_start = 1,
            video_stop = 2,
            switch_camera = 3,
            switch_mode = 4
        }
        /// <summary>
        /// 进入发布视频预览Activity
        /// </summary>
        /// <param name="videoUrl"></param>
        /// <param name="vCover"></param>
        /// <param name="musicID">添加的音乐ID</param>
        /// <param name="bgID">添加的背景ID</param>
        /// <param name="poseID"></param>
        /// <param name="extraJsonData">额外填充数据</param>
        public void SwitchToVirtualRecorderPreview(string videoUrl, string vCover, long musicID, long bgID, long poseID,  string extraJsonData = null)
        {
            // The six values are wrapped in order in a j object and serialized with LitJson; the
            // resulting string becomes the Navigate arg for destination 1010.
            var json = JsonMapper.ToJson(new j<string, string, long, long,long, string>(videoUrl, vCover, musicID, bgID, poseID,extraJsonData));
            DebugHelper.Log("json to Pulish preview " + json);
            Navigate(DEST_VIRTUALRECORDER_PUBLISHPREVIEW, json);
        }

        //录制初始化
        public void InitQMXRecorder(int width, int height, string path, bool isUseMic, IMediaRecordCallback callBack, string recordData = null)
        {
            DebugHelper.Log("QMX RECORDER INIT MEDIA MANAGER");
           // callBack is handed to the media manager, which reports through it to the
           // IMediaRecordCallback implementation.
           mMediaMgr.CallStatic("initMediaManager", width, height, path, isUseMic, callBack);
        }
        //开始录制
        public void StartQMXRecorder()
        {
            mMediaMgr.CallStatic("startRecord");
        }
        //提交帧
        public void CommitQMXFrame(int texID)
        {
            mMediaMgr.CallStatic("recordFrame", texID);
        }
        //停止录制
        public void StopQMXRecorder()
        {
            mMediaMgr.CallStatic("stopRecord");
        }
        //暂停
        public void PauseQMXRecorder()
        {
            mMediaMgr.CallStatic("pause");
        }
        //资源释放
        public void ReleaseQMXRecorder()
        {
             mMediaMgr.CallStatic("release");
        }
        //重新开始
        public void ReStartQMXRecorder()
        {
              mMediaMgr.CallStatic("reStart");
        }

        public void BeginToRecordMic()
        {
            DebugHelper.Log("BeginToRecordMic");
        }

        public void EndToRecordMic(string path)
        {
            DebugHelper.Log("EndToRecordMic: " + path);
        }
        
        
        public void startKeyboard(string initString,string confirmName,string hint, int length, IInputCallback finishCallback, int layoutType = 1)
        {
            // Java receives layoutType before finishCallback, the reverse of this method's
            // parameter order, so the Java call's argument order must follow the Java signature
            // and not the C# one.
            mJC.CallStatic("startKeyboard",  initString,confirmName,hint,  length, layoutType, finishCallback);
        }
        
        public void shareGif(int platform, string path, int type, int memeId)
        {
            mJC.CallStatic("shareGIF", platform, path, type, memeId);
        }
        
        public void saveGif(string path, string destPath, int memeId)
        {
            mJC.CallStatic("saveGIF", path, destPath, memeId);
        }
        
        /// <summary>
        /// 设置竖屏或横屏
        /// </summary>
        /// <param name="screenType">1,横屏,2竖屏</param>
        public void setScreenOrientation(int screenType)
        {
            DebugHelper.Log("setScreenOrientation"+screenType);
            mJC.CallStatic("setScreenOrientation", screenType);
        }
        
        /// <summary>
        /// 还原屏幕
        /// </summary>
        public void restoreScreenOrientation()
        {
            mJC.CallStatic("restoreScreenOrientation");
        }
        
        public void getVersionCode()
        {
            mJC.CallStatic("getVersionCode");
        }
        
        /// <summary>
        /// 更换背景音乐
        /// </summary>
        public void choiceBackgroundMusic()
        {
            mJC.CallStatic("choiceBackgroundMusic");
        }

        public void playNextBackgroundMusic()
        {
            mJC.CallStatic("playNextBackgroundMusic");
        }

        public void outMicro()
        {
            mJC.CallStatic("outMicro");
        }

        public void SetAudioAction(System.Action a) 
        {
        }

        /// <summary>
        /// 充值回调
        /// </summary>
        /// <param name="type">1:装扮试用充值，2:花币专区充值，3：更多金币，4：更多会员，5：会员专享</param>
        /// <param name="callBack">回调  1支付成功，0发生错误，-1取消充值</param>
        public void showRechargeView(int type, IPayCallBack callBack)
        {
            // The callback travels to Java as a proxy; AndroidPayCallback implements it and moves
            // the result code onto the main thread.
            mJC.CallStatic("showRechargeView",type, callBack);
        }

    }
}
