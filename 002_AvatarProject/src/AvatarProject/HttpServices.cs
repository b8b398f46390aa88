using UnityEngine;

namespace AvatarProject
{
	public class FeedbackRequest : Client2ServerRequest<S2CBaseData>
	{
		/// <summary>
		/// The form fields below are posted to the feedback endpoint; each setter only writes its
		/// key, so unset fields are not sent.
		/// </summary>
		protected override string url => HttpURL.USER_FEEDBACK;
		public string question { set => formDic["question"] = value; }
		public string image { set => formDic["image"] = value; }
		public string contact { set => formDic["contact"] = value; }
	}
	
	public class FollowRequest : Client2ServerRequest<S2CBaseData>
	{
		private bool isFollowOp;

		public FollowRequest(bool isFollowOperation)
		{
			isFollowOp = isFollowOperation;
		}

		/// <summary>
		/// One class serves both directions; the flag chosen at construction picks the follow or
		/// unfollow path.
		/// </summary>
		protected override string url => isFollowOp ? HttpURL.FOLLOW : HttpURL.UNFOLLOW;

		/// <summary>
		/// The uid is sent as its decimal string under the key "fUid".
		/// </summary>
		public int fUid { set => formDic["fUid"] = value.ToString(); }
	}
	
	public class DefaultAvatarData : S2CBaseData
	{
		public string data;
	}
	
	public class GetDefaultAvatarRequest : Client2ServerRequest<DefaultAvatarData>
	{
		public string gender { set => formDic["gender"] = value; }
		/// <summary>
		/// The server sends the default look as one raw string in data; this class does not parse
		/// it.
		/// </summary>
		protected override string url => HttpURL.USER_AVATARDATA;
	}
	
	public class HomepageNetData : S2CBaseData
	{
		public S2CCommonData data;
	}

	public class C2SPersonInfoSettingRequest : Client2ServerRequest<HomepageNetData>
	{
		/// <summary>
		/// The reply carries the updated profile, so the same data type as the homepage is reused.
		/// </summary>
		protected override string url => HttpURL.PERSONINFOSETTING;

		public string name { set => formDic["name"] = value; }
		/// <summary>
		/// Gender is posted as an integer string, matching the int gender field in S2CCommonData.
		/// </summary>
		public int gender { set => formDic["gender"] = value.ToString(); }
		public string birth { set => formDic["birth"] = value; }
		public string desc { set => formDic["desc"] = value.ToString(); }
		public string province { set => formDic["province"] = value.ToString(); }
		public string city { set => formDic["city"] = value.ToString(); }
	}

	public class HttpURL
	{
		public const string APP_PRD_ENV = "https://app.avatarhub.example";

		public const string APP_TEST_ENV = "https://app-test.avatarhub.example";
		
        /// <summary>
		/// 链路初始化，联合登录
		/// </summary>
        public const string GETUNIONLOGIN = "/login/unionLogin";
        
        /// <summary>
        /// These paths are relative; they are joined with HTTPROOT when a request is sent.
        /// </summary>
        public const string GETEDIT="/notice/list";

		/// <summary>
		/// 创建组队房间
		/// </summary>
		public const string CREAT = "/room/create";

		/// <summary>
		/// 校验房间是否存在
		/// </summary>
		public const string INSPECT = "/room/exist";
		/// <summary>
		/// 退出房间
		/// </summary>
		public const string EXITROOM = "/room/leave";

		/// <summary>
		/// 拍脸绘制
		/// </summary>
		public const string PITCHFACE = "/user/face/draw";

		/// <summary>
		/// 获取个人信息
		/// </summary>
		public const string PERSONINFO = "/user/profile/detail";

		/// <summary>
        /// 获取个人信息（更改的）
        /// </summary>
        public const string PERSONINFOS = "/user/profile/batch";

        /// <summary>
        /// 个人信息设置
        /// </summary>
        public const string PERSONINFOSETTING="/user/profile/edit";

		/// <summary>
		/// 关注
		/// </summary>
		public const string FOLLOW = "/relation/follow";
        /// <summary>
        /// 取消关注
        /// </summary>
        public const string UNFOLLOW = "/relation/unFollow";

		/// <summary>
		/// The nickname request posts its value under the key "name", not "nickname".
		/// </summary>
		public const string NICKNAMECHECK = "/user/name/check";

        /// <summary>
        /// Unity资源更新
        /// </summary>
        public const string GET_UNITY_RES = "/sys/unity/res";
        /// <summary>
        /// 用户反馈
        /// </summary>
        public const string USER_FEEDBACK = "/sys/feedback";
		/// <summary>
        /// 用户默认形象
        /// </summary>
        public const string USER_AVATARDATA = "/sys/def/avatar";

