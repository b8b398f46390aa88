// The game jobs: the bumper-car game from the host, the ElroLor face skin and head cut-out and the GPU animation.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyviRio;
using FairyGUI;
using UnityEngine;
using Xunit;

public class GameTests
{
    static GObject Find(GComponent c, string name)
    {
        for (int i = 0; i < c.numChildren; i++)
        {
            var ch = c.GetChildAt(i);
            if (ch.name == name && ch.visible) return ch;
            if (ch is GComponent cc && Find(cc, name) is GObject r) return r;
        }
        return null;
    }

    /// <summary>The host's switchScene with the bumper game's type, up to the game's home screen.</summary>
    static void EnterGame()
    {
        App.Boot();
        AndroidHostStandIn.SendToUnity("switchScene", "{\"scene\":10001,\"uid\":10001,\"fromScene\":0,\"type\":\"\"}");
        Assert.True(App.StepUntil(() => GameManager.CurState == EStateType.GameMain, 1200), "the game did not load");
    }

    /// <summary>The close button and its confirm, back to the host.</summary>
    static void QuitGame()
    {
        int calls = AndroidHostStandIn.Calls.Count;
        (Find(GRoot.inst, "btn - close") as GButton)?.onClick.Call();
        App.Step(2);
        (Find(GRoot.inst, "func_btn") as GButton)?.onClick.Call();
        Assert.True(App.StepUntil(() => GameManager.CurState == EStateType.None
            && AndroidHostStandIn.Calls.Skip(calls).Any(c => c.Method == "onBackPressed")), "the game did not hand back to the host");
    }

    [Fact]
    public void TheBumperGameFromTheHostPlaysAMatchKnocksACarOutAndExitsBackToTheHost()
    {
        try
        {
            EnterGame();
            GButton start = null;
            Assert.True(App.StepUntil(() => (start = Find(GRoot.inst, "btn - start") as GButton) != null), "no start button");
            start.onClick.Call();
            Assert.Equal(EStateType.GamePlay, GameManager.CurState);
            // dragging the stick 40 px right: the knob stays under the finger instead of running ahead of it
            var pad = Find(GRoot.inst, "joystick_touch");
            pad.onTouchBegin.Call(new InputEvent { x = 540, y = 1700, touchId = 0 });
            pad.onTouchMove.Call(new InputEvent { x = 560, y = 1700, touchId = 0 });
            pad.onTouchMove.Call(new InputEvent { x = 580, y = 1700, touchId = 0 });
            var knob = Find(GRoot.inst, "joystick");
            Assert.Equal(580f, knob.x + knob.width / 2);
            pad.onTouchEnd.Call(new InputEvent { touchId = 0 });

            // the player and the three opponents from /user/batch/random, driven by their CarBT trees
            var actors = GameManager.ActorMgr.GetAllActors();
            Assert.True(App.StepUntil(() => actors.Count == 4, 600), "the opponents did not join");
            // a car pushed off the arena credits the car that pushed it; the opponents play on after the player's own
            // fall, and how long they take to knock one out varies from match to match
            Assert.True(App.StepUntil(() => actors.Values.Any(a => a.RigidBody.FakeKil > 0), 20000), "no car was knocked out by another");
            Assert.True(App.StepUntil(() => Find(GRoot.inst, "group - result") != null, 3600), "no result");
        }
        finally
        {
            QuitGame();
        }
    }

    [Fact]
    public void TheLevelMapReadsItsWalkableNodesAndCountsPositionsOffTheMapAsDeadly()
    {
        var map = new QTMap("BumperLevel01");
        map.LoadMapFile(Resources.Load<TextAsset>("BundleData/BumperCar/BumperLevel01_astar").bytes);
        var bytes = Resources.Load<TextAsset>("BundleData/BumperCar/BumperLevel01_chunk0").bytes;
        var chunk = new QTMapChunk(0, "BumperLevel01");
        chunk.SetMap(map);
        // a chunk one byte short of its records (15-byte sub nodes, 11-byte walkable nodes) is refused, not read past its end
        chunk.Load(bytes[..^1]);
        chunk.Load(bytes);
        map.chunks[0] = chunk;

        // a path across the arena over the walkable nodes read
        var path = new List<Vector3>();
        Assert.True(new QTPathFinding(map).CalculatePath(new Vector3(-8, 0, 0), new Vector3(8, 0, 3), path));
        Assert.NotEmpty(path);
        // the arena's middle is safe; a position off the map (no grid cell, no chunk) counts as deadly
        Assert.False(map.isDeathArea(Vector3.zero));
        Assert.True(map.isDeathArea(new Vector3(map.width, 0, 0)));
    }

