using System.IO;
using System.Linq;
using AvatarProject;
using UnityEngine;
using Xunit;

// Requests through Client2ServerRequest and HttpClient to the server stand-in, bundle versions and
// local saves.
public class ResourcesTests
{
    /// <summary>
    /// Both OnSuccess and OnFailed record the answer, so a server refusal is returned like a
    /// success and the caller checks its code; the assert fails only if App.StepUntil gives up
    /// before either callback fires.
    /// </summary>
    static T Answer<T>(Client2ServerRequest<T> request) where T : S2CBaseData
    {
        T answer = null;
        bool done = false;
        request.OnSuccess = a => { answer = a; done = true; };
        request.OnFailed = a => { answer = a; done = true; };
        request.Request();
        Assert.True(App.StepUntil(() => done), request.GetType().Name + " was never answered");
        return answer;
    }

    static PersonInfoS2CData Profile(string uid) => Answer(new PersonInfoRequest { uid = uid }).data;

    [Fact]
    public void AFollowIsKeptAndReadBackInTheProfileUntilItIsUndone()
    {
        App.Boot();
        // The fan count is read first so the check is relative: a profile showing 200 fans must
        // show 201 after the follow.
        int fans = Profile("10003").fansCount;
        Assert.Equal(200, Answer(new FollowRequest(true) { fUid = 10003 }).code);
        var followed = Profile("10003");
        Assert.Equal("Casey", followed.name);
        Assert.True(followed.followed);
        Assert.Equal(fans + 1, followed.fansCount);

        // Undoing the follow uses the same request with false and must clear the followed flag in
        // the next profile read.
        Assert.Equal(200, Answer(new FollowRequest(false) { fUid = 10003 }).code);
        Assert.False(Profile("10003").followed);

        // the server's refusal goes to OnFailed with its code and message
        var self = Answer(new FollowRequest(true) { fUid = AvatarManager.instance.UserInfo.uid });
        // Following oneself is refused with code 700; this reaches OnFailed, and Answer returns it
        // just the same.
        Assert.Equal(700, self.code);
        Assert.Contains(MessageResult.USER_CANT_FOLLOW_SELF, self.message);
    }

    [Fact]
    public void AFailedVersionFetchKeepsTheSavedListAndANewVersionReplacesTheManifest()
    {
        App.Boot();
        // The test begins only once the manifest loaded at boot is in, so the version fetch below
        // does not overlap it.
        Assert.True(App.StepUntil(() => AbTypeVersion.LocalAbManifest.isLoaded));
        string root = AvatarManager.Manager<DownloadManager>().ProjectRootABUrl;
        string served = Path.Combine(App.Server.FilesDir, "version.txt");
        string versions = File.ReadAllText(served);
        string saved = Path.Combine(Application.persistentDataPath, "version.txt");
        try
        {
            // the version file can't be had: after DownloadManager's 3 attempts the saved list stays as it was
            File.Delete(served);
            // Earlier requests are counted first, so with 4 already logged the wait is for 7.
            int asked = App.Server.Log.Count(p => p.EndsWith("/version.txt"));
            AbTypeVersion.TryToGetABAllAbTypeVersion();
            Assert.True(App.StepUntil(() => App.Server.Log.Count(p => p.EndsWith("/version.txt")) == asked + 3));
            // Ten more frames give any late write to the saved list a chance to show before it is
            // checked.
            App.Step(10);
            Assert.Contains("res/App=1", File.ReadAllText(saved));
            Assert.Equal("1", AbTypeVersion.GetProjectVersion("App"));

            // Only the App entry changes, from 1 to 2, in the served file; the saved file still
            // says 1.
            File.WriteAllText(served, versions.Replace("res/App=1", "res/App=2"));
            bool done = false;
            AbTypeVersion.TryToGetABAllAbTypeVersion(() => done = true);
            // The manifest's file name carries the version as a suffix, so version 2 is fetched as
            // dependapp.bytes_2, and the wait needs both the request and the file on disk.
            Assert.True(App.StepUntil(() => App.Server.Log.Any(p => p.EndsWith("/App/assets/dependapp.bytes_2"))
                && File.Exists(Path.Combine(root, "App/assets/dependapp.bytes_2"))), "the new manifest was not fetched");
            Assert.True(App.StepUntil(() => done), "the caller was not told the manifest is in");
            Assert.False(File.Exists(Path.Combine(root, "App/assets/dependapp.bytes_1")));
            Assert.Equal("2", AbTypeVersion.GetProjectVersion("App"));
            Assert.Contains("res/App=2", File.ReadAllText(saved));

            // a manifest that can't be had is not taken as in: the next call fetches it again
            bool? first = null, again = null;
            // Absent is a manifest the server lacks; the first answer is only awaited, and the
            // second must be false.
            AbTypeVersion.SetDoneManifest("Absent", ok => first = ok);
            Assert.True(App.StepUntil(() => first != null), "the failed manifest was not answered");
            AbTypeVersion.SetDoneManifest("Absent", ok => again = ok);
            Assert.True(App.StepUntil(() => again != null), "the second call was not answered");
            Assert.False(again);
        }
        finally
        {
            // back to the served version and its manifest, as a next start would find them
            File.WriteAllText(served, versions);
            // The saved version list is rewritten and the _2 manifest is renamed back to _1,
            // overwriting it, so the version and the manifest on disk agree again.
            ProjectVersionHandler.WriteProjectVersion(versions);
            if (File.Exists(Path.Combine(root, "App/assets/dependapp.bytes_2")))
                File.Move(Path.Combine(root, "App/assets/dependapp.bytes_2"), Path.Combine(root, "App/assets/dependapp.bytes_1"), true);
        }
    }

