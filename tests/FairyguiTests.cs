// The screen router's overlays through their own code (FairyGUI package TipsPanel): the loading overlay, the confirm dialog, the toast.
using System.Linq;
using FairyGUI;
using Xunit;

public class FairyguiTests
{
    static GComponent OnRoot(System.Func<GComponent, bool> match) =>
        GRoot.inst.GetChildren().Select(o => o.asCom).Last(c => c != null && match(c));

    [Fact]
    public void TheLoadingOverlayCoversTheScreenAndHidesAfterItsTimeCountedFromTheLastShow()
    {
        App.Boot();
        var loading = AvatarManager.Manager<LoadingManager>();
        loading.Show(0.5f, 200);
        var panel = OnRoot(c => c.GetChild("bg") != null && c.GetChild("n1") == null);
        Assert.True(loading.GetVisible());
        Assert.Equal((GRoot.inst.width, GRoot.inst.height), (panel.width, panel.height));
        Assert.Equal(0.5f, panel.GetChild("bg").alpha);

        // showing again before the time is up starts a fresh 200 ms
        App.Step(4);
        loading.Show(1f, 200);
        App.Step(4);
        Assert.True(loading.GetVisible());
        Assert.True(App.StepUntil(() => !loading.GetVisible(), 30));
    }

    [Fact]
    public void TheConfirmDialogRunsTheChosenActionHidesAndKeepsEarlierLabelsWhenNoneAreGiven()
    {
        App.Boot();
        GComponent dialog = null;
        bool? visibleInYes = null, visibleInNo = null;
        ConfirmScene.Ins.Show("Delete?", () => visibleInYes = dialog.visible, "Delete", "Keep", () => visibleInNo = dialog.visible);
        dialog = OnRoot(c => c.GetChild("func_btn") != null);
        Assert.True(dialog.visible);
        Assert.Equal("Delete?", dialog.GetChild("content_txt").text);

        // the action runs while the dialog is up, and it hides afterwards
        dialog.GetChild("func_btn").onClick.Call();
        Assert.True(visibleInYes);
        Assert.False(dialog.visible);

        // labels left out keep the last ones; cancel hides before its action runs
        ConfirmScene.Ins.Show("Leave?", () => { }, null, null, () => visibleInNo = dialog.visible);
        Assert.Equal("Delete", dialog.GetChild("func_btn").asButton.title);
        Assert.Equal("Keep", dialog.GetChild("cancel_btn").asButton.title);
        dialog.GetChild("cancel_btn").onClick.Call();
        Assert.False(visibleInNo);
        Assert.False(dialog.visible);
    }

    [Fact]
    public void AToastPlaysItsTransitionTheGivenNumberOfTimesBeforeItHidesAndCallsBack()
    {
        App.Boot();
        bool done = false;
        Tips.Ins.Show("Saved twice", 2, 0f, () => done = true);
        var toast = OnRoot(c => c.visible && c.GetChild("n1") != null && c.GetChild("n1").text == "Saved twice");
        // 2.5 s: past one play of the 2 s transition "t0", not past two
        App.Step(75);
        Assert.False(done);
        Assert.True(toast.visible);
        Assert.True(App.StepUntil(() => done, 60));
        Assert.False(toast.visible);
    }
}
