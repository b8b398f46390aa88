/*
 * Groups the enums for scene names, native page ids, game types and panel mode flags; it holds no
 * state of its own.
 */
using UnityEngine;
namespace AvatarProject
{
    public class SceneData 
    {
        /// <summary>
        /// None at -1 makes LoadingScene start at 0, and each later name is one more than the one
        /// before it. Count therefore equals the number of scene names between None and itself.
        /// </summary>
        public enum ESceneName
        {
            None = -1,
            LoadingScene,

            AppLoginScene,
            MainScene,
            MapScene,
            PersonAgeScene,
            CommonScene,
            CreateAvatarScene,
            FaceChangeScene,
            AutoPitchFaceScene,
            AvatarChangeDress,
            EmoticonScene,
            ExpressionScene,
            CreatChatToomScene,
            ChatRoomScene,
            PrivateChatScene,
            SettingScene,
            MomentScene,
            MomentPublishScene,
            VideoChatScene,
            AvatarChangePose,
            FreindScene,
            MomentDetail,
            PartyListScene,
            CreatRoomScence,
            PartyRoomScene,
            DynamicMessgeScene,
            VirtualRecorder,
            VirtualCustomPitchFace,
            VirtualHomeDataPageName,
            VirtualHomeDataPageAge,
            VirtualHomeDataPageSex,
            VirtualPitchFaceCreateAvatar,
            PartyScene,
            PartyListNewScene,
            ARScene_co,
            PersonBg,
            AutoPFPreviewScene,
            ARScene,
            EmoticonShareScene,
            EBumperCar,
            SurpriseBoxScene,
            WonderCameraScene,
            GameEmpty,
            LuaTest,
            LuaSurpriseBoxScene,

            Count
        }
        /// <summary>
        /// Every value is set explicitly from 1001 upward, so none of these numbers overlaps the
        /// small implicit values of ESceneName.
        /// </summary>
        public enum NativeSceneName
        {
            CameraActivity =1001,
            momentsPage = 1002,
            momentEditFragment = 1003,
            settingPage = 1004,
            homePage = 1005,
            login = 1006,       //注册登录页(新安卓)
            editSexPage = 1007,
            editBirthdayPage = 1008,
            momentsDetailPage = 1009,
            Preview = 1010,   //增值服务页
            FantasticShow = 1011,
            noticePage = 1012,  //我的通知页
            topicDetailPage = 1013,  //话题详情
        }
        public enum GameType
        { 
           Test = 10000,
           Bumper = 10001,
        }
        /// <summary>
        /// Each member is a distinct power of two, so modes combine with | and are tested with a
        /// mask: DontUseCommoneScene | DontUseLoading is 8 | 32 = 40. PanelInfo turns each set bit
        /// into a false property, so None leaves all six properties true.
        /// </summary>
        public enum SceneMode
        {
            None = 0,              //不添加元素

            /// <summary>
            /// 强制每次都加载一个新的
            /// </summary>
            DontDestory = 1<<0,
            /// <summary>
            /// 是否隐藏界面
            /// </summary>
            IsHide = 1 << 1,

            /// <summary>
            /// 使用栈关闭，还是直接关闭
            /// </summary>
            DontUseSceneStack = 1 << 2,
            /// <summary>
            /// 不需要父界面
            /// </summary>
            DontUseCommoneScene = 1 << 3,
            /// <summary>
            /// 异步加载场景，同步加载场景优先
            /// </summary>
            DontAsyncLoadScene = 1 << 4,
            /// <summary>
            /// 不需要加载界面
            /// </summary>
            DontUseLoading = 1 << 5,
        }
    }
}
