// Screens of other versions joined to the running program: the notices feed and the room-creation panel,
// opened by the host's switchScene as the Android app does.
using System.Linq;
using AvatarProject;
using LitJson;
using UnityEngine;
using Xunit;

public class OtherVersionScreensTests
{
    static void HostOpens(SceneData.ESceneName screen) =>
        AndroidHostStandIn.SendToUnity("switchScene", "{\"scene\":" + (int)screen + ",\"fromScene\":1005}");

    static int[] NoticeStatuses()
    {
        int[] statuses = null;
        var ask = new System.Collections.Generic.Dictionary<string, string> { ["startId"] = "", ["limit"] = "10", ["loadType"] = "1" };
        HttpClient.instance.ReqPostHttp("/notice/list", ask, json => statuses = JsonMapper.ToObject<DynamicMsg>(json).data.Select(d => d.status).ToArray());
        Assert.True(App.StepUntil(() => statuses != null));
        return statuses;
    }

    [Fact]
    public void TheNoticesScreenShowsTheServersNoticesAPageAtATimeAndMarksEachPageRead()
    {
        App.Boot();
        var scenes = AvatarManager.Manager<SceneManager>();
        HostOpens(SceneData.ESceneName.DynamicMessgeScene);
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.DynamicMessgeScene));
        try
        {
            var list = scenes.GetPanel<DynamicMessgeScene>().CurrentCom.GetChild("list").asList;
            // the newest five: a comment, a like on the moment, a reply, a like on a comment, a comment
            Assert.True(App.StepUntil(() => list.numItems == 5));
            var rows = Enumerable.Range(0, 5).Select(i => list.GetChildAt(i).asCom).ToList();
            Assert.Equal(new[] { "Blake", "Casey", "Devon", "Blake", "Casey" }, rows.Select(r => r.GetChild("name").text));
            Assert.Equal(new[] { "这张照片真好看！", "赞了你的动态", "我也这么觉得，拍...", "赞了你的评论", "周末一起去吗" }, rows.Select(r => r.GetChild("msg").text));
            Assert.Equal(new[] { false, true, false, true, false }, rows.Select(r => r.GetChild("like").visible));

            // the page shown is reported read and the server keeps it; the older two stay unread
            Assert.True(App.StepUntil(() => NoticeStatuses().Take(5).All(s => s == 1)));
            Assert.Equal(new[] { 0, 0 }, NoticeStatuses().Skip(5));

            // pulling up asks for the notices older than the page's last one, two seconds later
            list.scrollPane.onPullUpRelease.Call();
            Assert.True(App.StepUntil(() => list.numItems == 7));
            Assert.Equal("好的，到时候见", list.GetChildAt(6).asCom.GetChild("msg").text);
            // the newest notices' moment is a GIF: once decoded, its row shows the first frame (16x16)
            Assert.Equal(16, list.GetChildAt(0).asCom.GetChild("Image").asCom.GetChild("icon").asLoader.texture?.nativeTexture.width);
            Assert.True(App.StepUntil(() => NoticeStatuses().All(s => s == 1)));
        }
        finally
        {
            scenes.ClosePanel(SceneData.ESceneName.DynamicMessgeScene);
            App.Step(5);
        }
    }

    [Fact]
    public void TheRoomPanelRefusesAnEmptyOrBannedNameAndCreatesTheRoomWithAPickedName()
    {
        App.Boot();
        var scenes = AvatarManager.Manager<SceneManager>();
        HostOpens(SceneData.ESceneName.CreatRoomScence);
        Assert.True(App.StepUntil(() => scenes.CurrentOpenType == SceneData.ESceneName.CreatRoomScence));
        var panel = scenes.GetPanel<CreatRoomScene>();
        try
        {
            var com = panel.CurrentCom;
            var input = com.GetChild("inputText");
            int created = AndroidHostStandIn.CallsTo("createGroup").Count;
            // the sensitive-word list is read from the app's streaming assets (a WWW read on another thread)
            var read = System.DateTime.Now.AddMilliseconds(300);
            App.StepUntil(() => System.DateTime.Now > read);

            com.GetChild("creat").onClick.Call();
            Assert.Equal("房间名称不能为空", com.GetChild("erreoText").text);
            Assert.Equal(created, AndroidHostStandIn.CallsTo("createGroup").Count);
            input.text = "今晚一起赌博";
            com.GetChild("creat").onClick.Call();
            Assert.Equal("派对名称不可使用敏感词汇，请修改～", com.GetChild("erreoText").text);
            Assert.Equal(created, AndroidHostStandIn.CallsTo("createGroup").Count);

            // a random name from the app's room-name list is sent to the host's IM plugin
            com.GetChild("RandomBtn").onClick.Call();
            Assert.Contains(input.text, Resources.Load<TextAsset>("随机房间名").text.Split('\n'));
            com.GetChild("creat").onClick.Call();
            Assert.Equal(input.text, AndroidHostStandIn.CallsTo("createGroup").Skip(created).Single().Args[0]);
            Assert.True(scenes.IsContainPanel(SceneData.ESceneName.CreatRoomScence));

            // the panel leaves the screen stack once the host says the room is made
            AndroidHostStandIn.FindProxy("com.unity.unityim.ICallBack").Invoke("onCreateGroupParamSuccess", new object[] { "room-31" });
            Assert.True(App.StepUntil(() => !scenes.IsContainPanel(SceneData.ESceneName.CreatRoomScence)));
        }
        finally
        {
            scenes.ClosePanel(SceneData.ESceneName.CreatRoomScence);
            App.Step(5);
        }
    }
}
