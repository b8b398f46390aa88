// Stand-in for the Agora RTC Unity SDK (agora_gaming_rtc.IRtcEngine and its callbacks): no audio; a data stream message loops back to the sender's own OnStreamMessage.
using System.Collections.Generic;

namespace agora_gaming_rtc
{
    public delegate void JoinChannelSuccessHandler(string channelName, uint uid, int elapsed);
    public delegate void LeaveChannelHandler(RtcStats stats);
    public delegate void UserJoinedHandler(uint uid, int elapsed);
    public delegate void UserOfflineHandler(uint uid, USER_OFFLINE_REASON reason);
    public delegate void VolumeIndicationHandler(AudioVolumeInfo[] speakers, int speakerNumber, int totalVolume);
    public delegate void UserMutedHandler(uint uid, bool muted);
    public delegate void SDKWarningHandler(int warn, string msg);
    public delegate void SDKErrorHandler(int error, string msg);
    public delegate void RtcStatsHandler(RtcStats stats);
    public delegate void AudioRouteChangedHandler(AUDIO_ROUTE route);
    public delegate void RequestTokenHandler();
    public delegate void ConnectionInterruptedHandler();
    public delegate void ConnectionLostHandler();
    public delegate void ClientRoleChangedHandler(CLIENT_ROLE oldRole, CLIENT_ROLE newRole);
    public delegate void StreamMessageHandler(uint userId, int streamId, string data, int length);
    public delegate void StreamMessageErrorHandler(uint userId, int streamId, int code, int missed, int cached);

    public struct RtcStats
    {
        public uint duration;
        public uint txBytes;
        public uint rxBytes;
        public ushort txKBitRate;
        public ushort rxKBitRate;
        public ushort txAudioKBitRate;
        public ushort rxAudioKBitRate;
        public uint users;
    }

    public class IRtcEngine
    {
        static IRtcEngine instance;

        public JoinChannelSuccessHandler OnJoinChannelSuccess;
        public LeaveChannelHandler OnLeaveChannel;
        public UserJoinedHandler OnUserJoined;
        public UserOfflineHandler OnUserOffline;
        public VolumeIndicationHandler OnVolumeIndication;
        public UserMutedHandler OnUserMuted;
        public SDKWarningHandler OnWarning;
        public SDKErrorHandler OnError;
        public RtcStatsHandler OnRtcStats;
        public AudioRouteChangedHandler OnAudioRouteChanged;
        public RequestTokenHandler OnRequestToken;
        public ConnectionInterruptedHandler OnConnectionInterrupted;
        public ConnectionLostHandler OnConnectionLost;
        public ClientRoleChangedHandler OnClientRoleChanged;
        public StreamMessageHandler OnStreamMessage;
        public StreamMessageErrorHandler OnStreamMessageError;

        readonly string appId;
        CLIENT_ROLE role = CLIENT_ROLE.AUDIENCE;
        string channel;
        uint localUid;
        bool speakerphone;
        int nextStreamId;
        readonly HashSet<int> streams = new HashSet<int>();

        IRtcEngine(string appId)
        {
            this.appId = appId;
        }

        /// <summary>One engine per process, as in the SDK.</summary>
        public static IRtcEngine GetEngine(string appId)
        {
            if (instance == null)
            {
                instance = new IRtcEngine(appId);
            }
            return instance;
        }

        public static string GetErrorDescription(int code)
        {
            // The SDK returns a readable description of the code; this stub only returns the text
            // "agora code" followed by the number.
            return "agora code " + code;
        }

        public int SetLogFilter(LOG_FILTER filter) { return 0; }

        public int SetChannelProfile(CHANNEL_PROFILE profile) { return 0; }

        public int SetClientRole(CLIENT_ROLE newRole)
        {
            CLIENT_ROLE old = role;
            role = newRole;
            if (channel != null && old != newRole && OnClientRoleChanged != null)
            {
                OnClientRoleChanged(old, newRole);
            }
            return 0;
        }

        public int SetEnableSpeakerphone(bool enabled)
        {
            speakerphone = enabled;
            return 0;
        }

        public bool IsSpeakerphoneEnabled() { return speakerphone; }

        public int JoinChannelByKey(string channelKey, string channelName, string optionalInfo, uint optionalUid)
        {
            return JoinChannel(channelName, optionalInfo, optionalUid);
        }

        public int JoinChannel(string channelName, string optionalInfo, uint optionalUid)
        {
            // The join completes within the call: OnJoinChannelSuccess fires synchronously with
            // the uid passed in, so 0 stays 0, and with elapsed 0. The SDK instead reports success
            // later through the callback and assigns a uid when 0 is given.
            channel = channelName;
            localUid = optionalUid;
            if (OnJoinChannelSuccess != null)
            {
                OnJoinChannelSuccess(channelName, optionalUid, 0);
            }
            return 0;
        }

        public int LeaveChannel()
        {
            if (channel == null)
            {
                return 0;
            }
            channel = null;
            streams.Clear();
            if (OnLeaveChannel != null)
            {
                // The stats passed here are all zero. The SDK fills them with the session's real
                // figures.
                OnLeaveChannel(new RtcStats());
            }
            return 0;
        }

        public int EnableAudioVolumeIndication(int interval, int smooth) { return 0; }
        public int EnableLocalAudio(bool enabled) { return 0; }
        public int MuteLocalAudioStream(bool mute) { return 0; }
        public int MuteAllRemoteAudioStreams(bool mute) { return 0; }
        public int MuteRemoteAudioStream(uint uid, bool mute) { return 0; }
        public int StartAudioMixing(string filePath, bool loopback, bool replace, int cycle, int playTime) { return 0; }
        public int StopAudioMixing() { return 0; }
        public int PauseAudioMixing() { return 0; }
        public int ResumeAudioMixing() { return 0; }
        public int AdjustAudioMixingVolume(int volume) { return 0; }
        public int GetAudioMixingDuration() { return 0; }
        public int GetAudioMixingCurrentPosition() { return 0; }
        public int StartAudioRecording(string filePath) { return 0; }
        public int StopAudioRecording() { return 0; }
        public int AdjustRecordingSignalVolume(int volume) { return 0; }
        public int AdjustPlaybackSignalVolume(int volume) { return 0; }
        public void Pause() { }
        public void Resume() { }

        public int CreateDataStream(bool reliable, bool ordered)
        {
            int id = nextStreamId++;
            streams.Add(id);
            return id;
        }

        /// <summary>The message is delivered to this engine's own OnStreamMessage (the loopback of the stand-in).</summary>
        public int SendStreamMessage(int streamId, string data)
        {
            if (!streams.Contains(streamId))
            {
                if (OnStreamMessageError != null)
                {
                    OnStreamMessageError(localUid, streamId, -2, 1, 0);
                }
                return -2;
            }
            // Delivery is synchronous, inside the send call. The length passed is the string's
            // character count, not a byte count.
            if (OnStreamMessage != null)
            {
                OnStreamMessage(localUid, streamId, data, data == null ? 0 : data.Length);
            }
            return 0;
        }
    }
}
