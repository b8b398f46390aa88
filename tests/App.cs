// Boots the app once per test run as the start does (server stand-in, boot scene, player loop) and steps frames.
using System;
using System.Collections.Generic;
using System.Linq;
using ServerStandIn;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
// the app is one process-wide state, so every run takes the tests in the same order
[assembly: TestCollectionOrderer("ByName", "Tests")]
[assembly: TestCaseOrderer("ByName", "Tests")]

public class ByName : ITestCollectionOrderer, ITestCaseOrderer
{
    // the boot's tests first, as the app starts
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections) =>
        collections.OrderBy(c => c.DisplayName.EndsWith(" BootTests") ? 0 : 1).ThenBy(c => c.DisplayName, StringComparer.Ordinal);
    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase => cases.OrderBy(c => c.TestMethod.Method.Name, StringComparer.Ordinal);
}

public static class App
{
    public static GameServer Server { get; private set; }
    public static AvatarManager Manager { get; private set; }
    public const string UserJson = "{\"uid\":10001,\"token\":\"t1\",\"name\":\"Avery\",\"gender\":1}";

    public static AvatarManager Boot()
    {
        if (Manager == null)
        {
            // a fresh working folder per run, as on a new install (nothing saved or downloaded before)
            System.Environment.SetEnvironmentVariable("AVATAR_DATA_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "avatar-data-" + System.Guid.NewGuid().ToString("N")));
            Server = GameServer.Start();
            Manager = BootScene.Load();
            // the Android app hands over the signed-in user once Unity is up; the boot finishes after it
            Assert.True(StepUntil(() => AndroidHostStandIn.UnityInterface != null), "no UnityInterface registered");
            AndroidHostStandIn.SendToUnity("selfInfoChanged", UserJson);
            Assert.True(StepUntil(() => Manager.IsAppInited), "the app did not finish its boot");
        }
        return Manager;
    }

    public static void Step(int frames = 1) => PlayerLoopStandIn.Run(frames);

    /// <summary>Steps frames until the condition holds, giving the server's background answers time to come in.</summary>
    public static bool StepUntil(Func<bool> condition, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return true;
            PlayerLoopStandIn.Step();
            System.Threading.Thread.Sleep(2);
        }
        return condition();
    }
}
