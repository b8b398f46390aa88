/*
 * Builds a four-column grid of action thumbnails for an avatar, fills it with screenshots
 * requested on demand, and plays the selected action. InitPage caches the avatar, its
 * AnimComponent and the shared screenshot store, and places the camera. ShowPage then either
 * starts a fresh batch of shots or reuses the stored ones, passing SetRender as the callback that
 * resizes the list. Pulling up at the last loaded item asks for about eight more shots. A click
 * stores the item's index and name on FantasticShowManager and resets the camera for that action.
 */
using System;
using AvatarProject;
using DG.Tweening;
using UnityEngine;
using FairyGUI;

public class ActionPage : BasePage
{
    private float crop_left;
    private float crop_right = 1f;

    private int curIndex = 0;
    private bool isHaveShotPic;
    private int curRenderActionIndex;
    private int curActionIndex;
    private bool isPullupScroll = false;
    private GameObject curAvatar;
    private AnimComponent anim;
    private string curActionName;
    private bool mIsHaveAvatarClone;
    private AnimScreenShot screenShotTex;
    public const float CommonCamY = 3.24f;
    public const float CommonCamZ = -2f;
    public const float SpecialCamY = 3.02f;
    public const float SpecialCamZ = 2.31f;
    public ActionPage()
    {
        // True when the screenshot manager holds no avatar clone at construction time; the value
        // is handed to ShotDefaultForFanstic in ShowPage.
        mIsHaveAvatarClone = AvatarManager.Manager<ScreenShotManager>().AvatarClone == null;
        EventManager.instance.RemoveListener<MiniCropLeftDragEnd>(SetCropLeft);
        EventManager.instance.AddListener<MiniCropLeftDragEnd>(SetCropLeft);
        EventManager.instance.RemoveListener<MiniCropRightDragEnd>(SetCropRight);
        EventManager.instance.AddListener<MiniCropRightDragEnd>(SetCropRight);
    }
    public override void InitPage(VirtualRecorderCommonPage page, GameObject avatar = null)
    {
        base.InitPage(page, avatar);

        curAvatar = avatar;
        // Clear uses anim, so InitPage must run before Clear or anim is still null.
        anim = curAvatar.GetComponent<AnimComponent>();
        // Uses curIndex, which keeps the selection from an earlier showing, so the camera matches
        // the last chosen action.
        specialHandle();//初始化摄像机参数
        curRenderActionIndex = 0;
        isPullupScroll = false;
        // May be null; ShowPage checks for that before using it.
        screenShotTex = AvatarManager.Manager<ScreenShotManager>().ScreenShotTex;
    }
    public override void ShowPage()//抬起回调也要处理
    {
        m_commonPage.contentList.columnCount = 4;
        if (screenShotTex != null)
        {
            DebugHelper.Log("ScreenShotIcon count: " + screenShotTex.GetCount());
            // If screenShotTex is null, isHaveShotPic keeps whatever value it had before.
            isHaveShotPic = screenShotTex.CheckActionTex();
        }
        DebugHelper.Log("showPage isHaveShotPic:" + isHaveShotPic);
        if (!isHaveShotPic)
        {
            // With no stored shots, the list starts rendering at index 28 while the default shots
            // are taken.
            curActionIndex = 28;
            m_commonPage.SetRenderList(RenderActionPage, ActionProvider, ItemOnClick, 0);
            if (screenShotTex != null)
                screenShotTex.ClearActionTex();
            DebugHelper.Log("isHaveAvataClone:" + mIsHaveAvatarClone);
            AvatarManager.Manager<ScreenShotManager>().ShotDefaultForFanstic(mIsHaveAvatarClone, SetRender);
        }
        else
        {
            // Example: 12 stored shots gives curActionIndex 11 for the first Show, then, since 12
            // < 29, curActionIndex becomes 28 and shots from 12 up to 29 are requested.
            int screenShotNum = screenShotTex == null ? 0 : screenShotTex.GetCount();//大于29时 28为动作预览区的最大值
            curActionIndex = screenShotNum - 1;
            Show();
            DebugHelper.Log("screenShotNum: " + screenShotNum);
            if (screenShotNum < 29)//动作截图不足29张时重新截图
            {
                curActionIndex = 28;
                AvatarManager.Manager<ScreenShotManager>().ShotRegionForFanstic(SetRender, screenShotNum, 29);
            }
        }
        // Runs in both branches, so the default or last selected action plays every time the page
        // is shown.
        SetDefault();
        m_commonPage.OnPullUpAction = SetPullUpAction;
        return;

    }
    private void Show()
    {
        m_commonPage.SetRenderList(RenderActionPage, ActionProvider, ItemOnClick, curActionIndex);
    }
    private void SetDefault()
    {

        // List item 0 maps to action 0 and item n > 0 maps to action n + 1, so action 1 is never
        // listed; e.g. curIndex 3 plays action 4.
        int tempIndex = curIndex > 0 ? curIndex + 1 : curIndex;//show第一个待机动作
        curActionName = DressDataMgr.Instance.ActionSO.ActionTypes[0].Actions[tempIndex].FBXName;
        DebugHelper.Log("ActionPage SetDefault: " + curIndex + "   " + curActionName);
        PlayAction();
    }
    private void SetPullUpAction()
    {
        DebugHelper.Log("in setPullupAction: " + curRenderActionIndex + "    " + curActionIndex);
        if (m_commonPage.IsSelectPage(0) && AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().MIsRunning)
        {
            int curActionMaxIndex = DressDataMgr.Instance.GetActionCount(0) - 1;//是否为最后一个动作
            DebugHelper.Log("ActionNum:" + DressDataMgr.Instance.GetActionCount(0));
            // Loads more only when the last rendered item equals curActionIndex and not every
            // action is loaded. Example with 40 actions: 29 shots gives 37, shots 29 to 37,
            // curActionIndex 36; 35 shots gives 43 > 40, so 39 and curActionIndex 38.
            if (curRenderActionIndex == curActionIndex && curActionIndex != curActionMaxIndex)
            {
                isPullupScroll = true;
                int screenShotNum = screenShotTex.GetCount();
                int moreActionNum = screenShotNum + 8;//多截8张左右的动作图片
                int num = DressDataMgr.Instance.GetActionCount(0);
                moreActionNum = moreActionNum > num ? curActionMaxIndex : moreActionNum;
                DebugHelper.Log("moreActionNum: " + moreActionNum);
                AvatarManager.Manager<ScreenShotManager>().ShotRegionForFanstic(SetRender, screenShotNum, moreActionNum);
                curActionIndex = moreActionNum - 1;
                DebugHelper.Log("curRenderActionIndex: " + curRenderActionIndex + "  " + curActionIndex);
            }
        }

    }
    private void SetRender()
    {
        // Callbacks that arrive after the user leaves tab 0 or the recorder stops are ignored.
        if (m_commonPage.IsSelectPage(0) && AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().MIsRunning)
        {
            int screenShotNum = screenShotTex.GetCount();
            DebugHelper.Log("actionpage screenShot num:" + screenShotNum);
            // Item count is one less than the shot count (never below 0), matching the skipped
            // action slot; 29 shots gives 28 items.
            screenShotNum = screenShotNum > 0 ? screenShotNum - 1 : 0;
            m_commonPage.SetRenderListNum(screenShotNum);
            m_commonPage.contentList.selectedIndex = curIndex;
            // Hides loading only once the selected item is the list's last item.
            if (m_commonPage.contentList.numItems - 1 == curIndex)//滚动至最后一个选中对象时隐藏loading
                AvatarManager.Manager<LoadingManager>().Hide();
            // isPullupScroll is never reset after a pull-up, so every later callback also scrolls
            // down.
            if (isPullupScroll)
                m_commonPage.contentList.scrollPane.ScrollDown();
        }
    }
    private void RenderActionPage(int index, GObject item)
    {
        GButton action = item.asButton;
        action.selected = index == curIndex;
        // Same shift as SetDefault; the texture is read with the shifted index, so ActionTex needs
        // at least index + 1 entries.
        index = index > 0 ? index + 1 : index;
        action.name = DressDataMgr.Instance.ActionSO.ActionTypes[0].Actions[index].FBXName;
        action.GetChild("item").asCom.GetChild("icon").asLoader.texture = new NTexture(screenShotTex.ActionTex[index]);
        // Holds the shifted index of the most recently rendered item, which SetPullUpAction
        // compares with curActionIndex.
        curRenderActionIndex = index;
    }

