/*
 * Holds one panel's package and component names, its scene id and six behaviour flags, all fixed
 * when it is built. The constructor turns null or empty names into empty strings and decodes a
 * SceneData.SceneMode bit mask into the flags. Getters and read-only properties expose these
 * values afterwards.
 */
namespace AvatarProject
{
    /// <summary>
    /// 面板信息
    /// </summary>
    public class PanelInfo
    {

        public string GetPackName()
        {
            return PackName;
        }
        public string GetComName()
        {
            return Name;
        }
        private string PackName;
        private string Name;
        private SceneData.ESceneName sceneName;
        public SceneData.ESceneName SceneName => sceneName;

        public bool IsAutoDestroyScene => isAutoDestroyScene;
        public bool IsHideScene => isHideScene  ;
        public bool IsUseOpenSceneHandle => isUseOpenSceneHandle;
        public bool IsNeedCommonScene => isNeedCommonScene;
        public bool IsAsyncLoadScene => isAsyncLoadScene;
        public bool IsNeedLoading => isNeedLoading;

        private bool isAutoDestroyScene;
        private bool isHideScene;
        private bool isUseOpenSceneHandle;
        private bool isNeedCommonScene;
        private bool isAsyncLoadScene;
        private bool isNeedLoading;

        /// <summary>
        /// 界面信息
        /// </summary>
        /// <param name="packageName"></param>
        /// <param name="componentName"></param>
        /// <param name="sceneName"></param>
        /// <param name="sceneMode"></param>
        public PanelInfo(string packageName, string componentName, SceneData.ESceneName sceneName, SceneData.SceneMode sceneMode = SceneData.SceneMode.None)
        {
            // Null and empty both become an empty string, so GetPackName and GetComName never
            // return null.
            PackName = string.IsNullOrEmpty(packageName) ? "" : packageName;
            Name = string.IsNullOrEmpty(componentName) ? "" : componentName;
            this.sceneName = sceneName;
            SetMode(sceneMode);
        }

        /// <summary>
        /// Each flag is true when its SceneMode bit is absent from mode, so the default None leaves
        /// all six true.
        /// </summary>
        private void SetMode(SceneData.SceneMode mode)
        {
            isAutoDestroyScene = HasMode(mode, SceneData.SceneMode.DontDestory);
            isHideScene = HasMode(mode, SceneData.SceneMode.IsHide);
            isUseOpenSceneHandle = HasMode(mode, SceneData.SceneMode.DontUseSceneStack);
            isNeedCommonScene = HasMode(mode, SceneData.SceneMode.DontUseCommoneScene);
            isAsyncLoadScene = HasMode(mode, SceneData.SceneMode.DontAsyncLoadScene);
            isNeedLoading = HasMode(mode, SceneData.SceneMode.DontUseLoading);
        }
        /// <summary>
        /// Returns false when every bit of resultMode is set in mode, and true otherwise. For
        /// example, with mode 40 (DontUseCommoneScene | DontUseLoading) and resultMode 8, 40 &amp;
        /// 8 is 8, so the result is false.
        /// </summary>
        private bool HasMode(SceneData.SceneMode mode, SceneData.SceneMode resultMode)
        {
            if ((mode & resultMode) == resultMode)
            {
                return false;
            }
            return true;

        }
    }
}
