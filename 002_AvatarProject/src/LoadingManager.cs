/*
 * Runs one full-screen loading overlay built from a FairyGUI package. Init must run before Show,
 * Hide or GetVisible, because they use the panel it creates. Show turns on back-click handling
 * through the scene manager and starts a one-shot timer that calls Hide. Hide turns that handling
 * off again. Reset disposes the panel so a later Init can build it again, while the loaded package
 * stays in a static field shared by every instance.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using AvatarProject;

public class LoadingManager : IManager
{
    static UIPackage mLoadingPackage = null;
    const float mDefaultAlpha = 1f;
    const int sortingOrder = 1000;

    GComponent loadingPanel;
    GObject loadingBG;

    /// <summary>
    /// The alpha applies only to the "bg" child, so the rest of the panel keeps its own opacity.
    /// </summary>
    public void Show(float alpha = 1f, int autoHideFrame = 5000)
    {
        DebugHelper.LogWarning("*********************Loading Show********************");
        loadingBG.alpha = alpha;
        loadingPanel.MakeFullScreen(true);
        loadingPanel.visible = true;
        AvatarManager.Manager<SceneManager>().SetBackClick(true);
        // Removing the earlier timer for this callback first keeps repeated Show calls from
        // stacking several auto-hides.
        AvatarManager.Manager<TimerManager>().RemoveTimer(OnTimerUpForLoading);
        AvatarManager.Manager<TimerManager>().AddTimer(autoHideFrame, 1, OnTimerUpForLoading);
    }

    public void Hide()
    {
        loadingPanel.visible = false;
        AvatarManager.Manager<SceneManager>().SetBackClick(false);
    }

    void OnTimerUpForLoading(int seq)
    {
        Hide();
    }

    public void Init()
    {
        // The package is static, so it is added once even when Reset and Init run again.
        if (mLoadingPackage == null)
        {
            mLoadingPackage = UIPackage.AddPackage("TipsPanel");
        }

        if (loadingPanel == null)
        {
            loadingPanel = UIPackage.CreateObject("TipsPanel", "Loading").asCom;
            GRoot.inst.AddChild(loadingPanel);
            loadingPanel.MakeFullScreen(true);
            loadingBG = loadingPanel.GetChild("bg");
            loadingPanel.Center();
            // A sorting order of 1000 puts the overlay in front of children with a lower order.
            loadingPanel.sortingOrder = sortingOrder;
            // The panel starts hidden, and back-click handling is turned off.
            Hide();
        }
    }

    public bool GetVisible()
    {
        return loadingPanel.visible;
    }

    public void Reset()
    {
        if (loadingPanel != null)
        {
            // Hide runs only when the panel is showing, so back-click handling is turned off only
            // if Show turned it on.
            if (loadingPanel.visible)
                Hide();
            AvatarManager.Manager<TimerManager>().RemoveTimer(OnTimerUpForLoading);
            loadingPanel.Dispose();
            // The fields are cleared so that Init's null check builds a fresh panel.
            loadingPanel = null;
            loadingBG = null;
        }
    }

    public void Update()
    {

    }

    public void LatedUpdate()
    {

    }

    public void Clear()
    {
    }
}
