// Stand-in for the RongCloud Unity SDK's model types the code names (Message, Conversation, ConversationType, ConnectionStatus, ObjectName): plain serialisable data.
using System;

namespace cn.rongcloud.sdk
{
    public enum ConversationType
    {
        NONE = 0,
        PRIVATE = 1,
        DISCUSSION = 2,
        GROUP = 3,
        CHATROOM = 4,
        CUSTOMER_SERVICE = 5,
        SYSTEM = 6,
    }

    public enum ConnectionStatus
    {
        NETWORK_UNAVAILABLE = -1,
        CONNECTED = 0,
        CONNECTING = 1,
        DISCONNECTED = 2,
        KICKED_OFFLINE_BY_OTHER_CLIENT = 3,
        TOKEN_INCORRECT = 4,
        SERVER_INVALID = 5,
    }

    /// <summary>The object names that tag each message content kind.</summary>
    public static class ObjectName
    {
        public const string Text = "RC:TxtMsg";
        public const string Location = "RC:LBSMsg";
        public const string Voice = "RC:VcMsg";
        public const string Command = "RC:CmdMsg";
        public const string GroupNotification = "RC:GrpNtf";
        public const string TypingStatus = "RC:TypSts";
    }

    [Serializable]
    public class Message
    {
        public ConversationType conversationType;
        public string targetId;
        public int messageId;
        public MessageDirection messageDirection;
        public string senderUserId;
        public ReceivedStatus receivedStatus;
        public SentStatus sentStatus;
        public long receivedTime;
        public long sentTime;
        public string objectName;
        public MessageContent content;
        public string extra;
        public string messageUId;
    }

    [Serializable]
    public class Conversation
    {
        public ConversationType conversationType;
        public string targetId;
        public string conversationTitle;
        public int unreadMessageCount;
        public bool isTop;
        public long sentTime;
        public string objectName;
        public string senderUserId;
    }
}
