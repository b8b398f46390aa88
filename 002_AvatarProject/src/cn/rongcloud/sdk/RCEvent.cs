/*
 * Relays results from the IM SDK to static C# events. Each callback has an instance method that
 * invokes the matching event when it has subscribers, and most pass the raw JsonData through
 * untouched. OnReceiveMessage and GetChatRoomInfo convert first, into a Message plus a remaining
 * count and into a ChatRoomInfo. ToMessage does the message conversion: it splits the plain fields
 * from the content and picks the content type by objectName. The events are static, so a handler
 * added anywhere hears every raise until it is removed, whichever RCEvent instance raised it.
 */
using System;
using RongCloudJson;
using UnityEngine;

namespace cn.rongcloud.sdk
{
    /// <summary>
    /// Where the IM SDK's answers and pushes end: RongCloudListerner hands each native callback's
    /// data to the method of the same name, which raises the matching static event; Lua subscribes
    /// to the events through RCEventWrap ("RCEvent.connectEvent = RCEvent.connectEvent + f").
    /// </summary>
    public class RCEvent
    {
        /// <summary>
        /// This is null until the first GetInstance call creates it, and later calls return that
        /// same object. The class has no private constructor, so other instances can still be made
        /// with new, and they raise the same static events.
        /// </summary>
        private static RCEvent instance;

        public static RCEvent GetInstance()
        {
            if (instance == null)
            {
                instance = new RCEvent();
            }
            return instance;
        }

        /// <summary>
        /// Each static event is raised by the instance method of the same name, minus the Event
        /// suffix. Most events use CallBackData and get the callback's JsonData unparsed, so
        /// reading the payload is the handler's job.
        /// </summary>
        public static event CallBackData connectionStatusEvent;
        public static event CallBackData connectEvent;
        public static event CallBackData onTypingStatusChangedEvent;
        public static event CallBackData ReadReceiptListenerEvent;
        public static event CallBackData onRCLogInfoOccurredEvent;
        public static event CallBackData onMessageRecalledEvent;
        public static event CallBackData onSyncConversationReadStatusEvent;
        public static event CallBackData setReadReceiptListenerEvent;
        /// <summary>
        /// Unlike the JsonData events, this one is raised with a parsed Message and the count of
        /// messages still to come.
        /// </summary>
        public static event ReceiveDelegate onReceiveMessageEvent;
        public static event CallBackData sendMessageEvent;
        public static event CallBackData onNotificationMessageArrivedEvent;
        public static event CallBackData onNotificationMessageClickedEvent;
        public static event CallBackData clearMessagesEvent;
        public static event CallBackData deleteMessagesEvent;
        public static event CallBackData deleteMessagesByIdsEvent;
        public static event CallBackData deleteRemoteMessagesEvent;
        public static event CallBackData cleanHistoryMessagesEvent;
        public static event CallBackData getHistoryMessagesEvent;
        public static event CallBackData getHistoryMessagesByTimestampEvent;
        public static event CallBackData getRemoteHistoryMessagesEvent;
        public static event CallBackData cleanRemoteHistoryMessagesEvent;
        public static event CallBackData searchConversationsEvent;
        public static event CallBackData searchMessagesEvent;
        public static event CallBackData clearMessagesUnreadStatusEvent;
        public static event CallBackData setMessageReceivedStatusEvent;
        public static event CallBackData insertIncomingMessageEvent;
        public static event CallBackData insertOutgoingMessageEvent;
        /// <summary>
        /// This event is raised with a ChatRoomInfo built from the JSON, not with the JSON itself.
        /// </summary>
        public static event Action<ChatRoomInfo> getChatRoomInfoEvent;
        public static event CallBackData joinChatRoomEvent;
        public static event CallBackData joinExistChatRoomEvent;
        public static event CallBackData quitChatRoomEvent;
        public static event CallBackData getChatroomHistoryMessagesEvent;
        public static event CallBackData getUnreadCountEvent;
        public static event CallBackData getTotalUnreadCountEvent;
        public static event CallBackData setConversationToTopEvent;
        public static event CallBackData getTextMessageDraftEvent;
        public static event CallBackData saveTextMessageDraftEvent;
        public static event CallBackData removeNotificationQuietHoursEvent;
        public static event CallBackData setNotificationQuietHoursEvent;
        public static event CallBackData getConversationNotificationStatusEvent;
        public static event CallBackData setConversationNotificationStatusEvent;
        public static event CallBackData removeConversationEvent;
        public static event CallBackData getConversationListEvent;
        public static event CallBackData getConversationEvent;
        public static event CallBackData addToBlacklistEvent;
        public static event CallBackData removeFromBlacklistEvent;
        public static event CallBackData getBlacklistStatusEvent;
        public static event CallBackData getBlacklistEvent;
        public static event CallBackData startCustomerServiceEvent;
        public static event CallBackData getUnreadMentionedMessagesEvent;
        public static event CallBackData recallMessageEvent;
        public static event CallBackData sendReadReceiptRequestEvent;
        public static event CallBackData sendReadReceiptResponseEvent;
        public static event CallBackData syncConversationReadStatusEvent;
        public static event CallBackData getOfflineMessageDurationEvent;
        public static event CallBackData setOfflineMessageDurationEvent;
        public static event CallBackData startRealTimeLocationEvent;
        public static event CallBackData joinRealTimeLocationEvent;
        public static event CallBackData quitRealTimeLocationEvent;
        public static event CallBackData getRealTimeLocationParticipantsEvent;
        public static event CallBackData getRealTimeLocationCurrentStatusEvent;
        public static event CallBackData RealTimeLocationListenerEvent;

