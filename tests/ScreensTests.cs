// The screens' jobs: auto pinch behind the licence, profile background saved, emoticon GIFs, wonder camera,
// AR cameras, blind box, web GIF playback, analytics to the host, video maker, head and pose shots.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AvatarProject;
using FairyGUI;
using UnityEngine;
using Xunit;

public class ScreensTests
{
    static SceneManager Scenes => AvatarManager.Manager<SceneManager>();

    /// <summary>Leaves the screen as the host's back does (to the loading scene), so the next test starts from there.</summary>
    static void Leave()
    {
        System.Environment.SetEnvironmentVariable("AVATAR_GALLERY_IMAGE", null);
        NativeMsgManager.Instance.BackToNative();
        App.Step(5);
    }

    /// <summary>The picture a person picks in the host's gallery (AVATAR_GALLERY_IMAGE): 30x40 pixels.</summary>
    static void PickInGallery()
    {
        string path = Path.Combine(Path.GetTempPath(), "gallery-pick.png");
        File.WriteAllBytes(path, new Texture2D(30, 40).EncodeToPNG());
        System.Environment.SetEnvironmentVariable("AVATAR_GALLERY_IMAGE", path);
    }

    /// <summary>The host's switchScene message, as the Android app sends it.</summary>
    static void SwitchFromHost(SceneData.ESceneName scene, int uid = 10001)
    {
        AndroidHostStandIn.SendToUnity("switchScene", "{\"scene\":" + (int)scene + ",\"uid\":" + uid + ",\"fromScene\":0}");
        Assert.True(App.StepUntil(() => Scenes.CurrentOpenType == scene), scene + " did not open");
    }

    [Fact]
    public void AutoPinchStopsAtTheRefusedLicenceAndSkipMakesTheDefaultAvatar()
    {
        App.Boot();
        try
        {
            SwitchFromHost(SceneData.ESceneName.AutoPitchFaceScene);
            var com = Scenes.GetPanel<AutoPitchFaceScene>().CurrentCom;
            var takePhoto = com.GetChild("TakePhotoScene").asGroup;
            // the take-photo state hides its group until its buttons are set up
            Assert.True(App.StepUntil(() => !takePhoto.visible));
            Assert.True(App.StepUntil(() => takePhoto.visible));
            Assert.Equal((int)STCommon.ResultCode.ST_E_INVALID_AUTH, STHumanActionManager.Instance.resultCode);

            // a gallery picture goes to the same refused face detection, which tells the user
            PickInGallery();
            com.GetChildInGroup(takePhoto, "GalleryBtn").asButton.onClick.Call();
            Assert.True(App.StepUntil(() => GRoot.inst.GetChildren().OfType<GComponent>().Any(c => c.visible && c.GetChild("n1")?.text.StartsWith("检测脸部特征失败") == true), 60));

            com.GetChildInGroup(takePhoto, "TakePhotoBtn").asButton.onClick.Call();
            App.Step(30);
            Assert.True(takePhoto.visible);
            var createAvatar = com.GetChild("CreateAvatarScene");
            Assert.False(createAvatar.visible);

            // skip: the server's default dress, textures and face, saved as the user's bone file
            if (File.Exists(AssetsDataPath.STBoneBytesData)) File.Delete(AssetsDataPath.STBoneBytesData);
            com.GetChild("SkipBtn").asButton.onClick.Call();
            Assert.True(App.StepUntil(() => createAvatar.visible, 600), "the skip path did not reach the created avatar");
            Assert.True(File.Exists(AssetsDataPath.STBoneBytesData));
            Assert.False(takePhoto.visible);
            // dressed in the server's default for the user's gender, not the built-in hair
            Assert.Equal("F001H", DressDataMgr.Instance.DressModel.GetCurDressName("hair"));
        }
        finally
        {
            Leave();
        }
    }

