/*
 * Plain data holders for instant-messaging conversations: session summaries, last and full
 * messages, user and group profiles, group member records and group tip elements. It also holds
 * tables of integer message-type and status codes and string tip and element-type names. No class
 * here calls another; they only nest by reference. SessionInfo holds a LastMessage and a UserInfo,
 * and LastMessage and MessageInfo each hold a TIMMessage carrying a Msg and a TIMConversation.
 * Every field is public and mutable and no class declares a constructor, so any field a creator
 * leaves unset keeps its default of null, 0 or false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FairyGUI;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;

/// <summary>
/// One row of a conversation list, with the unread count, pin flag and last-message summary;
/// userinfo is typed UserInfo, not the _UserInfo declared below.
/// </summary>
public class SessionInfo
{
    public bool isGroup;
    public LastMessage lastMessage;
    public long lastMessageTime;
    public string peer;
    public string title;
    public bool top;
    public int unRead;
    public string sessionId;
    public string iconUrl;
    public UserInfo userinfo;
}

/// <summary>
/// Carries most of MessageInfo's fields but has no type, dataPath or imgUrls, so moving data
/// between the two means copying field by field.
/// </summary>
public class LastMessage
{
    public TIMMessage TIMMessage;
    public string extra;
    public string fromUser;
    public bool group;
    public int imgHeight;
    public int imgWithd;
    public bool isDownLoad;
    public string msgId;
    public long msgTime;
    public int msgType;
    public string peer;
    public bool read;
    public bool self;
    public int status;
}
/// <summary>
/// Same field set as TIMUserInfo except that birth is a long here, and it has no userProfile and no
/// accessor methods.
/// </summary>
public class _UserInfo
{
    public string bgColor;
    public long birth;
    public string city;
    public string desc;
    public string dress;
    public string face;
    public bool focused;
    public int gender;
    public string icon;
    public string name;
    public string pose;
    public string province;
    public string sign;
    public string tag;
    public int uid;
}

/// <summary>
/// Both type and msgType are stored; the code tables below are static ints, not const, so they can
/// be reassigned at runtime and cannot be used as case labels in a switch.
/// </summary>
public class MessageInfo
{
    public TIMMessage TIMMessage;
    public int type;
    public string extra;
    public string fromUser;
    public bool group;
    public int imgHeight;
    public int imgWithd;
    public string msgId;
    public long msgTime;
    public int msgType;
    public string peer;
    public bool read;
    public bool self;
    public int status;
    public bool isDownLoad;
    public string dataPath;
    public TIMImage[] imgUrls;
    /// <summary>
    /// The media type codes step by 16 from 32 to 96, so a new media type fitting the pattern would
    /// take 112, which MSG_TYPE_CUSTOM_FACE already uses.
    /// </summary>
    public static int MSG_TYPE_TEXT = 0;
    public static int MSG_TYPE_IMAGE = 32; 

    public static int MSG_TYPE_AUDIO = 48;
    public static int MSG_TYPE_VIDEO = 64;
    public static int MSG_TYPE_FILE = 80; 
    public static int MSG_TYPE_LOCATION = 96; 
    public static int MSG_TYPE_CUSTOM_FACE = 112;
    public static int MSG_TYPE_CUSTOM_OBJ = 113; 


    // 下面是v1接口的消息类型
    public static int MSG_TYPE_TIPS = 256; 
    /// <summary>
    /// With MSG_TYPE_TIPS these v1 codes form the unbroken run 256 to 263.
    /// </summary>
    public static int MSG_TYPE_GROUP_CREATE = 257; 
    public static int MSG_TYPE_GROUP_DELETE = 258; 
    public static int MSG_TYPE_GROUP_JOIN = 259;
    public static int MSG_TYPE_GROUP_QUITE = 260; 
    public static int MSG_TYPE_GROUP_KICK = 261;
    public static int MSG_TYPE_GROUP_MODIFY_NAME = 262; 
    public static int MSG_TYPE_GROUP_MODIFY_NOTICE = 263;

    // 下面是v2接口的消息类型
    public static int TIM_GROUP_SYSTEM_ADD_GROUP_REQUEST_TYPE = 513; 
    public static int TIM_GROUP_SYSTEM_ADD_GROUP_ACCEPT_TYPE = 514;
    public static int TIM_GROUP_SYSTEM_ADD_GROUP_REFUSE_TYPE = 515;
    public static int TIM_GROUP_SYSTEM_KICK_OFF_FROM_GROUP_TYPE = 516; 
    public static int TIM_GROUP_SYSTEM_DELETE_GROUP_TYPE = 517;
    public static int TIM_GROUP_SYSTEM_CREATE_GROUP_TYPE = 518; 
    public static int TIM_GROUP_SYSTEM_INVITED_TO_GROUP_TYPE = 519; 
    public static int TIM_GROUP_SYSTEM_QUIT_GROUP_TYPE = 520;
    public static int TIM_GROUP_SYSTEM_GRANT_ADMIN_TYPE = 521;
    /// <summary>
    /// The v2 run jumps here from 521 to 528, so codes 522 to 527 have no constant and range checks
    /// over these values cannot assume they are contiguous.
    /// </summary>
    public static int TIM_GROUP_SYSTEM_CANCEL_ADMIN_TYPE = 528;
    public static int TIM_GROUP_SYSTEM_REVOKE_GROUP_TYPE = 529;
    /// <summary>
    /// The invite-request code is 530, between the revoke and invitation-accepted group system
    /// codes.
    /// </summary>
    public static int TIM_GROUP_SYSTEM_INVITE_TO_GROUP_REQUEST_TYPE = 530;
    public static int TIM_GROUP_SYSTEM_INVITATION_ACCEPTED_TYPE = 531;
    public static int TIM_GROUP_SYSTEM_INVITATION_REFUSED_TYPE = 532;
    /// <summary>
    /// This code stands apart from the 513 to 532 block above.
    /// </summary>
    public static int TIM_GROUP_SYSTEM_CUSTOM_INFO = 549;

    // 消息状态
    public static int MSG_STATUS_READ = 0x111; //已读（目前只适用于C2C消息）
    /// <summary>
    /// These three statuses sit at 0x111 to 0x113 (273 to 275), well clear of the 0 to 6 delivery
    /// and download statuses below, so the two sets never share a value.
    /// </summary>
    public static int MSG_STATUS_DELETE = 0x112; //删除
    public static int MSG_STATUS_REVOKE = 0x113; //撤回

    public static int MSG_STATUS_NORMAL = 0; //正常
    public static int MSG_STATUS_SENDING = 1; //发送中
    public static int MSG_STATUS_SEND_SUCCESS = 2; //发送成功
    public static int MSG_STATUS_SEND_FAIL = 3; //发送失败
    public static int MSG_STATUS_DOWNLOADING = 4; //下载中
    public static int MSG_STATUS_UN_DOWNLOAD = 5; //未下载
    public static int MSG_STATUS_DOWNLOADED = 6;

}
/// <summary>
/// Links the Msg payload to the conversation it belongs to.
/// </summary>
public class TIMMessage
{
    public Msg msg;
    public TIMConversation conversation;

}
public class Msg
{
    public string TAG;
};

/// <summary>
/// The conversation type is kept as a string, not as one of the integer codes above.
/// </summary>
public class TIMConversation
{
    public string peer;
    public string type;
}


/// <summary>
/// One image entry; MessageInfo.imgUrls holds an array of these with their sizes and URLs.
/// </summary>
public class TIMImage
{
    public int height;
    public int width;
    public int size;
    public string type;
    public string url;
    public string uuid;
}



public class TIMUserProfile
{
    /// <summary>
    /// 预留字段
    /// </summary>
    public string allowType;
    /// <summary>
    /// 生日
    /// </summary>
    public int birthday;
    /// <summary>
    /// 自定义属性
    /// </summary>
	public CustomInfo customInfo;
    /// <summary>
    /// Has the same CustomInfo type as customInfo; nothing here copies or syncs one into the other.
    /// </summary>
    public CustomInfo customInfoUint;
    /// <summary>
    /// 头像URL
    /// </summary>
    public string faceUrl;
    /// <summary>
    /// 性别
    /// </summary>
    public int gender;
    /// <summary>
    /// 组
    /// </summary>
    public List<string> groupNames;
    /// <summary>
    /// im用户id
    /// </summary>
	public string identifier;
    /// <summary>
    /// 语言
    /// </summary>
    public int language;
    /// <summary>
    /// 等级
    /// </summary>
    public int level;
    /// <summary>
    /// 地址
    /// </summary>
    public string location;
    /// <summary>
    /// 昵称
    /// </summary>
	public string nickName;
    /// <summary>
    /// 备注
    /// </summary>
    public string remark;
    /// <summary>
    /// 角色
    /// </summary>
    public int role;
    /// <summary>
    /// 签名
    /// </summary>
    public string selfSignature;
	public bool focused;

   /// <summary>
   /// Returns the groupNames list itself, not a copy, so changes a caller makes show up in this
   /// profile; it is null when groupNames was never set.
   /// </summary>
   public List<string> getFriendGroups()
   {
       return groupNames;
   }

}

/// <summary>
/// All the times and counts here are plain ints; groupType is a string.
/// </summary>
public class TIMGroupDetailInfo
{
    /// <summary>
    /// 创建时间
    /// </summary>
    public int createTime;

    /// <summary>
    /// 容器类型
    /// </summary>
    public CustomInfo custom;

    /// <summary>
    /// 头像
    /// </summary>
    public string groupFaceUrl;

    /// <summary>
    /// 群组ID
    /// </summary>
    public string groupId;

    /// <summary>
    /// 群组简介
    /// </summary>
    public string groupIntroduction;

    /// <summary>
    /// 群组名
    /// </summary>
    public string groupName;

    /// <summary>
    /// 群组公告
    /// </summary>
    public string groupNotice;

    /// <summary>
    /// 创建者
    /// </summary>
    public string groupOwner;

    /// <summary>
    /// 群类型
    /// </summary>
    public string groupType;
    /// <summary>
    /// The join option is stored as an int, unlike the string groupType beside it.
    /// </summary>
    public int intAddOption;

    /// <summary>
    /// 是否全员禁言
    /// </summary>
    public bool isSilenceAll;

    /// <summary>
    /// 最后更新群资料时间
    /// </summary>
    public int lastInfoTime;

    /// <summary>
    /// 最后一条消息时间
    /// </summary>
    public int lastMsgTime;

    /// <summary>
    /// 最大人数
    /// </summary>
    public int maxMemberNum;

    /// <summary>
    /// 当前人数
    /// </summary>
    public int memberNum;

    /// <summary>
    /// 在线人数
    /// </summary>
    public int onlineMemberNum;

}

/// <summary>
/// Every field except userProfile has a get and set pair that reads or writes it directly with no
/// checks (isFocused for the bool), so field access and accessor calls can be mixed freely.
/// </summary>
public class TIMUserInfo
{
    /// <summary>
    /// 背景色
    /// </summary>
    public string bgColor;

    /// <summary>
    /// 生日
    /// </summary>
    public int birth;

    /// <summary>
    /// 城市
    /// </summary>
    public string city;

    /// <summary>
    /// 描述
    /// </summary>
    public string desc;

    /// <summary>
    /// 服装
    /// </summary>
    public string dress;

    /// <summary>
    /// 捏脸数据
    /// </summary>
    public string face;

    /// <summary>
    /// 是否关注
    /// </summary>
    public bool focused;

    /// <summary>
    /// 性别
    /// </summary>
    public int gender;

    /// <summary>
    /// 头像
    /// </summary>
    public string icon;

    /// <summary>
    /// 名字
    /// </summary>
    public string name;

    /// <summary>
    /// 动作
    /// </summary>
    public string pose;

    /// <summary>
    /// 省份
    /// </summary>
    public string province;

    /// <summary>
    /// 签名
    /// </summary>
    public string sign;

    /// <summary>
    /// 标签
    /// </summary>
    public string tag;
    /// <summary>
    /// 用户ID
    /// </summary>
    public int uid;

    /// <summary>
    /// 用户信息
    /// </summary>
	public TIMUserProfile userProfile;

    /// <summary>
    /// Hands out the stored profile reference; setUserProfile stores the reference it is given, so
    /// both sides share one profile object.
    /// </summary>
    public TIMUserProfile getUserProfile() {
        return userProfile;
    }

    public void setUserProfile(TIMUserProfile userProfile)
    {
        this.userProfile = userProfile;
    }

    public string getBgColor()
    {
        return bgColor;
    }

    /// <summary>
    /// String here is System.String, the same type as string in the other setters.
    /// </summary>
    public void setBgColor(String bgColor)
    {
        this.bgColor = bgColor;
    }

    public int getBirth()
    {
        return birth;
    }

    public void setBirth(int birth)
    {
        this.birth = birth;
    }

    public string getCity()
    {
        return city;
    }

    public void setCity(string city)
    {
        this.city = city;
    }

    public string getDesc()
    {
        return desc;
    }

    public void setDesc(string desc)
    {
        this.desc = desc;
    }

    public string getDress()
    {
        return dress;
    }

    public void setDress(string dress)
    {
        this.dress = dress;
    }

    public string getFace()
    {
        return face;
    }

    public void setFace(string face)
    {
        this.face = face;
    }

    public bool isFocused()
    {
        return focused;
    }

    public void setFocused(bool focused)
    {
        this.focused = focused;
    }

    public int getGender()
    {
        return gender;
    }

    public void setGender(int gender)
    {
        this.gender = gender;
    }

    public string getIcon()
    {
        return icon;
    }

    public void setIcon(string icon)
    {
        this.icon = icon;
    }

    public string getName()
    {
        return name;
    }

    public void setName(string name)
    {
        this.name = name;
    }

    public string getPose()
    {
        return pose;
    }

    public void setPose(string pose)
    {
        this.pose = pose;
    }

    public string getProvince()
    {
        return province;
    }

    public void setProvince(string province)
    {
        this.province = province;
    }

    public string getSign()
    {
        return sign;
    }

    public void setSign(string sign)
    {
        this.sign = sign;
    }

    public string getTag()
    {
        return tag;
    }

    public void setTag(string tag)
    {
        this.tag = tag;
    }

    public int getUid()
    {
        return uid;
    }

    public void setUid(int uid)
    {
        this.uid = uid;
    }
}
/// <summary>
/// Two independent string tables live here as statics: group tip types and message element types,
/// followed by the instance fields of one tip element.
/// </summary>
[Serializable]
public class TIMGroupTipsElem
{

    /// <summary>
    /// Matching is by exact string value, so callers comparing tipsType must use these constants or
    /// identical text.
    /// </summary>
    public static string TipsType_Invalid = "Invalid"; //无效
    public static string TipsType_Join = "Join"; //加入
    public static string TipsType_Quit = "Quit"; //离开
    public static string TipsType_Kick = "Kick"; //踢出
    public static string TipsType_SetAdmin = "SetAdmin"; //设置管理员
    public static string TipsType_CancelAdmin = "CancelAdmin"; //取消管理员
    public static string TipsType_ModifyGroupInfo = "ModifyGroupInfo"; // 修改群信息
    public static string TipsType_ModifyMemberInfo = "ModifyMemberInfo"; // 修改成员信息

    /// <summary>
    /// The value is the exact text "AaddGroup", so a comparison only succeeds against that
    /// spelling.
    /// </summary>
    public static string TipsType_AaddGroup = "AaddGroup";

    /**
     * 解散群
     */
    public static string TipsType_DelGroup = "DelGroup";


    #region TIMElemType
    /// <summary>
    /// "Invalid" is also the value of TipsType_Invalid, so that string alone does not show which
    /// table it came from.
    /// </summary>
    public static string TIMElemType_Invalid = "Invalid";
    public static string TIMElemType_Text = "Text";
    public static string TIMElemType_Image = "Image";
    public static string TIMElemType_Sound = "Sound";
    public static string TIMElemType_Custom = "Custom";
    public static string TIMElemType_File = "File";
    public static string TIMElemType_GroupTips = "GroupTips";
    public static string TIMElemType_Face = "Face";
    public static string TIMElemType_Location = "Location";
    public static string TIMElemType_GroupSystem = "GroupSystem";
    public static string TIMElemType_SNSTips = "SNSTips";
    public static string TIMElemType_ProfileTips = "ProfileTips";
    public static string TIMElemType_Video = "Video";
    public static string TIMElemType_UGC = "UGC";

    #endregion
    /// <summary>
    /// The numeric intType sits beside the string tipsType and type.
    /// </summary>
    public int intType;
    public string tipsType;
    public string opUser;
    public string[] userList;
    public string groupName;
    public string groupId;
    public int memberNum;
    public TIMGroupTipsElemGroupInfo[] groupInfoList;
    public TIMGroupTipsElemMemberInfo[] memberInfoList;
    public TIMUserProfile opUserInfo;
    public TIMGroupMemberInfo opGroupMemberInfo;
    /// <summary>
    /// Both change maps are keyed by string and stay null unless a creator assigns them.
    /// </summary>
    public Dictionary<string, TIMUserProfile> changedUserInfo;
    public Dictionary<string, TIMGroupMemberInfo> changedGroupMemberInfo;
    public string platform;
    public string type;
}


/// <summary>
/// One changed group property, given as a type string and its content.
/// </summary>
public class TIMGroupTipsElemGroupInfo
{
    public string type;
    public string content;
}

/// <summary>
/// A member identifier paired with its shutup time.
/// </summary>
public class TIMGroupTipsElemMemberInfo
{
    public string identifier;
    public int shutupTime;
}


/// <summary>
/// One member's record in a group, as described by the field notes.
/// </summary>
public class TIMGroupMemberInfo
{
    /// <summary>
    /// 进群时间
    /// </summary>
	public int joinTime;

    /// <summary>
    /// 群员消息接收选项
    /// </summary>
    public int msgFlag;

    /// <summary>
    /// 群消息已读seq
    /// </summary>
    public int msgSeq;

    /// <summary>
    /// 群名片
    /// </summary>
    public string nameCard;

    /// <summary>
    /// 角色
    /// </summary>
    public int role;

    /// <summary>
    /// 禁言时间
    /// </summary>
    public int silenceSeconds;

    /// <summary>
    /// 用户id
    /// </summary>
    public string user;
}
