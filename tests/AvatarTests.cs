// Avatar build, face file, textures, face pinch and dress-up screens, the expression relay,
// and the bone, dress and colour rules they rest on.
using System.Linq;
using AvatarProject;
using FairyGUI;
using Google.Protobuf;
using UnityEngine;
using Xunit;

public class AvatarTests
{
    // as the avatar screens do: the user's avatar is asked for only when there is none
    static sAvatar MainAvatar()
    {
        App.Boot();
        var creater = AvatarManager.Manager<AvatarCreater>();
        if (creater.MainAvatar != null)
            return creater.MainAvatarProperty;
        sAvatar got = null;
        creater.GetAvatar(EAvatarType.APP_AVATAR, s => got = s);
        Assert.True(App.StepUntil(() => got != null && creater.IsDressLoadedOver, 900), "the main avatar was not built");
        return got;
    }

    [Fact]
    public void GetAvatarGivesAPooledAvatarOnceItsDressIsOver()
    {
        App.Boot();
        var creater = AvatarManager.Manager<AvatarCreater>();
        var overs = new System.Collections.Generic.List<GameObject>();
        EventManager.EventDelegate<DressOverEvent> onOver = e => overs.Add(e.AvatarObj);
        EventManager.instance.AddListener(onOver);
        sAvatar got = null;
        creater.GetAvatar(EAvatarType.APP_AVATAR, s => got = s, "10002");
        Assert.True(App.StepUntil(() => got != null, 900), "GetAvatar never called back");
        // the parts load on the server's answers: wait for the dress to be over, then look for a second one
        App.StepUntil(() => overs.Contains(got.go), 900);
        App.Step(30);

        Assert.NotNull(got.go.transform.Find("body").GetComponent<SkinnedMeshRenderer>());
        Assert.NotNull(got.go.transform.FindChildWithName("nose_01_p_L"));
        // the dress of one avatar is over once, after all its parts have loaded
        Assert.Equal(1, overs.Count(o => o == got.go));
        creater.RemoveAvatar("10002");

        // two avatars asked for while the avatars register, their animator loading anew as at a start, both come
        AvatarManager.Manager<ResourcesManager>().UnloadBundle(AvatarRegister.AvatarAnimatorName, false);
        App.Step(3);
        MonoSingleton<ObjectPoolManager>.instance.AvatarModel.GetComponent<Animator>().runtimeAnimatorController = null;
        creater.RegieelroLor(EAvatarType.APP_AVATAR);
        sAvatar first = null, second = null;
        int seen = overs.Count;
        creater.GetAvatar(EAvatarType.APP_AVATAR, s => first = s, "10003");
        creater.GetAvatar(EAvatarType.APP_AVATAR, s => second = s, "10004");
        Assert.True(App.StepUntil(() => first != null && second != null, 900), "a pending request was dropped");
        App.StepUntil(() => overs.Skip(seen).Contains(first.go) && overs.Skip(seen).Contains(second.go), 900);
        EventManager.instance.RemoveListener(onOver);
        creater.RemoveAvatar("10003");
        creater.RemoveAvatar("10004");
    }

    [Fact]
    public void AfterTheUsersAvatarIsRemovedGetAvatarBuildsANewMainAvatar()
    {
        var old = MainAvatar().go;
        var creater = AvatarManager.Manager<AvatarCreater>();
        // as a video call's Reset removes the user's expression avatar
        creater.RemoveAvatar(AvatarManager.instance.UserInfo.uid.ToString());
        App.Step();
        Assert.True(creater.MainAvatar == null);
        var again = MainAvatar();
        Assert.NotSame(old, again.go);
        Assert.Same(again.go, creater.MainAvatar);
    }

    [Fact]
    public void TheFaceFileRoundTripsMovesNamedBonesAndAnOutdatedOneIsReplacedByTheDefault()
    {
        var go = MainAvatar().go;
        var nose = go.transform.FindChildWithName("nose_01_p_L");
        var before = nose.localPosition;
        nose.localPosition = new Vector3(0.01f, 0.02f, 0.03f);
        PFDataManager.SaveBoneDataToPath(go.transform, AssetsDataPath.STBoneBytesData);
        var bytes = PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData);
        var data = PFDataManager.ReadProtoBufferData(bytes);
        Assert.Equal(AbTypeVersion.GetAbTypeVersion("FaceData"), data.Verson);
        Assert.Equal(0.02f, data.BoneCustomDataList.First(b => b.BoneName == "nose_01_p_L").PositionValue.Y, 4);

