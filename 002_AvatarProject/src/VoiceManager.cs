/*
 * Wraps a single Agora RTC engine for voice rooms and data-stream messaging. Init must run before
 * any other member, because it creates mRtcEngine, which every wrapper dereferences. Init requests
 * microphone permission, hooks engine callbacks and starts in game command mode as audience.
 * JoinChannel fetches a token over HTTP, then joins either as audience or as broadcaster. Incoming
 * stream data is republished as an ExchangeModelDataNetEvent. SendStreamMessage creates its data
 * stream lazily, and a successful join resets it.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core;
using System;
using System.Collections.Generic;
using System.IO;
using FairyGUI;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Android;
using agora_gaming_rtc;

public class VoiceManager : IManager
{

    /// <summary>
    /// Null until Init assigns it; the RtcEngine property exposes the same instance.
    /// </summary>
    private IRtcEngine mRtcEngine;
    public IRtcEngine RtcEngine
    {
        get
        {
            return mRtcEngine;
        }
    }

    public void Init()
    {
        // Asks through both Unity's authorization call and the Android permission API; the Android
        // request only fires when permission is not yet granted.
        Application.RequestUserAuthorization(UserAuthorization.Microphone);

        if (!Permission.HasUserAuthorizedPermission(Permission.Microphone))
        {
            Permission.RequestUserPermission(Permission.Microphone);
        }

        mRtcEngine = IRtcEngine.GetEngine(SDKConfig.AgoraVoiceAPPID); 

        mRtcEngine.OnJoinChannelSuccess += (channelName, uid, elapsed) =>
        {
        };
        mRtcEngine.OnLeaveChannel += (stats) =>
        {
        };
        // Logs only when the last successful join set isGroup, which happens when it was called
        // with isMute true.
        mRtcEngine.OnUserJoined += (uid, elapsed) =>
        {
            if (isGroup)
            {
                 DebugHelper.Log(string.Format("有用户加入======================= callback uid {0} {1}", uid, elapsed));              
            }
           
        };
        mRtcEngine.OnUserOffline += (uid, reason) =>
        {
        };
        mRtcEngine.OnVolumeIndication += (speakers, speakerNumber, totalVolume) =>
        {
            for (int idx = 0; idx < speakerNumber; idx++)
            {
                string.Format("{0} onVolumeIndication {1} {2}", speakerNumber, speakers[idx].uid,
                    speakers[idx].volume);
            }
        };
        mRtcEngine.OnUserMuted += (uid, muted) =>
        {
            string.Format("onUserMuted callback uid {0} {1}", uid, muted);
        };
        mRtcEngine.OnWarning += (warn, msg) =>
        {
            string description = IRtcEngine.GetErrorDescription(warn);
            string.Format("onWarning callback {0} {1} {2}", warn, msg, description);
        };
        mRtcEngine.OnError += (error, msg) =>
        {
            string description = IRtcEngine.GetErrorDescription(error);
            string.Format("onError callback {0} {1} {2}", error, msg, description);
        };

        mRtcEngine.OnRtcStats += (stats) =>
        {
            string.Format(
                "onRtcStats callback duration {0}, tx: {1}, rx: {2}, tx kbps: {3}, rx kbps: {4}, tx(a) kbps: {5}, rx(a) kbps: {6} users {7}",
                stats.duration, stats.txBytes, stats.rxBytes, stats.txKBitRate, stats.rxKBitRate,
                stats.txAudioKBitRate, stats.rxAudioKBitRate, stats.users);
            int len = mRtcEngine.GetAudioMixingDuration();
            int pos = mRtcEngine.GetAudioMixingCurrentPosition();
            string.Format("Mixing File Meta {0}, {1}", len, pos);
        };


        mRtcEngine.OnAudioRouteChanged += (route) =>
        {
            string.Format("onAudioRouteChanged {0}", route);
        };


        mRtcEngine.OnRequestToken += () =>
        {
            string.Format("OnRequestToken");
        };


        mRtcEngine.OnConnectionInterrupted += () =>
        {
            string.Format("OnConnectionInterrupted");

        };

        mRtcEngine.OnConnectionLost += () =>
        {
            string.Format("OnConnectionLost");
        };

        mRtcEngine.OnClientRoleChanged += (oldRole, newRole) =>
        {

        };


        // Each received stream payload is wrapped in a new ExchangeModelDataNetEvent and raised
        // through EventManager, so listeners to that event get every message from every user.
        mRtcEngine.OnStreamMessage += (userId, streamId, data, length) =>
        {
            DebugHelper.Log("Receive  Stream Data----------from -------" + userId + "------streamid------" + streamId + "---------data--------" + data);
            ExchangeModelDataNetEvent netEvent = new ExchangeModelDataNetEvent();
            netEvent.data = data;
            EventManager.instance.Raise(netEvent);
        };
        mRtcEngine.OnStreamMessageError += (userId, streamId, code, missed, cached) =>
        {
            DebugHelper.Log("On Stream Error -------------" + code);
        };
        // This role is only a starting point; JoinChannel sets the role again from isMute before
        // joining.
        mRtcEngine.SetLogFilter(LOG_FILTER.INFO);

        mRtcEngine.SetChannelProfile(CHANNEL_PROFILE.GAME_COMMAND_MODE);
        mRtcEngine.SetClientRole(CLIENT_ROLE.AUDIENCE);
    }
    public void Update() { }
    public void LatedUpdate() { }
    public void Clear() { }
    public void Reset() { }
    /// <summary>
    /// 比较耳机模式 切换到 喇叭模式
    /// </summary>
    public int SetEnableSpeakerphone(bool speakerphone)
    {
        // Returns the engine's result code unchanged; the wrappers below pass their codes through
        // the same way.
        return mRtcEngine.SetEnableSpeakerphone(speakerphone);
    }

    public bool IsSpeakerphoneEnabled()
    {
        return  mRtcEngine.IsSpeakerphoneEnabled();
    }

    public int SetChannelProfile(CHANNEL_PROFILE cHANNEL_PROFILE)
    {
        return mRtcEngine.SetChannelProfile(cHANNEL_PROFILE);
    }

    public int SetClientRole(CLIENT_ROLE role)
    {
        return  mRtcEngine.SetClientRole(role);
    }
    /// <summary>
    /// Set only on a successful token fetch in JoinChannel; it controls the join logging.
    /// </summary>
    bool isGroup = false;
    /// <summary>
    /// 进入房间 开启语音
    /// </summary>
    public void JoinChannel(string channelID,bool isMute = true)
    {
        // Joining is asynchronous: the engine join happens inside the HTTP callback, so the method
        // returns before the channel is entered.
        DebugHelper.Log("进入房间=======开启语音");
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("roomId", channelID);
        // The room ID is sent as the roomId query value to fetch the channel token.
        HttpClient.instance.ReqGetHttp("/room/getThirdToken", dic, (string result) =>
        {
            try
            {
                TokenResult tokenResult = LitJson.JsonMapper.ToObject<TokenResult>(result);
                if (tokenResult.code == 200)
                {
                    // Both fields reset only on a 200 reply; the next SendStreamMessage then
                    // creates a fresh data stream for this channel.
                    isGroup = isMute;
                    StreamID = -1;
                    if (isMute)
                    {
                        // isMute true joins as audience (listen only); false joins as broadcaster.
                        mRtcEngine.SetClientRole(CLIENT_ROLE.AUDIENCE);
                    }
                    else
                    {
                        mRtcEngine.SetClientRole(CLIENT_ROLE.BROADCASTER);
                    }
                    string agoraToken = tokenResult.data.agoraRtcToken;
                    // The user ID is cast to uint, so a negative int uid would wrap to a large
                    // unsigned value.
                    mRtcEngine.JoinChannelByKey(agoraToken, channelID, "extra", (uint)MonoSingleton<AvatarManager>.instance.UserInfo.uid);
                }
                else
                {
                    // On any non-200 code the join goes ahead without a token, and isGroup,
                    // StreamID and the role stay as they were.
                    DebugHelper.LogError("Agora  Get  Token  Fail--------" + tokenResult.code);
                    //去请求Token 失败 直接进入语音 可能退出网络问题
                    mRtcEngine.JoinChannel(channelID, "extra", (uint)MonoSingleton<AvatarManager>.instance.UserInfo.uid);
                }
            }
            catch (Exception e)
            {
                // On a parse failure only a log line is written; no join is attempted and no state
                // changes.
                DebugHelper.LogError("AgoraTokenResult Json Excption--------" + e.ToString());
            }
        });

    }

    public int LeaveChannel()
    {
        // Leaving resets neither StreamID nor isGroup; a later JoinChannel success does that.
        return mRtcEngine.LeaveChannel();
    }

    /// <summary>
    /// smooth defaults to 3 when the caller passes only an interval.
    /// </summary>
    public int EnableAudioVolumeIndication(int interval, int smooth = 3)
    {
        return mRtcEngine.EnableAudioVolumeIndication(interval, smooth);
    }

    public int EnableLocalAudio(bool enabled)
    {       
            return mRtcEngine.EnableLocalAudio(enabled);
        
    }

    public int MuteLocalAudioStream(bool mute)
    {
        return mRtcEngine.MuteLocalAudioStream(mute);
    }

    public int MuteAllRemoteAudioStreams(bool mute)
    {
        return mRtcEngine.MuteAllRemoteAudioStreams(mute);
    }

    public int MuteRemoteAudioStream(uint uid, bool mute)
    {
        
            return mRtcEngine.MuteRemoteAudioStream(uid, mute);
       
    }

    /// <summary>
    /// playTime defaults to 0; all other mixing arguments go to the engine as given.
    /// </summary>
    public int StartAudioMixing(string filePath, bool loopback, bool replace, int cycle, int playTime = 0)
    {       
            return mRtcEngine.StartAudioMixing(filePath, loopback, replace, cycle, playTime);       
    }

    public int StopAudioMixing()
    {
            return mRtcEngine.StopAudioMixing();      
    }

    public int PauseAudioMixing()
    {
       return mRtcEngine.PauseAudioMixing();
    }

    public int ResumeAudioMixing()
    {
            return mRtcEngine.ResumeAudioMixing();
    }

    public int AdjustAudioMixingVolume(int volume)
    {
            return mRtcEngine.AdjustAudioMixingVolume(volume);
    }

    public int StartAudioRecording(string filePath)
    {
            return mRtcEngine.StartAudioRecording(filePath);        
    }

    public int StopAudioRecording()
    {
            return mRtcEngine.StopAudioRecording();
    }

    public int AdjustRecordingSignalVolume(int volume)
    {
            return mRtcEngine.AdjustRecordingSignalVolume(volume);      
    }

    public int AdjustPlaybackSignalVolume(int volume)
    {
            return mRtcEngine.AdjustPlaybackSignalVolume(volume);      
    }

    public void Pause()
    {
        mRtcEngine.Pause();
    }

    public void Resume()
    {
        mRtcEngine.Resume();
    }
    /// <summary>
    /// Values below zero mean no stream exists yet, or the last creation failed.
    /// </summary>
    int StreamID = -1;

    /// <summary>
    /// 发送 状态信息
    /// type:  userIn  userOut  micOn  micOff
    /// </summary>
    public int SendStreamMessage(string data)
    {
        //去创建stream
        if (StreamID < 0)
        {
            // Created with both flags set. A negative result is an error code: -5 logs 5, returns
            // -1 and leaves StreamID negative, so the next send tries to create the stream again.
            StreamID = mRtcEngine.CreateDataStream(true, true);
            if (StreamID < 0)
            {
                DebugHelper.LogError("Creat Stream Fail----------------" + (-StreamID));
                return -1;
            }
        }
        
            // Reuses the cached stream ID for every message until a successful JoinChannel resets
            // it.
            return mRtcEngine.SendStreamMessage(StreamID, data);      
       
    }

    /// <summary>
    /// 角色切换上麦
    /// </summary>
    public void OnMicro()
    {
        DebugHelper.Log("上麦======================================!!");
        // Switches to broadcaster without rejoining.
        mRtcEngine.SetClientRole(CLIENT_ROLE.BROADCASTER);
    }

    /// <summary>
    /// 角色切换下麦
    /// </summary>
    public void OutMicro(string roomId)
    {        
        DebugHelper.Log("下麦=====================================!!");
        // Switches back to audience; roomId is not used.
        mRtcEngine.SetClientRole(CLIENT_ROLE.AUDIENCE);
    }
}
/// <summary>
/// Reply shape for the token request; only code and data.agoraRtcToken are read here.
/// </summary>
public class TokenResult
{
    public int code;
    public TokenConfig data;
    public string message;
}
public class TokenConfig
{
   public string agoraRtcToken;
    public string rcImToken;
}