        /// <summary>
        /// The raisers below share one pattern. The null test skips the call when no handler is
        /// attached, because invoking an event with no subscribers throws NullReferenceException.
        /// Handlers run synchronously in subscription order, and an exception from one of them
        /// stops the rest and reaches the caller.
        /// </summary>
        public void ConnectionStatus(JsonData data)
        {
            if (connectionStatusEvent != null)
            {
                connectionStatusEvent(data);
            }
        }

        public void OnReceiveMessage(JsonData data)
        {
            // Parsing happens only inside this check, so with no subscriber the message JSON is
            // never converted.
            if (onReceiveMessageEvent != null)
            {
                // The body is the message itself, or {"message": ..., "left": n} with the count of
                // messages still to come.
                JsonData msgData = data.ContainsKey("message") ? data["message"] : data;
                // For example, {"message":{...},"left":3} raises with the Message built from the
                // inner object and 3. A bare message object has no "left" key and raises with 0.
                int left = data.ContainsKey("left") ? (int)data["left"] : 0;
                onReceiveMessageEvent(ToMessage(msgData), left);
            }
        }

        /// <summary>
        /// Connect and ConnectionStatus raise separate events, so a handler on connectEvent never
        /// sees what arrives through ConnectionStatus.
        /// </summary>
        public void Connect(JsonData data)
        {
            if (connectEvent != null)
            {
                connectEvent(data);
            }
        }

        public void SendMessage(JsonData data)
        {
            if (sendMessageEvent != null)
            {
                sendMessageEvent(data);
            }
        }

        /// <summary>
        /// The ChatRoomInfo is built only when someone listens. Each raise builds one fresh object,
        /// and every handler of that raise shares it.
        /// </summary>
        public void GetChatRoomInfo(JsonData data)
        {
            if (getChatRoomInfoEvent != null)
            {
                getChatRoomInfoEvent(new ChatRoomInfo(data));
            }
        }

        /// <summary>
        /// joinChatRoom and joinExistChatRoom raise different events, so a handler on
        /// joinChatRoomEvent hears nothing from joinExistChatRoom.
        /// </summary>
        public void JoinChatRoom(JsonData data)
        {
            if (joinChatRoomEvent != null)
            {
                joinChatRoomEvent(data);
            }
        }