        nose.localPosition = before;
        PitchFaceManager.ChangeAvatarWithJson(go, bytes);
        Assert.Equal(new Vector3(0.01f, 0.02f, 0.03f), nose.localPosition);

        // a sign-in before version.txt is fetched (as at each start) keeps a current face file: it is judged once the
        // version is known
        var versions = (System.Collections.Generic.Dictionary<string, string>)typeof(AbTypeVersion)
            .GetField("mNewAllAbTypeVersion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        versions.Clear();
        int logBefore = App.Server.Log.Count;
        // (the sign-in reads the user's makeup again: here the one the avatar wears, so the avatar stays as it is)
        var user = AvatarManager.instance.UserInfo;
        string tex = user.tex;
        user.tex = JsonUtility.ToJson(AvatarTextureManager.instance.GetJsonList());
        AvatarManager.Manager<AvatarCreater>().RequestConfig();
        user.tex = tex;
        App.Step(30);
        ProjectVersionHandler.RefreshProjectVersion();
        Assert.True(App.StepUntil(() => versions.Count > 0, 300), "no version.txt");
        App.Step(60);
        Assert.DoesNotContain(App.Server.Log.Skip(logBefore), p => p.EndsWith("DefaultPFData.bd"));
        Assert.Equal(AbTypeVersion.GetAbTypeVersion("FaceData"), PFDataManager.ReadProtoBufferData(PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData)).Verson);