    [Fact]
    public void TheSpawnShuffleMovesEveryPointIncludingTheLast()
    {
        try
        {
            EnterGame();
            var levels = new Dictionary<int, HashSet<Vector3>>();
            for (int i = 0; i < 40; i++)
            {
                GameManager.GameConfigMgr.RandomSelectLevel(null);
                var pos = GameManager.GameConfigMgr.GetCurLevelConfig().aiPos;
                int level = GameManager.GameConfigMgr.levelIndex;
                if (!levels.ContainsKey(level)) levels[level] = new HashSet<Vector3>();
                levels[level].Add(pos[pos.Length - 1]);
            }
            Assert.Contains(levels.Values, lasts => lasts.Count > 1);
        }
        finally
        {
            QuitGame();
        }
    }

    [Fact]
    public void AStyleIsStampedOntoTheFaceAtItsOffsetAndAHeadIsCutOutOfTheMeshAndRestored()
    {
        // the eyebrow stamp (8x8, tinted red) at (10,20) on a white 64x64 face
        var go = new GameObject("body");
        var r = go.AddComponent<MeshRenderer>();
        r.material = new Material(Shader.Find("Standard"));
        var face = new Texture2D(64, 64);
        face.SetPixels(Enumerable.Repeat(Color.white, 64 * 64).ToArray());
        face.Apply();
        var stamp = new Texture2D(8, 8);
        stamp.SetPixels(Enumerable.Repeat(Color.white, 64).ToArray());
        stamp.Apply();
        var detail = new Texture2D(8, 8);
        detail.SetPixels(new Color[64]);
        detail.Apply();
        Assert.True(go.AddComponent<ElroLor.AssembleAvatarTexture>().ReplaceEyebrowTexture(r, face, new Vector2(10, 20), stamp, Color.red, detail));
        var rt = (RenderTexture)r.material.mainTexture;
        RenderTexture.active = rt;
        var read = new Texture2D(64, 64);
        read.ReadPixels(new Rect(0, 0, 64, 64), 0, 0);
        RenderTexture.active = null;
        var changed = new List<(int x, int y)>();
        for (int y = 0; y < 64; y++)
            for (int x = 0; x < 64; x++)
                if (read.GetPixel(x, y).g < 0.99f) changed.Add((x, y));
        Assert.Equal(64, changed.Count);
        // drawn in pixel space from the top-left: columns 10..17, rows 20..27 from the top (36..43 from the bottom)
        Assert.Equal((10, 17, 36, 43), (changed.Min(p => p.x), changed.Max(p => p.x), changed.Min(p => p.y), changed.Max(p => p.y)));
        // by style index: the face base and the styles' stamps come from Resources
        Assert.True(go.GetComponent<ElroLor.AssembleAvatarTexture>().ReplaceBodyTexture(r, 3, 24, 1, Color.red, Color.red));
        Assert.NotSame(rt, r.material.mainTexture);
        // the render texture the face showed before is freed, not left behind at every restyle
        App.Step(1);
        Assert.True(rt == null);

        // a 4x4 grid mesh; the head is the top-right quad (vertices 10, 11, 14, 15)
        var body = new GameObject("skin");
        var smr = body.AddComponent<SkinnedMeshRenderer>();
        var mesh = new Mesh();
        var v = new List<Vector3>();
        var bw = new List<BoneWeight>();
        for (int y = 0; y < 4; y++)
            for (int x = 0; x < 4; x++) { v.Add(new Vector3(x, y, 0)); bw.Add(new BoneWeight { boneIndex0 = y, weight0 = 1 }); }
        mesh.vertices = v.ToArray();
        mesh.uv = v.Select(p => new Vector2(p.x / 3, p.y / 3)).ToArray();
        mesh.boneWeights = bw.ToArray();
        var tris = new List<int>();
        for (int y = 0; y < 3; y++)
            for (int x = 0; x < 3; x++) { int i = y * 4 + x; tris.AddRange(new[] { i, i + 4, i + 1, i + 1, i + 4, i + 5 }); }
        mesh.triangles = tris.ToArray();
        mesh.bindposes = new[] { Matrix4x4.identity, Matrix4x4.identity, Matrix4x4.identity, Matrix4x4.identity };
        var delta = new Vector3[16];
        delta[15] = Vector3.one;
        mesh.AddBlendShapeFrame("smile", 100, delta, null, null);
        smr.sharedMesh = mesh;
        var ex = body.AddComponent<ElroLor.ExtractHeadMesh>();
        ex.ExtractHead(new[] { 10, 11, 14, 15 }, true);
        var head = smr.sharedMesh;
        Assert.Equal((4, 2, 1, 4), (head.vertexCount, head.triangles.Length / 3, head.blendShapeCount, head.boneWeights.Length));
        Assert.Equal(new[] { 2, 2, 3, 3 }, head.boneWeights.Select(w => w.boneIndex0).OrderBy(b => b));
        // cutting the head again before restoring cuts it from the whole body again, the same head
        ex.ExtractHead(new[] { 10, 11, 14, 15 }, true);
        Assert.Equal((4, 2), (smr.sharedMesh.vertexCount, smr.sharedMesh.triangles.Length / 3));
        ex.RestoreHead();
        Assert.Same(mesh, smr.sharedMesh);
        Object.Destroy(go);
        Object.Destroy(body);
    }

