/*
 * Shows a pose picker for the main avatar. SelfInit wires the close and confirm buttons, a
 * rotatable live render of the avatar, and a list whose items show captured thumbnails of each
 * action. Open starts the render and ShotAction, which fills the list from thumbnails already
 * captured or asks ScreenShotManager to capture them, with PerRenderAction resizing the list as
 * captures arrive. Pulling the list up at its last rendered item requests eight more captures, and
 * clicking an item plays that action and stores it so that confirming can close the panel.
 */
using AvatarProject;
using UnityEngine;

/// <summary>
/// The id 19 matches the scene id reported to analytics in Reset.
/// </summary>
[SceneHandlerAttribute(19, "PoseUI", "Main", SceneData.SceneMode.DontUseCommoneScene)]
public class AvatarChangePose : BaseScene
{
    int CurrentAnimCount;
    int CurrentPoseCount;
    AnimComponent animComponent;
    FairyGUI.GList gList;
    RenderImage render;
    GameObject AvatarObj;
    RotateAvatar rotateAvatar;
    AssetBundleLoader bundleLoader;
    string curAction;
    GameObject cloneAvatar;
    bool isClickBack ;
    bool isShot;
    int curRenderActionNum;
    int curActionIndex;
    bool isPullUpScroll;
    AnimScreenShot screenShotTex;
    bool mIsHaveAvatarClone;
    public override void Init()
    {
        // The back key closes the panel only while this scene is the current one.
        NativeMsgManager.Instance.OnBackPress.Add(OnBackPressed);
    }
    private void OnBackPressed()
    {
        if (AvatarManager.Manager<SceneManager>().CurrentOpenType == SceneData.ESceneName.AvatarChangePose)
        {
            AvatarManager.Manager<SceneManager>().CloseCurPanel(null);
        }
    }
    public override void SelfInit()
    {
        base.SelfInit();
        CurrentCom.MakeFullScreen(true);
        bundleLoader = new AssetBundleLoader();
        CurrentCom.GetChild("mBG").asLoader.texture = new FairyGUI.NTexture( MonoSingleton<AvatarTextureManager>.instance[EMenuType.bgcolor].Texture);
        AvatarObj = AvatarManager.Manager<AvatarCreater>().MainAvatar;
        render = new RenderImage(CurrentCom.GetChild("holder").asGraph, true);
        rotateAvatar = new RotateAvatar(AvatarObj.transform, CurrentCom.GetChild("n37"), 0.2f);
        rotateAvatar.CanRotate = true;
        animComponent = AvatarObj.GetComponent<AnimComponent>() ?? AvatarObj.AddComponent<AnimComponent>();
        gList = CurrentCom.GetChild("n13").asList;
        CurrentCom.GetChild("btnClose").onClick.Add(() => {
            // Repeated clicks close the panel only once; Open clears the flag.
            if (isClickBack)
            {
                return;
            }
            isClickBack = true;
            AvatarManager.Manager<SceneManager>().CloseCurPanel(null);

        });
        CurrentCom.GetChild("btnOK").onClick.Add(() => {
            // Confirming needs a chosen action; Open clears it each time the scene opens.
            if (string.IsNullOrEmpty(curAction))
            {
                Tips.Ins.Show("请先选择动作", 1);
                return;
            }      
            AvatarManager.Manager<SceneManager>().CloseCurPanel(null);
          
        });
        CurrentAnimCount = DressDataMgr.Instance.GetActionCount(0);
        CurrentPoseCount = DressDataMgr.Instance.GetActionCount(1);
        // OnListPullUp requests more captures only when the last rendered index equals this value;
        // it starts at 27 and moves after each request.
        curActionIndex = 27;
        gList.onClickItem.Set(ClickPoseItem);
        screenShotTex = AvatarManager.Manager<ScreenShotManager>().ScreenShotTex;
        // True when ScreenShotManager has no avatar clone yet; the value is passed on to
        // ShotDefaultForFanstic.
        mIsHaveAvatarClone = AvatarManager.Manager<ScreenShotManager>().AvatarClone == null;

        gList.itemRenderer = RenderImg;
        gList.scrollPane.onPullUpRelease.Add(OnListPullUp);
    }