    [Fact]
    public void ABundleTheCdnLacksIsTriedThreeTimesThenAnsweredWithNothing()
    {
        App.Boot();
        Assert.True(App.StepUntil(() => AbTypeVersion.LocalAbManifest.isLoaded));
        var res = AvatarManager.Manager<ResourcesManager>();
        string served = Path.Combine(App.Server.FilesDir, "NewAssetBundle/Android/App/hi_15_ab");
        string kept = served + ".kept";
        // The bundle is moved aside rather than deleted so the finally block can put the same file
        // back.
        File.Move(served, kept);
        try
        {
            // Earlier requests for this bundle are counted so the three attempts are checked
            // relative to them.
            int asked = App.Server.Log.Count(p => p.EndsWith("/NewAssetBundle/Android/App/hi_15_ab"));
            Object asset = null;
            string name = null;
            res.LoadAsset<Object>("hi_15", (a, n) => { asset = a; name = n; });
            Assert.True(App.StepUntil(() => name != null), "the failed load never answered");
            Assert.Null(asset);
            // A failed load answers with a null asset and ResourcesManager.ERROR as the name.
            Assert.Equal(ResourcesManager.ERROR, name);
            Assert.Equal(asked + 3, App.Server.Log.Count(p => p.EndsWith("/NewAssetBundle/Android/App/hi_15_ab")));
            Assert.False(File.Exists(AssetBundlePathUtils.GetLocalAbPath("hi_15_ab", "App")));

            // a download disposed while it waits is never made nor answered
            var downloads = AvatarManager.Manager<DownloadManager>();
            bool disposedAnswered = false;
            // DisposeWWW is called before any frame is stepped, so the download is dropped while
            // it still waits.
            downloads.StartDownload("NewAssetBundle/Android/App/disposed_ab", 0, (w, u, v) => disposedAnswered = true);
            downloads.DisposeWWW("NewAssetBundle/Android/App/disposed_ab");
            App.Step(30);
            Assert.False(disposedAnswered);
            Assert.DoesNotContain(App.Server.Log.ToList(), p => p.EndsWith("/disposed_ab"));
        }
        finally
        {
            File.Move(kept, served);
        }
    }