    private string ActionProvider(int index)
    {
        // Every item is built from the same package resource.
        return "ui://ge46zoejxqnp1b";
    }
    private void ItemOnClick(EventContext context)
    {
        GButton action = ((GButton)context.data);
        DebugHelper.Log("ItemOnClick: " + action.name + "  " + curActionName);
        // Clicking the action that is already playing does nothing.
        if (string.IsNullOrEmpty(curActionName) || !curActionName.Equals(action.name))
        {
            // The child index is converted to an item index because the list reuses its child
            // objects.
            curIndex = m_commonPage.contentList.ChildIndexToItemIndex(m_commonPage.contentList.GetChildIndex(action));
            AvatarManager.Manager<FantasticShowManager>().curActionIndex = curIndex;
            curActionName = action.name;
            PlayAction();
        }
    }
    private void specialHandle()
    {
        // Action 0 gets avatar rotation and the special camera position; every other action uses
        // the common position.
        AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarExpRotation = curIndex == 0;
        CameraMgr cameraMgr = AvatarManager.Manager<CameraMgr>();
        if (curIndex == 0)
        {
            AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.CameraToPersonAgeScene);
            cameraMgr.SetMainCamPosValue(new Vector3(cameraMgr.MainCamPos.x, SpecialCamY, SpecialCamZ));
        }
        else
            cameraMgr.SetMainCamPosValue(new Vector3(cameraMgr.MainCamPos.x, CommonCamY, CommonCamZ));
        AvatarManager.Manager<CameraMgr>().SetMainCamPos(false); //摄像机的缩放
    }
    private void PlayAction()
    {
        specialHandle();
        DebugHelper.Log("PlayAction Name:" + curActionName);
        AvatarManager.Manager<FantasticShowManager>().actionName = curActionName;
    }

    public override void Clear()
    {
        base.Clear();
        anim.ResetAction();
    }

    public void SetCropLeft(MiniCropLeftDragEnd _x)
    {
        // crop_left starts at 0 and crop_right at 1; each drag-end event overwrites the stored
        // value.
        crop_left = _x.val;
    }
    public void SetCropRight(MiniCropRightDragEnd _x)
    {
        crop_right = _x.val;
    }
    private bool IsRecording()
    {
        // True during playback as well as during recording.
        return RecorderFactory.instance.CurrentStateType == REC_STATE.State_Playback || RecorderFactory.instance.CurrentStateType == REC_STATE.State_Recording;
    }
}
