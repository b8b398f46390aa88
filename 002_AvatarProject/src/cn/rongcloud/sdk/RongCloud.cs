/*
 * Static facade that forwards chat operations to RongCloudAndroid. Most methods first check
 * IsEditor, which returns false, so the call goes through. Enums are cast to int, and messages,
 * lists and profiles are flattened to JSON text with JsonUtility and RongCloudJson.JsonMapper
 * before crossing over. The send paths share one encoding: content is serialized on its own,
 * mentionedInfo and userInfo are re-encoded as JSON strings, and the content text is embedded in
 * an outer object with conversationType, targetId, pushContent and pushData. Query methods return
 * void and pass no result back here; send methods also pass the caller's eventId through
 * unchanged.
 */
using cn.rongcloud.sdk;
using RongCloudJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace cn.rongcloud.sdk
{
    /// <summary>
    /// Has no fields and keeps no state between calls; each method builds its arguments and
    /// forwards them at once.
    /// </summary>
    public class RongCloud
    {
        /// <summary>
        /// Returns false unconditionally, so every IsEditor branch below is skipped and the editor
        /// fallbacks (empty user id, NETWORK_UNAVAILABLE, the unsupported error code) are never
        /// returned.
        /// </summary>
        private static bool IsEditor()
        {
            return false;
        }

        // 初始化SDK
        public static void init(string appKey)
        {
            if (IsEditor())
            {
                return;
            }
            // The app key is passed through unchanged, with no null or empty check here.
            RongCloudAndroid.init(appKey);
        }

        // 连接服务器
        public static void connect(string token)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.connect(token);
        }

        // 获取当前用户ID
        public static String getCurrentUserId()
        {
            if (IsEditor())
            {
                // Editor-only fallback value; it does not run while IsEditor returns false.
                return "";
            }
            return RongCloudAndroid.getCurrentUserId();
        }

        // 获取当前连接状态
        public static ConnectionStatus getCurrentConnectionStatus()
        {
            if (IsEditor())
            {
                return ConnectionStatus.NETWORK_UNAVAILABLE;
            }
            // The Android side returns an int, which is cast directly to ConnectionStatus. A value
            // outside the enum stays as an unnamed ConnectionStatus and does not throw.
            return (ConnectionStatus)RongCloudAndroid.getCurrentConnectionStatus();
        }

        // 退出连接
        public static void logout()
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.logout();
        }

        // 断开连接
        public static void disconnect()
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.disconnect();
        }

        // 发送普通消息
        public static void sendMessage(string message, string eventId)
        {
            if (IsEditor())
            {
                return;
            }
            // This is the raw-string overload that the other sendMessage variants funnel into;
            // message must already be the full outer JSON text.
            RongCloudAndroid.sendMessage(message, eventId);
        }

        /// <summary>
        /// Builds the JSON through toMessageJson and reuses the raw-string overload, so that
        /// overload's IsEditor check still applies.
        /// </summary>
        public static void sendMessage(Message message, string pushContent, string pushData, string eventId)
        {
            sendMessage(toMessageJson(message, pushContent, pushData).ToJson(), eventId);
        }
        // 发送消息
        public static void sendMessage(ConversationType type,
                                       string targetId,
                                       MessageContent content,
                                       string eventId,
                                       string pushContent = "",
                                       string pushData = "")
        {
            // Starts an empty outer object; the fields below are added by key, so the outer JSON
            // has exactly these five entries.
            JsonData messageJsonData = new JsonData();
            /** 消息内容封装 */
            JsonData contentJsonData = JsonMapper.ToObject(JsonUtility.ToJson(content));
            if (content.mentionedInfo != null)
            {
                // Overwrites the nested object with its JSON text, so mentionedInfo becomes an
                // escaped string value inside content.
                contentJsonData["mentionedInfo"] = JsonUtility.ToJson(content.mentionedInfo);
            }
            if (content.userInfo != null)
            {
                contentJsonData["userInfo"] = JsonUtility.ToJson(content.userInfo);
            }
            // The conversation type is sent as its int value rather than its name.
            messageJsonData["conversationType"] = (int)type;
            messageJsonData["targetId"] = targetId;
            messageJsonData["pushContent"] = pushContent;
            messageJsonData["pushData"] = pushData;
            // Content is stored as JSON text, so the outer message carries an escaped string. For
            // a type cast to 1 and target "u1", with default push values, the result is
            // {"conversationType":1,"targetId":"u1","pushContent":"","pushData":"","content":"{\"objectName\":...}"}.
            messageJsonData["content"] = contentJsonData.ToJson();

            sendMessage(messageJsonData.ToJson(), eventId);
        }

        /// <summary>
        /// Uses the same encoding as toMessageJson but forwards to the Android media-send entry
        /// point with the caller's eventId. The JSON is built before the IsEditor check.
        /// </summary>
        public static void sendMediaMessage(Message message, string pushContent, string pushData, string eventId)
        {
            JsonData messageJsonData = toMessageJson(message, pushContent, pushData);
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.sendMediaMessage(messageJsonData.ToJson(), eventId);
        }

        /// <summary>
        /// Same payload as the Message-based sendMessage, plus the isVoIPPush flag, which selects
        /// the three-argument Android sendMessage overload.
        /// </summary>
        public static void sendMessage(Message message, string pushContent, string pushData, bool isVoIPPush, string eventId)
        {
            JsonData messageJsonData = toMessageJson(message, pushContent, pushData);
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.sendMessage(messageJsonData.ToJson(), isVoIPPush, eventId);
        }

        /// <summary>
        /// Encodes a full Message for sending. The whole message is serialized, then content is
        /// replaced by a separately serialized copy and the two push fields are added.
        /// </summary>
        private static JsonData toMessageJson(Message message, string pushContent, string pushData)
        {
            // Serializing message.content on its own uses its runtime type, so subclass fields are
            // included in this text.
            JsonData contentJsonData = JsonMapper.ToObject(JsonUtility.ToJson(message.content));
            if (message.content.mentionedInfo != null)
            {
                contentJsonData["mentionedInfo"] = JsonUtility.ToJson(message.content.mentionedInfo);
            }
            if (message.content.userInfo != null)
            {
                contentJsonData["userInfo"] = JsonUtility.ToJson(message.content.userInfo);
            }
            // Serializing the whole Message keeps its other fields; only the content entry is
            // replaced below.
            JsonData messageJsonData = JsonMapper.ToObject(JsonUtility.ToJson(message));
            messageJsonData["pushContent"] = pushContent;
            messageJsonData["pushData"] = pushData;
            // Replaces whatever the whole-message serialization wrote under content with the
            // string built above. This gives content the same shape as in the
            // ConversationType-based sendMessage.
            messageJsonData["content"] = contentJsonData.ToJson();
            return messageJsonData;
        }

        // 发送定向消息接口
        public static void sendDirectionalMessage(ConversationType type,
                                                  string targetId,
                                                  MessageContent content,
                                                  string pushContent,
                                                  string pushData,
                                                  List<string> userIds,
                                                  string eventId)
        {
            // Builds the same content tree as sendMessage, including the string-encoded
            // mentionedInfo and userInfo.
            JsonData messageContent = JsonMapper.ToObject(JsonUtility.ToJson(content));
            if (content.mentionedInfo != null)
            {
                messageContent["mentionedInfo"] = JsonUtility.ToJson(content.mentionedInfo);
            }
            if (content.userInfo != null)
            {
                messageContent["userInfo"] = JsonUtility.ToJson(content.userInfo);
            }
            JsonData messageJsonData = new JsonData();
            messageJsonData["conversationType"] = (int)type;
            messageJsonData["targetId"] = targetId;
            messageJsonData["pushContent"] = pushContent;
            messageJsonData["pushData"] = pushData;
            // Here content is assigned as a JsonData tree, so it nests as a JSON object in the
            // output rather than as an escaped string as in sendMessage.
            messageJsonData["content"] = messageContent;
            // The recipient list is stored as JSON text: ["a","b"] becomes the string value
            // "[\"a\",\"b\"]".
            messageJsonData["userIds"] = JsonMapper.Serialize(userIds);
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.sendDirectionalMessage(messageJsonData.ToJson(), eventId);
        }

        // 清除会话消息
        public static void clearMessages(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            // Clears the messages of one conversation, identified by the int-cast type and the
            // target id.
            RongCloudAndroid.clearMessages((int)conversationType, targetId);
        }

        // 按类型和ID清除会话中的消息记录
        public static void deleteMessages(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            // Same arguments as clearMessages, but forwarded to the separate Android
            // deleteMessages entry point.
            RongCloudAndroid.deleteMessages((int)conversationType, targetId);
        }

        // 按消息ID删除会话中的消息记录
        public static void deleteMessages(int[] messagesIds)
        {
            // Serializes the ids to JSON array text and parses it back, so ToJson below yields
            // [3,7] for {3, 7}; an empty array gives [].
            JsonData jd = JsonMapper.ToObject(JsonMapper.Serialize(messagesIds));
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.deleteMessagesByIds(jd.ToJson());
        }

        // 清除时间戳之前的消息
        public static void cleanHistoryMessages(ConversationType conversationType, string targetId, long recordTime, bool cleanRemote)
        {
            if (IsEditor())
            {
                return;
            }
            // recordTime and cleanRemote go through unchanged; no range check is made here.
            RongCloudAndroid.cleanHistoryMessages((int)conversationType, targetId, recordTime, cleanRemote);
        }

        // 获取会话消息
        public static void getHistoryMessages(ConversationType conversationType, string targetId, int oldestMessageId, int count)
        {
            if (IsEditor())
            {
                return;
            }
            // Passes an empty objectName and true as the direction flag. Per the direction
            // overload below, true corresponds to GetMessageDirection.FRONT.
            RongCloudAndroid.getHistoryMessages((int)conversationType, targetId, "", oldestMessageId, count, true);
        }

        // 按消息类型获取会话消息
        public static void getHistoryMessages(ConversationType conversationType, string targetId, string objectName, int oldestMessageId, int count)
        {
            if (IsEditor())
            {
                return;
            }
            // Same as the overload above, but filtered by the caller's objectName.
            RongCloudAndroid.getHistoryMessages((int)conversationType, targetId, objectName, oldestMessageId, count, true);
        }

        // 按消息类型获取会话消息及方向
        public static void getHistoryMessages(ConversationType conversationType, string targetId, string objectName, int baseMessageId, int count, GetMessageDirection direction)
        {
            if (IsEditor())
            {
                return;
            }
            // Only FRONT maps to true; any other direction value sends false.
            RongCloudAndroid.getHistoryMessages((int)conversationType, targetId, objectName, baseMessageId, count, direction == GetMessageDirection.FRONT);
        }

        // 按消息时间段获取会话消息
        public static void getHistoryMessages(ConversationType conversationType, string targetId, long sentTime, int before, int after)
        {
            if (IsEditor())
            {
                return;
            }
            // Calls a different Android overload that selects messages around sentTime, taking the
            // before and after counts.
            RongCloudAndroid.getHistoryMessages((int)conversationType, targetId, sentTime, before, after);
        }

        // 获取远端历史消息
        public static void getRemoteHistoryMessages(ConversationType conversationType, string targetId, long dateTime, int count)
        {
            if (IsEditor())
            {
                return;
            }
            // dateTime and count are forwarded unchanged to the remote-history call.
            RongCloudAndroid.getRemoteHistoryMessages((int)conversationType, targetId, dateTime, count);
        }

        // 清除远端历史消息
        public static void cleanRemoteHistoryMessages(ConversationType conversationType, string targetId, long recordTime)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.cleanRemoteHistoryMessages((int)conversationType, targetId, recordTime);
        }

        // 删除指定会话中的指定消息
        public void deleteRemoteMessages(ConversationType conversationType, string targetId, Message[] messages)
        {
            if (IsEditor())
            {
                return;
            }
            // The Message array is serialized with JsonMapper directly, not element by element
            // with JsonUtility as in the list-based methods.
            RongCloudAndroid.deleteRemoteMessages((int)conversationType, targetId, JsonMapper.Serialize(messages));
        }

        // 搜索会话
        public static void searchConversations(string keyword, List<ConversationType> conversationTypes, List<string> objectNames)
        {
            // Enum values are cast to int in list order, giving the Android side a plain int
            // array.
            List<int> types = new List<int>();
            foreach (var t in conversationTypes)
            {
                types.Add((int)t);
            }
            JsonData jsondata = new JsonData();
            // Both entries hold JSON text, so when the casts give 1 and 3 the payload looks like
            // {"types":"[1,3]","objectNames":"[...]"}.
            jsondata["types"] = JsonMapper.Serialize(types);
            jsondata["objectNames"] = JsonMapper.Serialize(objectNames);
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.searchConversations(keyword, jsondata.ToJson());
        }

        // 搜索消息
        public static void searchMessages(ConversationType conversationType, string targetId, string keyword, int count, long beginTime)
        {
            if (IsEditor())
            {
                return;
            }
            // count and beginTime are forwarded unchanged; keyword is not checked for null or
            // empty here.
            RongCloudAndroid.searchMessages((int)conversationType, targetId, keyword, count, beginTime);
        }

        public static void searchMessagesByUser(ConversationType conversationType, string targetId, string userId, int count, long beginTime)
        {
            if (IsEditor())
            {
                return;
            }
            // Same shape as searchMessages, filtering by sender userId instead of keyword.
            RongCloudAndroid.searchMessagesByUser((int)conversationType, targetId, userId, count, beginTime);
        }

        // 设置消息为已读（针对 会话，文件消息，语音消息）
        public static void clearMessagesUnreadStatus(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            // Passes 0 as the timestamp; the overload below forwards the caller's value instead.
            RongCloudAndroid.clearMessagesUnreadStatus((int)conversationType, targetId, 0);
        }

        // 根据时间戳设置消息为已读（针对 会话，文件消息，语音消息）
        public static void clearMessagesUnreadStatus(ConversationType conversationType, string targetId, long timestamp)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.clearMessagesUnreadStatus((int)conversationType, targetId, timestamp);
        }

        // 设置消息的接收状态属性
        public static void setMessageReceivedStatus(int messageId, ReceivedStatus receivedStatus)
        {
            if (IsEditor())
            {
                return;
            }
            // The received status is sent as its int value.
            RongCloudAndroid.setMessageReceivedStatus(messageId, (int)receivedStatus);
        }

        // 插入发送消息
        public static void insertOutgoingMessage(ConversationType type, string targetId, SentStatus sentStatus, MessageContent content, long sentTime)
        {
            JsonData message = new JsonData();
            message["conversationType"] = (int)type;
            message["targetId"] = targetId;
            // Content is serialized alone by JsonUtility and stored as a string. The mentionedInfo
            // and userInfo re-encoding done on the send paths is not applied here.
            message["content"] = JsonUtility.ToJson(content);
            message["sentStatus"] = (int)sentStatus;
            if (IsEditor())
            {
                return;
            }
            // sentTime is forwarded unchanged; the overload without it passes 0.
            RongCloudAndroid.insertOutgoingMessage(message.ToJson(), sentTime);
        }

        public static void insertOutgoingMessage(ConversationType type, string targetId, SentStatus sentStatus, MessageContent content)
        {
            JsonData message = new JsonData();
            message["conversationType"] = (int)type;
            message["targetId"] = targetId;
            message["content"] = JsonUtility.ToJson(content);
            message["sentStatus"] = (int)sentStatus;
            if (IsEditor())
            {
                return;
            }
            // The sentTime-less variant sends 0 in its place.
            RongCloudAndroid.insertOutgoingMessage(message.ToJson(), 0);
        }

        // 插入接收消息
        public static void insertIncomingMessage(ConversationType type, string targetId, string senderUserId, ReceivedStatus receivedStatus, MessageContent content, long sentTime)
        {
            JsonData message = new JsonData();
            message["conversationType"] = (int)type;
            message["targetId"] = targetId;
            message["senderUserId"] = senderUserId;
            // As in insertOutgoingMessage, content is plain JsonUtility text stored as a string,
            // and senderUserId is added for the incoming direction.
            message["content"] = JsonUtility.ToJson(content);
            message["receivedStatus"] = (int)receivedStatus;
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.insertIncomingMessage(message.ToJson(), sentTime);
        }

        public static void insertIncomingMessage(ConversationType type, string targetId, string senderUserId, ReceivedStatus receivedStatus, MessageContent content)
        {
            JsonData message = new JsonData();
            message["conversationType"] = (int)type;
            message["targetId"] = targetId;
            message["senderUserId"] = senderUserId;
            message["content"] = JsonUtility.ToJson(content);
            message["receivedStatus"] = (int)receivedStatus;
            if (IsEditor())
            {
                return;
            }
            // The sentTime-less variant sends 0 in its place.
            RongCloudAndroid.insertIncomingMessage(message.ToJson(), 0);
        }

        // 获取会话
        public static void getConversation(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.getConversation((int)conversationType, targetId);
        }

        // 获取全部会话
        public static void getConversationList(List<ConversationType> conversationTypes)
        {
            if (IsEditor())
            {
                return;
            }
            // Sends count 0 and timestamp 0. The paged variant passes count and timeStamp in that
            // order, which is the reverse of its own parameter order.
            RongCloudAndroid.getConversationList(JsonMapper.Serialize(toConversationTypeList(conversationTypes)), 0, 0);
        }

        // 分页获取会话
        public static void getConversationListByPage(long timeStamp, int count, List<ConversationType> conversationTypes)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.getConversationList(JsonMapper.Serialize(toConversationTypeList(conversationTypes)), count, timeStamp);
        }

        /// <summary>
        /// Casts each enum to its int value, keeping order and duplicates. An empty list gives an
        /// empty list, which serializes as []. A null list throws when enumerated.
        /// </summary>
        private static List<int> toConversationTypeList(List<ConversationType> list)
        {
            List<int> ret = new List<int>();
            foreach (ConversationType item in list)
            {
                ret.Add((int)item);
            }
            return ret;
        }

        // 移除会话
        public static void removeConversation(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.removeConversation((int)conversationType, targetId);
        }

        // 设置会话提醒状态
        public static void setConversationNotificationStatus(ConversationType conversationType, string targetId, bool isBlock)
        {
            if (IsEditor())
            {
                return;
            }
            // isBlock is forwarded as a bool, not converted to an enum or int.
            RongCloudAndroid.setConversationNotificationStatus((int)conversationType, targetId, isBlock);
        }

        // 获取会话提醒状态
        public static void getConversationNotificationStatus(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.getConversationNotificationStatus((int)conversationType, targetId);
        }

        // 设置免打扰
        public static void setNotificationQuietHours(string startTime, int spanMinutes)
        {
            if (IsEditor())
            {
                return;
            }
            // startTime and spanMinutes go through unchanged, with no format or range check here.
            RongCloudAndroid.setNotificationQuietHours(startTime, spanMinutes);
        }

        // 移除免打扰
        public static void removeNotificationQuietHours()
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.removeNotificationQuietHours();
        }

        // 保存草稿
        public static void saveTextMessageDraft(ConversationType conversationType, string targetId, string content)
        {
            if (IsEditor())
            {
                return;
            }
            // The draft text is forwarded as-is, so an empty string is passed through rather than
            // treated as a removal.
            RongCloudAndroid.saveTextMessageDraft((int)conversationType, targetId, content);
        }

        // 获取草稿
        public static void getTextMessageDraft(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.getTextMessageDraft((int)conversationType, targetId);
        }

        // 会话置顶
        public static void setConversationToTop(ConversationType conversationType, string targetId, bool isTop)
        {
            if (IsEditor())
            {
                return;
            }
            // isTop is forwarded as a bool for the conversation named by type and target.
            RongCloudAndroid.setConversationToTop((int)conversationType, targetId, isTop);
        }

        // --------------------------- 消息未读数量 ---------------------------

        // 获取所有会话的未读消息数
        public static void getTotalUnreadCount()
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.getTotalUnreadCount();
        }

        // 按会话列表获取未读消息数
        public static void getTotalUnreadCount(List<Conversation> conversations)
        {
            List<string> list = new List<string>();
            foreach (Conversation item in conversations)
            {
                // Each Conversation becomes its own JSON text, and then the list of texts is
                // serialized. The result is an array of strings such as ["{...}","{...}"] rather
                // than an array of objects.
                list.Add(JsonUtility.ToJson(item));
            }
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.getTotalUnreadCount(JsonMapper.Serialize(list));
        }

        // 获取单个会话的未读消息数
        public static void getUnreadCount(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            // The single-conversation count sends "[]" as the type list argument.
            RongCloudAndroid.getUnreadCount((int)conversationType, targetId, "[]");
        }

        // 按会话类型列表获取未读消息数
        public static void getUnreadCount(List<ConversationType> conversationTypes)
        {
            if (IsEditor())
            {
                return;
            }
            // Passes 0 and null in place of a conversation type and target, and puts the
            // serialized type list in the third argument.
            RongCloudAndroid.getUnreadCount(0, null, JsonMapper.Serialize(toConversationTypeList(conversationTypes)));
        }

        // 按会话类型列表、免打扰消息状态获取未读消息数
        public static void getUnreadCount(List<ConversationType> conversationTypes, bool containBlocked)
        {
            if (IsEditor())
            {
                return;
            }
            // Uses a separate two-argument Android overload that takes the type list and the
            // containBlocked flag.
            RongCloudAndroid.getUnreadCount(JsonMapper.Serialize(toConversationTypeList(conversationTypes)), containBlocked);
        }


        // --------------------------- 聊天室功能 ---------------------------

        // 加入聊天室
        public static void joinChatRoom(string chatRoomId, int defMessageCount)
        {
            if (IsEditor())
            {
                return;
            }
            // defMessageCount is forwarded unchanged; joinExistChatRoom below takes the same
            // arguments.
            RongCloudAndroid.joinChatRoom(chatRoomId, defMessageCount);
        }

        // 获取聊天室信息
        public static void getChatRoomInfo(string chatRoomId, int defMemberCount, ChatRoomMemberOrder order)
        {
            if (IsEditor())
            {
                return;
            }
            // order is passed as the enum value itself, while the chat-room history call below
            // casts its order to int.
            RongCloudAndroid.getChatRoomInfo(chatRoomId, defMemberCount, order);
        }

        // 加入已存在的聊天室
        public static void joinExistChatRoom(string chatRoomId, int defMessageCount)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.joinExistChatRoom(chatRoomId, defMessageCount);
        }

        // 退出聊天室
        public static void quitChatRoom(string chatRoomId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.quitChatRoom(chatRoomId);
        }

        // 获取聊天室历史消息记录
        public static void getChatroomHistoryMessages(string targetId, long recordTime, int count, TimestampOrder order)
        {
            if (IsEditor())
            {
                return;
            }
            // The timestamp order enum is sent as its int value, along with recordTime and count
            // unchanged.
            RongCloudAndroid.getChatroomHistoryMessages(targetId, recordTime, count, (int)order);
        }

        // --------------------------- 黑名单 ---------------------------

        // 添加到黑名单
        public static void addToBlacklist(string userId)
        {
            if (IsEditor())
            {
                return;
            }
            // The user id is forwarded as-is; the blacklist methods below differ only in the
            // Android entry point they call.
            RongCloudAndroid.addToBlacklist(userId);
        }

        // 从黑名单移除指定用户
        public static void removeFromBlacklist(string userId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.removeFromBlacklist(userId);
        }

        // 从黑名单中获取某用户的状态
        public static void getBlacklistStatus(string userId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.getBlacklistStatus(userId);
        }

        // 获取黑名单列表
        public static void getBlacklist()
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.getBlacklist();
        }

        // -------------------------- 客服功能 -------------------------

        // 进入客服聊天
        public static void startCustomerService(string kefuId, CSCustomServiceInfo customServiceInfo)
        {
            if (IsEditor())
            {
                return;
            }
            // The profile is serialized whole by JsonUtility, including the fields
            // CSCustomServiceInfo presets to "" or an empty list.
            RongCloudAndroid.startCustomerService(kefuId, JsonUtility.ToJson(customServiceInfo));
        }

        // 直接转人工
        public static void switchToHumanMode(string kefuId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.switchToHumanMode(kefuId);
        }

        // 客服分组转接
        public static void selectCustomServiceGroup(string kefuId, string groupId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.selectCustomServiceGroup(kefuId, groupId);
        }

        // 机器人客服评估
        public static void evaluateCustomService(string kefuId, Boolean isRobotResolved, string knowledgeId)
        {
            if (IsEditor())
            {
                return;
            }
            // This is the robot evaluation overload. The human evaluation overload below is chosen
            // by its longer parameter list.
            RongCloudAndroid.evaluateCustomService(kefuId, isRobotResolved, knowledgeId);
        }

        // 人工客服评估
        public static void evaluateCustomService(string kefuId, int source, CSEvaSolveStatus solveStatus, string tagText, string suggest, string dialogId, string extra)
        {
            if (IsEditor())
            {
                return;
            }
            // solveStatus is cast to int; source, tag text, suggestion, dialog id and extra pass
            // through unchanged.
            RongCloudAndroid.evaluateCustomService(kefuId, source, (int)solveStatus, tagText, suggest, dialogId, extra);
        }

        // 退出客服聊天
        public static void stopCustomService(string kefuId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.stopCustomService(kefuId);
        }

        // 查询当前用户是否被@
        public static void getUnreadMentionedMessages(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            // Forwards the conversation key; any mentioned messages found are not returned by this
            // method.
            RongCloudAndroid.getUnreadMentionedMessages((int)conversationType, targetId);
        }

        // 撤回消息
        public static void recallMessage(int messageId, string pushContent)
        {
            if (IsEditor())
            {
                return;
            }
            // Identifies the message by its int id and forwards pushContent unchanged.
            RongCloudAndroid.recallMessage(messageId, pushContent);
        }

        // --------------------------- 消息已读回执 ---------------------------

        //  发送已读回执消息
        public static void sendReadReceiptMessage(ConversationType conversationType, string targetId, double timestamp)
        {
            if (IsEditor())
            {
                return;
            }
            // timestamp is a double here and in syncConversationReadStatus, while other time
            // values in this class are long.
            RongCloudAndroid.sendReadReceiptMessage((int)conversationType, targetId, timestamp);
        }

        // 发送已读回执请求
        public static void sendReadReceiptRequest(int messageId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.sendReadReceiptRequest(messageId);
        }

        // 发送已读回执响应
        public static void sendReadReceiptResponse(ConversationType conversationType, String targetId, List<Message> messageList)
        {
            List<string> list = new List<string>();
            foreach (Message item in messageList)
            {
                list.Add(JsonUtility.ToJson(item));
            }
            if (IsEditor())
            {
                return;
            }
            // Each message is serialized on its own with JsonUtility, giving an array of JSON
            // strings, as in getTotalUnreadCount.
            RongCloudAndroid.sendReadReceiptResponse((int)conversationType, targetId, JsonMapper.Serialize(list));
        }

        // 清空指定会话中的未读消息提示
        public static void syncConversationReadStatus(ConversationType conversationType, String targetId, double timestamp)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.syncConversationReadStatus((int)conversationType, targetId, timestamp);
        }

        // 发送正在输入状态
        public static void sendTypingStatus(ConversationType conversationType, String targetId, String typingStatus)
        {
            if (IsEditor())
            {
                return;
            }
            // typingStatus is a free-form string forwarded unchanged, not a TypingStatusMessage.
            RongCloudAndroid.sendTypingStatus((int)conversationType, targetId, typingStatus);
        }

        // 获取实时地理位置
        public static RealTimeLocationErrorCode getRealTimeLocation(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                // The editor fallback reports the conversation as unsupported; it does not run
                // while IsEditor returns false.
                return RealTimeLocationErrorCode.RC_REAL_TIME_LOCATION_CONVERSATION_NOT_SUPPORT;
            }
            // The int result is cast straight to RealTimeLocationErrorCode, so an unlisted code
            // stays as an unnamed enum value.
            return (RealTimeLocationErrorCode)RongCloudAndroid.getRealTimeLocation((int)conversationType, targetId);
        }

        // 开始共享地理位置
        public static void startRealTimeLocation(ConversationType conversationType, string targetId)
        {
            RongCloudAndroid.startRealTimeLocation((int)conversationType, targetId);
        }

        // 加入地理位置
        public static void joinRealTimeLocation(ConversationType conversationType, string targetId)
        {
            RongCloudAndroid.joinRealTimeLocation((int)conversationType, targetId);
        }

        // 退出地理位置
        public static void quitRealTimeLocation(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.quitRealTimeLocation((int)conversationType, targetId);
        }

        // 获取参与者列表
        public static void getRealTimeLocationParticipants(ConversationType conversationType, string targetId)
        {
            RongCloudAndroid.getRealTimeLocationParticipants((int)conversationType, targetId);
        }

        // 获取当前实时地理位置状态
        public static void getRealTimeLocationCurrentState(ConversationType conversationType, string targetId)
        {
            RongCloudAndroid.getRealTimeLocationCurrentState((int)conversationType, targetId);
        }

        // 设置实时地理位置事件回调
        public static void addRealTimeLocationListener(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            // Registers interest for one conversation; the matching removal is
            // removeRealTimeLocationObserver with the same type and target.
            RongCloudAndroid.addRealTimeLocationListener((int)conversationType, targetId);
        }

        // 移除实时地理位置监听器
        public static void removeRealTimeLocationObserver(ConversationType conversationType, string targetId)
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.removeRealTimeLocationObserver((int)conversationType, targetId);
        }

        // 获取离线消息存储时长
        public static void getOfflineMessageDuration()
        {
            if (IsEditor())
            {
                return;
            }
            RongCloudAndroid.getOfflineMessageDuration();
        }

        // 设置离线消息存储时长
        public static void setOfflineMessageDuration(int duration)
        {
            if (IsEditor())
            {
                return;
            }
            // duration is forwarded unchanged, with no range check here.
            RongCloudAndroid.setOfflineMessageDuration(duration);
        }
    }
}
