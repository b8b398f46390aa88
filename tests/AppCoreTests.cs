// The app's framework, the screen router, the host's back path, requests and uploads.
using System.IO;
using System.Linq;
using AvatarProject;
using UnityEngine;
using Xunit;

/// <summary>
/// One booted app serves every test here. App.Boot builds it only on its first call, and the ByName
/// orderer runs these methods in ordinal name order. Whatever a test leaves behind (a screen, a
/// listener, a stored value) is what the next test starts from. That is why tests here remove their
/// listeners and put back the stored face and profile they change.
/// </summary>
public class AppCoreTests
{
    [Fact]
    public void TimersFireForTheirPeriodRepeatTheirLoopCountAndStopWhenRemoved()
    {
        App.Boot();
        var timers = AvatarManager.Manager<TimerManager>();
        int framer = 0, forever = 0, removedById = 0;
        object arg = null;
        // AddFramer(2, 3) fires on every second frame for three rounds, so the six frames below
        // give framer exactly 3.
        timers.AddFramer(2, 3, seq => framer++);
        CTimer.OnTimeUpHandler everyFrame = seq => forever++;
        // everyFrame is kept in a variable so that RemoveTimer can later find it by the same
        // delegate; with period 1 and loop count 0 it is expected to fire on each of the six
        // frames.
        timers.AddFramer(1, 0, everyFrame);
        // The two-argument handler receives the extra argument passed to AddFramer, checked below
        // as "payload".
        timers.AddFramer(1, 1, (seq, a) => arg = a, "payload");
        // AddFramer returns an id that RemoveTimer(int) accepts; with a three-frame period this
        // timer fires twice in six frames.
        int id = timers.AddFramer(3, 0, seq => removedById++);

        App.Step(6);
        Assert.Equal(3, framer);
        Assert.Equal(6, forever);
        Assert.Equal("payload", arg);
        Assert.Equal(2, removedById);

        // One timer is removed by its delegate and one by its id. The totals staying at 6 and 2
        // after six more frames show neither fired again, and framer stays at 3 because its three
        // rounds were already used up.
        timers.RemoveTimer(everyFrame);
        timers.RemoveTimer(id);
        App.Step(6);
        Assert.Equal(3, framer);
        Assert.Equal(6, forever);
        Assert.Equal(2, removedById);

        // milliseconds run on Time.deltaTime: 100 ms is passed within four frames of 1/30 s, once
        int ms = 0;
        timers.AddTimer(100, 1, seq => ms++);
        App.Step(2);
        // Two frames add up to less than 100 ms, so the timer has not fired yet.
        Assert.Equal(0, ms);
        App.Step(6);
        // Six more frames pass the period with room to spare, yet loop count 1 limits it to a
        // single firing.
        Assert.Equal(1, ms);
    }

    [Fact]
    public void ListenersGetTheirIdOrTypeUntilRemovedAndACommandRunsOnItsEvent()
    {
        App.Boot();
        var events = EventManager.instance;
        int byId = 0, byType = 0;
        EventManager.EventDelegate<AvatarEvent> onState = e => byId++;
        EventManager.EventDelegate<StateChangeEvent> onStateEvent = e => byType++;
        // onState listens by the id RecorderChangeState, while onStateEvent listens by the
        // StateChangeEvent type.
        events.AddListener(eSimpleEventID.RecorderChangeState, onState);
        events.AddListener(onStateEvent);

        // an event carrying an id reaches the id's listeners as well as its type's
        events.Raise(new StateChangeEvent());
        events.Raise(eSimpleEventID.RecorderChangeState);
        // The typed raise reaches both listeners, one each; raising the bare id reaches only the
        // id listener. That gives byId 2 and byType 1.
        Assert.Equal(2, byId);
        Assert.Equal(1, byType);

        events.RemoveListener(eSimpleEventID.RecorderChangeState, onState);
        events.RemoveListener(onStateEvent);
        // After both removals the same raise changes neither count.
        events.Raise(new StateChangeEvent());
        Assert.Equal(2, byId);
        Assert.Equal(1, byType);

        // ChangeModDataCmd answers a PF_ChangeModCmdEvent with a PF_ChangeModEvent of the same module
        EModuleDataType changed = EModuleDataType.none;
        EventManager.EventDelegate<PF_ChangeModEvent> onChanged = e => changed = e.DataType;
        events.AddListener(onChanged);
        // RegisterCommand ties ChangeModDataCmd to PF_ChangeModCmdEvent. The path points at no
        // data, yet the reply still carries the module it was asked about, nose.
        events.RegisterCommand<PF_ChangeModCmdEvent, ChangeModDataCmd>();
        events.Raise(new PF_ChangeModCmdEvent { Path = "no/such/data", DataType = EModuleDataType.nose });
        Assert.Equal(EModuleDataType.nose, changed);

        changed = EModuleDataType.none;
        // Once unregistered, the same kind of event gets no reply, so changed stays none;
        // onChanged is then removed so it does not outlive this test.
        events.UnregisterCommand<PF_ChangeModCmdEvent, ChangeModDataCmd>();
        events.Raise(new PF_ChangeModCmdEvent { Path = "no/such/data", DataType = EModuleDataType.eye });
        Assert.Equal(EModuleDataType.none, changed);
        events.RemoveListener(onChanged);
    }