        /// <summary>
        /// The raisers keep the SDK's callback casing, so some names start lower-case and others
        /// upper-case. Calls are matched by method name, so renaming a raiser stops its event from
        /// firing.
        /// </summary>
        public void onNotificationMessageArrived(JsonData data)
        {
            if (onNotificationMessageArrivedEvent != null)
            {
                onNotificationMessageArrivedEvent(data);
            }
        }

        public void onNotificationMessageClicked(JsonData data)
        {
            if (onNotificationMessageClickedEvent != null)
            {
                onNotificationMessageClickedEvent(data);
            }
        }

        /// <summary>
        /// The payload is handed on as it arrived, so any success or error fields are left for
        /// handlers to read.
        /// </summary>
        public void clearMessages(JsonData data)
        {
            if (clearMessagesEvent != null)
            {
                clearMessagesEvent(data);
            }
        }

        /// <summary>
        /// deleteMessages, deleteMessagesByIds and deleteRemoteMessages each raise their own event,
        /// so handlers must subscribe to the one that matches the request they made.
        /// </summary>
        public void deleteMessages(JsonData data)
        {
            if (deleteMessagesEvent != null)
            {
                deleteMessagesEvent(data);
            }
        }

        public void deleteMessagesByIds(JsonData data)
        {
            if (deleteMessagesByIdsEvent != null)
            {
                deleteMessagesByIdsEvent(data);
            }
        }

        public void deleteRemoteMessages(JsonData data)
        {
            if (deleteRemoteMessagesEvent != null)
            {
                deleteRemoteMessagesEvent(data);
            }
        }

        public void cleanHistoryMessages(JsonData data)
        {
            if (cleanHistoryMessagesEvent != null)
            {
                cleanHistoryMessagesEvent(data);
            }
        }

        /// <summary>
        /// The four history queries (plain, by timestamp, remote and chat room) each have a
        /// separate event, so one query's answer never reaches another query's handlers.
        /// </summary>
        public void getHistoryMessages(JsonData data)
        {
            if (getHistoryMessagesEvent != null)
            {
                getHistoryMessagesEvent(data);
            }
        }

        public void getHistoryMessagesByTimestamp(JsonData data)
        {
            if (getHistoryMessagesByTimestampEvent != null)
            {
                getHistoryMessagesByTimestampEvent(data);
            }
        }

        public void getRemoteHistoryMessages(JsonData data)
        {
            if (getRemoteHistoryMessagesEvent != null)
            {
                getRemoteHistoryMessagesEvent(data);
            }
        }

        public void cleanRemoteHistoryMessages(JsonData data)
        {
            if (cleanRemoteHistoryMessagesEvent != null)
            {
                cleanRemoteHistoryMessagesEvent(data);
            }
        }

        public void searchConversations(JsonData data)
        {
            if (searchConversationsEvent != null)
            {
                searchConversationsEvent(data);
            }
        }

        public void searchMessages(JsonData data)
        {
            if (searchMessagesEvent != null)
            {
                searchMessagesEvent(data);
            }
        }

        /// <summary>
        /// Like the other status setters, this forwards the payload and changes no state of its
        /// own.
        /// </summary>
        public void clearMessagesUnreadStatus(JsonData data)
        {
            if (clearMessagesUnreadStatusEvent != null)
            {
                clearMessagesUnreadStatusEvent(data);
            }
        }

        public void setMessageReceivedStatus(JsonData data)
        {
            if (setMessageReceivedStatusEvent != null)
            {
                setMessageReceivedStatusEvent(data);
            }
        }

        /// <summary>
        /// The unread count for one target and the total unread count use separate events, so a
        /// handler waiting for one never receives the other.
        /// </summary>
        public void getUnreadCount(JsonData data)
        {
            if (getUnreadCountEvent != null)
            {
                getUnreadCountEvent(data);
            }
        }