    public override void Open(SceneParam param)
    {
        base.Open(param);
        AvatarManager.Manager<LoadingManager>().Show(1);
        curAction = "";
        ShotAction();
        if (AvatarObj == null)
        {
            AvatarObj = AvatarManager.Manager<AvatarCreater>().MainAvatar;
            animComponent = AvatarObj.GetComponent<AnimComponent>();
        }
        AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.MainCameraToChangeDress);
        isClickBack = false;
        render.StartRender(AvatarObj.transform, new Vector3(0, -0.6f, 2.9f),
            null);
    }
    void ShotAction()
    {
        curRenderActionNum = 0;
        isPullUpScroll = false;
        // Captures already in place skip the default capture and show the list straight away.
        isShot = screenShotTex.CheckActionTex();
        if (!isShot)
        {
            AvatarManager.Manager<ScreenShotManager>().ShotDefaultForFanstic(mIsHaveAvatarClone, PerRenderAction);
        }
        else
        {      
            DebugHelper.Log("num: " + screenShotTex.GetCount());
            // One item fewer than textures, because item i shows texture i + 1.
            gList.numItems = screenShotTex.GetCount() - 1;
            AvatarManager.Manager<LoadingManager>().Hide();
        }
    }
    void PerRenderAction()
    {
        if (MIsRunning)
        {
            int count = screenShotTex.GetCount();
            gList.numItems = count - 1;
            // Loading is hidden as soon as the first item exists.
            if (gList.numItems == 1)
            {
                AvatarManager.Manager<LoadingManager>().Hide();
            }
            // After a pull-up, scroll down so the newly added items come into view.
            if (isPullUpScroll)
            {
                gList.scrollPane.ScrollDown();
            }
        }
      
    }
    void OnListPullUp(FairyGUI.EventContext context)
    {
        if (MIsRunning)
        {
            int telyNUm = DressDataMgr.Instance.GetActionCount(0) - 2;
            DebugHelper.Log("curRenderActionnuM: " + curRenderActionNum + "index: " + curActionIndex + "totallyNUm: " + telyNUm);
            // Triggers only when the list has rendered up to curActionIndex and that index is not
            // the last one, the action count minus 2.
            if (curRenderActionNum == curActionIndex && curActionIndex != telyNUm)
            {
                isPullUpScroll = true;
                int curCount = screenShotTex.GetCount();
                // Asks for eight more captures. With 20 already shot and 40 actions this gives 28;
                // with 35 shot it would give 43, so it stops at the 40 actions (last index 39).
                int renderCount = curCount + 8;
                int dataCount = DressDataMgr.Instance.GetActionCount(0);
                renderCount = renderCount > dataCount ? dataCount : renderCount;
                AvatarManager.Manager<ScreenShotManager>().ShotRegionForFanstic(PerRenderAction, curCount, Mathf.Min(renderCount, dataCount - 1));
                // The next trigger sits two below the new capture count: a count of 28 gives index
                // 26.
                curActionIndex = renderCount - 2;
            }
        }
      
    }
    void ClickPoseItem(FairyGUI.EventContext context)
    {
        // The item's name holds the FBX name set in RenderImg, which is what ChangeAction
        // receives.
        string action = ((FairyGUI.GButton)context.data).name;
        curAction = action;
        animComponent.ChangeAction(action);
    }


    public override void Reset()
    {
        base.Reset();
        UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, 19, new UserAnalysisData() { inTime = InTime, outTime = OutTime }, EAnalysisPlatform.UMeng);
    }

    public override void OnClose()
    {
        base.OnClose();
        render.Dispose();
        animComponent.ResetAnim();
        gList.scrollPane.ScrollTop();
    }

    void RenderImg(int index, FairyGUI.GObject gObject)
    {
        FairyGUI.GButton t = gObject.asButton;
        // index + 1 skips the first action, matching ActionTex[index + 1] below.
        t.name = DressDataMgr.Instance.ActionSO.ActionTypes[0].Actions[index+1].FBXName;
        if (!string.IsNullOrEmpty(curAction))
        {
            // With no action chosen every item is deselected; otherwise the item matching
            // curAction is marked selected.
            if (t.name.Equals(curAction))
            {
                t.selected = true;
            }
                
        }
        else
        {
            t.selected = false;
        }
        t.GetChild("icon").asLoader.texture = new FairyGUI.NTexture(screenShotTex.ActionTex[index+1]);
        // Records the last item index drawn, which OnListPullUp compares with curActionIndex.
        curRenderActionNum = index;
    }
}
