/*
 * Keeps face-driving state for each user, keyed by uid, and feeds it to the Driven and
 * MySelfDriven helpers. Start registers an avatar: the local user's entry gets a MySelfDriven, and
 * other users cause a listener for ExchangeModelDataNetEvent to be attached. That listener queues
 * each parsed payload in netWorkExpressionInfo. Update does nothing until StartOrStopDriven(true)
 * is called. After that it runs the local user's data through MySelfDriven and Driven, then
 * applies at most one queued remote message per call. Stop and Dispose tear entries down.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AvatarProject
{
    public class DrivenManager
    {
        /// <summary>
        /// Used by Start whenever the caller passes Vector2.zero as depthValue.
        /// </summary>
        private Vector2 DefaultDepthValue = new Vector2(0.4176361f, 2.140524f);
        private bool mBeingDriven;
        private Driven mDriven;
        private MySelfDriven mMySelfDriven;
        /// <summary>
        /// The local user's key is UserInfo.uid.ToString(), and remote users are keyed by the
        /// "useid" string from their messages.
        /// </summary>
        private Dictionary<string, AvatarDrivenData> mDrivenData = new Dictionary<string, AvatarDrivenData>();
        /// <summary>
        /// First-in, first-out queue of parsed remote messages. OnExpressionChange fills it, and
        /// HandleOtherDrivenData takes one entry per Update call.
        /// </summary>
        private List<Dictionary<string, object>> netWorkExpressionInfo = new List<Dictionary<string, object>>();

        /// <summary>
        /// Builds fresh state for a newly registered avatar, with isNeedInitDriven set to true for
        /// every new entry.
        /// </summary>
        private AvatarDrivenData InitDrivenData(GameObject avatar, Vector2 depthValue, DrivenType type)
        {
            AvatarDrivenData avatarDrivenData = new AvatarDrivenData();
            avatarDrivenData.InitExpressions(avatar);
            avatarDrivenData.isNeedInitDriven = true;
            avatarDrivenData.drivenType = type;
            avatarDrivenData.depthVaule = depthValue;
            return avatarDrivenData;
        }

        public DrivenManager()
        {
            mDriven = new Driven();
        }

        public void ChangeDriven()
        {
            if (mDriven == null)
            {
                return;
            }
        }

        /// <summary>
        /// Gated by mBeingDriven. For the local user, CalculData's result is written back (after
        /// BeginDriven) only when IsSelfDriven is true; otherwise the stored entry keeps its
        /// previous value.
        /// </summary>
        public void Update()
        {
            if (!mBeingDriven)
            {
                return;
            }

            if (mDrivenData.Count > 0)
            {
                if (MonoSingleton<AvatarManager>.instance.UserInfo != null && mDrivenData.ContainsKey(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString()))
                {
                    string uid = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
                    AvatarDrivenData drivenData = mDrivenData[uid];
                    if (mMySelfDriven != null)
                    {
                        drivenData = mMySelfDriven.CalculData(drivenData);
                        if (mMySelfDriven.IsSelfDriven)
                        {
                            mDrivenData[uid] = mDriven.BeginDriven(drivenData);
                        }
                    }
                }
                // Remote messages are processed only while at least one entry exists, even if the
                // local user has none.
                HandleOtherDrivenData();
            }
        }

        /// <summary>
        /// An existing entry keeps its expression state and only receives the new type, transform
        /// and depth. A new entry for a remote uid also (re)subscribes the network handler.
        /// </summary>
        public void Start(string uid, GameObject avatar, Vector2 depthValue, DrivenType type = DrivenType.None)
        {
            if (depthValue == Vector2.zero)
            {
                depthValue = DefaultDepthValue; 
            }
            if (mDrivenData.ContainsKey(uid))
            {
                AvatarDrivenData oldDrivenData = mDrivenData[uid];
                oldDrivenData.drivenType = type;
                oldDrivenData.avatarTrs = avatar.transform;
                oldDrivenData.depthVaule = depthValue;
                mDrivenData[uid] = oldDrivenData;
            }
            else
            {
                AvatarDrivenData drivenData = InitDrivenData(avatar, depthValue, type);
                if (MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString().Equals(uid))
                {
                    InitMyselfDriven(drivenData);
                }
                else
                {
                    // Removing before adding keeps a single subscription however many remote
                    // avatars are started.
                    EventManager.instance.RemoveListener<ExchangeModelDataNetEvent>(OnExpressionChange);
                    EventManager.instance.AddListener<ExchangeModelDataNetEvent>(OnExpressionChange);
                }
                mDrivenData.Add(uid, drivenData);
            }
        }

        /// <summary>
        /// The entry stays in the dictionary while Driven.UninitDriven and MySelfDriven.ResetAvatar
        /// use it, and is disposed and removed only at the end.
        /// </summary>
        public void Stop(string uid)
        {
            // Stopping any one uid clears the shared flag, which pauses Update for all remaining
            // avatars until StartOrStopDriven(true) is called again.
            mBeingDriven = false;
            if (mDrivenData.ContainsKey(uid) && mDriven!=null)
            {
                mDriven.UninitDriven(mDrivenData[uid]);
            }
            if (MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString().Equals(uid))
            {
                if (mDrivenData.ContainsKey(uid))
                {
                    mMySelfDriven?.ResetAvatar(mDrivenData[uid]);
                }
                mMySelfDriven?.Stop();
            }
            if (mDrivenData.ContainsKey(uid))
            {
                mDrivenData[uid].DisPose();
                mDrivenData.Remove(uid);
            }
        }

        public void StartOrStopDriven(bool isStart)
        {
            mBeingDriven = isStart;
        }

        /// <summary>
        /// Serializes driving data to JSON and raises it as an ExchangeModelDataNetEvent. Its keys,
        /// including "useid", are the ones that OnExpressionChange and DecodeNetExpressionData read
        /// back, and m_Rotate is sent as its integer value.
        /// </summary>
        private void SendDrivenData(string uid, AvatarDrivenData data)
        {
            Dictionary<string, object> msg = new Dictionary<string, object>();
            msg.Add("msgid", 1);
            msg.Add("useid", uid);
            msg.Add("pitch", data.pitch);
            msg.Add("yaw", data.yaw);
            msg.Add("roll", data.roll);
            msg.Add("expression", data.m_Expressions);
            msg.Add("rotate", (int)data.m_Rotate);
            msg.Add("alignPoints", data.alignObjPoints);
            msg.Add("cameraW", data.CameraW);
            msg.Add("cameraH", data.CameraH);
            string str = Json.Serialize(msg);
            ExchangeModelDataNetEvent netEvent = new ExchangeModelDataNetEvent();
            netEvent.data = str;
            EventManager.instance.Raise(netEvent);
        }

        /// <summary>
        /// Overwrites fields of the existing entry for uid, so the caller must make sure the key
        /// exists. A missing pitch, yaw, roll, rotate or camera key leaves null, and Convert of
        /// null gives 0. For example, a message without rotate sets m_Rotate to (STRotateType)0.
        /// </summary>
        private AvatarDrivenData DecodeNetExpressionData(string uid, Dictionary<string, object> dic)
        {
            AvatarDrivenData avatarDrivenData = mDrivenData[uid];
            object exp = null;
            if (dic.TryGetValue("expression", out exp))
            {
                // If the stored value is not a float[], the cast yields null and m_Expressions
                // becomes null.
                float[] exps = exp as float[];
                avatarDrivenData.m_Expressions = exps;
            }

            object pitch = null;
            object yaw = null;
            object roll = null;
            object rotate = null;
            object alignPoints = null;
            object cameraW = null;
            object cameraH = null;

            dic.TryGetValue("pitch", out pitch);
            dic.TryGetValue("yaw", out yaw);
            dic.TryGetValue("roll", out roll);
            dic.TryGetValue("rotate", out rotate);
            dic.TryGetValue("cameraW", out cameraW);
            dic.TryGetValue("cameraH", out cameraH);
            avatarDrivenData.pitch = System.Convert.ToSingle(pitch);
            avatarDrivenData.yaw = System.Convert.ToSingle(yaw);
            avatarDrivenData.roll = System.Convert.ToSingle(roll);
            int irotate = System.Convert.ToInt32(rotate);
            avatarDrivenData.m_Rotate = (STRotateType)irotate;

            if (dic.TryGetValue("alignPoints", out alignPoints))
            {
                avatarDrivenData.alignObjPoints = alignPoints as Vector3[];
            }
            avatarDrivenData.CameraW = System.Convert.ToInt32(cameraW);
            avatarDrivenData.CameraH = System.Convert.ToInt32(cameraH);

            return avatarDrivenData;
        }

        /// <summary>
        /// Creates MySelfDriven on first use. Later calls only resume the existing instance with
        /// Play and do not pass it the new data.
        /// </summary>
        private void InitMyselfDriven(AvatarDrivenData data)
        {
            if (mMySelfDriven == null)
            {
                mMySelfDriven = new MySelfDriven(data);
            }
            else
            {
                mMySelfDriven.Play();
            }
        }

        /// <summary>
        /// Re-checks that the sender is remote and still registered, because it may have been
        /// stopped since the message was queued. It then decodes into the entry and runs
        /// BeginDriven. The message is dequeued in every case.
        /// </summary>
        private void HandleOtherDriven(Dictionary<string, object> dic)
        {
            string otherUid =System.Convert.ToString(dic["useid"]);
            if (!MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString().Equals(otherUid)
                && mDrivenData.ContainsKey(otherUid))
            {
                mDrivenData[otherUid] = DecodeNetExpressionData(otherUid, dic);
                if (mDriven != null)
                {
                    mDrivenData[otherUid] = mDriven.BeginDriven(mDrivenData[otherUid]);
                }
            }
            RemoveNetworkData(dic);
        }

        /// <summary>
        /// Only the oldest message is handled per Update call, so a backlog of n messages takes n
        /// calls to drain.
        /// </summary>
        private void HandleOtherDrivenData()
        {
            if (netWorkExpressionInfo.Count > 0)
            {
                HandleOtherDriven(netWorkExpressionInfo[0]);
            }
        }
        /// <summary>
        /// Parses the payload and queues it only for registered remote users. Messages from the
        /// local user or from unknown uids are dropped here.
        /// </summary>
        private void OnExpressionChange(ExchangeModelDataNetEvent singnaleNetEvent)
        {
            Dictionary<string, object> dic = Json.Deserialize(singnaleNetEvent.data) as Dictionary<string, object>;
            string otheruid = System.Convert.ToString(dic["useid"]);
            if (!MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString().Equals(otheruid) 
                && mDrivenData.ContainsKey(otheruid))
            {
                netWorkExpressionInfo.Add(dic);
            }
        }

        /// <summary>
        /// Clearing the dictionary empties it for every holder of the reference, so it must already
        /// be out of the queue's use.
        /// </summary>
        private void RemoveNetworkData(Dictionary<string, object> dic)
        {
            netWorkExpressionInfo.Remove(dic);
            dic.Clear();
            dic = null;
        }
        /// <summary>
        /// Stops every uid, destroys MySelfDriven, empties the queue, then drops Driven and the
        /// network listener.
        /// </summary>
        public void Dispose()
        {
            if (mDrivenData != null)
            {
                // Keys are copied first because Stop removes entries from mDrivenData while the
                // loop runs.
                List<string> uids = new List<string>(mDrivenData.Keys);
                foreach (string uid in uids)
                {
                    Stop(uid);
                }
            }
            if (mMySelfDriven != null)
            {
                mMySelfDriven.Destory();
            }
            if (netWorkExpressionInfo != null)
            {
                // Runs backwards because RemoveNetworkData removes each item from this same list.
                for (int i = netWorkExpressionInfo.Count - 1; i >= 0; i--)
                {
                    RemoveNetworkData(netWorkExpressionInfo[i]);
                }
            }
            mDriven = null;
            EventManager.instance.RemoveListener<ExchangeModelDataNetEvent>(OnExpressionChange);
        }
    }
}
