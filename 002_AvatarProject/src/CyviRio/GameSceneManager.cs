using System;
using System.Collections;
using UnityEngine;
using AvatarProject;

namespace CyviRio
{
    /// <summary>
    /// Loads a level: the scene of that name (from its bundle), then its walk map (QTMap) for heights, death areas
    /// and path finding, and calls back once both are there.
    /// </summary>
    public class GameSceneManager : CGameSystem
    {
        public QTMap pathfindingMap { get; private set; }
        public QTPathFinding Pathfinding { get; private set; }
        public string CurSceneName { get; private set; }

        /// <summary>Frames to wait for the map's chunks before going on without them.</summary>
        private const int MAP_WAIT_FRAMES = 300;

        /// <summary>
        /// The level's scene sits in an asset bundle of the same name: the bundle is loaded first, then
        /// the scene, then the walk map.
        /// </summary>
        public void ChangeScene(string sceneName, Action onLoadDone)
        {
            CurSceneName = sceneName;
            AvatarManager.Manager<ResourcesManager>().LoadAssetBundle(sceneName, abi =>
            {
                if (abi == null)
                {
                    DebugHelper.LogWarning("no scene bundle for " + sceneName);
                }
                GameManager.Instance.StartCoroutine(ChangeSceneCo(sceneName, onLoadDone));
            });
        }

        private IEnumerator ChangeSceneCo(string sceneName, Action onLoadDone)
        {
            CurSceneName = sceneName;
            var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
            if (async != null)
            {
                yield return async;
            }

            pathfindingMap = new QTMap(sceneName);
            Pathfinding = new QTPathFinding(pathfindingMap);
            pathfindingMap.LoadQTMap();
            for (int i = 0; i < MAP_WAIT_FRAMES && !IsMapLoaded(); i++)
            {
                yield return null;
            }
            if (!IsMapLoaded())
            {
                DebugHelper.LogError("walk map of " + sceneName + " did not load");
            }
            onLoadDone?.Invoke();
        }

        private bool IsMapLoaded()
        {
            if (pathfindingMap == null || pathfindingMap.chunks == null || pathfindingMap.chunks.Length == 0)
            {
                return false;
            }
            foreach (var chunk in pathfindingMap.chunks)
            {
                if (chunk == null || !chunk.m_isLoaded)
                {
                    return false;
                }
            }
            return true;
        }

        public override void SysFinalize()
        {
            pathfindingMap = null;
            Pathfinding = null;
            base.SysFinalize();
        }
    }
}
