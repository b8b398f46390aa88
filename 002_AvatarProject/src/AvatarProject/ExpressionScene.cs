/*
 * Exchanges head pose and blendshape data between users. SendExpressionData serializes a message
 * and sends it over the voice stream, but only when IsNeedOtherUserToMove is true. Incoming
 * ExchangeModelDataNetEvent payloads, subscribed to in Init, are deserialized and queued in
 * mNetExpressions. ExpressionData can queue an already parsed dictionary directly. A caller polls
 * GetExpressionData to take the newest message and copy its sender, pitch, yaw, roll and integer
 * blendshape pairs into the ref arguments.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.LWRP;
using FairyGUI;
using DG.Tweening;
using System.Collections.Generic;

namespace AvatarProject
{
    [SceneHandler(SceneData.ESceneName.ExpressionScene, "", "")]
    public class ExpressionScene : BaseScene
    {
        /// <summary>
        /// When false, outgoing sends are skipped, while incoming messages are still queued.
        /// </summary>
        public bool IsNeedOtherUserToMove = false;

        public override void Init()
        {
            EventManager.instance.AddListener<ExchangeModelDataNetEvent>(OnExpressionChange);
        }
        /// <summary>
        /// Received messages in arrival order; entries may be null and are removed only by
        /// GetExpressionData.
        /// </summary>
        List<Dictionary<string, object>> mNetExpressions = new List<Dictionary<string, object>>();
        public void SendExpressionData(string useid, float pitch, float yaw, float roll, Dictionary<string, string> expressionArray)
        {
            if (!IsNeedOtherUserToMove)
                return;
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // msgid is fixed at 1; the receiving side reads only useid, pitch, yaw, roll and
            // blendshapeArray.
            dic.Add("msgid", 1);
            dic.Add("useid", useid);
            dic.Add("pitch", pitch);
            dic.Add("yaw", yaw);
            dic.Add("roll", roll);
            // GetExpressionData expects this entry back as a nested object whose keys parse as
            // integers and whose values convert to int.
            dic.Add("blendshapeArray", expressionArray);
            string temp = Json.Serialize(dic);
            AvatarManager.Manager<VoiceManager>().SendStreamMessage(temp);
        }

        private void OnExpressionChange(ExchangeModelDataNetEvent singnaleNetEvent)
        {
            // Non-object JSON deserializes to null, which is still queued and later makes
            // GetExpressionData return false once; it is then dropped.
            Dictionary<string, object> dic = Json.Deserialize(singnaleNetEvent.data) as Dictionary<string, object>;
            ExpressionData(dic);
        }

        public void ExpressionData(Dictionary<string, object> dic)
        {
            mNetExpressions.Add(dic);
        }

        /// <summary>
        /// Returns false when the queue is empty, the newest entry is null, or it came from the
        /// local user; the entry taken is removed, with that sender's older entries.
        /// </summary>
        public bool GetExpressionData(ref string useid, ref Dictionary<int, int> expressionArray, ref float pitch, ref float yaw, ref float roll)
        {
            if (mNetExpressions.Count == 0)
                return false;
            // Takes the newest message; that sender's older ones are discarded, other senders' stay queued.
            Dictionary<string, object> dic= mNetExpressions[mNetExpressions.Count-1];
            mNetExpressions.RemoveAt(mNetExpressions.Count - 1);
            if (dic != null)
            {
                // The indexer throws KeyNotFoundException if a non-null message lacks useid, and
                // by then the message is already removed.
                string sender = Convert.ToString(dic["useid"]);
                // Example: queue [A1, B1, A2] takes A2, removes A1 and leaves [B1] for the next
                // call.
                mNetExpressions.RemoveAll(d => d != null && d.TryGetValue("useid", out object u) && Convert.ToString(u) == sender);
                // The local user's own messages are rejected only after the purge, so they still
                // clear that user's stale entries.
                if(sender == MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString())
                    return false;
                object valueMsgId = null;
                if (dic.TryGetValue("blendshapeArray", out valueMsgId))
                {
                    Dictionary<string, object> blendshapeArray = valueMsgId as Dictionary<string, object>;
                    if (blendshapeArray != null)
                    {
                        if (blendshapeArray.Count > 0)
                        {
                            Dictionary<string, object>.Enumerator enumerator = blendshapeArray.GetEnumerator();
                            while (enumerator.MoveNext())
                            {
                                // Keys must parse as integers or int.Parse throws; the message
                                // is already removed.
                                int key = int.Parse(enumerator.Current.Key);
                                int value = Convert.ToInt32(enumerator.Current.Value);
                                // Matching keys in the caller's dictionary are overwritten and
                                // keys absent from the message are kept, so values accumulate
                                // across calls.
                                if (!expressionArray.ContainsKey(key))
                                {
                                    expressionArray.Add(key, value);
                                }
                                else
                                    expressionArray[key] = value;
                            }
                        }
                    }
                }

                object pitchMsg = null;
                object yawMsg = null;
                object rollMsg = null;
                object userMsg = null;
                dic.TryGetValue("pitch", out pitchMsg);
                dic.TryGetValue("yaw", out yawMsg);
                dic.TryGetValue("roll", out rollMsg);
                dic.TryGetValue("useid", out userMsg);
                // A missing pose field yields null, which converts to 0; useid is read again here
                // and equals sender.
                pitch = Convert.ToSingle(pitchMsg);
                yaw= Convert.ToSingle(yawMsg);
                roll= Convert.ToSingle(rollMsg);
                useid = Convert.ToString(userMsg);
                return true;
            }

            return false;
        }


    }
}