    [Fact]
    public void AnAtlasNameAskedWhileANewAtlasManifestDownloadsAtAStartWaitsForIt()
    {
        App.Boot();
        Assert.True(App.StepUntil(() => AbTypeVersion.LocalAbManifest.isLoaded));
        string served = Path.Combine(App.Server.FilesDir, "version.txt");
        string versions = File.ReadAllText(served);
        var loader = new AssetBundleLoader();
        try
        {
            // a start that finds a new Atlas version: the saved App manifest loads at once, the new Atlas one
            // downloads, and a screen asks for an Atlas name in between
            File.WriteAllText(served, versions.Replace("res/Atlas=1", "res/Atlas=2"));
            // A fresh manifest and an empty done set make the fetch act as it would on a new
            // start.
            AbTypeVersion.LocalAbManifest = new LocalAssetBundleManifest();
            AbTypeVersion.GetDoneManifest().Clear();
            AbTypeVersion.TryToGetABAllAbTypeVersion();
            Assert.True(App.StepUntil(() => AbTypeVersion.LocalAbManifest.isLoaded));
            Sprite[] sprites = null;
            bool answered = false;
            // The load is asked for once the App manifest is in, while the new Atlas manifest may
            // still be downloading.
            loader.LoadTextures("bgcolor", s => { sprites = s; answered = true; });
            Assert.True(App.StepUntil(() => answered), "the Atlas load never answered");
            Assert.True(sprites?.Length > 0, "the Atlas name resolved before its manifest was in");
        }
        finally
        {
            // The loader is disposed and the served file, the saved versions and the in-memory
            // versions all go back to the served text.
            loader.Dispose();
            File.WriteAllText(served, versions);
            ProjectVersionHandler.WriteProjectVersion(versions);
            AbTypeVersion.SetAllAbTypeVersion(versions);
        }
    }

    [Fact]
    public void SavesComeBackFromPlayerPrefsAndFilesAndEncryptedOnesAreNotPlain()
    {
        App.Boot(); // the run's working folder
        SaveDataHelper.SetString("res-test-plain", "hello", ESaveType.PlayerPrefs);
        Assert.Equal("hello", SaveDataHelper.GetString("res-test-plain", "", ESaveType.PlayerPrefs));

        SaveDataHelper.SetString("res-test-secret", "秘密 text", ESaveType.PlayerPrefs, true);
        // With encryption on, PlayerPrefs holds something other than the plain text under the same
        // key.
        Assert.NotEqual("秘密 text", PlayerPrefs.GetString("res-test-secret"));
        Assert.Equal("秘密 text", SaveDataHelper.GetString("res-test-secret", "", ESaveType.PlayerPrefs, true));
        // a secret never saved comes back as the default, not a decryption error
        Assert.Equal("fallback", SaveDataHelper.GetString("res-test-absent", "fallback", ESaveType.PlayerPrefs, true));

        var bean = new NativeSwitchSceneParam { scene = 15, uid = 10002, type = "game" };
        // A file-stream save shows up in HasKey for file storage only, not for PlayerPrefs.
        SaveDataHelper.SetJson("res-test-file", bean, ESaveType.FileStream, true);
        Assert.True(SaveDataHelper.HasKey("res-test-file", ESaveType.FileStream));
        Assert.False(SaveDataHelper.HasKey("res-test-file", ESaveType.PlayerPrefs));
        var back = SaveDataHelper.GetJson<NativeSwitchSceneParam>("res-test-file", ESaveType.FileStream, true);
        Assert.Equal(15, back.scene);
        Assert.Equal(10002, back.uid);
        Assert.Equal("game", back.type);

        SaveDataHelper.SetInt("res-test-count", 7, ESaveType.FileStream);
        Assert.Equal(7, SaveDataHelper.GetInt("res-test-count", 0, ESaveType.FileStream));
        // After RemoveKey, GetInt returns the default it is given, here 3 rather than the stored
        // 7.
        SaveDataHelper.RemoveKey("res-test-count", ESaveType.FileStream);
        Assert.Equal(3, SaveDataHelper.GetInt("res-test-count", 3, ESaveType.FileStream));
    }
}
