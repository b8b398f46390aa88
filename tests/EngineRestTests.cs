/*
 * Checks that bundles load, count their users and unload through the project's resource code. Each
 * test boots the shared app and steps frames until the dependency manifest is ready, because
 * name-to-bundle lookups need it. Loads answer through callbacks, so each one is followed by
 * stepping frames until it answers.
 */
using System.IO;
using AvatarProject;
using UnityEngine;
using Xunit;

// Asset bundles: the bundle a loaded manifest names is downloaded, loaded and unloaded (ref-counted) through the
// project's own ResourcesManager/AssetBundleInfo/DownloadManager, on the engine's WWW and AssetBundle stand-ins and the
// server's CDN. (Version files and manifest replacement are ResourcesTests'.)
public class EngineRestTests
{
    static ResourcesManager BootedResources()
    {
        App.Boot();
        Assert.True(App.StepUntil(() => AbTypeVersion.LocalAbManifest.isLoaded), "the App dependency manifest never loaded");
        return AvatarManager.Manager<ResourcesManager>();
    }

    /// <summary>
    /// Steps frames until the callback fires, so a load that never answers fails the assertion
    /// instead of hanging the test.
    /// </summary>
    static T Load<T>(ResourcesManager res, string name) where T : Object
    {
        T asset = null;
        bool answered = false;
        res.LoadAsset<T>(name, (obj, ab) => { asset = obj; answered = true; });
        Assert.True(App.StepUntil(() => answered), "the bundle load of " + name + " never answered");
        return asset;
    }

    [Fact]
    public void ABundleNamedByTheManifestIsDownloadedLoadedAndUnloadedWithItsAsset()
    {
        var res = BootedResources();
        Assert.Equal("car_ab", res.ReturnRealName("Car"));

        string local = AssetBundlePathUtils.GetLocalAbPath("car_ab", "App");
        // The CDN request is only expected when the file was missing beforehand; an earlier run
        // may already have saved it to disk.
        bool alreadyOnDisk = File.Exists(local);
        var car = Load<GameObject>(res, "car");
        Assert.Equal("Car", car.name);
        Assert.True(File.Exists(local));
        if (!alreadyOnDisk) Assert.Contains(App.Server.Log, p => p.EndsWith("/files/NewAssetBundle/Android/App/car_ab"));

        res.UnloadBundle("car", true);
        Assert.True(App.StepUntil(() => res.GetLoadedAssetBundle("car_ab") == null), "the bundle stayed loaded");
        // Unity's overloaded == treats a destroyed object as null, so this checks == null rather
        // than calling Assert.Null.
        Assert.True(car == null, "unloading the bundle left its asset alive");

        // asking a bundle for an asset it doesn't hold answers null, each time, instead of never answering
        for (int i = 0; i < 2; i++)
        {
            Object got = null;
            bool answered = false;
            res.LoadAsset<Object>("car", "nosuch", (a, n) => { got = a; answered = true; }, ELoadType.Async, "App", EResMode.EMultiIns);
            Assert.True(App.StepUntil(() => answered), "the load of a missing asset never answered");
            Assert.Null(got);
        }
        res.UnloadBundle("car", true);
        Assert.True(App.StepUntil(() => res.GetLoadedAssetBundle("car_ab") == null), "the bundle stayed loaded");
    }

    [Fact]
    public void ABundleStaysLoadedUntilEveryLoadOfItIsUnloaded()
    {
        var res = BootedResources();
        var held = res.GetLoadedAssetBundle("clickbutton_ab");
        // Other code may already hold this bundle, so counts are checked relative to it: if
        // heldElsewhere is 1, two loads give 3 and two unloads bring it back to 1.
        int heldElsewhere = held == null ? 0 : held.RefCount;
        var first = Load<AudioClip>(res, "clickbutton");
        var second = Load<AudioClip>(res, "clickbutton");
        Assert.Same(first, second);
        Assert.Equal(heldElsewhere + 2, res.GetLoadedAssetBundle("clickbutton_ab").RefCount);

        // One of the two loads is released, so the bundle and the shared clip must both survive.
        res.UnloadBundle("clickbutton", false);
        App.Step(3);
        Assert.NotNull(res.GetLoadedAssetBundle("clickbutton_ab"));
        Assert.True(first != null);

        res.UnloadBundle("clickbutton", false);
        App.Step(3);
        // The bundle is freed, and its clip destroyed, only when no other code was holding it.
        if (heldElsewhere == 0)
        {
            Assert.True(App.StepUntil(() => res.GetLoadedAssetBundle("clickbutton_ab") == null), "the bundle stayed loaded");
            Assert.True(first == null);
        }
        else Assert.Equal(heldElsewhere, res.GetLoadedAssetBundle("clickbutton_ab").RefCount);
    }
}