    [Fact]
    public void TheRouterOpensAScreenWithItsBackOverlayStacksAVirtualScreenAndClosesBackToIt()
    {
        App.Boot();
        var scenes = AvatarManager.Manager<SceneManager>();
        scenes.SwitchScene(SceneData.ESceneName.AutoPitchFaceScene, new AutoPitchFaceScene.AutoPFSceneParam());
        // SwitchScene completes over frames, so CurrentOpenType is polled with StepUntil rather
        // than checked at once.
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.AutoPitchFaceScene));
        var screen = scenes.GetPanel<AutoPitchFaceScene>();
        Assert.True(screen.MIsRunning);
        // a screen without DontUseCommoneScene opens the back overlay over itself
        Assert.True(App.StepUntil(() => scenes.GetPanel<CommonScene>().MIsRunning));

        scenes.SwitchVirtualScene<VirtualScene>(SceneData.ESceneName.VirtualCustomPitchFace);
        // SwitchVirtualScene takes effect at once, with no frames stepped, and only changes
        // CurrentOpenType.
        Assert.Equal(SceneData.ESceneName.VirtualCustomPitchFace, scenes.CurrentOpenType);

        bool closed = false;
        // CloseCurPanel returns true and runs its callback here; closing the virtual screen goes
        // back to AutoPitchFaceScene, which never stopped running.
        Assert.True(scenes.CloseCurPanel(() => closed = true));
        Assert.True(closed);
        Assert.Equal(SceneData.ESceneName.AutoPitchFaceScene, scenes.CurrentOpenType);
        Assert.True(screen.MIsRunning);

        // a second screen closes the first; back reopens the first from the stack
        var data = new S2CCommonData();
        // SettingScene is given a new S2CCommonData filled by CopyFrom from the signed-in user's
        // info.
        data.CopyFrom(AvatarManager.instance.UserInfo);
        scenes.SwitchScene(SceneData.ESceneName.SettingScene, new SettingScene.SettingSceneParam { Data = data });
        // Opening a second real screen stops the first one, which shows as MIsRunning false after
        // some frames.
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.SettingScene && !screen.MIsRunning));
        scenes.CloseCurPanel();
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.AutoPitchFaceScene && screen.MIsRunning));
        Assert.False(scenes.GetPanel<SettingScene>().MIsRunning);
        // each open gets a fresh overlay: the one the closed screens' views took with them is not reused
        var overlay = scenes.GetPanel<CommonScene>();
        // The overlay is looked up again after the reopen, and the test waits until its view sits
        // under the reopened screen's view; the failure message reports the parent it found
        // instead.
        Assert.True(App.StepUntil(() => overlay.CurrentCom.parent == screen.CurrentCom), "parent " + overlay.CurrentCom.parent);
        Assert.NotNull(overlay.CurrentCom.GetChild("back_btn"));
    }

    [Fact]
    public void BackToNativeLeavesTheScreenThenTellsTheHost()
    {
        App.Boot();
        var scenes = AvatarManager.Manager<SceneManager>();
        scenes.SwitchScene(SceneData.ESceneName.AutoPitchFaceScene, new AutoPitchFaceScene.AutoPFSceneParam());
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.AutoPitchFaceScene));
        App.Step(2);
        // Counting the host's earlier onBackPressed calls makes each later check, before + n,
        // independent of what previous tests sent.
        int before = AndroidHostStandIn.Calls.Count(c => c.Method == "onBackPressed");

        // LoadingScene has no screen class: it opens as a virtual screen, and the callback still runs
        NativeMsgManager.Instance.BackToNative();
        // BackToNative switches to LoadingScene at once, with no stepping, while the host call
        // arrives within the 30 frames allowed.
        Assert.Equal(SceneData.ESceneName.LoadingScene, scenes.CurrentOpenType);
        Assert.True(App.StepUntil(() => AndroidHostStandIn.Calls.Count(c => c.Method == "onBackPressed") == before + 1, 30));
        App.Step(4);
        // A few frames later the screen that was left is no longer running.
        Assert.False(scenes.GetPanel<AutoPitchFaceScene>().MIsRunning);

        // already on LoadingScene: a second BackToNative still reaches the host
        NativeMsgManager.Instance.BackToNative();
        Assert.True(App.StepUntil(() => AndroidHostStandIn.Calls.Count(c => c.Method == "onBackPressed") == before + 2, 30));

        // LoadingScene again after another screen: its old record in the stack is replaced
        scenes.SwitchScene(SceneData.ESceneName.AutoPitchFaceScene, new AutoPitchFaceScene.AutoPFSceneParam());
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.AutoPitchFaceScene));
        App.Step(2);
        // the screen below is the virtual LoadingScene, which names the previous panel
        Assert.Equal((int)SceneData.ESceneName.LoadingScene, scenes.GetPreviousPanel());
        NativeMsgManager.Instance.BackToNative();
        Assert.True(App.StepUntil(() => AndroidHostStandIn.Calls.Count(c => c.Method == "onBackPressed") == before + 3, 30));
    }

    [Fact]
    public void ARequestParsesTheServersAnswerIntoSuccessOrFailure()
    {
        App.Boot();
        S2CBaseData ok = null, failed = null;
        // A nickname no stored user has comes back with code 200 through OnSuccess.
        var free = new NicknameCheckRequest { nickname = "a-name-nobody-has" };
        free.OnSuccess = d => ok = d;
        free.Request();
        Assert.True(App.StepUntil(() => ok != null));
        Assert.Equal(200, ok.code);

        // a name another user has is refused by the server: code 500 and its message go to OnFailed
        var taken = new NicknameCheckRequest { nickname = "Blake" };
        // OnSuccess clears ok for this request, so ok still being set at the end shows the refused
        // check never reached OnSuccess.
        taken.OnSuccess = d => ok = null;
        taken.OnFailed = d => failed = d;
        taken.Request();
        Assert.True(App.StepUntil(() => failed != null));
        Assert.Equal(500, failed.code);
        Assert.Equal(MessageResult.USERNAME_EXIST, failed.message);
        Assert.NotNull(ok);
    }

    [Fact]
    public void AnUploadGivesTheAddressThePictureIsThenLoadedFrom()
    {
        App.Boot();
        // A 4x2 all-red texture is written as PNG under temporaryCachePath, so the upload has a
        // real file whose size can be checked after the round trip.
        var tex = new Texture2D(4, 2);
        var pixels = Enumerable.Repeat(new Color(1f, 0f, 0f, 1f), 8).ToArray();
        tex.SetPixels(pixels);
        tex.Apply();
        string path = Path.Combine(Application.temporaryCachePath, "appcore-upload.png");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, tex.EncodeToPNG());

        string url = null;
        bool? success = null;
        AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.image, "AppCoreTest", "pic.png", path,
            (ok, u) => { success = ok; url = u; });
        Assert.True(App.StepUntil(() => success != null));
        Assert.True(success);
        // The address handed to the callback ends with the file name given to PushFileAsync;
        // loading it back through WebTexManager must give the same 4x2 size.
        Assert.EndsWith("pic.png", url);

        FairyGUI.NTexture loaded = null;
        AvatarManager.Manager<WebTexManager>().GetNTexture(url, n => loaded = n);
        Assert.True(App.StepUntil(() => loaded != null));
        Assert.Equal(4, loaded.width);
        Assert.Equal(2, loaded.height);

        // a missing file is refused without a request
        bool? missing = null;
        AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.image, "AppCoreTest", "none.png",
            path + ".missing", (ok, u) => missing = ok);
        // Only five frames are allowed here, so the refusal has to arrive almost at once, and it
        // reports false.
        Assert.True(App.StepUntil(() => missing != null, 5));
        Assert.False(missing);
    }
    [Fact]
    public void TheSettingsScreenOfAnotherVersionSavesAValidProfileAndRefusesABadDate()
    {
        App.Boot();
        var scenes = AvatarManager.Manager<SceneManager>();
        var data = new S2CCommonData();
        data.CopyFrom(AvatarManager.instance.UserInfo);
        scenes.SwitchScene(SceneData.ESceneName.SettingScene, new SettingScene.SettingSceneParam { Data = data });
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.SettingScene));
        var com = scenes.GetPanel<SettingScene>().CurrentCom;
        var page = com.GetController("page");
        int edits = App.Server.Log.Count(p => p == "/user/profile/edit");

        com.GetChild("birthdayBtn").onClick.Call();
        // Page index 2 is the birthday page; month 13 is refused, so the page stays at 2 and the
        // error label shows the month message.
        Assert.Equal(2, page.selectedIndex);
        var birthday = com.GetChild("BirthdayPage").asCom;
        birthday.GetChild("YearInput").text = "1999";
        birthday.GetChild("MonthInput").text = "13";
        birthday.GetChild("DayInput").text = "30";
        birthday.GetChild("SavebrithBtn").onClick.Call();
        App.Step(5);
        Assert.Equal(2, page.selectedIndex);
        Assert.Equal("请输入正确的月份", birthday.GetChild("error").text);

        // brithshutdown closes the birthday page before the description page is opened.
        birthday.GetChild("brithshutdown").onClick.Call();
        com.GetChild("descBtn").onClick.Call();
        var description = com.GetChild("DescriptionPage").asCom;
        description.GetChild("Descinput").text = "written by a test";
        description.GetChild("personalBtn").onClick.Call();
        // the page goes back to the list once the server took the profile
        Assert.True(App.StepUntil(() => page.selectedIndex == 0));
        // The screen writes the saved description back into the data object passed in its param.
        Assert.Equal("written by a test", data.desc);
        Assert.Equal(edits + 1, App.Server.Log.Count(p => p == "/user/profile/edit"));
    }

    [Fact]
    public void TheFirstLoginPagesStepThroughNameDateAndSexThenSaveTheProfile()
    {
        App.Boot();
        var scenes = AvatarManager.Manager<SceneManager>();
        scenes.SwitchScene(SceneData.ESceneName.CreateAvatarScene);
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.CreateAvatarScene));
        var com = scenes.GetPanel<CreateAvatarScene>().CurrentCom;
        var pages = com.GetController("PageShowController");

        // focusing the name opens the keyboard: the next button rises by its height, kept for later, and falls when it closes
        var name = com.GetChild("NicknameInput").asTextInput;
        var next = com.GetChild("NextBtn");
        float y = next.y;
        name.onFocusIn.Call();
        // The keyboard height is stored in PlayerPrefs under KeyBoardHeight. The test first waits
        // for a positive value, then for the button to sit exactly that far above its old y.
        Assert.True(App.StepUntil(() => SaveDataHelper.GetInt("KeyBoardHeight", 0, ESaveType.PlayerPrefs) > 0));
        Assert.True(App.StepUntil(() => next.y == y - SaveDataHelper.GetInt("KeyBoardHeight", 0, ESaveType.PlayerPrefs)));
        name.onFocusOut.Call();
        Assert.True(App.StepUntil(() => next.y == y));

        // the name is checked with the server, then the date page shows as a virtual screen
        com.GetChild("NicknameInput").text = "first-login-name";
        com.GetChild("NextBtn").onClick.Call();
        // Page 1 is the date page. Reaching it waits on the server's name check, hence StepUntil.
        Assert.True(App.StepUntil(() => pages.selectedIndex == 1));
        Assert.Equal(SceneData.ESceneName.VirtualHomeDataPageName, scenes.CurrentOpenType);

        // a bad date stays on its page with the message shown
        com.GetChild("YearInput").text = "1899";
        com.GetChild("MonthInput").text = "3";
        com.GetChild("DayInput").text = "5";
        com.GetChild("NextBtn").onClick.Call();
        // The year 1899 is refused synchronously: no frame runs between the click and the check.
        Assert.Equal(1, pages.selectedIndex);
        Assert.True(com.GetChild("ErrorTxt").visible);

        com.GetChild("YearInput").text = "1999";
        com.GetChild("NextBtn").onClick.Call();
        Assert.Equal(2, pages.selectedIndex);
        // After a valid date the month typed as "3" reads back as "03", padded to two digits.
        Assert.Equal("03", com.GetChild("MonthInput").text);

        int edits = App.Server.Log.Count(p => p == "/user/profile/edit");
        // a first login's user has no face saved yet
        var stored = App.Server.Catalog["users"].Cast<LitJson.JsonData>().First(u => (string)u["uid"] == "10001");
        string face = (string)stored["face"];
        stored["face"] = "";
        com.GetChild("MaleBtn").onClick.Call();
        // a user with no face data goes on to the automatic face pinch
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.AutoPitchFaceScene));
        Assert.Equal(edits + 1, App.Server.Log.Count(p => p == "/user/profile/edit"));
        // MaleBtn gives the signed-in user gender 1.
        Assert.Equal(1, AvatarManager.instance.UserInfo.gender);

        // the other tests' user keeps its name
        bool restored = false;
        // A profile request with the signed-in user's name and gender 1, the gender App.UserJson
        // boots with, is sent before the stored face is restored.
        var restore = new C2SPersonInfoSettingRequest { name = AvatarManager.instance.UserInfo.name, gender = 1 };
        restore.OnSuccess = d => restored = true;
        restore.Request();
        Assert.True(App.StepUntil(() => restored));
        stored["face"] = face;
    }

    [Fact]
    public void TheHostsBackPressRunsTheHandlersAddedUntilTheyAreRemoved()
    {
        App.Boot();
        int first = 0, second = 0;
        System.Action a = () => first++, b = () => second++;
        NativeMsgManager.Instance.AddBackPressEvent(a);
        // One handler goes in through AddBackPressEvent and one straight into the OnBackPress
        // list; a single onBackPressed from the host runs each of them once.
        NativeMsgManager.Instance.OnBackPress.Add(b);
        AndroidHostStandIn.SendToUnity("onBackPressed");
        App.Step(2);
        Assert.Equal(1, first);
        Assert.Equal(1, second);

        // Removing through either path stops that handler, so a second back press leaves both
        // counts at 1.
        NativeMsgManager.Instance.RemoveBackPressEvent(a);
        NativeMsgManager.Instance.OnBackPress.Remove(b);
        AndroidHostStandIn.SendToUnity("onBackPressed");
        App.Step(2);
        Assert.Equal(1, first);
        Assert.Equal(1, second);
    }

    [Fact]
    public void AGameTheHostStartsRunsInNewGameManagerAndIsLeftForTheNextScreen()
    {
        App.Boot();
        var games = AvatarManager.Manager<NewGameManager>();
        var scenes = AvatarManager.Manager<SceneManager>();
        // A switchScene whose scene number is 10003 starts a game in NewGameManager, with the
        // message's type string as its Param.
        AndroidHostStandIn.SendToUnity("switchScene", "{\"scene\":10003,\"type\":\"room-7\",\"fromScene\":1005}");
        Assert.True(App.StepUntil(() => games.IsInGame));
        Assert.Equal(10003, games.GameID);
        Assert.Equal("room-7", games.Param);
        Assert.True(AvatarManager.IsInGame());

        // Switching the host to a real screen afterwards ends the game, so IsInGame turns false.
        AndroidHostStandIn.SendToUnity("switchScene", "{\"scene\":" + (int)SceneData.ESceneName.AutoPitchFaceScene + ",\"fromScene\":1005}");
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.AutoPitchFaceScene));
        Assert.False(games.IsInGame);
    }

    [Fact]
    public void AVideoCallRequestFromSignallingOpensTheCallScreenAndARefusalAnswersIt()
    {
        App.Boot();
        var scenes = AvatarManager.Manager<SceneManager>();
        var agora = AndroidHostStandIn.FindProxy("com.agora.IAgoraCallBack");
        var im = AndroidHostStandIn.FindProxy("com.unity.unityim.ICallBack");
        // the call screen shows the caller's picture: none, as the profile the host gives has no icon
        AvatarManager.instance.UserInfo.icon = null;
        // signalling message 2000 (ReqVideoEvent) from user 10002, as the host's Agora bridge passes it
        agora.Invoke("onMessageInstantReceiveAgora", new object[] { "10002", 10002,
            "{\"ID\":2000,\"data\":\"{\\\"isReq\\\":true,\\\"isReqEvent\\\":true,\\\"uid\\\":\\\"10002\\\"}\"}" });
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.VideoChatScene));
        // The third argument of the latest joinDialog call is the caller's uid.
        Assert.Equal("10002", AndroidHostStandIn.CallsTo("joinDialog").Last().Args[2]);

        im.Invoke("onJoinSuccess", new object[0]);
        // onJoinSuccess leads to a getUsersProfile call to the host, which the next line answers
        // with the caller's profile.
        Assert.True(App.StepUntil(() => AndroidHostStandIn.CallsTo("getUsersProfile").Count > 0));
        im.Invoke("onGetUsersProfileSuccess", new object[] { "[{\"uid\":10002,\"name\":\"Blake\"}]" });
        var com = scenes.GetPanel<VideoChatScene>().CurrentCom;
        // The screen's view is read from the panel, and the test waits for tween_contrl to reach
        // index 2 before reading the name and picture.
        Assert.True(App.StepUntil(() => com.GetController("tween_contrl").selectedIndex == 2));
        Assert.Null(com.GetChild("head_img").asLoader.texture);
        // the ringing screen names the caller, not the user
        Assert.Equal("Blake", com.GetChild("name").text);

        // refusing answers the caller with signalling message 2002 (CancelVideoNetEvent)
        int sent = AndroidHostStandIn.CallsTo("sendInstantMessage").Count;
        com.GetChild("refuse_btn").onClick.Call();
        // Single requires the refusal to send exactly one message; its first argument is the
        // caller's uid and its body carries ID 2002.
        var answer = AndroidHostStandIn.CallsTo("sendInstantMessage").Skip(sent).Single();
        Assert.Equal("10002", answer.Args[0]);
        Assert.Contains("\"ID\":2002", (string)answer.Args[1]);

        // a call taken and ended, from the host's own screen: its clock stops with it
        NativeMsgManager.Instance.BackToNative();
        App.Step(5);
        int joins = AndroidHostStandIn.CallsTo("joinDialog").Count;
        agora.Invoke("onMessageInstantReceiveAgora", new object[] { "10002", 10002,
            "{\"ID\":2000,\"data\":\"{\\\"isReq\\\":true,\\\"isReqEvent\\\":true,\\\"uid\\\":\\\"10002\\\"}\"}" });
        Assert.True(App.StepUntil(() => AndroidHostStandIn.CallsTo("joinDialog").Count > joins));
        im.Invoke("onJoinSuccess", new object[0]);
        App.Step(2);
        im.Invoke("onGetUsersProfileSuccess", new object[] { "[{\"uid\":10002,\"name\":\"Blake\"}]" });
        com = scenes.GetPanel<VideoChatScene>().CurrentCom;
        Assert.True(App.StepUntil(() => com.GetController("tween_contrl").selectedIndex == 2));
        com.GetChild("accept_btn").onClick.Call();
        var clock = com.GetChild("time");
        // After accept, the clock is shown as hh:mm:ss and must reach one second within 60 frames.
        Assert.True(App.StepUntil(() => clock.text == "00:00:01", 60), "the call's clock did not run");
        com.GetChild("end_btn").onClick.Call();
        App.Step(60);
        // Sixty frames after end_btn the clock still reads 00:00:01, so it stopped with the call.
        Assert.Equal("00:00:01", clock.text);
    }

    [Fact]
    public void TheLoadingOverlayHidesItselfAndEachToastHidesItsOwnView()
    {
        App.Boot();
        // away from any screen that shows or hides the overlay itself
        AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.LoadingScene);
        App.Step(10);
        var loading = AvatarManager.Manager<LoadingManager>();
        loading.Show(1f, 200);
        // The overlay must be visible right after Show and hide by itself within 120 frames.
        Assert.True(loading.GetVisible());
        Assert.True(App.StepUntil(() => !loading.GetVisible(), 120));

        // two toasts in a row: the first one's end must not hide the second's view instead of its own
        Tips.Ins.Show("first toast");
        Tips.Ins.Show("second toast", 1, 0.5f);
        // View finds, among GRoot's children, the component whose n1 child shows the given text,
        // so each toast is checked on its own view.
        FairyGUI.GComponent View(string text) => Enumerable.Range(0, FairyGUI.GRoot.inst.numChildren)
            .Select(i => FairyGUI.GRoot.inst.GetChildAt(i) as FairyGUI.GComponent)
            .First(c => c != null && c.GetChild("n1") != null && c.GetChild("n1").text == text);
        var first = View("first toast");
        var second = View("second toast");
        Assert.True(App.StepUntil(() => !first.visible, 120));
        // The first toast hides while the second is still visible; the second hides later within
        // its own budget of frames.
        Assert.True(second.visible);
        Assert.True(App.StepUntil(() => !second.visible, 120));
    }

    [Fact]
    public void MusicFromTheWebIsDownloadedOnceIntoTheAudioCacheUntilItIsCleared()
    {
        App.Boot();
        // one second of 8 kHz mono 16-bit PCM, uploaded as the user's music
        var pcm = new byte[8000 * 2];
        var wav = new MemoryStream();
        var w = new BinaryWriter(wav);
        // The RIFF size is 36 plus the data length: the 4 bytes of "WAVE", the 24-byte fmt chunk
        // and the 8-byte data chunk header.
        w.Write("RIFF".ToCharArray()); w.Write(36 + pcm.Length); w.Write("WAVE".ToCharArray());
        // The fmt chunk is 16 bytes long: PCM format 1, one channel, 8000 Hz, byte rate 16000
        // (8000 × 2), block align 2 and 16 bits per sample.
        w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
        w.Write("data".ToCharArray()); w.Write(pcm.Length); w.Write(pcm);
        string path = Path.Combine(Application.temporaryCachePath, "appcore-music.wav");
        File.WriteAllBytes(path, wav.ToArray());
        string url = null;
        AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.audio, "VirtualRecorder", "appcore-music.wav", path, (ok, u) => url = u);
        Assert.True(App.StepUntil(() => url != null));

        var audio = AvatarManager.Manager<WebAudioManager>();
        AudioClip clip = null;
        audio.GetAudioClip(url, c => clip = c);
        Assert.True(App.StepUntil(() => clip != null));
        // 8000 samples at 8000 Hz give a clip length of 1 s, compared to two decimal places.
        Assert.Equal(1f, clip.length, 2);
        Assert.True(File.Exists(audio.GetLocalPath(url)));
        // The server logs request paths, so downloads of this file are counted by the URL's path.
        string served = new System.Uri(url).AbsolutePath;
        int downloads = App.Server.Log.Count(p => p == served);

        // a second ask is answered from memory, without a download
        AudioClip again = null;
        audio.GetAudioClip(url, c => again = c);
        // The second ask answers without any frame being stepped, with the very same clip object
        // and no new logged download.
        Assert.Same(clip, again);
        Assert.Equal(downloads, App.Server.Log.Count(p => p == served));

        audio.ClearAudioCache();
        // ClearAudioCache deletes the local file, so the next ask logs exactly one more download.
        Assert.False(File.Exists(audio.GetLocalPath(url)));
        again = null;
        audio.GetAudioClip(url, c => again = c);
        Assert.True(App.StepUntil(() => again != null));
        Assert.Equal(downloads + 1, App.Server.Log.Count(p => p == served));
    }
}