        // an outdated face file is dropped and the default one downloaded in its place
        data.Verson = "0";
        bool done = false;
        PFDataManager.JudgeFaceDataVersion(data.ToByteArray(), () => done = true);
        Assert.True(App.StepUntil(() => done, 300), "the default face file never came");
        var def = PFDataManager.ReadProtoBufferData(PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData));
        Assert.Equal(AbTypeVersion.GetAbTypeVersion("FaceData"), def.Verson);
        Assert.NotEqual(0.02f, def.BoneCustomDataList.First(b => b.BoneName == "nose_01_p_L").PositionValue.Y);
        PitchFaceManager.ChangeAvatarWithJson(go, PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData));
    }

    [Fact]
    public void TexturesAndColoursLandOnTheAvatarsMaterialsAndTheGameAvatarIsMerged()
    {
        var go = MainAvatar().go;
        var faceMat = AvatarTextureManager.instance.GetFaceTextureInMat(go, EMenuType.lipstick);
        // the avatar was built wearing the user's makeup
        string lipstick = AvatarTextureManager.instance[EMenuType.lipstick].TextureName;
        Assert.False(string.IsNullOrEmpty(lipstick));
        Assert.Equal(lipstick, faceMat.GetTexture(AvatarTexture.GetPropertyID(EMenuType.lipstick))?.name);
        var tex = new Texture2D(8, 8) { name = "lipstick_test" };
        AvatarTexture.ChangeTexture(go, EMenuType.lipstick, tex);
        AvatarTexture.ChangeColor(go, EMenuType.lipstick, Color.red);
        // the lip texture lies on the material its colour goes to, the one the game avatar's merge reads it from
        var body = go.transform.Find("body").GetComponent<SkinnedMeshRenderer>();
        Assert.Same(tex, body.materials[1].GetTexture(AvatarTexture.GetPropertyID(EMenuType.lipstick)));
        Assert.Equal(Color.red, body.materials[1].GetColor("_LipColor"));

        // the gradient runs between the colours it is given
        var grad = AvatarTexture.CreateTextureGradient(4, 8, "#FF0000-#0000FF");
        var top = grad.GetPixel(0, 7);
        var bottom = grad.GetPixel(0, 0);
        Assert.True(top.r > 0.8f && top.b < 0.2f, "top " + top);
        Assert.True(bottom.b > 0.8f && bottom.r < 0.2f, "bottom " + bottom);

        // a game avatar's face and body textures are merged into new materials
        var creater = AvatarManager.Manager<AvatarCreater>();
        creater.RegieelroLor(EAvatarType.GAME_AVATAR, null);
        App.Step(30);
        sAvatar game = null;
        creater.GetAvatar(EAvatarType.GAME_AVATAR, s => game = s, "10003");
        Assert.True(App.StepUntil(() => game != null, 600), "no game avatar");
        Assert.True(App.StepUntil(() => game.go.transform.Find("body").GetComponent<SkinnedMeshRenderer>().sharedMaterials.All(m => m != null && m.GetTexture("_Blush") != null), 300), "not merged");
    }

    [Fact]
    public void APresetADragOnAHandlePointUndoRedoAndSaveWriteTheFaceFile()
    {
        var main = MainAvatar().go;
        var sm = AvatarManager.Manager<SceneManager>();
        sm.SwitchScene(SceneData.ESceneName.FaceChangeScene, new FaceChangeScene.PitchFaceParam());
        var scene = sm.GetPanel<FaceChangeScene>();
        Assert.True(App.StepUntil(() => scene != null && scene.MIsRunning, 300), "the face pinch did not open");
        App.Step(60);
        var com = scene.CurrentCom;
        // nothing is recorded at open, so there is nothing to undo or redo
        Assert.False(com.GetChild("UndoBtn").visible || com.GetChild("RedoBtn").visible);

        // the face menu lists the server's face presets; tapping one puts its bone data on the face
        com.GetChild("MenuList").asList.GetChildAt(1).onClick.Call();
        var presets = ((ContextList)com.GetChild("ContextList").asList.GetChildAt(1)).mContextList;
        Assert.True(App.StepUntil(() => presets.numItems == 2, 300), "no face presets");
        presets.GetChild("face_002").onClick.Call();
        var cheek = main.transform.FindChildWithName("Cheek_p_L");
        Assert.True(App.StepUntil(() => cheek.localScale.x > 1.05f, 300), "the preset was not put on");

        // fine-tuning shows the part's handle points on the face; a touch drag on one moves bones, undo puts them back
        com.GetChild("CustomPFBtn").onClick.Call();
        Transform points = null;
        Assert.True(App.StepUntil(() => (points = GameObject.Find("HandlePointsParent")?.transform) != null
            && points.childCount > 0 && points.GetChild(0).gameObject.activeSelf, 300), "no handle points");
        for (int i = 0; i < points.childCount; i++)
        {
            // as the HandlePoint prefab is: a collider on its layer
            points.GetChild(i).gameObject.layer = LayerMask.NameToLayer("HandlePoint");
            points.GetChild(i).gameObject.AddComponent<SphereCollider>().radius = 0.01f;
        }
        var bones = main.transform.FindChildsEndWithPatName("p_R", "p_L", "p_N");
        var before = bones.Select(b => b.localPosition).ToArray();
        Vector2 at = AvatarManager.instance.mMainCamera.WorldToScreenPoint(points.GetChild(0).position);
        foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
        {
            Input.mousePosition = phase == TouchPhase.Began ? at : at + new Vector2(2f, 0f);
            Input.SetTouchesForTest(new Touch { phase = phase, position = at });
            App.Step();
        }
        Input.SetTouchesForTest();
        Assert.False(bones.Select(b => b.localPosition).SequenceEqual(before), "the drag moved no bone");
        Assert.True(com.GetChild("UndoBtn").visible, "a recorded drag did not show Undo");
        int thrown = PlayerLoopStandIn.Exceptions.Count;
        com.GetChild("UndoBtn").onClick.Call();
        App.Step(30);
        Assert.True(bones.Select(b => b.localPosition).SequenceEqual(before), "undo did not put the bones back");
        Assert.True(com.GetChild("RedoBtn").visible && !com.GetChild("UndoBtn").visible);
        // redo takes the part back to how it was when fine-tuning began; the sliders are shown again on their page
        com.GetChild("RedoBtn").onClick.Call();
        App.Step(30);
        Assert.True(cheek.localScale.x > 1.05f);
        com.GetChild("SaveBtn").onClick.Call();
        Assert.True(App.StepUntil(() => !points.GetChild(0).gameObject.activeSelf, 300), "fine-tuning did not close");
        com.GetChild("CustomPFBtn").onClick.Call();
        Assert.True(App.StepUntil(() => points.GetChild(0).gameObject.activeSelf, 300), "fine-tuning did not open again");
        com.GetChild("CancelBtn").onClick.Call();
        Assert.True(App.StepUntil(() => !points.GetChild(0).gameObject.activeSelf, 300), "fine-tuning did not close again");
        Assert.Empty(PlayerLoopStandIn.Exceptions.Skip(thrown));
        // a hair the user does not own goes in the cart
        com.GetChild("MenuList").asList.GetChildAt(0).onClick.Call();
        ((ContextList)com.GetChild("ContextList").asList.GetChildAt(0)).mContextList.GetChild("M002H").onClick.Call();

        var left = main.transform.FindChildWithName("nose_01_p_L");
        var right = main.transform.FindChildWithName("nose_01_p_R");
        float l0 = left.localPosition.x, r0 = right.localPosition.x;
        EventManager.instance.Raise(new PF_DragPointerEvent { Name = "nose_01_p_L", Delta = new Vector2(0.03f, 0f), SliderValue = 0.7f });
        float moved = left.localPosition.x;
        Assert.Equal(l0 - moved, right.localPosition.x - r0, 4);
        PF_SaveDataToSvrEvent saved = null;
        EventManager.EventDelegate<PF_SaveDataToSvrEvent> onSave = e => saved = e;
        EventManager.instance.AddListener(onSave);
        int logBefore = App.Server.Log.Count, calls = AndroidHostStandIn.Calls.Count, golds = Golds();
        // Save, back from the fine-tuning, shows the cart; buying from it saves
        scene.CurrentCom.GetChild("SaveBtn").asButton.onClick.Call();
        App.Step(30);
        Cart().GetChild("SBWarning").asButton.onClick.Call();
        bool raised = App.StepUntil(() => saved != null, 300);
        EventManager.instance.RemoveListener(onSave);
        Assert.True(raised, "no save event");
        var file = PFDataManager.ReadProtoBufferData(PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData));
        Assert.Equal(moved, file.BoneCustomDataList.First(b => b.BoneName == "nose_01_p_L").PositionValue.X, 4);
        // the face file goes up to the object store, then its address to the user's profile, with the bought hair
        Assert.Equal(EUploadDataType.FaceAndDress, saved.type);
        Assert.True(App.StepUntil(() => App.Server.Log.Skip(logBefore).Contains("/user/avatar/save") && AndroidHostStandIn.Calls.Skip(calls).Any(c => c.Method == "refreshUserInfo"), 300), "the face was not saved");
        // the profile's face is that address, as the app reads it back
        Assert.True(App.StepUntil(() => AvatarManager.instance.UserInfo.face?.StartsWith(App.Server.Url + "/files/PitchFaceData/") == true), "the profile's face is not the saved file");
        Assert.Equal(golds - 20, Golds());
    }

    static GComponent Cart() => GRoot.inst.GetChildren().OfType<GComponent>().Last(c => c.GetChild("SBWarning") != null);

    // the gold balance, as the screens read it from the server's account
    static int Golds()
    {
        int golds = -1;
        ShoppingMgr.Instance.SetGolds(g => golds = g);
        Assert.True(App.StepUntil(() => golds >= 0, 300));
        return golds;
    }

    [Fact]
    public void APaidItemGoesInTheCartSavingThroughItSendsTheDressAndCancelKeepsTheSavedDress()
    {
        MainAvatar();
        var sm = AvatarManager.Manager<SceneManager>();
        var model = DressDataMgr.Instance.DressModel;
        // the dress-up opens even when the server's new materials include a kind this build does not know
        App.Server.Route("/material/check/new", r => ServerStandIn.GameServer.Ok(new System.Collections.Generic.List<string> { "HAIR", "CAPE" }));
        GList shirts;
        try { shirts = OpenDressUpOnShirts(sm); }
        finally { App.Server.Route("/material/check/new", r => ServerStandIn.GameServer.Ok(new System.Collections.Generic.List<string>())); }
        // tapping a tab turns the page to it, and the page fills with the server's items
        var tabs = sm.GetPanel<AvatarChangeDress>().CurrentCom;
        tabs.GetChild("n10").asList.GetChildAt(3).onClick.Call();
        Assert.Equal(3, tabs.GetController("c1").selectedIndex);
        Assert.True(App.StepUntil(() => tabs.GetChild("n19").asList.GetChildAt(3).asCom.GetChild("n2").asList.numItems > 0, 300), "the hair tab is empty");
        tabs.GetChild("n10").asList.GetChildAt(1).onClick.Call();
        App.Step(30);
        // a shirt the user neither wears nor owns, with a price
        var items = Enumerable.Range(0, shirts.numChildren).Select(i => shirts.GetChildAt(i)).ToList();
        var paid = AvatarManager.Manager<BackDataMgr>().GetBackData(SERVERMATTYPE.SHIRT)
            .First(d => !d.has && d.price > 0 && d.key != model.GetCurDressName("shirt") && items.Any(c => c.name == d.key));
        var item = items.First(c => c.name == paid.key);
        string tried = paid.key;
        item.onClick.Call();
        App.StepUntil(() => WornShirt().StartsWith(tried), 600);
        Assert.StartsWith(tried, WornShirt());
        Assert.Equal(paid.price, ShoppingMgr.Instance.Cost());

        // saving opens the cart; buying from it saves the dress to the server for the cart's cost and leaves the screen
        int golds = Golds();
        var screen = sm.GetPanel<AvatarChangeDress>();
        screen.CurrentCom.GetChild("btnOK").asButton.onClick.Call();
        App.Step(30);
        var cart = Cart();
        Assert.True(cart.GetChild("SBWarning").visible, "the balance does not cover the cart");
        cart.GetChild("SBWarning").asButton.onClick.Call();
        Assert.True(App.StepUntil(() => !screen.MIsRunning, 600), "the saved dress-up did not close");
        var stored = App.Server.Catalog["users"].Cast<LitJson.JsonData>().First(u => u["uid"].ToString() == "10001")["material"];
        Assert.Equal(tried, (string)stored["shirt"]);
        Assert.Equal(tried, model.GetCurDressName("shirt"));
        Assert.Equal(golds - paid.price, Golds());

        // a try-on closed without saving goes back to the saved dress
        shirts = OpenDressUpOnShirts(sm);
        Enumerable.Range(0, shirts.numChildren).Select(i => shirts.GetChildAt(i)).First(c => c.name != tried).onClick.Call();
        App.StepUntil(() => !WornShirt().StartsWith(tried), 600);
        Assert.False(WornShirt().StartsWith(tried));
        screen.CurrentCom.GetChild("btnClose").onClick.Call();
        Assert.True(App.StepUntil(() => !screen.MIsRunning, 600), "the dress-up did not close");
        App.StepUntil(() => WornShirt().StartsWith(tried), 600);
        Assert.StartsWith(tried, WornShirt());
        Assert.Equal(tried, model.GetCurDressName("shirt"));
    }

    static string WornShirt() => DressDataMgr.Instance.GetDressSkinnedMesh("shirt", "10001")[0].name;

    // as the host opens it: switchScene with the tab to show
    static GList OpenDressUpOnShirts(SceneManager sm)
    {
        AndroidHostStandIn.SendToUnity("switchScene", "{\"scene\":" + (int)SceneData.ESceneName.AvatarChangeDress + ",\"type\":\"shirt\",\"fromScene\":1005}");
        Assert.True(App.StepUntil(() => sm.CurrentOpenType == SceneData.ESceneName.AvatarChangeDress && sm.GetPanel<AvatarChangeDress>().MIsRunning, 300), "the dress-up did not open");
        App.Step(60);
        var com = sm.GetPanel<AvatarChangeDress>().CurrentCom;
        return com.GetChild("n19").asList.GetChildAt(com.GetController("c1").selectedIndex).asCom.GetChild("n2").asList;
    }

    [Fact]
    public void BoneStrategiesMirrorRightBonesInvertInverseZAndRunEveryAxisOfACombinedType()
    {
        var strategy = new BoneTransformStrategy();
        strategy.Init();
        var origin = new BoneData("nose_01_p_L");
        SetBoneTransParams Drag(string name, bool inverse, float value)
        {
            var bone = new BoneData(name) { Bone = new GameObject(name).transform };
            var args = new SetBoneTransParams();
            args.SetParams(bone, origin, new BoneHandlePoint { InverseMoveDir = inverse }, value);
            return args;
        }

        var left = Drag("nose_01_p_L", false, 0.1f);
        strategy.SetBoneTransform(EModifyType.MoveX | EModifyType.MoveY, left);
        Assert.Equal(new Vector3(0.1f, 0.1f, 0f), left.BoneData.Bone.localPosition);

        // a right-side bone moves mirrored in X; a point marked inverse moves back in Z
        var right = Drag("nose_01_p_R", true, 0.1f);
        strategy.SetBoneTransform(EModifyType.MoveX | EModifyType.MoveZ, right);
        Assert.Equal(new Vector3(-0.1f, 0f, -0.1f), right.BoneData.Bone.localPosition);

        var none = Drag("nose_01_p_N", false, 0.1f);
        strategy.SetBoneTransform(EModifyType.None, none);
        Assert.Equal(Vector3.zero, none.BoneData.Bone.localPosition);
    }

    [Fact]
    public void TheGameAvatarMergeBlendsAHalfTransparentLayerOverTheOneBelow()
    {
        App.Boot();
        Texture2D Layer(Color32 c)
        {
            var t = new Texture2D(8, 8);
            t.SetPixels32(Enumerable.Repeat(c, 64).ToArray());
            t.Apply();
            return t;
        }
        var face = new Material(Shader.Find("Standard"));
        face.SetTexture("_EyeLash", Layer(new Color32(200, 100, 50, 255)));
        face.SetColor("_EyelashColor", Color.white);
        face.SetTexture("_EyeBrowMap", Layer(new Color32(0, 0, 200, 128)));
        face.SetColor("_EyebrowColor", Color.white);
        var body = new Material(Shader.Find("Standard"));
        var smr = new GameObject("merge-test").AddComponent<SkinnedMeshRenderer>();
        Coroutines.Run(GameBodyTextureCombine.Combine(body, face, 8, 8, smr, "merge-test"));
        Assert.True(App.StepUntil(() => smr.sharedMaterials.Length == 2, 60), "no merged materials");

        // half of the blue layer over the orange one: (100, 50, 125), not a channel pushed to 255
        var merged = ((Texture2D)smr.sharedMaterials[0].GetTexture("_Blush")).GetPixels32()[0];
        Assert.InRange(merged.r, 98, 102);
        Assert.InRange(merged.g, 48, 52);
        Assert.InRange(merged.b, 123, 127);

        // the same user again, with its merge pooled and no renderer left to dress: nothing is built, nothing thrown
        var actor = new GameObject("merge-actor");
        smr.transform.SetParent(actor.transform);
        smr.gameObject.name = AvatarTexture.AvatarBodyMeshName;
        MergedTexturePool.Instance.Return("merge-test", actor);
        int thrown = PlayerLoopStandIn.Exceptions.Count;
        Coroutines.Run(GameBodyTextureCombine.Combine(body, face, 8, 8, null, "merge-test"));
        Assert.Equal(thrown, PlayerLoopStandIn.Exceptions.Count);
        MergedTexturePool.Instance.Clear();
        GameBodyTextureCombine.RemoveDicMat("merge-test");
    }

    [Fact]
    public void AnExpressionOnTheVoiceStreamSetsTheSendersAvatarsBlendShapesButNotFromTheUserItself()
    {
        App.Boot();
        var creater = AvatarManager.Manager<AvatarCreater>();
        sAvatar other = null;
        creater.GetAvatar(EAvatarType.APP_AVATAR, s => other = s, "10004");
        Assert.True(App.StepUntil(() => other != null, 900), "GetAvatar never called back");
        var body = other.go.transform.Find("body").GetComponent<SkinnedMeshRenderer>();
        var scene = AvatarManager.Manager<SceneManager>().GetPanel<ExpressionScene>();
        Application.RequestUserAuthorization(UserAuthorization.WebCam);
        scene.IsNeedOtherUserToMove = true;
        AvatarManager.instance.ExpressionCom.SetExpState(true);
        try
        {
            // as the other user's app sends it; the voice stream stand-in hands it back as received
            scene.SendExpressionData("10004", 0f, 0f, 0f, new System.Collections.Generic.Dictionary<string, string> {{"5", "70"}});
            App.Step(2);
            Assert.Equal(70f, body.GetBlendShapeWeight(5));

            scene.SendExpressionData(AvatarManager.instance.UserInfo.uid.ToString(), 0f, 0f, 0f, new System.Collections.Generic.Dictionary<string, string> {{"5", "10"}});
            App.Step(2);
            Assert.Equal(70f, body.GetBlendShapeWeight(5));

            // the other user's face still moves when the user's own message came in after it, and it ends on the newest
            scene.SendExpressionData("10004", 0f, 0f, 0f, new System.Collections.Generic.Dictionary<string, string> {{"5", "40"}});
            scene.SendExpressionData(AvatarManager.instance.UserInfo.uid.ToString(), 0f, 0f, 0f, new System.Collections.Generic.Dictionary<string, string> {{"5", "10"}});
            App.Step(4);
            Assert.Equal(40f, body.GetBlendShapeWeight(5));
            scene.SendExpressionData("10004", 0f, 0f, 0f, new System.Collections.Generic.Dictionary<string, string> {{"5", "20"}});
            scene.SendExpressionData("10004", 0f, 0f, 0f, new System.Collections.Generic.Dictionary<string, string> {{"5", "30"}});
            App.Step(4);
            Assert.Equal(30f, body.GetBlendShapeWeight(5));
        }
        finally
        {
            scene.IsNeedOtherUserToMove = false;
            AvatarManager.instance.ExpressionCom.SetExpState(false);
            creater.RemoveAvatar("10004");
        }
    }
}
