// Stand-in for UnityEngine.SceneManagement: there are no scene files, so loading a scene by name makes an active scene of that name (empty, or with the objects a loaded stand-in bundle lists for it) and completes.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name, int handle) { this.name = name; this.handle = handle; }

        readonly int handle;

        public string name { get; private set; }
        public bool isLoaded { get { return handle != 0; } }
        public bool IsValid() { return handle != 0; }
        public int buildIndex { get { return -1; } }

        public override bool Equals(object o) { return o is Scene && ((Scene)o).handle == handle; }
        public override int GetHashCode() { return handle; }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
    }

    /// <summary>A scene load that has finished.</summary>
    internal sealed class SceneLoadOperation : AsyncOperation
    {
        public SceneLoadOperation() { SetDone(); }
    }

    public static class SceneManager
    {
        static int nextHandle = 2;
        static Scene active = new Scene("Boot", 1);
        // objects built for the scenes loaded here; a Single load destroys them (unless kept with DontDestroyOnLoad)
        static readonly List<GameObject> sceneObjects = new List<GameObject>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>
        /// Makes the scene (active, for Single): its objects come from a scene entry of a loaded bundle, if one holds it;
        /// otherwise it is empty (there are no scene files).
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in sceneObjects)
                    if (go != null && !go.m_DontDestroyOnLoad) Object.Destroy(go);
                sceneObjects.Clear();
            }
            var s = new Scene(sceneName, nextHandle++);
            if (mode == LoadSceneMode.Single) active = s;
            var roots = AssetBundle.BuildScene(sceneName);
            if (roots != null) sceneObjects.AddRange(roots);
            var h = sceneLoaded;
            if (h != null) h(s, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            return new SceneLoadOperation();
        }
    }
}
