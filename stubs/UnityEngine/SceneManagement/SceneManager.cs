// Stand-in for UnityEngine.SceneManagement: there are no scene files, so loading a scene by name makes an empty active scene of that name and completes.
using System;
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

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var s = new Scene(sceneName, nextHandle++);
            if (mode == LoadSceneMode.Single) active = s;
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