        /// <summary>
        /// The single-conversation query and the list query raise different events, even though
        /// both carry conversation JSON.
        /// </summary>
        public void getConversation(JsonData data)
        {
            if (getConversationEvent != null)
            {
                getConversationEvent(data);
            }
        }

        public void getConversationList(JsonData data)
        {
            if (getConversationListEvent != null)
            {
                getConversationListEvent(data);
            }
        }

        public void removeConversation(JsonData data)
        {
            if (removeConversationEvent != null)
            {
                removeConversationEvent(data);
            }
        }

        /// <summary>
        /// The set and get calls for a conversation's notification status are split, so a handler
        /// can tell which request the answer belongs to by the event it came through.
        /// </summary>
        public void setConversationNotificationStatus(JsonData data)
        {
            if (setConversationNotificationStatusEvent != null)
            {
                setConversationNotificationStatusEvent(data);
            }
        }

        public void getConversationNotificationStatus(JsonData data)
        {
            if (getConversationNotificationStatusEvent != null)
            {
                getConversationNotificationStatusEvent(data);
            }
        }

        /// <summary>
        /// Quiet hours have one event for setting them and one for removing them.
        /// </summary>
        public void setNotificationQuietHours(JsonData data)
        {
            if (setNotificationQuietHoursEvent != null)
            {
                setNotificationQuietHoursEvent(data);
            }
        }

        public void removeNotificationQuietHours(JsonData data)
        {
            if (removeNotificationQuietHoursEvent != null)
            {
                removeNotificationQuietHoursEvent(data);
            }
        }

        /// <summary>
        /// Saving and reading a draft each have their own event, and each event receives that
        /// call's JSON unchanged.
        /// </summary>
        public void saveTextMessageDraft(JsonData data)
        {
            if (saveTextMessageDraftEvent != null)
            {
                saveTextMessageDraftEvent(data);
            }
        }

        public void getTextMessageDraft(JsonData data)
        {
            if (getTextMessageDraftEvent != null)
            {
                getTextMessageDraftEvent(data);
            }
        }

        public void setConversationToTop(JsonData data)
        {
            if (setConversationToTopEvent != null)
            {
                setConversationToTopEvent(data);
            }
        }

        public void getTotalUnreadCount(JsonData data)
        {
            if (getTotalUnreadCountEvent != null)
            {
                getTotalUnreadCountEvent(data);
            }
        }

        /// <summary>
        /// The four blacklist calls (add, remove, status and list) each raise a distinct event.
        /// </summary>
        public void addToBlacklist(JsonData data)
        {
            if (addToBlacklistEvent != null)
            {
                addToBlacklistEvent(data);
            }
        }

        public void removeFromBlacklist(JsonData data)
        {
            if (removeFromBlacklistEvent != null)
            {
                removeFromBlacklistEvent(data);
            }
        }

        public void getBlacklistStatus(JsonData data)
        {
            if (getBlacklistStatusEvent != null)
            {
                getBlacklistStatusEvent(data);
            }
        }

        public void getBlacklist(JsonData data)
        {
            if (getBlacklistEvent != null)
            {
                getBlacklistEvent(data);
            }
        }

        public void joinExistChatRoom(JsonData data)
        {
            if (joinExistChatRoomEvent != null)
            {
                joinExistChatRoomEvent(data);
            }
        }

        /// <summary>
        /// Quitting a chat room is separate from both join events.
        /// </summary>
        public void quitChatRoom(JsonData data)
        {
            if (quitChatRoomEvent != null)
            {
                quitChatRoomEvent(data);
            }
        }

        public void getChatroomHistoryMessages(JsonData data)
        {
            if (getChatroomHistoryMessagesEvent != null)
            {
                getChatroomHistoryMessagesEvent(data);
            }
        }

