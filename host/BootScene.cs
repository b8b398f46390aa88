// The boot scene as Unity would load it: the objects AvatarManager's inspector fields reference, set before its Awake.
using FairyGUI;
using UnityEngine;

public static class BootScene
{
    public static AvatarManager Load()
    {
        var cameraObj = new GameObject("CameraObj");
        var mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.SetParent(cameraObj.transform, false);
        var bgCamera = new GameObject("BgCamera");
        bgCamera.AddComponent<Camera>();
        var light = new GameObject("Directional Light");
        light.AddComponent<Light>();
        var preLoadPanel = new GameObject("PreLoadPanel");
        preLoadPanel.AddComponent<UIPanel>();
        preLoadPanel.SetActive(false);

        var root = new GameObject("AvatarManager");
        root.SetActive(false);
        var manager = root.AddComponent<AvatarManager>();
        manager.cameraObj = cameraObj;
        manager.bgCamera = bgCamera;
        manager.constObj = new[] { light };
        manager.PreLoadPanel = preLoadPanel;
        // the preloaded shaders are art: blank shaders by name, as many as the code indexes (up to [16])
        manager.shaderPreloader = new System.Collections.Generic.List<Shader>();
        for (int i = 0; i < 17; i++)
            manager.shaderPreloader.Add(Shader.Find("Avatar/Preload" + i));
        root.SetActive(true);
        return manager;
    }
}