    [Fact]
    public void AnEmoticonIsRenderedToAGifOfItsFramesAndHandedToTheHostToSave()
    {
        App.Boot();
        try
        {
            SwitchFromHost(SceneData.ESceneName.EmoticonShareScene);
            var com = Scenes.GetPanel<EmoticonShareScene>().CurrentCom;
            var list = com.GetChild("ContentList").asList;
            Assert.True(App.StepUntil(() => list.numChildren > 0));
            list.GetChildAt(0).onClick.Call();
            App.Step(60);
            // both caption lines are set up over the avatar
            var captions = Object.FindObjectOfType<TextAnim>().GetComponentsInChildren<MeshRenderer>();
            Assert.Equal(new[] { 3100, 3100 }, captions.Select(c => c.sharedMaterial.renderQueue));
            string gif = EmoticonShareScene.GifInnerPath + string.Format(EmoticonShareScene.GifName, 0);
            if (File.Exists(gif)) File.Delete(gif);
            int calls = AndroidHostStandIn.Calls.Count;
            // the eyes hidden for each shot come back as they were
            var avatar = (GameObject)typeof(EmoticonShareScene).GetField("m_avatar", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Scenes.GetPanel<EmoticonShareScene>());
            var body = avatar.transform.Find("body").GetComponent<SkinnedMeshRenderer>();
            body.SetBlendShapeWeight(0, 40);
            body.SetBlendShapeWeight(7, 60);

            com.GetChild("LocalSaveBtn").asButton.onClick.Call();
            Assert.True(App.StepUntil(() => AndroidHostStandIn.Calls.Skip(calls).Any(c => c.Method == "saveGIF"), 900), "no GIF handed to the host");
            Assert.True(File.Exists(gif));
            Assert.Equal(new[] { 40f, 60f }, new[] { body.GetBlendShapeWeight(0), body.GetBlendShapeWeight(7) });

            // the action clip (2 s at 30 fps) is shot every second frame: 30 pictures in the GIF
            List<UniGif.GifTexture> frames = null;
            var decode = UniGif.GetTextureListCoroutine(File.ReadAllBytes(gif), (l, loop, w, h) => frames = l);
            while (decode.MoveNext()) { }
            Assert.Equal(30, frames.Count);
            Assert.Equal(240, frames[0].m_texture2d.width);
        }
        finally
        {
            Leave();
        }
    }

    [Fact]
    public void TheWonderCameraRecordsAVideoFileBetweenTwoTaps()
    {
        App.Boot();
        try
        {
            SwitchFromHost(SceneData.ESceneName.WonderCameraScene);
            var com = Scenes.GetPanel<WonderCameraScene>().CurrentCom;
            var shown = (RenderImage)typeof(WonderCameraScene).GetField("render", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Scenes.GetPanel<WonderCameraScene>());
            var rendered = shown.RenderTexture;
            App.Step(60);
            com.GetChild("btnBG").asButton.onClick.Call();
            App.Step(10);
            var album = com.GetChild("colorList").asList.GetChildAt(0);
            // an album file that can't be read is passed over without an error
            int thrown = PlayerLoopStandIn.Exceptions.Count;
            System.Environment.SetEnvironmentVariable("AVATAR_GALLERY_IMAGE", Path.Combine(Path.GetTempPath(), "gallery-missing.png"));
            album.onClick.Call();
            // the album's picture becomes the background
            PickInGallery();
            album.onClick.Call();
            Assert.True(App.StepUntil(() => com.GetChild("Bg").asLoader.texture?.width == 30, 60), "the album picture is not the background");
            Assert.Equal(thrown, PlayerLoopStandIn.Exceptions.Count);
            string dir = AssetsDataPath.ARResPath;
            var before = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.mp4").Length : 0;
            var record = com.GetChild("btnRecord").asButton;

            record.onClick.Call();
            App.Step(40);
            record.onClick.Call();
            Assert.True(App.StepUntil(() => Directory.Exists(dir) && Directory.GetFiles(dir, "*.mp4").Length > before, 300), "no video written");
            var video = Directory.GetFiles(dir, "*.mp4").OrderBy(File.GetLastWriteTime).Last();
            Assert.True(new FileInfo(video).Length > 0);
            // leaving frees the avatar's render texture; the next open makes its own
            Leave();
            Assert.True(rendered == null);
        }
        finally
        {
            Leave();
        }
    }

