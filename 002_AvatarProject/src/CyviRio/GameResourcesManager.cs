using System;
using System.Collections.Generic;
using UnityEngine;
using AvatarProject;
using Object = UnityEngine.Object;

namespace CyviRio
{
    /// <summary>
    /// Loads the game's resources and pools them by type and name: players are the users' game avatars
    /// (by uid), everything else comes from asset bundles (one bundle per resource name), effects being
    /// instantiated once per GameRes. Released ones are parked under the cache root and handed out
    /// again before a new load. A failed load calls back with null.
    /// </summary>
    public class GameResourcesManager : CGameSystem
    {
        private readonly Dictionary<EGameResType, GameResCatagory> mCatagories = new Dictionary<EGameResType, GameResCatagory>();

        private static Transform sCacheRoot;
        private static readonly Dictionary<EGameResType, Transform> sCacheNodes = new Dictionary<EGameResType, Transform>();

        /// <summary>The parked-object node of a resource type, under one DontDestroyOnLoad root.</summary>
        public static Transform GetResCacleRoot(EGameResType resType)
        {
            if (sCacheRoot == null)
            {
                var root = new GameObject("GameResCache");
                Object.DontDestroyOnLoad(root);
                root.SetActive(false);
                sCacheRoot = root.transform;
                sCacheNodes.Clear();
            }
            Transform node;
            if (!sCacheNodes.TryGetValue(resType, out node) || node == null)
            {
                node = new GameObject(resType.ToString()).transform;
                node.SetParent(sCacheRoot, false);
                sCacheNodes[resType] = node;
            }
            return node;
        }

        public void LoadResAsync(EGameResType resType, string resName, Action<GameRes> onLoadDone)
        {
            GameResCatagory catagory;
            if (mCatagories.TryGetValue(resType, out catagory))
            {
                var list = catagory.GetResList(resName);
                var pooled = list != null ? list.GetResFromPool() : null;
                if (pooled != null)
                {
                    onLoadDone?.Invoke(pooled);
                    return;
                }
            }

            if (resType == EGameResType.E_Player || resType == EGameResType.E_PlayerShow)
            {
                // A player's model is that user's game avatar (resName is the uid).
                AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.GAME_AVATAR, avatar =>
                {
                    if (avatar == null || avatar.go == null)
                    {
                        onLoadDone?.Invoke(null);
                        return;
                    }
                    GameRes playerRes = CreateRes(resType);
                    playerRes.Init(resType, resName, avatar.go);
                    onLoadDone?.Invoke(playerRes);
                }, resName);
                return;
            }

            // Bundles are named by the resource's file name ("GameSounds/Hi_01" is in bundle "Hi_01").
            string abName = resName.Substring(resName.LastIndexOf('/') + 1);
            AvatarManager.Manager<ResourcesManager>().LoadAsset<Object>(abName, (asset, name) =>
            {
                if (asset == null)
                {
                    DebugHelper.LogWarning("game res not found: " + resType + " " + resName);
                    onLoadDone?.Invoke(null);
                    return;
                }
                GameRes res = CreateRes(resType);
                Object obj = asset;
                if (IsInstanceType(resType))
                {
                    obj = Object.Instantiate(asset);
                    obj.name = resName;
                }
                res.abName = abName;
                res.Init(resType, resName, obj);
                onLoadDone?.Invoke(res);
            });
        }

        private static bool IsInstanceType(EGameResType resType)
        {
            return resType == EGameResType.E_Effect;
        }

        private static GameRes CreateRes(EGameResType resType)
        {
            switch (resType)
            {
                case EGameResType.E_Player:
                case EGameResType.E_PlayerShow:
                    return new PlayerRes();
                case EGameResType.E_Effect:
                    return new EffectRes();
                default:
                    return new GameRes();
            }
        }

        /// <summary>The game's players use the game avatar models.</summary>
        public override void SysInitial()
        {
            base.SysInitial();
            AvatarManager.Manager<AvatarCreater>().RegieelroLor(EAvatarType.GAME_AVATAR);
        }

        /// <summary>Parks the resource in its pool for the next load of the same name.</summary>
        public void Release(GameRes res)
        {
            if (res == null)
            {
                return;
            }
            GameResCatagory catagory;
            if (!mCatagories.TryGetValue(res.ResType, out catagory))
            {
                catagory = new GameResCatagory { ResType = res.ResType };
                mCatagories.Add(res.ResType, catagory);
            }
            catagory.ReleaseRes(res);
        }

        public override void SysFinalize()
        {
            foreach (var pair in mCatagories)
            {
                pair.Value.Dispose();
            }
            mCatagories.Clear();
            if (sCacheRoot != null)
            {
                Object.Destroy(sCacheRoot.gameObject);
                sCacheRoot = null;
            }
            sCacheNodes.Clear();
            // Back to the app: bundles the game used go, the app avatar is registered again.
            AvatarManager.Manager<ResourcesManager>().LeaveGameHandle();
            base.SysFinalize();
        }
    }
}
