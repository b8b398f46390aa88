// Stand-in for the RongCloud SDK's native bridge RongCloudAndroid (Java SDK behind AndroidJavaClass): keeps every call, answers with plain values; results arrive later as RongCloudListerner.CommCallback.
using System.Collections.Generic;

namespace cn.rongcloud.sdk
{
    public static class RongCloudAndroid
    {
        public class Call
        {
            public string method;
            public object[] args;
        }

        /// <summary>Every call made, in order (the host or tests read them).</summary>
        public static readonly List<Call> calls = new List<Call>();

        // Plain answers of the getters; the host side may set them.
        public static string currentUserId = "";
        /// <summary>
        /// Defaults to 0, which is ConnectionStatus.CONNECTED, so this stub reports a connection
        /// before connect is called, unlike the SDK, which reports the live state.
        /// </summary>
        public static int connectionStatus = 0;
        public static int realTimeLocationCode = 0;

        static void Record(string method, params object[] args)
        {
            lock (calls)
            {
                calls.Add(new Call { method = method, args = args });
            }
        }

        public static string getCurrentUserId()
        {
            Record("getCurrentUserId");
            return currentUserId;
        }

        public static int getCurrentConnectionStatus()
        {
            Record("getCurrentConnectionStatus");
            return connectionStatus;
        }

        public static int getRealTimeLocation(int conversationType, string targetId)
        {
            Record("getRealTimeLocation", conversationType, targetId);
            return realTimeLocationCode;
        }

        public static void init(string appKey)
        {
            Record("init", appKey);
        }

        /// <summary>
        /// Only records the token: unlike the SDK, no connection is made and no status callback
        /// follows, so connectionStatus stays whatever the host set.
        /// </summary>
        public static void connect(string token)
        {
            Record("connect", token);
        }

        public static void logout()
        {
            Record("logout");
        }

        public static void disconnect()
        {
            Record("disconnect");
        }

        /// <summary>
        /// Only records the call: unlike the SDK, nothing is sent and no send-result callback is
        /// ever raised.
        /// </summary>
        public static void sendMessage(string message, string eventId)
        {
            Record("sendMessage", message, eventId);
        }

        public static void sendMessage(string message, bool isVoIPPush, string eventId)
        {
            Record("sendMessage", message, isVoIPPush, eventId);
        }

        public static void sendMediaMessage(string message, string eventId)
        {
            Record("sendMediaMessage", message, eventId);
        }

        public static void sendDirectionalMessage(string message, string eventId)
        {
            Record("sendDirectionalMessage", message, eventId);
        }

        public static void clearMessages(int conversationType, string targetId)
        {
            Record("clearMessages", conversationType, targetId);
        }

        public static void deleteMessages(int conversationType, string targetId)
        {
            Record("deleteMessages", conversationType, targetId);
        }

        public static void deleteMessagesByIds(string messageIds)
        {
            Record("deleteMessagesByIds", messageIds);
        }

        public static void cleanHistoryMessages(int conversationType, string targetId, long recordTime, bool cleanRemote)
        {
            Record("cleanHistoryMessages", conversationType, targetId, recordTime, cleanRemote);
        }

        public static void getHistoryMessages(int conversationType, string targetId, string objectName, int baseMessageId, int count, bool front)
        {
            Record("getHistoryMessages", conversationType, targetId, objectName, baseMessageId, count, front);
        }

        public static void getHistoryMessages(int conversationType, string targetId, long sentTime, int before, int after)
        {
            Record("getHistoryMessages", conversationType, targetId, sentTime, before, after);
        }

        public static void getRemoteHistoryMessages(int conversationType, string targetId, long dateTime, int count)
        {
            Record("getRemoteHistoryMessages", conversationType, targetId, dateTime, count);
        }

        public static void cleanRemoteHistoryMessages(int conversationType, string targetId, long recordTime)
        {
            Record("cleanRemoteHistoryMessages", conversationType, targetId, recordTime);
        }