        /// <summary>
        /// 加入组队房间
        /// </summary>
        public const string JOINPARTY = "/room/join";
        /// <summary>
		/// 获取组队列表
		/// </summary>
		public const string GETPARTYLIST = "/room/list";
        /// <summary>
        ///获取组队房间详情
        /// </summary>
        public const string GETPARTYDETAIL = "/room/detail";
        /// <summary>
        /// 获取关注列表
        /// </summary>
        public const string GETFOLLOWLIST = "/relation/followed/list";

		/// <summary>
        /// 获取粉丝列表
        /// </summary>
		public const string GETFANSLIST = "/relation/fans/list";
		/// <summary>
		/// 装扮切换
		/// </summary>
		public const string DRESSCHANGE = "/user/dress/edit";

		/// <summary>
		/// PitchFaceRequest posts here, not to PITCHFACE, even though its name matches that
		/// constant.
		/// </summary>
		public const string AVATAR_EDIT = "/user/avatar/save";



		/// <summary>
		/// 动作切换
		/// </summary>
		public const string ACTIONCHANGE = "/user/pose/edit";

		/// <summary>
		/// 动态(发布)
		/// </summary>
		public const string MOMENT_PUBLISH = "/moment/publish";

		/// <summary>
		/// 动态(关注流)
		/// </summary>
		public const string MOMENT_FEED = "/moment/feed";

		/// <summary>
		/// 点赞
		/// </summary>
		public const string MOMENT_LIKE = "/moment/like";

		/// <summary>
		/// 动态(某个人的动态)
		/// </summary>
		public const string MOMENT_PERSONAL = "/moment/list";

		/// <summary>
		/// 评论(查询评论列表)
		/// </summary>
		public const string MOMENT_COMMENTLIST = "/comment/list";

		/// <summary>
		/// 评论(发布评论)
		/// </summary>
		public const string MOMENT_COMMENTPUBLISH = "/comment/publish";
		/// <summary>
		/// 评论(点赞评论)
		/// </summary>
		public const string MOMENT_COMMENTLIKE = "/comment/like";
		/// <summary>
		/// 动态(动态详情)
		/// </summary>
		public const string MOMENT_Detail = "/moment/detail";

		/// <summary>
		/// 关注
		/// </summary>
		public const string MOMENT_FOLLOW = "/relation/follow";

		/// <summary>
		/// 取消关注
		/// </summary>
		public const string MOMENT_UNFOLLOW = "/relation/unFollow";

		/// <summary>
		/// 离开座位
		/// </summary>
		public const string ROOM_LEAVESEAT = "/room/leaveSeat";

		/// <summary>
		/// 离开房间
		/// </summary>
		public const string ROOM_LEAVE = "/room/leave";

		/// <summary>
		/// 申请座位
		/// </summary>
		public const string ROOM_APPLYFORSEAT = "/room/applyForSeat";

		/// <summary>
        /// 获取单件素材列表
        /// </summary>
        public const string MATERIAL_LIST = "/material/list/v1";
		/// <summary>
        /// 素材列表的hash值检测
        /// </summary>
        public const string MATERIAL_CHECK = "/material/check/new";
        /// <summary>
        /// 获取默认模型列表
        /// </summary>
        public const string DEFAULT_MATERIAL_LIST = "/material/avatar/defList";

        /// <summary>
        /// 保存音效
        /// </summary>
        public const string MUSIC_ADD = "/material/music/add";
		/// <summary>
		/// 获取三方token
		/// </summary>
		public const string THIRD_TOKEN = "/room/getThirdToken";

		/// <summary>
        /// 保存背景
        /// </summary>
        public const string BG_ADD = "/material/bg/add";
		
		/// <summary>
        /// 批量随机数
        /// </summary>
        public const string RandomUserInfo = "/user/batch/random";


		#region 人生模拟器
		/// <summary>
		/// 提交ai选择事件
		/// </summary>
		public const string SEND_AI = "/game/ct/ai/submit";
		/// <summary>
		/// 获取ai选择事件
		/// </summary>
		public const string GET_AI = "/game/ct/ai/list";

		#endregion



		//抽卡
		/// <summary>
		/// 抽卡列表
		/// </summary>
		public const string LotteryList = "/urge/lottery/list";
		/// <summary>
        /// 抽卡用户信息
        /// </summary>
        public const string AccountInfo = "/urge/account";
        /// <summary>
        /// 抽卡所有专属武器
        /// </summary>
        public const string BlindBoxAwardList = "/urge/lottery/awardList";
        /// <summary>
        /// 抽卡
        /// </summary>
        public const string BlindBoxDraw = "/urge/lottery/draw";

		//房间聊天历史记录
        public const string VoiceChatImageHistory = "/room/img_msg/list";
		/// <summary>
		/// Defaults to the test server until SetHttpRoot is called, so builds that skip that call
		/// talk to the test host.
		/// </summary>
		public static string HTTPROOT = APP_TEST_ENV;
		
		public static void SetHttpRoot(bool isTest)
		{
			// Changes the base for every later request; calls already sent keep the old host.
			HTTPROOT = isTest ? APP_TEST_ENV : APP_PRD_ENV;
		}
    }
}
