/*
 * Defines the common request and response shape for the app's HTTP calls. Responses derive from
 * S2CBaseData, which has a numeric code and a message. Each concrete request subclasses
 * Client2ServerRequest<T>, fills formDic through its setters and then calls Request. Request hands
 * the subclass url and formDic to HttpClient.instance.ReqPostHttp and parses the reply into T.
 * Code 200 goes to OnSuccess and anything else goes to OnFailed. MessageResult holds server
 * message texts, and one of them is matched on failure to send the user back to the loading scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace AvatarProject
{
    /// <summary>
    /// String constants for texts found in S2CBaseData.message. The grouping comments name code
    /// ranges, but only the message text is stored here.
    /// </summary>
    public class MessageResult
    {
        public const string SUCCESS = "ok";
        //5xx用户错误
        public const string USERNAME_EXIST = "用户名已存在";
        public const string INCLUDE_SENSETIVE_WORD = "名称包含敏感词";
        //6xx登录错误
        public const string REFRESHTOKEN_EMPTY = "refreshToken为空";
        public const string TOO_FREQUENT_REFRESHTOKEN = "过于频繁refreshToken";
        public const string REFRESHTOKEN_INVALID = "refreshToken无效";
        /// <summary>
        /// OnRequestComplete tests this with Contains, so the text only has to appear somewhere
        /// inside the server message, not match it exactly.
        /// </summary>
        public const string TOKEN_INVALID = "token无效";
        public const string TOKEN_EXPIRED = "token过期,请重新刷新token";
        public const string UNION_LOGIN_FAILED = "联合登录失败";
        
        //7xx业务逻辑错误
        public const string GET_SIGNALING_TOKEN_FAILED = "获取信令token失败";
        public const string GET_LIVE_TOKEN_FAILED = "获取互动直播token失败";
        public const string USER_CANT_FOLLOW_SELF = "用户不能关注自己";
        public const string INVAILD_PARAMS = "参数无效";
        public const string ROOM_NOT_EXIST_OR_EXPIRED = "房间不存在或者已过期";
        public const string APPLY_MIC_FAILED = "	申请麦位失败";
        public const string KICKEDOUT_FROM_ROOM = "已被踢出房间";
        public const string NOT_ROOMOWNER = "不是房主";
        public const string USER_NOT_EXIST = "用户不存在";
        public const string GET_ROOMINFO＿FAILED = "获取房间详情信息失败.可能是房间不存在";
        public const string GET_CLOUDUSERSIG_FAILED = "获取云通信UserSig失败";
        public const string CAN_LIKE_SELF_COMMENT = "不能点赞自已的评论";
        public const string CAN_LICK_SELF_MOMENT = "不能点赞自已的动态";
    }
    [Serializable]
    public class S2CCommonData
    {
        public UserInfoMat material;
        public string bgColor;
        public int birth;
        public string city;
        public string desc;
        public string dress;
        public string face;
        public int gender;
        public string icon;
        public string name;
        public string pose;
        public string province;
        public string sign;
        public string uid;
        public string tex;
        public string figure;
        public int initState;
        public int fansCount;
        public int focusCount;
        public bool followed;

        /// <summary>
        /// Copies profile fields from a UserInfo and turns its uid into a string with ToString.
        /// initState and followed are left unchanged.
        /// </summary>
        public void CopyFrom(UserInfo other)
        {
            this.material = other.material;
            this.bgColor = other.bgColor;
            this.birth = other.birth;
            this.city = other.city;
            this.desc = other.desc;
            this.dress = other.dress;
            this.face = other.face;
            this.gender = other.gender;
            this.icon = other.icon;
            this.name = other.name;
            this.pose = other.pose;
            this.province = other.province;
            this.sign = other.sign;
            this.uid = other.uid.ToString();
            this.tex = other.tex;
            this.figure = other.figure;
            this.fansCount = other.fansCount;
            this.focusCount = other.focusCount;
        }

        /// <summary>
        /// Copies from another S2CCommonData. Unlike the UserInfo overload, it also leaves
        /// fansCount and focusCount untouched, along with initState and followed.
        /// </summary>
        public void CopyFrom(S2CCommonData other)
        {
            this.material = other.material;
            this.bgColor = other.bgColor;
            this.birth = other.birth;
            this.city = other.city;
            this.desc = other.desc;
            this.dress = other.dress;
            this.face = other.face;
            this.gender = other.gender;
            this.icon = other.icon;
            this.name = other.name;
            this.pose = other.pose;
            this.province = other.province;
            this.sign = other.sign;
            this.uid = other.uid;
            this.tex = other.tex;
            this.figure = other.figure;
        }
    }

    [Serializable]
    public class S2CBaseData
    {
        /// <summary>
        /// Compared with Client2ServerRequest.SuccessCode (200) to decide between OnSuccess and
        /// OnFailed.
        /// </summary>
        public int code;
        public string message;
    }

    /// <summary>
    /// Base for every typed request: T is the response type that the JSON reply is parsed into.
    /// Callers set parameters and callbacks before calling Request.
    /// </summary>
    public abstract class Client2ServerRequest<T> where T : S2CBaseData
    {
        public const int SuccessCode = 200;

        public System.Action<T> OnSuccess;
        public System.Action<T> OnFailed;

        /// <summary>
        /// Subclass property setters write request parameters here. The dictionary is not cleared
        /// after a call, so a second Request sends the same fields again.
        /// </summary>
        protected Dictionary<string, string> formDic = new Dictionary<string, string>();
        protected abstract string url { get; }

        public Client2ServerRequest() { }

        public void Request()
        {
            HttpClient.instance.ReqPostHttp(url, formDic, OnRequestComplete);
        }
        
        /// <summary>
        /// Receives the raw reply text from HttpClient and routes it to one of the two callbacks.
        /// </summary>
        private void OnRequestComplete(string jsonData)
        {
            // A null or empty reply calls OnFailed with null, so failure handlers must accept a
            // null argument.
            if(string.IsNullOrEmpty(jsonData))
            {
                OnFailed?.Invoke(null);
                return;
            }

            // JsonUtility leaves fields that are missing from the JSON at their defaults. A reply
            // with no code therefore has code 0 and takes the failure branch.
            T dat = JsonUtility.FromJson<T>(jsonData);
            if(dat.code.Equals(SuccessCode))
            {
                OnSuccess?.Invoke(dat);
            }
            else
            {
                OnFailed?.Invoke(dat);
                DebugHelper.LogError($"<color=red>{GetType().Name} 请求数据失败 {jsonData}</color>");
                // On a token-invalid message the user is sent to the loading scene and the native
                // side is notified through CallNative.invalidToken. This runs after OnFailed has
                // already been invoked.
                if (dat.message.Contains(MessageResult.TOKEN_INVALID))
                {
                    AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.LoadingScene);
                    CallNative.Instance.invalidToken();
                }
            }
        }
    }
}