    [Fact]
    public void AClipIsBakedIntoATextureAndDrawnInPlaceOfTheRenderersUntilRemoved()
    {
        App.Boot();
        var go = new GameObject("crowd");
        var body = new GameObject("body");
        body.transform.SetParent(go.transform, false);
        var bone = new GameObject("bone");
        bone.transform.SetParent(go.transform, false);
        bone.transform.localPosition = new Vector3(0, 1, 0);
        var smr = body.AddComponent<SkinnedMeshRenderer>();
        var mesh = new Mesh();
        mesh.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right };
        mesh.triangles = new[] { 0, 1, 2 };
        mesh.boneWeights = Enumerable.Repeat(new BoneWeight { boneIndex0 = 0, weight0 = 1 }, 3).ToArray();
        mesh.bindposes = new[] { Matrix4x4.identity };
        smr.sharedMesh = mesh;
        smr.bones = new[] { bone.transform };
        var material = new Material(Shader.Find("GPUSkinning"));
        smr.sharedMaterials = new[] { material };
        // a 1 s looping clip, as a bundle gives it its length
        var clip = new AnimationClip { wrapMode = WrapMode.Loop };
        typeof(AnimationClip).GetMethod("SetLength", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(clip, new object[] { 1f });

        var mgr = AvatarManager.Manager<GPUAnimationManager>();
        mgr.ShowGPUAnimation(go, clip);
        try
        {
            Assert.True(App.StepUntil(() => !body.activeSelf, 10), "the renderers were not replaced by the drawer");
            var baked = material.GetTexture("_AnimationTexture0") as Texture2D;
            Assert.NotNull(baked);
            Assert.True(baked.width > 0 && baked.height > 0);
            Assert.NotEqual(new Color(0, 0, 0, 0), baked.GetPixel(0, 0));
            App.Step(5);
        }
        finally
        {
            mgr.RemoveGPUAniamtion(go);
        }
        Assert.True(body.activeSelf);
        // the instancing keywords the drawer turned on are off again on the shared material
        var keywords = (HashSet<string>)typeof(Material).GetField("keywords", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(material);
        Assert.DoesNotContain("UNITY_ANY_INSTANCING_ENABLED", keywords);
        Object.Destroy(go);
    }
}
