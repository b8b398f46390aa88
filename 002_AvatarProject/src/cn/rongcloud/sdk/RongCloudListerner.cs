/*
 * Receives callback messages as JSON strings and routes each one to a handler on RCEvent.
 * CommCallback parses the text, reads the "callback" field as a routing name and the "data" field
 * as the payload. It then matches the name against a fixed set of case-sensitive strings and
 * passes the payload, still as JsonData, to the matching RCEvent method. The hosting object is
 * kept across scene loads so that scene changes do not destroy the receiver. A name with no
 * matching case is logged and otherwise ignored.
 */
using cn.rongcloud.sdk;
using UnityEngine;

namespace cn.rongcloud.sdk
{
    /// <summary>
    /// Holds no fields, so each CommCallback call is parsed and dispatched without reference to
    /// earlier ones.
    /// </summary>
    public class RongCloudListerner : MonoBehaviour
    {
        void Awake()
        {
            // Without this, loading a new scene would destroy the listener along with the old
            // scene's objects.
            DontDestroyOnLoad(gameObject);
        }
        /// <summary>
        /// msg is expected to hold a "callback" string naming the event and a "data" value with its
        /// payload; for example {"callback":"connect","data":{...}} ends up in RCEvent.Connect with
        /// the inner object as its argument.
        /// </summary>
        public void CommCallback(string msg)
        {
            // Logs the raw text before parsing, so a message the JSON parser rejects still shows
            // up in the log.
            DebugHelper.Log($"CommCallback====================" + msg);
           
            // The parsed result is indexed by the keys "callback" and "data" below, so both keys
            // have to be present at the top level of the message.
            RongCloudJson.JsonData comMsg = RongCloudJson.JsonMapper.ToObject(msg);
            // The routing name is turned into a string and compared exactly in the switch, so
            // spelling and case must match a label, including the hyphenated pushmessage names.
            var call = comMsg["callback"].ToString();  //调用方法
            // The payload stays a JsonData node and is handed on unchanged; each RCEvent handler
            // picks out the fields it needs.
            var jsonData = comMsg["data"]; //消息体
            // Re-serialises only the payload, so the log shows the data part apart from the full
            // envelope logged above.
            DebugHelper.Log($"CommCallback============jsonData========" + jsonData.ToJson());
            
            // There is no default case: an unknown callback name falls through without error, and
            // the two log lines are its only trace.
            switch (call)
            {

                case "ConnectionStatus":  //监听连接状态
                    // Each case calls RCEvent.GetInstance() at dispatch time instead of caching it
                    // in a field of this class.
                    RCEvent.GetInstance().ConnectionStatus(jsonData);
                    break;
                case "OnReceiveMessageListerner":  //单聊监听
                    // The label must match the sender's spelling exactly, "Listerner" included;
                    // the handler name OnReceiveMessage is independent of it.
                    RCEvent.GetInstance().OnReceiveMessage(jsonData);
                    break;
                //连接状态
                case "connect":
                    // "connect" is a different name from "ConnectionStatus" above and goes to its
                    // own handler, RCEvent.Connect.
                    RCEvent.GetInstance().Connect(jsonData);
                    break;

                //发送消息
                case "SendMessageCallback":
                    // Several labels differ from their handler names, as SendMessageCallback does
                    // from SendMessage here, so find the handler from the case body and not from
                    // the label.
                    RCEvent.GetInstance().SendMessage(jsonData);
                    break;
                case "getChatRoomInfo":
                    RCEvent.GetInstance().GetChatRoomInfo(jsonData);
                    break;
                case "joinChatRoom":
                    RCEvent.GetInstance().JoinChatRoom(jsonData);
                    break;
                case "pushmessage-arrived":
                    // The two push notification names are lower case with hyphens and map to
                    // onNotificationMessageArrived and onNotificationMessageClicked.
                    RCEvent.GetInstance().onNotificationMessageArrived(jsonData);
                    break;
                case "pushmessage-clicked":
                    RCEvent.GetInstance().onNotificationMessageClicked(jsonData);
                    break;

                //消息管理
                case "clearMessages":
                    // From here through the chat room group, each label has the same spelling as
                    // the RCEvent method it calls.
                    RCEvent.GetInstance().clearMessages(jsonData);
                    break;
                case "deleteMessages":
                    RCEvent.GetInstance().deleteMessages(jsonData);
                    break;
                case "deleteMessagesByIds":
                    RCEvent.GetInstance().deleteMessagesByIds(jsonData);
                    break;
                case "deleteRemoteMessages":
                    RCEvent.GetInstance().deleteRemoteMessages(jsonData);
                    break;
                case "cleanHistoryMessages":
                    RCEvent.GetInstance().cleanHistoryMessages(jsonData);
                    break;
                case "getHistoryMessages":
                    RCEvent.GetInstance().getHistoryMessages(jsonData);
                    break;
                case "getHistoryMessagesByTimestamp":
                    RCEvent.GetInstance().getHistoryMessagesByTimestamp(jsonData);
                    break;
                case "getRemoteHistoryMessages":
                    RCEvent.GetInstance().getRemoteHistoryMessages(jsonData);
                    break;
                case "cleanRemoteHistoryMessages":
                    RCEvent.GetInstance().cleanRemoteHistoryMessages(jsonData);
                    break;
                case "searchConversations":
                    RCEvent.GetInstance().searchConversations(jsonData);
                    break;
                case "searchMessages":
                    RCEvent.GetInstance().searchMessages(jsonData);
                    break;
                case "clearMessagesUnreadStatus":
                    RCEvent.GetInstance().clearMessagesUnreadStatus(jsonData);
                    break;
                case "setMessageReceivedStatus":
                    RCEvent.GetInstance().setMessageReceivedStatus(jsonData);
                    break;

                //会话管理
                case "getUnreadCount":
                    // Conversation settings, quiet hours and listing follow the same one-to-one
                    // naming. A new callback needs both a case here and the matching RCEvent
                    // method.
                    RCEvent.GetInstance().getUnreadCount(jsonData);
                    break;
                case "getTotalUnreadCount":
                    RCEvent.GetInstance().getTotalUnreadCount(jsonData);
                    break;
                case "setConversationToTop":
                    RCEvent.GetInstance().setConversationToTop(jsonData);
                    break;
                case "getTextMessageDraft":
                    RCEvent.GetInstance().getTextMessageDraft(jsonData);
                    break;
                case "saveTextMessageDraft":
                    RCEvent.GetInstance().saveTextMessageDraft(jsonData);
                    break;
                case "removeNotificationQuietHours":
                    RCEvent.GetInstance().removeNotificationQuietHours(jsonData);
                    break;
                case "setNotificationQuietHours":
                    RCEvent.GetInstance().setNotificationQuietHours(jsonData);
                    break;
                case "getConversationNotificationStatus":
                    RCEvent.GetInstance().getConversationNotificationStatus(jsonData);
                    break;
                case "setConversationNotificationStatus":
                    RCEvent.GetInstance().setConversationNotificationStatus(jsonData);
                    break;
                case "removeConversation":
                    RCEvent.GetInstance().removeConversation(jsonData);
                    break;
                case "getConversationList":
                    RCEvent.GetInstance().getConversationList(jsonData);
                    break;
                case "getConversation":
                    RCEvent.GetInstance().getConversation(jsonData);
                    break;

                //黑名单管理
                case "addToBlacklist":
                    // Blacklist add, remove, status and list each have their own label and
                    // handler.
                    RCEvent.GetInstance().addToBlacklist(jsonData);
                    break;
                case "removeFromBlacklist":
                    RCEvent.GetInstance().removeFromBlacklist(jsonData);
                    break;
                case "getBlacklistStatus":
                    RCEvent.GetInstance().getBlacklistStatus(jsonData);
                    break;
                case "getBlacklist":
                    RCEvent.GetInstance().getBlacklist(jsonData);
                    break;

                //聊天室管理
                case "joinExistChatRoom":
                    RCEvent.GetInstance().joinExistChatRoom(jsonData);
                    break;
                case "quitChatRoom":
                    RCEvent.GetInstance().quitChatRoom(jsonData);
                    break;
                case "getChatroomHistoryMessages":
                    RCEvent.GetInstance().getChatroomHistoryMessages(jsonData);
                    break;

                //客服
                case "startCustomerService":
                    RCEvent.GetInstance().startCustomerService(jsonData);
                    break;

                //@消息
                case "getUnreadMentionedMessages":
                    RCEvent.GetInstance().getUnreadMentionedMessages(jsonData);
                    break;

                //已读回执
                case "recallMessage":
                    // recallMessage sits under the read-receipt heading, but headings are only
                    // comments and play no part in routing.
                    RCEvent.GetInstance().recallMessage(jsonData);
                    break;
                case "sendReadReceiptRequest":
                    RCEvent.GetInstance().sendReadReceiptRequest(jsonData);
                    break;
                case "sendReadReceiptResponse":
                    RCEvent.GetInstance().sendReadReceiptResponse(jsonData);
                    break;
                case "syncConversationReadStatus":
                    RCEvent.GetInstance().syncConversationReadStatus(jsonData);
                    break;

                //位置共享
                case "getRealTimeLocationParticipants":
                    RCEvent.GetInstance().getRealTimeLocationParticipants(jsonData);
                    break;
                // The label carries an "add" prefix that the handler name RealTimeLocationListener
                // drops.
                case "addRealTimeLocationListener":
                    RCEvent.GetInstance().RealTimeLocationListener(jsonData);
                    break;

                //离线消息
                case "getOfflineMessageDuration":
                    RCEvent.GetInstance().getOfflineMessageDuration(jsonData);
                    break;
                case "setOfflineMessageDuration":
                    RCEvent.GetInstance().setOfflineMessageDuration(jsonData);
                    break;

                //输入状态
                case "onTypingStatusChanged":
                    RCEvent.GetInstance().onTypingStatusChanged(jsonData);
                    break;

                //添加已读回执请求回调
                case "ReadReceiptListener":
                    // ReadReceiptListener and setReadReceiptListener, the last case, are separate
                    // labels routed to separate RCEvent methods.
                    RCEvent.GetInstance().ReadReceiptListener(jsonData);
                    break;

                //监听日志
                case "onRCLogInfoOccurred":
                    RCEvent.GetInstance().onRCLogInfoOccurred(jsonData);
                    break;

                //监听撤回事件
                case "onMessageRecalled":
                    RCEvent.GetInstance().onMessageRecalled(jsonData);
                    break;

                // onSyncConversationReadStatus is a different label from
                // syncConversationReadStatus above, and each reaches its own handler.
                case "onSyncConversationReadStatus":
                    RCEvent.GetInstance().onSyncConversationReadStatus(jsonData);
                    break;

                case "startRealTimeLocation":
                    // The real-time location start, join, quit and status names again use the same
                    // spelling for label and handler.
                    RCEvent.GetInstance().startRealTimeLocation(jsonData);
                    break;

                case "joinRealTimeLocation":
                    RCEvent.GetInstance().joinRealTimeLocation(jsonData);
                    break;

                case "quitRealTimeLocation":
                    RCEvent.GetInstance().quitRealTimeLocation(jsonData);
                    break;

                case "getRealTimeLocationCurrentStatus":
                    RCEvent.GetInstance().getRealTimeLocationCurrentStatus(jsonData);
                    break;

                case "insertIncomingMessage":
                    // insertIncomingMessage and insertOutgoingMessage go to handlers with the same
                    // names.
                    RCEvent.GetInstance().insertIncomingMessage(jsonData);
                    break;

                case "insertOutgoingMessage":
                    RCEvent.GetInstance().insertOutgoingMessage(jsonData);
                    break;

                case "setReadReceiptListener":
                    // This is the last case. Until a label is added here, a new callback name's
                    // data never reaches RCEvent.
                    RCEvent.GetInstance().setReadReceiptListener(jsonData);
                    break;
            }
        }       
    }
}