        public static void deleteRemoteMessages(int conversationType, string targetId, string messages)
        {
            Record("deleteRemoteMessages", conversationType, targetId, messages);
        }

        public static void searchConversations(string keyword, string conditions)
        {
            Record("searchConversations", keyword, conditions);
        }

        public static void searchMessages(int conversationType, string targetId, string keyword, int count, long beginTime)
        {
            Record("searchMessages", conversationType, targetId, keyword, count, beginTime);
        }

        public static void searchMessagesByUser(int conversationType, string targetId, string userId, int count, long beginTime)
        {
            Record("searchMessagesByUser", conversationType, targetId, userId, count, beginTime);
        }

        public static void clearMessagesUnreadStatus(int conversationType, string targetId, long timestamp)
        {
            Record("clearMessagesUnreadStatus", conversationType, targetId, timestamp);
        }

        public static void setMessageReceivedStatus(int messageId, int receivedStatus)
        {
            Record("setMessageReceivedStatus", messageId, receivedStatus);
        }

        public static void insertOutgoingMessage(string message, long sentTime)
        {
            Record("insertOutgoingMessage", message, sentTime);
        }

        public static void insertIncomingMessage(string message, long sentTime)
        {
            Record("insertIncomingMessage", message, sentTime);
        }

        public static void getConversation(int conversationType, string targetId)
        {
            Record("getConversation", conversationType, targetId);
        }

        public static void getConversationList(string conversationTypes, int count, long timeStamp)
        {
            Record("getConversationList", conversationTypes, count, timeStamp);
        }

        public static void removeConversation(int conversationType, string targetId)
        {
            Record("removeConversation", conversationType, targetId);
        }

        public static void setConversationNotificationStatus(int conversationType, string targetId, bool isBlock)
        {
            Record("setConversationNotificationStatus", conversationType, targetId, isBlock);
        }

        public static void getConversationNotificationStatus(int conversationType, string targetId)
        {
            Record("getConversationNotificationStatus", conversationType, targetId);
        }

        public static void setNotificationQuietHours(string startTime, int spanMinutes)
        {
            Record("setNotificationQuietHours", startTime, spanMinutes);
        }

        public static void removeNotificationQuietHours()
        {
            Record("removeNotificationQuietHours");
        }

        public static void saveTextMessageDraft(int conversationType, string targetId, string content)
        {
            Record("saveTextMessageDraft", conversationType, targetId, content);
        }

        public static void getTextMessageDraft(int conversationType, string targetId)
        {
            Record("getTextMessageDraft", conversationType, targetId);
        }

        public static void setConversationToTop(int conversationType, string targetId, bool isTop)
        {
            Record("setConversationToTop", conversationType, targetId, isTop);
        }

        public static void getTotalUnreadCount()
        {
            Record("getTotalUnreadCount");
        }

        public static void getTotalUnreadCount(string conversations)
        {
            Record("getTotalUnreadCount", conversations);
        }

        public static void getUnreadCount(int conversationType, string targetId, string conversationTypes)
        {
            Record("getUnreadCount", conversationType, targetId, conversationTypes);
        }

        public static void getUnreadCount(string conversationTypes, bool containBlocked)
        {
            Record("getUnreadCount", conversationTypes, containBlocked);
        }

        public static void joinChatRoom(string chatRoomId, int defMessageCount)
        {
            Record("joinChatRoom", chatRoomId, defMessageCount);
        }

        public static void getChatRoomInfo(string chatRoomId, int defMemberCount, ChatRoomMemberOrder order)
        {
            Record("getChatRoomInfo", chatRoomId, defMemberCount, order);
        }

        public static void joinExistChatRoom(string chatRoomId, int defMessageCount)
        {
            Record("joinExistChatRoom", chatRoomId, defMessageCount);
        }

        public static void quitChatRoom(string chatRoomId)
        {
            Record("quitChatRoom", chatRoomId);
        }