    [Fact]
    public void TheArCamerasOpenAndStopInTheirBlankWorldPrefabWhichLeavingDestroys()
    {
        App.Boot();
        var camera = AvatarManager.instance.mMainCamera;
        foreach (var (scene, world) in new[] {(SceneData.ESceneName.ARScene, "ARScene(Clone)"), (SceneData.ESceneName.ARScene_co, "ARScene_CO(Clone)")})
        {
            int calls = AndroidHostStandIn.Calls.Count;
            SwitchFromHost(scene);
            App.Step(5);
            // the AR world is a prefab, loaded as a blank placeholder: the screen stops at the first object it looks for in it
            Assert.NotNull(GameObject.Find(world));
            Leave();
            Assert.Null(GameObject.Find(world));
            Assert.True(camera.enabled);
            Assert.Contains(AndroidHostStandIn.Calls.Skip(calls), c => c.Method == "onEvent" && ((string)c.Args[0]).Contains("unity" + scene));
        }
    }

    [Fact]
    public void APresetBackgroundSavedThroughTheSaveCommandComesBackOnTheNextProfileRead()
    {
        App.Boot();
        try
        {
            SwitchFromHost(SceneData.ESceneName.PersonBg);
            var com = Scenes.GetAllScenes()[(int)SceneData.ESceneName.PersonBg].CurrentCom;
            var list = com.GetChild("bgList").asList;
            Assert.True(App.StepUntil(() => list.GetChildren().Any(c => c.name == "bg_jb05"), 900), "no preset backgrounds");
            App.StepUntil(() => AvatarManager.Manager<AvatarCreater>().MainAvatar != null, 900);
            App.Step(30);
            // a gallery picture shows as the photo background; close goes back to the presets
            PickInGallery();
            list.GetChildAt(0).onClick.Call();
            Assert.True(App.StepUntil(() => com.GetChild("DragBg").visible && com.GetChild("BgContainer").asLoader.texture?.width == 30, 60), "the picture is not shown");
            // two fingers moving from 200 to 240 px apart zoom the picture 1.2 times, not 1.2 times on top of the first move
            var photo = com.GetChild("BgContainer");
            float before = photo.width;
            foreach (int apart in new[] { 200, 220, 240 })
            {
                Input.SetTouchesForTest(new Touch { position = new Vector2(300, 800) }, new Touch { position = new Vector2(300 + apart, 800) });
                (apart == 200 ? Stage.inst.onTouchBegin : Stage.inst.onTouchMove).Call();
            }
            Input.SetTouchesForTest();
            Stage.inst.onTouchEnd.Call();
            Assert.Equal(before * 1.2f, photo.width, 2);
            com.GetChild("bgClose").asButton.onClick.Call();
            App.Step(5);
            // the preset's colours load from its bundle; it shows once they are in
            var shownBg = com.GetChild("person - bg").asLoader;
            var oldBg = shownBg.texture;
            list.GetChildren().First(c => c.name == "bg_jb05").onClick.Call();
            Assert.True(App.StepUntil(() => shownBg.texture != oldBg), "the preset is not shown");
            com.GetChild("bgOK").asButton.onClick.Call();
            Assert.True(App.StepUntil(() => Scenes.CurrentOpenType != SceneData.ESceneName.PersonBg, 300), "the save did not finish");

            PersonInfoS2CDataNew read = null;
            var request = new PersonInfoRequest {uid = "10001"};
            request.OnSuccess += data => read = data;
            request.Request();
            Assert.True(App.StepUntil(() => read != null));
            Assert.Equal("#EC407A-#F8BBD0", read.data.material.bgVal);
        }
        finally
        {
            Leave();
        }
    }

