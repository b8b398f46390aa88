/*
 * Serializable data classes for messages, users, chat rooms and customer-service profiles, shaped
 * for Unity's JsonUtility. Most MessageContent subclasses set objectName in their constructors
 * from an ObjectName constant. RongCloud sends these objects by serializing them with
 * JsonUtility.ToJson and wrapping the text in an outer JSON message. ChatRoomInfo can also be
 * built from a RongCloudJson.JsonData tree: JsonUtility reads its scalar fields, and the member
 * entries are copied by hand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace cn.rongcloud.sdk
{
    /// <summary>
    /// 用户实体类
    /// </summary>
    [Serializable]
    public class UserInfo
    {

        public String userId;
        public String name;
        public String portraitUrl;
    }

    /// <summary>
    /// MentionedInfo
    /// </summary>
    [Serializable]
    public class MentionedInfo
    {
        public MentionedType type;
        public string[] userIdList;
        public string mentionedContent;
    }

    /// <summary>
    /// 消息内容
    /// </summary>
    [Serializable]
    public class MessageContent
    {
        /// <summary>
        /// objectName tells the receiver which kind of content the JSON holds; RongCloud serializes
        /// it along with the subclass fields.
        /// </summary>
        public string objectName;
        /// <summary>
        /// When userInfo or mentionedInfo is non-null, RongCloud replaces the nested object
        /// JsonUtility produced with that object's JSON text, so both travel as string values
        /// inside content.
        /// </summary>
        public UserInfo userInfo;
        public MentionedInfo mentionedInfo;
    }

    /// <summary>
    /// 文字消息
    /// </summary>
    [Serializable]
    public class TextMessage : MessageContent
    {
        public string content;
        public string extra;
        public TextMessage()
        {
            // Setting the type in the constructor tags every new TextMessage before JsonUtility
            // serializes it; the other subclasses that set objectName follow the same pattern.
            this.objectName = ObjectName.Text;
        }
    }

    /// <summary>
    /// 位置消息
    /// </summary>
    [Serializable]
    public class LocationMessage : MessageContent
    {
        public string name;
        public double latitude;
        public double longitude;
        public string thumbnail; // base64
        public string extra; // 附加信息
        public LocationMessage()
        {
            this.objectName = ObjectName.Location;
        }
    }

    /// <summary>
    /// 语音消息
    /// </summary>
    [Serializable]
    public class VoiceMessage : MessageContent
    {
        public string data; // base64string
        public string local; // 语音播放时的本地路径
        public long duration; // 语音时长
        public VoiceMessage()
        {
            this.objectName = ObjectName.Voice;
        }
    }


    /// <summary>
    /// 自定义命令消息
    /// </summary>
    [Serializable]
    public class CommandMessage : MessageContent
    {
        public string name; // 消息名称
        public string data; // 消息数据，自定义格式，自行解析
        public CommandMessage()
        {
            this.objectName = ObjectName.Command;
        }
    }

    /// <summary>
    /// 群组通知消息
    /// </summary>
    [Serializable]
    public class GroupNotificationMessage : MessageContent
    {
        public string operation; // 操作名称
        public string operatorUserId; // 执行操作者 id
        public string data; // 与操作相关的数据
        public string message; // 可读的通知信息
        public string extra; // 附加信息
        public GroupNotificationMessage()
        {
            this.objectName = ObjectName.GroupNotification;
        }

    }

    /// <summary>
    /// 消息撤回通知消息
    /// </summary>
    [Serializable]
    public class RecallNotificationMessage : MessageContent
    {
        public string operatorId; // 撤回消息的操作用户ID
        public long recallTime; // 撤回时间
        public string originalObjectName; // 原始消息名称
        public string isAdmin; // 表示操作消息人为管理员
        public RecallNotificationMessage() { }
    }

    /// <summary>
    /// 正在输入消息
    /// </summary>
    [Serializable]
    public class TypingStatusMessage : MessageContent
    {
        public string typingContentType;
        public string data;
        public TypingStatusMessage()
        {
            this.objectName = ObjectName.TypingStatus;
        }
    }

    /// <summary>
    /// 聊天室信息
    /// </summary>
    [Serializable]
    public class ChatRoomInfo
    {
        public string targetId; // 聊天室 Id
        public int totalMemberCount; // 人数
        public ChatRoomMemberOrder memberOrder; // 成员排序方式
        public List<ChatRoomMemberInfo> members; // 成员列表

        [Serializable]
        public class ChatRoomMemberInfo
        {
            public string userId;
            public long joinTime;
        }

        public ChatRoomInfo() { }

        /// <summary>
        /// Builds the object in two passes. JsonUtility.FromJson on the re-serialized text fills
        /// targetId, totalMemberCount and memberOrder. The members list is then rebuilt from the
        /// JsonData tree itself.
        /// </summary>
        public ChatRoomInfo(RongCloudJson.JsonData data)
        {
            ChatRoomInfo info = JsonUtility.FromJson<ChatRoomInfo>(data.ToJson());
            this.targetId = info.targetId;
            this.totalMemberCount = info.totalMemberCount;
            this.memberOrder = info.memberOrder;
            // Members are read by key from the tree rather than taken from the JsonUtility result,
            // one ChatRoomMemberInfo per array entry.
            RongCloudJson.JsonData membersData = data["members"];
            // A fresh list is allocated, so an empty members array yields an empty list, not null.
            this.members = new List<ChatRoomMemberInfo>();
            for (int i = 0; i < membersData.Count; i++)
            {
                ChatRoomMemberInfo m = new ChatRoomMemberInfo();
                m.userId = membersData[i]["userId"].ToString();
                // joinTime is converted through its text form, so a stored 1500 becomes 1500L;
                // non-numeric text makes long.Parse throw FormatException and the constructor
                // fails.
                m.joinTime = long.Parse(membersData[i]["joinTime"].ToString());
                members.Add(m);
            }
        }
    }

    /// <summary>
    /// 客服客户端信息采集接口的model
    /// </summary>
    [Serializable]
    public class CSCustomServiceInfo
    {
        public string userId;
        public string nickName;// 用户昵称
        public string loginName;// 登录名
        public string name;// 用户姓名
        public string grade;// 会员等级
        public string gender;// 性别
        public string birthday;
        public string age;
        public string profession; // 职业
        public string portraitUrl; // 头像
        public string province; // 省份
        public string city; // 城市
        public string memo; // 备注
        public string mobileNo; // 手机号
        public string email; // 邮箱
        public string address; // 家庭住址
        public string QQ; // qq
        public string weibo; // 微博
        public string weixin; // 微信
        /// <summary>
        /// The fields from here down start as "" or an empty list, so they hold values even when
        /// the caller sets only the profile fields; RongCloud.startCustomerService sends the whole
        /// object through JsonUtility.ToJson.
        /// </summary>
        public string page = "";
        public string referrer = "";
        public string enterUrl = "";
        public string skillId = "";
        public List<string> listUrl = new List<string>();
        public string define = "";
        public string productId = "";
    }
}
