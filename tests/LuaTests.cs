/*
 * Drives the Lua main state that LuaClient holds once AvatarManager has loaded the Lua manager.
 * The tests cover screen switching and event listeners from Lua, RongCloud callbacks reaching C#
 * and Lua handlers, arrays sent to the native SDK as JSON, and the KCP connection against a UDP
 * echo peer on loopback. The Lua state persists across tests, so Lua globals and the Lua RCEvent
 * handlers stay in place. C# subscriptions, net handlers and connections are undone in finally
 * blocks.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AvatarProject;
using cn.rongcloud.sdk;
using LuaInterface;
using UnityEngine;
using Xunit;

// The Lua host, the IM facade and the long connection: through LuaClient as AvatarManager registers and starts it.
public class LuaTests
{
    /// <summary>
    /// Loads the Lua manager only when no main state exists yet and steps frames until its callback
    /// fires; later calls reuse the same state.
    /// </summary>
    internal static LuaState Lua()
    {
        App.Boot();
        if (LuaClient.GetMainState() == null)
        {
            bool ready = false;
            AvatarManager.GetInstance().LoadLuaMgr(() => ready = true);
            Assert.True(App.StepUntil(() => ready), "LoadLuaMgr never called back");
        }
        return LuaClient.GetMainState();
    }

    static RongCloudListerner Listener()
    {
        // the object the native SDK sends its callbacks to by name
        var go = GameObject.Find("RongCloud") ?? new GameObject("RongCloud");
        // An existing listener component is reused, so repeated calls never add a second receiver
        // for the same callback.
        return go.GetComponent<RongCloudListerner>() ?? go.AddComponent<RongCloudListerner>();
    }

    [Fact]
    public void LuaSwitchesScreensThroughBoundClassesAndHandlesEventsTheAppRaises()
    {
        var lua = Lua();
        // The pause listener counts into a Lua global, and SceneManager is looked up by type so
        // the switch goes through the bound classes.
        lua.DoString(@"
            paused = 0
            EventManager.instance:AddListener(eSimpleEventID.AR_ApplicationPause, function(e) paused = paused + 1 end)
            AvatarManager.Manager(typeof(AvatarProject.SceneManager)):SwitchScene(AvatarProject.SceneData.ESceneName.PersonBg)");
        // The scene switch completes over later frames, so the test steps frames until it does.
        Assert.True(App.StepUntil(() => AvatarManager.Manager<SceneManager>().CurrentOpenType == SceneData.ESceneName.PersonBg));
        Assert.True(lua.DoString<bool>(@"local sm = AvatarManager.Manager(typeof(AvatarProject.SceneManager))
            return sm.CurrentOpenType == AvatarProject.SceneData.ESceneName.PersonBg and sm:IsContainPanel(AvatarProject.SceneData.ESceneName.PersonBg)"));

        PlayerLoopStandIn.ApplicationPause(true);
        Assert.Equal(1, lua.DoString<int>("return paused"));
    }

    [Fact]
    public void ALuaListenerAddedTwiceRunsOnceAndStopsWhenRemoved()
    {
        var lua = Lua();
        // The same function is added twice. If duplicates ran, calls would be 2 after the first
        // pause. If removal failed, the second pause would push it past 1.
        lua.DoString(@"
            calls = 0
            onPause = function(e) calls = calls + 1 end
            EventManager.instance:AddListener(eSimpleEventID.AR_ApplicationPause, onPause)
            EventManager.instance:AddListener(eSimpleEventID.AR_ApplicationPause, onPause)");
        PlayerLoopStandIn.ApplicationPause(true);
        lua.DoString("EventManager.instance:RemoveListener(eSimpleEventID.AR_ApplicationPause, onPause)");
        PlayerLoopStandIn.ApplicationPause(true);
        Assert.Equal(1, lua.DoString<int>("return calls"));
    }

    [Fact]
    public void NativeImCallbacksReachTheirLuaHandlers()
    {
        var lua = Lua();
        // The handlers are appended to the static RCEvent delegates with + and are never removed,
        // so they stay in place for later tests.
        lua.DoString(@"
            local RCEvent = cn.rongcloud.sdk.RCEvent
            RCEvent.connectEvent = RCEvent.connectEvent + function(data) connected = data['userId']:ToString() end
            RCEvent.onReceiveMessageEvent = RCEvent.onReceiveMessageEvent + function(msg, left) received = msg.content.content .. '/' .. msg.targetId .. '/' .. left end");
        var listener = Listener();
        // CommCallback takes a JSON envelope: the callback name chooses the event, and the data
        // object becomes its argument.
        listener.CommCallback("{\"callback\":\"connect\",\"data\":{\"userId\":\"u1\"}}");
        // The message content is itself a JSON string. Lua reads its decoded content "hi", so the
        // result is "hi/t9/2", with left = 2.
        listener.CommCallback("{\"callback\":\"OnReceiveMessageListerner\",\"data\":{\"message\":{\"objectName\":\"RC:TxtMsg\",\"targetId\":\"t9\",\"content\":\"{\\\"content\\\":\\\"hi\\\"}\"},\"left\":2}}");
        Assert.Equal("u1", lua.DoString<string>("return connected"));
        Assert.Equal("hi/t9/2", lua.DoString<string>("return received"));
    }

    [Fact]
    public void EachImCallbackNameRaisesOnlyItsOwnEvent()
    {
        // Five events are subscribed but only three are fired, so the expected string checks the
        // order and also that getRemote and location stay silent.
        string got = "";
        CallBackData clean = d => got += "cleanRemote;", getRemote = d => got += "getRemote;",
            outgoing = d => got += "outgoing;", location = d => got += "location;", received = d => got += "received;";
        RCEvent.cleanRemoteHistoryMessagesEvent += clean;
        RCEvent.getRemoteHistoryMessagesEvent += getRemote;
        RCEvent.insertOutgoingMessageEvent += outgoing;
        RCEvent.getRealTimeLocationCurrentStatusEvent += location;
        RCEvent.setMessageReceivedStatusEvent += received;
        try
        {
            Listener().CommCallback("{\"callback\":\"cleanRemoteHistoryMessages\",\"data\":{}}");
            Listener().CommCallback("{\"callback\":\"insertOutgoingMessage\",\"data\":{}}");
            Listener().CommCallback("{\"callback\":\"setMessageReceivedStatus\",\"data\":{}}");
            Assert.Equal("cleanRemote;outgoing;received;", got);
        }
        finally
        {
            // The events are static, so the closures are unsubscribed even when the assert fails.
            RCEvent.cleanRemoteHistoryMessagesEvent -= clean;
            RCEvent.getRemoteHistoryMessagesEvent -= getRemote;
            RCEvent.insertOutgoingMessageEvent -= outgoing;
            RCEvent.getRealTimeLocationCurrentStatusEvent -= location;
            RCEvent.setMessageReceivedStatusEvent -= received;
        }
    }

    [Fact]
    public void ArraysGoToTheNativeSdkAsJsonArrays()
    {
        RongCloud.deleteMessages(new[] { 3, 4 });
        // ^1 takes the last recorded native call; its first argument must be the array serialized
        // as JSON.
        Assert.Equal("[3,4]", RongCloudAndroid.calls[^1].args[0]);

        var msg = new Message { targetId = "t1", objectName = ObjectName.Text, content = new TextMessage { content = "hi" } };
        new RongCloud().deleteRemoteMessages(ConversationType.PRIVATE, "t1", new[] { msg });
        // Argument 2 carries the message array as JSON. It is parsed back to check the count,
        // targetId and the nested text content.
        var sent = RongCloudJson.JsonMapper.ToObject((string)RongCloudAndroid.calls[^1].args[2]);
        Assert.Equal(1, sent.Count);
        Assert.Equal("t1", sent[0]["targetId"].ToString());
        Assert.Equal("hi", sent[0]["content"]["content"].ToString());
    }

    [Fact]
    public void LuaSendsOverTheLongConnectionAndGetsTheAnswerRaised()
    {
        var lua = Lua();
        // Binding to port 0 lets the system pick a free port, which CreateConnection reads back
        // from LocalEndPoint.
        using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        new Thread(() =>
        {
            IPEndPoint from = null;
            // Receive throws once the using block disposes the peer; the catch ends the loop, and
            // the background flag keeps the thread from holding the process open.
            try { while (true) { var d = peer.Receive(ref from); peer.Send(d, d.Length, from); } } catch (Exception) { } // echoes until closed
        }) { IsBackground = true }.Start();
        int module = 0, big = 0;
        EventManager.NetEventDelegate onCmd = e => module = e.msgItem.msg.head.module;
        // big is incremented with Interlocked while the StepUntil predicate reads it.
        EventManager.NetEventDelegate onBig = e => Interlocked.Increment(ref big);
        EventManager.instance.RegisterNetEventHandler(7, onCmd);
        EventManager.instance.RegisterNetEventHandler(9, onBig);
        lua.DoString(@"
            netGot = nil
            EventManager.instance:RegisterLuaEventHandler(LuaEventID.NetConnectionStatusChange, function(t, s) status = tostring(t) .. ' ' .. tostring(s) end)
            LuaNetWorkProxy.AddEventHandler(function() netGot = LuaNetWorkProxy.protocolBuffer .. '|' .. LuaNetWorkProxy.messageID .. '|' .. LuaNetWorkProxy.module end)");
        var net = AvatarManager.Manager<KeepAliveNetwork>();
        net.CreateConnection(EConnectionType.EGame, ProtocolType.Kcp, "127.0.0.1", ((IPEndPoint)peer.Client.LocalEndPoint).Port);
        try
        {
            // No frames are stepped before this assert, so the EConnected status must already be
            // raised once CreateConnection returns.
            Assert.Contains("EConnected", lua.DoString<string>("return status"));
            // The peer echoes the bytes unchanged, so the answer carries the same buffer, ID and
            // module: "ping|7|300". The C# handler for ID 7 must also see module 300.
            lua.DoString(@"
                LuaNetWorkProxy.connectionType = EConnectionType.EGame
                LuaNetWorkProxy.messageID = 7
                LuaNetWorkProxy.module = 300
                LuaNetWorkProxy.protocolBuffer = 'ping'
                LuaNetWorkProxy.SendMessage()");
            Assert.True(App.StepUntil(() => lua.DoString<string>("return netGot") != null));
            Assert.Equal("ping|7|300", lua.DoString<string>("return netGot"));
            Assert.Equal(300, module);

            // two large requests sent together both go out and both answers come back
            net.SendBuffer(EConnectionType.EGame, 9, 1, new byte[5000]);
            net.SendBuffer(EConnectionType.EGame, 9, 1, new byte[5000]);
            Assert.True(App.StepUntil(() => big == 2), "only " + big + " of the two large requests was answered");
        }
        finally
        {
            EventManager.instance.UnRegisterNetEventHandler(7, onCmd);
            EventManager.instance.UnRegisterNetEventHandler(9, onBig);
            // Closing the connection lets the next test create a new EGame connection.
            net.CloseConnection(EConnectionType.EGame);
        }
    }

    [Fact]
    public void AnswersJoinedOrSplitAcrossDatagramsAreEachRaisedOnceWhole()
    {
        var lua = Lua();
        using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        new Thread(() =>
        {
            IPEndPoint from = null;
            // Only the first datagram from the client is echoed, split in a new way.
            var d = peer.Receive(ref from);
            // the same message twice: one and a bit in the first datagram, the rest in the second
            var first = new byte[d.Length + 5];
            // Example: for a 30-byte d, the first datagram is 35 bytes (d plus its first 5 bytes)
            // and the second is the remaining 25.
            Buffer.BlockCopy(d, 0, first, 0, d.Length);
            Buffer.BlockCopy(d, 0, first, d.Length, 5);
            peer.Send(first, first.Length, from);
            Thread.Sleep(50);
            peer.Send(d[5..], d.Length - 5, from);
        }) { IsBackground = true }.Start();
        // Each raised answer appends its buffer to the Lua table split.
        lua.DoString("split = {} LuaNetWorkProxy.AddEventHandler(function() split[#split + 1] = LuaNetWorkProxy.protocolBuffer end)");
        var net = AvatarManager.Manager<KeepAliveNetwork>();
        net.CreateConnection(EConnectionType.EGame, ProtocolType.Kcp, "127.0.0.1", ((IPEndPoint)peer.Client.LocalEndPoint).Port);
        try
        {
            net.SendBuffer(EConnectionType.EGame, 9, 1, System.Text.Encoding.UTF8.GetBytes("pong"));
            // After two answers arrive, five more frames are stepped so that a third answer would
            // show before the exact "pong,pong" check.
            Assert.True(App.StepUntil(() => lua.DoString<int>("return #split") >= 2));
            App.Step(5);
            Assert.Equal("pong,pong", lua.DoString<string>("return table.concat(split, ',')"));
        }
        finally
        {
            net.CloseConnection(EConnectionType.EGame);
        }
    }
}
