using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using BumperCar;

namespace CyviRio
{
    /// <summary>
    /// Runs one game at a time: builds the systems of the game's CGameSystemConfig, moves through
    /// its state tree (the systems of a state and of all its parents are active), ticks the active
    /// systems every frame and tears everything down on quit. CurState is None while no game runs.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        private static GameManager sInstance;

        public static GameManager Instance
        {
            get
            {
                if (sInstance == null)
                {
                    var go = new GameObject("GameManager");
                    DontDestroyOnLoad(go);
                    sInstance = go.AddComponent<GameManager>();
                }
                return sInstance;
            }
        }

        public static EStateType CurState { get; private set; } = EStateType.None;

        public static ActorManager ActorMgr { get; private set; }
        public static GameResourcesManager ResourcesMgr { get; private set; }
        public static GameConfigManager GameConfigMgr { get; private set; }
        public static GameSceneManager GameSceneMgr { get; private set; }
        public static CameraManager CameraMgr { get; private set; }
        public static AudioManager AudioMgr { get; private set; }

        /// <summary>Raised after every state change with the new and the old state.</summary>
        public static event DGameStateChangeEventHandler OnStateChange;

        private CGameSystemConfig mConfig;
        private readonly List<CGameSystem> mSystems = new List<CGameSystem>();
        private readonly Dictionary<Type, CGameSystem> mSystemMap = new Dictionary<Type, CGameSystem>();
        private readonly List<CGameSystem> mActiveSystems = new List<CGameSystem>();

        public bool IsInGame { get { return mConfig != null; } }

        /// <summary>
        /// Starts the game whose config carries this type: creates and initialises its systems and
        /// enters its first state. A running game is quit first.
        /// </summary>
        public void InitGameSystems(EGameSystemConfigType configType)
        {
            if (mConfig != null)
            {
                QuitGame();
            }
            Type configClass = FindConfigType(configType);
            if (configClass == null)
            {
                DebugHelper.LogError("no game config for " + configType);
                return;
            }
            mConfig = (CGameSystemConfig)Activator.CreateInstance(configClass);
            foreach (var system in mConfig.mGameSystems)
            {
                mSystems.Add(system);
                mSystemMap[system.GetType()] = system;
            }

            ActorMgr = GetGameSystem<ActorManager>();
            ResourcesMgr = GetGameSystem<GameResourcesManager>();
            GameConfigMgr = GetGameSystem<GameConfigManager>();
            GameSceneMgr = GetGameSystem<GameSceneManager>();
            CameraMgr = GetGameSystem<CameraManager>();
            AudioMgr = GetGameSystem<AudioManager>();

            foreach (var system in mSystems)
            {
                system.SysInitial();
            }
            SwitchToState(mConfig.InitStateType);
        }

        private static Type FindConfigType(EGameSystemConfigType configType)
        {
            foreach (var type in typeof(GameManager).Assembly.GetTypes())
            {
                if (!typeof(CGameSystemConfig).IsAssignableFrom(type) || type.IsAbstract)
                {
                    continue;
                }
                var attr = type.GetCustomAttribute<GameSystemTypeAttribute>();
                if (attr != null && attr.type == configType)
                {
                    return type;
                }
            }
            return null;
        }

        public static T GetGameSystem<T>() where T : CGameSystem
        {
            if (sInstance == null)
            {
                return null;
            }
            CGameSystem system;
            sInstance.mSystemMap.TryGetValue(typeof(T), out system);
            return system as T;
        }

        /// <summary>All systems of the running game, in creation order.</summary>
        public List<CGameSystem> GetAllSystems()
        {
            return mSystems;
        }

        /// <summary>
        /// Leaves the systems the new state does not keep (deepest state first), then enters the
        /// ones it adds (root first). Systems shared by both states stay active untouched.
        /// </summary>
        public static void SwitchToState(EStateType newState)
        {
            var self = sInstance;
            if (self == null || self.mConfig == null || self.mConfig.mGameState == null)
            {
                return;
            }
            CGameState target = self.mConfig.mGameState.Find(newState);
            if (target == null)
            {
                DebugHelper.LogError("no game state " + newState);
                return;
            }
            var path = new List<CGameState>();
            for (var s = target; s != null; s = s.Parent)
            {
                path.Insert(0, s);
            }
            var wanted = new List<CGameSystem>();
            foreach (var state in path)
            {
                foreach (var type in state.SystemTypes)
                {
                    CGameSystem system;
                    if (self.mSystemMap.TryGetValue(type, out system) && !wanted.Contains(system))
                    {
                        wanted.Add(system);
                    }
                }
            }

            EStateType oldState = CurState;
            for (int i = self.mActiveSystems.Count - 1; i >= 0; i--)
            {
                var system = self.mActiveSystems[i];
                if (!wanted.Contains(system))
                {
                    self.mActiveSystems.RemoveAt(i);
                    system.IsActive = false;
                    system.SysLeave();
                }
            }
            CurState = newState;
            foreach (var system in wanted)
            {
                if (!self.mActiveSystems.Contains(system))
                {
                    self.mActiveSystems.Add(system);
                    system.IsActive = true;
                    system.SysEnter();
                }
            }
            OnStateChange?.Invoke(newState, oldState);
        }

        /// <summary>Leaves every active system, finalises all of them and forgets the game.</summary>
        public void QuitGame()
        {
            if (mConfig == null)
            {
                return;
            }
            EStateType oldState = CurState;
            for (int i = mActiveSystems.Count - 1; i >= 0; i--)
            {
                var system = mActiveSystems[i];
                system.IsActive = false;
                system.SysLeave();
            }
            mActiveSystems.Clear();
            for (int i = mSystems.Count - 1; i >= 0; i--)
            {
                mSystems[i].SysFinalize();
            }
            mSystems.Clear();
            mSystemMap.Clear();
            mConfig = null;
            CurState = EStateType.None;
            ActorMgr = null;
            ResourcesMgr = null;
            GameConfigMgr = null;
            GameSceneMgr = null;
            CameraMgr = null;
            AudioMgr = null;
            OnStateChange?.Invoke(EStateType.None, oldState);
        }

        /// <summary>Quits the game, lets one frame pass for the teardown, then calls back.</summary>
        public IEnumerator QuitGameCo(Action callback)
        {
            QuitGame();
            yield return null;
            callback?.Invoke();
        }

        private void Update()
        {
            // A copy, since a system may switch state while it updates.
            var systems = mActiveSystems.ToArray();
            foreach (var system in systems)
            {
                if (system.IsActive)
                {
                    system.SysUpdate();
                }
            }
        }

        private void LateUpdate()
        {
            var systems = mActiveSystems.ToArray();
            foreach (var system in systems)
            {
                if (system.IsActive)
                {
                    system.LateUpdate();
                }
            }
        }
    }
}