        /// <summary>
        /// This forwards the customer service answer as raw JSON with no parsing.
        /// </summary>
        public void startCustomerService(JsonData data)
        {
            if (startCustomerServiceEvent != null)
            {
                startCustomerServiceEvent(data);
            }
        }

        public void getUnreadMentionedMessages(JsonData data)
        {
            if (getUnreadMentionedMessagesEvent != null)
            {
                getUnreadMentionedMessagesEvent(data);
            }
        }

        /// <summary>
        /// recallMessage answers a recall request, while onMessageRecalled below raises its own
        /// event, so listening to one does not cover the other.
        /// </summary>
        public void recallMessage(JsonData data)
        {
            if (recallMessageEvent != null)
            {
                recallMessageEvent(data);
            }
        }

        /// <summary>
        /// The read receipt request, the response, ReadReceiptListener and setReadReceiptListener
        /// each map to their own event.
        /// </summary>
        public void sendReadReceiptRequest(JsonData data)
        {
            if (sendReadReceiptRequestEvent != null)
            {
                sendReadReceiptRequestEvent(data);
            }
        }

        public void sendReadReceiptResponse(JsonData data)
        {
            if (sendReadReceiptResponseEvent != null)
            {
                sendReadReceiptResponseEvent(data);
            }
        }

        /// <summary>
        /// syncConversationReadStatus and onSyncConversationReadStatus raise separate events, and
        /// neither one triggers the other.
        /// </summary>
        public void syncConversationReadStatus(JsonData data)
        {
            if (syncConversationReadStatusEvent != null)
            {
                syncConversationReadStatusEvent(data);
            }
        }

        /// <summary>
        /// The realtime location calls (start, join, quit, participants, current status and the
        /// listener) each have their own event.
        /// </summary>
        public void getRealTimeLocationParticipants(JsonData data)
        {
            if (getRealTimeLocationParticipantsEvent != null)
            {
                getRealTimeLocationParticipantsEvent(data);
            }
        }

        public void RealTimeLocationListener(JsonData data)
        {
            if (RealTimeLocationListenerEvent != null)
            {
                RealTimeLocationListenerEvent(data);
            }
        }

        /// <summary>
        /// Getting and setting the offline message duration use separate events, and neither
        /// converts the JSON.
        /// </summary>
        public void getOfflineMessageDuration(JsonData data)
        {
            if (getOfflineMessageDurationEvent != null)
            {
                getOfflineMessageDurationEvent(data);
            }
        }

        public void setOfflineMessageDuration(JsonData data)
        {
            if (setOfflineMessageDurationEvent != null)
            {
                setOfflineMessageDurationEvent(data);
            }
        }

        /// <summary>
        /// Typing status arrives here as raw JSON. The TypingStatusMessage type is only used when
        /// ToMessage parses a message's content.
        /// </summary>
        public void onTypingStatusChanged(JsonData data)
        {
            if (onTypingStatusChangedEvent != null)
            {
                onTypingStatusChangedEvent(data);
            }
        }

        public void ReadReceiptListener(JsonData data)
        {
            if (ReadReceiptListenerEvent != null)
            {
                ReadReceiptListenerEvent(data);
            }
        }

        /// <summary>
        /// SDK log information is forwarded as raw JSON, like the other callbacks.
        /// </summary>
        public void onRCLogInfoOccurred(JsonData data)
        {
            if (onRCLogInfoOccurredEvent != null)
            {
                onRCLogInfoOccurredEvent(data);
            }
        }

        public void onMessageRecalled(JsonData data)
        {
            if (onMessageRecalledEvent != null)
            {
                onMessageRecalledEvent(data);
            }
        }

        public void onSyncConversationReadStatus(JsonData data)
        {
            if (onSyncConversationReadStatusEvent != null)
            {
                onSyncConversationReadStatusEvent(data);
            }
        }

        public void startRealTimeLocation(JsonData data)
        {
            if (startRealTimeLocationEvent != null)
            {
                startRealTimeLocationEvent(data);
            }
        }

