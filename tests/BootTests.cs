using System.Linq;
using AvatarProject;
using UnityEngine;
using Xunit;

// Boot and host messages, through the boot scene and the UnityInterface proxy the code registers.
public class BootTests
{
    [Fact]
    public void BootAsksTheResourceVersionThenRegistersManagersScreensAndTheNativeInterface()
    {
        var manager = App.Boot();
        lock (App.Server.Log) Assert.Contains("/sys/unity/res", App.Server.Log);
        Assert.Equal("1", manager.ServerABVersion);
        Assert.EndsWith("/files/NewAssetBundle/Android/", DownloadManager.DownloadRootUrl);
        Assert.IsType<AndroidMessageListener>(AndroidHostStandIn.UnityInterface);
        Assert.Equal(10001, manager.UserInfo.uid);
        var scenes = AvatarManager.Manager<SceneManager>().GetAllScenes();
        Assert.Contains((int)SceneData.ESceneName.FaceChangeScene, scenes.Keys);
        Assert.Contains((int)SceneData.ESceneName.AvatarChangeDress, scenes.Keys);
        // pages the Android host shows itself are turned away
        Assert.DoesNotContain((int)SceneData.ESceneName.MainScene, scenes.Keys);
        Assert.DoesNotContain((int)SceneData.ESceneName.AppLoginScene, scenes.Keys);
    }

    [Fact]
    public void HostMessagesSetTheLogLevelSwitchScreensAndGoBack()
    {
        App.Boot();
        AndroidHostStandIn.SendToUnity("setLogLevel", (int)DebugHelper.LogLevel.Error);
        App.Step(2);
        Assert.Equal(DebugHelper.LogLevel.Error, DebugHelper.CurLevel);
        DebugHelper.CurLevel = DebugHelper.LogLevel.Max;

        // opened from the host's homepage, the screen's back press goes back to the host
        int backs = AndroidHostStandIn.CallsTo("onBackPressed").Count;
        AndroidHostStandIn.SendToUnity("switchScene", "{\"scene\":" + (int)SceneData.ESceneName.PersonBg + ",\"fromScene\":" + (int)SceneData.NativeSceneName.homePage + "}");
        var scenes = AvatarManager.Manager<SceneManager>();
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.PersonBg));
        App.Step(60);
        AndroidHostStandIn.SendToUnity("onBackPressed");
        Assert.True(App.StepUntil(() => AndroidHostStandIn.CallsTo("onBackPressed").Count > backs));
        Assert.NotEqual(SceneData.ESceneName.PersonBg, scenes.CurrentOpenType);

        // the host answers a refresh with the user it holds, dropped as the echo; the next user info it sends is taken
        var user = AvatarManager.instance.UserInfo;
        CallNative.Instance.RefreshUserInfo();
        AndroidHostStandIn.SendToUnity("selfInfoChanged", App.UserJson.Replace("t1", "t2"));
        App.Step(2);
        Assert.Equal("t2", AvatarManager.instance.UserInfo.token);
        AndroidHostStandIn.SendToUnity("selfInfoChanged", App.UserJson);
        App.Step(2);
        AvatarManager.instance.UserInfo = user;
    }
}
