/*
 * Callback signatures and enums for the RongCloud messaging SDK. They cover message direction and
 * status, notification settings, history fetch direction, mentions, chat room member order,
 * customer-service resolution and real-time location sharing.
 */
namespace cn.rongcloud.sdk
{
    public delegate void CallBackData(RongCloudJson.JsonData data);

    public delegate void ReceiveDelegate(Message msg, int i);

    public enum CSEvaSolveStatus
    {
        UNRESOLVED = 0,
        RESOLVED = 1,
        RESOLVING = 2,
    }

    public enum ChatRoomMemberOrder
    {
        RC_CHAT_ROOM_MEMBER_ASC = 1,
        RC_CHAT_ROOM_MEMBER_DESC = 2,
    }

    public enum ConversationNotificationStatus
    {
        DO_NOT_DISTURB = 0,
        NOTIFY = 1,
    }

    public enum GetMessageDirection
    {
        BEHIND = 0,
        FRONT = 1,
    }

    public enum MentionedType
    {
        ALL = 1,
        PART = 2,
    }

    public enum MessageDirection
    {
        SEND = 1,
        RECEIVE = 2,
    }

    public enum RealTimeLocationErrorCode
    {
        /// <summary>
        /// NOT_INIT is the only negative code and SUCCESS is 0; codes 1 to 7 each name a distinct
        /// failure.
        /// </summary>
        RC_REAL_TIME_LOCATION_NOT_INIT = -1,
        RC_REAL_TIME_LOCATION_SUCCESS = 0,
        RC_REAL_TIME_LOCATION_GPS_DISABLED = 1,
        RC_REAL_TIME_LOCATION_CONVERSATION_NOT_SUPPORT = 2,
        RC_REAL_TIME_LOCATION_IS_ON_GOING = 3,
        RC_REAL_TIME_LOCATION_EXCEED_MAX_PARTICIPANT = 4,
        RC_REAL_TIME_LOCATION_JOIN_FAILURE = 5,
        RC_REAL_TIME_LOCATION_START_FAILURE = 6,
        RC_REAL_TIME_LOCATION_NETWORK_UNAVAILABLE = 7,
    }

    public enum RealTimeLocationStatus
    {
        RC_REAL_TIME_LOCATION_STATUS_IDLE = 0,
        RC_REAL_TIME_LOCATION_STATUS_INCOMING = 1,
        RC_REAL_TIME_LOCATION_STATUS_OUTGOING = 2,
        RC_REAL_TIME_LOCATION_STATUS_CONNECTED = 3,
    }

    public enum ReceivedStatus
    {
        /// <summary>
        /// Each value is a distinct bit, so one status can hold several states at once; READ |
        /// LISTENED gives 3.
        /// </summary>
        READ = 1,
        LISTENED = 2,
        DOWNLOADED = 4,
        RETRIEVED = 8,
        MULTIPLERECEIVE = 16,
    }

    public enum SentStatus
    {
        /// <summary>
        /// Values step by 10 from SENDING = 10 to CANCELED = 70; none is 0, so a
        /// default-initialised field matches no named status.
        /// </summary>
        SENDING = 10,
        FAILED = 20,
        SENT = 30,
        RECEIVED = 40,
        READ = 50,
        DESTROYED = 60,
        CANCELED = 70,
    }

    public enum TimestampOrder
    {
        /// <summary>
        /// DESC = 0 makes descending order the default value of a TimestampOrder field.
        /// </summary>
        RC_TIMESTAMP_DESC = 0,
        RC_TIMESTAMP_ASC = 1,
    }
}