        public void joinRealTimeLocation(JsonData data)
        {
            if (joinRealTimeLocationEvent != null)
            {
                joinRealTimeLocationEvent(data);
            }
        }

        public void quitRealTimeLocation(JsonData data)
        {
            if (quitRealTimeLocationEvent != null)
            {
                quitRealTimeLocationEvent(data);
            }
        }

        public void getRealTimeLocationCurrentStatus(JsonData data)
        {
            if (getRealTimeLocationCurrentStatusEvent != null)
            {
                getRealTimeLocationCurrentStatusEvent(data);
            }
        }

        /// <summary>
        /// Inserting incoming and inserting outgoing messages raise separate events. Both carry raw
        /// JSON, not a parsed Message.
        /// </summary>
        public void insertIncomingMessage(JsonData data)
        {
            if (insertIncomingMessageEvent != null)
            {
                insertIncomingMessageEvent(data);
            }
        }

        public void insertOutgoingMessage(JsonData data)
        {
            if (insertOutgoingMessageEvent != null)
            {
                insertOutgoingMessageEvent(data);
            }
        }

        /// <summary>
        /// This is distinct from ReadReceiptListener above, which raises ReadReceiptListenerEvent
        /// instead.
        /// </summary>
        public void setReadReceiptListener(JsonData data)
        {
            if (setReadReceiptListenerEvent != null)
            {
                setReadReceiptListenerEvent(data);
            }
        }

        /// <summary>
        /// A message from its JSON: the plain fields as they are, the content by its object name
        /// (a JSON object, or JSON text in a string).
        /// </summary>
        public static Message ToMessage(JsonData data)
        {
            // Every key except "content" is copied so that JsonUtility fills the plain fields
            // first. The content's type depends on objectName, which is only known once those
            // fields are read.
            JsonData plain = new JsonData();
            // This counts the copied keys. With none, the literal "{}" is parsed, which gives a
            // Message with default field values.
            int fields = 0;
            foreach (string key in data.Keys)
            {
                if (key != "content")
                {
                    plain[key] = data[key];
                    fields++;
                }
            }
            // JsonUtility ignores keys that match no serialized field and leaves fields that are
            // missing from the JSON at their defaults.
            Message msg = JsonUtility.FromJson<Message>(fields > 0 ? plain.ToJson() : "{}");
            // When "content" is missing or null, msg.content keeps whatever FromJson left in it.
            if (data.ContainsKey("content") && data["content"] != null)
            {
                JsonData content = data["content"];
                // Content can arrive as an object or as JSON text inside a string. A string is
                // parsed as it is, and an object is serialized again first. For example,
                // "content":"{\"content\":\"hi\"}" is parsed from {"content":"hi"}.
                string json = content.IsString ? content.ToString() : content.ToJson();
                // A null or unmatched objectName falls to the default branch, which keeps only the
                // base MessageContent fields.
                switch (msg.objectName)
                {
                    case ObjectName.Text:
                        msg.content = JsonUtility.FromJson<TextMessage>(json);
                        break;
                    case ObjectName.Location:
                        msg.content = JsonUtility.FromJson<LocationMessage>(json);
                        break;
                    case ObjectName.Voice:
                        msg.content = JsonUtility.FromJson<VoiceMessage>(json);
                        break;
                    case ObjectName.Command:
                        msg.content = JsonUtility.FromJson<CommandMessage>(json);
                        break;
                    case ObjectName.GroupNotification:
                        msg.content = JsonUtility.FromJson<GroupNotificationMessage>(json);
                        break;
                    case ObjectName.TypingStatus:
                        msg.content = JsonUtility.FromJson<TypingStatusMessage>(json);
                        break;
                    default:
                        msg.content = JsonUtility.FromJson<MessageContent>(json);
                        break;
                }
            }
            return msg;
        }
    }
}