    [Fact]
    public void ABlindBoxDrawShowsThePrizeAndTakesItsCost()
    {
        App.Boot();
        try
        {
            SwitchFromHost(SceneData.ESceneName.SurpriseBoxScene);
            var com = Scenes.GetPanel<SurpriseBoxScene>().CurrentCom;
            var gold = com.GetChild("GoldenNum").asTextField;
            Assert.True(App.StepUntil(() => com.GetChild("AwardList").asList.numItems > 0 && gold.text != ""));
            int before = int.Parse(gold.text);
            int cost = int.Parse(com.GetChild("CostGolden").asTextField.text);
            App.Step(60); // the box model loads before it can be opened

            // an award's detail shows its model; closed and opened again, the cached model is shown again
            var detailClose = com.GetChild("AwardDetailPanel").asCom.GetChild("BtnClose");
            com.GetChild("AwardList").asList.GetChildAt(0).onClick.Call();
            Assert.True(App.StepUntil(() => GameObject.Find("F002S(Clone)") != null), "the award model was not shown");
            detailClose.onClick.Call();
            Assert.Null(GameObject.Find("F002S(Clone)"));
            com.GetChild("AwardList").asList.GetChildAt(0).onClick.Call();
            Assert.NotNull(GameObject.Find("F002S(Clone)"));
            detailClose.onClick.Call();

            // a quick double tap on open draws (and charges) once
            int log = App.Server.Log.Count;
            com.GetChild("BtnOpen").asButton.onClick.Call();
            com.GetChild("BtnOpen").asButton.onClick.Call();
            var award = com.GetChild("AwardPanel").asCom;
            if (before < cost)
            {
                // earlier tests may have spent the user's coins: too few coins show the tips, and nothing is drawn
                Assert.True(com.GetChild("TipsPanel").visible);
                App.Step(30);
                Assert.False(award.visible);
                Assert.Equal(before, int.Parse(gold.text));
                return;
            }
            Assert.True(App.StepUntil(() => award.visible), "no prize shown");
            Assert.NotEqual("", award.GetChild("LabelName").asTextField.text);
            Assert.Equal(before - cost, int.Parse(gold.text));
            lock (App.Server.Log) Assert.Single(App.Server.Log.Skip(log), p => p == "/urge/lottery/draw");
        }
        finally
        {
            Leave();
        }
    }

    [Fact]
    public void ADownloadedGifPlaysFrameByFrameOnItsLoader()
    {
        App.Boot();
        var loader = new GLoader();
        GRoot.inst.AddChild(loader);
        AvatarManager.Manager<PictureManager>().SetPictureFromUrl("https://media.avatarcdn.example/image/gif/wave.gif", loader);

        var shown = new HashSet<NTexture>();
        App.StepUntil(() => { if (loader.texture != null) shown.Add(loader.texture); return shown.Count >= 3; }, 300);
        Assert.True(shown.Count >= 3, "the GIF's frames did not play");
        AvatarManager.Manager<PictureManager>().RemovePicture(loader);
        GRoot.inst.RemoveChild(loader);
    }