        public static void getChatroomHistoryMessages(string targetId, long recordTime, int count, int order)
        {
            Record("getChatroomHistoryMessages", targetId, recordTime, count, order);
        }

        public static void addToBlacklist(string userId)
        {
            Record("addToBlacklist", userId);
        }

        public static void removeFromBlacklist(string userId)
        {
            Record("removeFromBlacklist", userId);
        }

        public static void getBlacklistStatus(string userId)
        {
            Record("getBlacklistStatus", userId);
        }

        public static void getBlacklist()
        {
            Record("getBlacklist");
        }

        public static void startCustomerService(string kefuId, string customServiceInfo)
        {
            Record("startCustomerService", kefuId, customServiceInfo);
        }

        public static void switchToHumanMode(string kefuId)
        {
            Record("switchToHumanMode", kefuId);
        }

        public static void selectCustomServiceGroup(string kefuId, string groupId)
        {
            Record("selectCustomServiceGroup", kefuId, groupId);
        }

        public static void evaluateCustomService(string kefuId, bool isRobotResolved, string knowledgeId)
        {
            Record("evaluateCustomService", kefuId, isRobotResolved, knowledgeId);
        }

        public static void evaluateCustomService(string kefuId, int source, int solveStatus, string tagText, string suggest, string dialogId, string extra)
        {
            Record("evaluateCustomService", kefuId, source, solveStatus, tagText, suggest, dialogId, extra);
        }

        public static void stopCustomService(string kefuId)
        {
            Record("stopCustomService", kefuId);
        }

        public static void getUnreadMentionedMessages(int conversationType, string targetId)
        {
            Record("getUnreadMentionedMessages", conversationType, targetId);
        }

        public static void recallMessage(int messageId, string pushContent)
        {
            Record("recallMessage", messageId, pushContent);
        }

        public static void sendReadReceiptMessage(int conversationType, string targetId, double timestamp)
        {
            Record("sendReadReceiptMessage", conversationType, targetId, timestamp);
        }

        public static void sendReadReceiptRequest(int messageId)
        {
            Record("sendReadReceiptRequest", messageId);
        }

        public static void sendReadReceiptResponse(int conversationType, string targetId, string messages)
        {
            Record("sendReadReceiptResponse", conversationType, targetId, messages);
        }

        public static void syncConversationReadStatus(int conversationType, string targetId, double timestamp)
        {
            Record("syncConversationReadStatus", conversationType, targetId, timestamp);
        }

        public static void sendTypingStatus(int conversationType, string targetId, string typingStatus)
        {
            Record("sendTypingStatus", conversationType, targetId, typingStatus);
        }

        public static void startRealTimeLocation(int conversationType, string targetId)
        {
            Record("startRealTimeLocation", conversationType, targetId);
        }

        public static void joinRealTimeLocation(int conversationType, string targetId)
        {
            Record("joinRealTimeLocation", conversationType, targetId);
        }

        public static void quitRealTimeLocation(int conversationType, string targetId)
        {
            Record("quitRealTimeLocation", conversationType, targetId);
        }

        public static void getRealTimeLocationParticipants(int conversationType, string targetId)
        {
            Record("getRealTimeLocationParticipants", conversationType, targetId);
        }

        public static void getRealTimeLocationCurrentState(int conversationType, string targetId)
        {
            Record("getRealTimeLocationCurrentState", conversationType, targetId);
        }

        public static void addRealTimeLocationListener(int conversationType, string targetId)
        {
            Record("addRealTimeLocationListener", conversationType, targetId);
        }

        public static void removeRealTimeLocationObserver(int conversationType, string targetId)
        {
            Record("removeRealTimeLocationObserver", conversationType, targetId);
        }

        public static void getOfflineMessageDuration()
        {
            Record("getOfflineMessageDuration");
        }

        public static void setOfflineMessageDuration(int duration)
        {
            Record("setOfflineMessageDuration", duration);
        }
    }
}