    [Fact]
    public void AnAnalyticsEventReachesTheHostStatsInterface()
    {
        App.Boot();
        int calls = AndroidHostStandIn.Calls.Count;
        UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.VirtualRecorderOpen, (int)SceneData.ESceneName.VirtualRecorder);
        var call = AndroidHostStandIn.Calls.Skip(calls).Single(c => c.Method == "onEvent");
        Assert.Contains("\"eventId\":" + (int)EAnalysisType.VirtualRecorderOpen, (string)call.Args[0]);
        Assert.Contains("unityVirtualRecorder", (string)call.Args[0]);
    }

    [Fact]
    public void AnotherUsersHomepageShowsTheServersProfileAndTheFollowButtonToggles()
    {
        App.Boot();
        // a profile without a city still shows whole
        var blake = App.Server.Catalog["users"].Cast<LitJson.JsonData>().First(u => (string)u["uid"] == "10002");
        blake.Remove("city");
        try
        {
            SwitchFromHost(SceneData.ESceneName.PersonAgeScene, 10002);
            var com = Scenes.GetPanel<PersonAgeScene>().CurrentCom;
            var name = com.GetChild("NameTxt").asTextField;
            // the homepage's own loading cover stays until the profile is in
            var loading = AvatarManager.Manager<LoadingManager>();
            Assert.True(loading.GetVisible());
            Assert.True(App.StepUntil(() => name.text == "Blake"), "the profile did not come from the server");
            // born 2001-01-01 (yyyyMMdd)
            Assert.Equal((System.DateTime.Now.Year - 2001) + "岁", com.GetChild("BaseInfoGroup").asCom.GetChild("AgeInfo").asButton.title);
            Assert.StartsWith("粉丝 ", com.GetChild("FansInfo").asCom.GetChild("text").text);
            Assert.True(App.StepUntil(() => !loading.GetVisible()));
            var follow = com.GetChild("AttentionBtn").asButton;
            var shown = follow.GetController("FollowDisplayController");
            int before = shown.selectedIndex;

            follow.onClick.Call();
            Assert.True(App.StepUntil(() => shown.selectedIndex != before));
            // unfollowing asks first: the confirm dialog's button sends it
            follow.onClick.Call();
            var confirm = GRoot.inst.GetChildren().OfType<GComponent>().Last(c => c.GetChild("func_btn") != null);
            confirm.GetChild("func_btn").asButton.onClick.Call();
            Assert.True(App.StepUntil(() => shown.selectedIndex == before));

            // the user's own page, opened over Blake's, takes the user the host holds
            SwitchFromHost(SceneData.ESceneName.PersonAgeScene);
            Assert.True(App.StepUntil(() => name.text == "Avery"), "the own page did not open");
        }
        finally
        {
            blake["city"] = "";
            Leave();
        }
    }

    [Fact]
    public void AClipRecordedInTheVideoMakerIsRemixedToAnMp4AndPublished()
    {
        App.Boot();
        try
        {
            SwitchFromHost(SceneData.ESceneName.VirtualRecorder);
            var recorder = Scenes.GetPanel<VirtualRecorder>();
            // back and finish while the avatar still loads: there is no record page to leave or publish yet
            Assert.Null(recorder.m_videoRECPage);
            NativeMsgManager.Instance.onBackPressed();
            recorder.CurrentCom.GetChild("FinishBtn").asButton.onClick.Call();
            Assert.True(App.StepUntil(() => recorder.m_videoRECPage != null), "the record tab was not built");
            // the background tab lists the album button, then every background the server has
            int presets = App.Server.Catalog["materials"].Cast<LitJson.JsonData>().Count(m => (string)m["type"] == "BG");
            var shown = recorder.CurrentCom.GetChild("Bg").asLoader;
            Assert.True(App.StepUntil(() => shown.texture != null), "no first background");
            recorder.CurrentCom.GetChild("MenuList").asList.GetChildAt(VirtualRecorder.PageBgIndex).onClick.Call();
            var bgs = recorder.CurrentCom.GetChild("ContentList").asList;
            Assert.True(App.StepUntil(() => bgs.numItems == presets + 1 && bgs.GetChildAt(presets).name == presets.ToString()), "a background is missing");
            // the album's picture becomes the background and is uploaded as the user's
            PickInGallery();
            int logBefore = App.Server.Log.Count;
            bgs.GetChildAt(0).onClick.Call();
            Assert.True(App.StepUntil(() => { lock (App.Server.Log) return shown.texture?.width == 30 && App.Server.Log.Skip(logBefore).Contains("/material/bg/add"); }, 300), "the album picture is not the background");
            recorder.CurrentCom.GetChild("MenuList").asList.GetChildAt(VirtualRecorder.PageRecordIndex).onClick.Call();
            App.Step(10);
            var record = recorder.CurrentCom.GetChild("RecordPanel").asCom.GetChild("record_btn");
            record.onTouchBegin.Call();
            App.Step(60);
            record.onTouchEnd.Call();
            App.Step(10);
            Assert.Single(RecorderFactory.instance.MRecorderStruct.videoRECClipList);
            int calls = AndroidHostStandIn.Calls.Count;

            recorder.CurrentCom.GetChild("FinishBtn").asButton.onClick.Call();
            // the replay takes a frame per recorded frame (900 here), then ffmpeg remixes the audio in its own time
            Assert.True(App.StepUntil(() => AndroidHostStandIn.Calls.Skip(calls).Any(c => c.Method == "navigate"), 4500), "nothing published");
            var publish = AndroidHostStandIn.Calls.Skip(calls).First(c => c.Method == "navigate");
            string video = AvatarManager.Manager<FantasticShowManager>().videoUrl;
            Assert.Contains(video, (string)publish.Args[1]);
            Assert.True(new FileInfo(video).Length > 0);
            // leaving stops the recorder with the screen: nothing is left reading its pages
            int errors = PlayerLoopStandIn.Exceptions.Count;
            Leave();
            Assert.Equal(errors, PlayerLoopStandIn.Exceptions.Count);
        }
        finally
        {
            Leave();
        }
    }

    [Fact]
    public void TheUsersOwnHomepageShootsTheMissingHeadAndPoseUploadsThemSavesThePoseAndEndsTheFirstInstall()
    {
        App.Boot();
        try
        {
            foreach (var f in new[] { AssetsDataPath.HeadTexLocalPath, AssetsDataPath.PoseTexLocalPath })
                if (File.Exists(f)) File.Delete(f);
            SaveDataHelper.SetInt(AvatarManager.FirstInstall, 0);
            int logBefore = App.Server.Log.Count;
            int calls = AndroidHostStandIn.Calls.Count;

            SwitchFromHost(SceneData.ESceneName.PersonAgeScene);
            Assert.True(App.StepUntil(() => App.Server.Log.Skip(logBefore).Contains("/user/pose/edit"), 900), "the pose was not saved");
            Assert.True(File.Exists(AssetsDataPath.HeadTexLocalPath) && File.Exists(AssetsDataPath.PoseTexLocalPath));
            Assert.True(File.Exists(AssetsDataPath.PoseTexesLocalPath + "pos1.png"));
            // the head went to the object store and the user's icon is its address
            Assert.Contains("/HeadImages/", AvatarManager.instance.UserInfo.icon);
            Assert.True(App.StepUntil(() => AndroidHostStandIn.Calls.Skip(calls).Any(c => c.Method == "refreshUserInfo")), "the host was not told to refresh");
            // once uploaded, the first install is over: later pose pickers shoot no head or half body
            Assert.True(App.StepUntil(() => SaveDataHelper.GetInt(AvatarManager.FirstInstall) == 1), "the first install was not marked done");
        }
        finally
        {
            Leave();
        }
    }

    [Fact]
    public void ThePosePickerOpenedFromLuaShowsThePoseShotsAndPutsThePickedPoseOnTheAvatar()
    {
        var lua = LuaTests.Lua();
        // the picker is opened from the dress-up, over the user's avatar
        var creater = AvatarManager.Manager<AvatarCreater>();
        if (creater.MainAvatar == null)
        {
            bool dressed = false;
            EventManager.EventDelegate<DressOverEvent> onDressed = e => dressed |= e.AvatarObj.CompareTag("Player");
            EventManager.instance.AddListener(onDressed);
            creater.GetAvatar(EAvatarType.APP_AVATAR);
            bool built = App.StepUntil(() => dressed, 900);
            EventManager.instance.RemoveListener(onDressed);
            Assert.True(built, "the main avatar was not dressed");
        }
        try
        {
            lua.DoString(
                "AvatarManager.Manager(typeof(AvatarProject.SceneManager)):SwitchScene(AvatarProject.SceneData.ESceneName.AvatarChangePose)");
            Assert.True(App.StepUntil(() => Scenes.CurrentOpenType == SceneData.ESceneName.AvatarChangePose), "the pose picker did not open");
            var com = Scenes.GetPanel<AvatarChangePose>().CurrentCom;
            var list = com.GetChild("n13").asList;
            Assert.True(App.StepUntil(() => list.numChildren > 1, 900), "no pose shots listed");
            var item = list.GetChildAt(1).asButton;
            Assert.NotNull(item.GetChild("icon").asLoader.texture);

            list.onClickItem.Call(item);
            var animator = creater.MainAvatar.GetComponent<Animator>();
            Assert.True(App.StepUntil(() => animator.runtimeAnimatorController.animationClips.Any(c => c != null && c.name.Contains(item.name))), "the picked pose is not on the avatar");
            com.GetChild("btnOK").onClick.Call();
            Assert.True(App.StepUntil(() => !Scenes.IsContainPanel(SceneData.ESceneName.AvatarChangePose)), "OK did not close the picker");
        }
        finally
        {
            Leave();
        }
    }
}

/// <summary>The coop AR screen's dress step: its world is prefab art, so the build is followed from that step.</summary>
public class CoopArDress : ARScene_co
{
    [Fact]
    public void TheCoopArHeadIsDressedInTheUsersHairAndEveryDressStepReportsIn()
    {
        App.Boot();
        GameObject head = null;
        AvatarManager.Manager<AvatarCreater>().CreateAvatarNoInited(go => head = go);
        bool dressed = false;
        mConstructCount = new AvatarProject.CountRaiser(3); // headwear, hair, glasses
        mConstructCount.AddTask(() => dressed = true);
        typeof(ARScene_co).GetMethod("SetDress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, new object[] {head});
        Assert.True(App.StepUntil(() => dressed), "a dress step never reported in");
        Assert.Contains(head.transform.Find(ChangeContext.HairStr).GetComponentsInChildren<Transform>(), t => t.name.StartsWith("F"));
        Object.Destroy(head);
        App.Step(1);
    }
}
