/*
 * Loads the BumperConfig asset asynchronously, picks a random level from it, and serves level
 * data, AI spawn order, match timers and cached AI identities. A RandomSelectLevel call made
 * before the config arrives is parked and replayed by OnConfigLoadDone. The chosen levelIndex
 * drives GetCurLevelConfig. GetUserInfoByIndex fixes the uid order on first use, so an index keeps
 * naming the same AI.
 */
using System.Collections.Generic;
using UnityEngine;
using CyviRio;
using System;

namespace BumperCar
{
    public class GameConfigManager : CGameSystem
    {

        const string configName = "BumperConfig";
        BumperConfig config;

        /// <summary>
        /// Holds at most one pending callback; a later call made before loading finishes replaces
        /// it.
        /// </summary>
        Action<string> mRandomSelectLevelCallback = null;
        private List<Vector3> targetPoints = new List<Vector3>();

        public int levelIndex = 0;
        public EGameModeType GameMode = EGameModeType.None;
        public float actorFirstY;
        public EGameQuitState GameQuitState;
        public EGameLoadState GameLoadState;

        //计时
        private Dictionary<EGameDuringType, float> duringDic = new Dictionary<EGameDuringType, float>();


        public override void SysInitial()
        {
            base.SysInitial();
        }
        public override bool SysEnter()
        {
            var resMgr = GameManager.GetGameSystem<GameResourcesManager>();
            // Cleared on each enter so no callback parked before this enter is replayed.
            mRandomSelectLevelCallback=null;
            resMgr.LoadResAsync(EGameResType.E_AssetConfig, configName, OnConfigLoadDone);

            return base.SysEnter();
        }

        private void OnConfigLoadDone(GameRes res)
        {
            // On a failed load the native back action is triggered and the pending callback stays
            // unused.
            if(res.Res==null)
            {
                DebugHelper.Log("没有下载到配置文件");
                AvatarProject.CallNative.Instance.OnBackPressed();
                return;
            }
            config = res.Res as BumperConfig;
            // Replays the parked request, or selects a level with no callback if none was parked.
            RandomSelectLevel(mRandomSelectLevelCallback);
            mRandomSelectLevelCallback=null;
        }

        //随机选关
        public void RandomSelectLevel(Action<string> action)
        {
            // Before the config arrives only the callback is stored, and RandomAIPos then returns
            // at once because config is null.
            if (config == null)
            {
                mRandomSelectLevelCallback=action;
            }
            else
            {
                //关卡长度
                int levelConfigLength = config.data.Length;
                //随机选关
                int level = UnityEngine.Random.Range(0, levelConfigLength);

                levelIndex = level;
                // This list is a copy; CanWalk removes death-area points from it and
                // GetRandomLevelPoint picks from it.
                targetPoints = new List<Vector3>(config.data[level].targetPoints);
                if (action != null)
                {
                    action(config.data[level].levelName);
                }
            }

            //生成人物要随机位置在最开始
            RandomAIPos();

        }

        //根据人物位置获取随机寻路点
        public Vector3 GetRandomLevelPoint(Vector3 selfPos)
        {

            bool hasRandom = false;
            int randomIndex = 0;

            // Loops until it hits a walkable point farther than CarAgent.targetPointDis; points in a
            // death area are dropped from the list as they are met.
            while (!hasRandom)
            {
                randomIndex = UnityEngine.Random.Range(0, targetPoints.Count);
                Vector3 randomPoint = targetPoints[randomIndex];
                // CanWalk runs first, so a death-area point is removed even when it is also too
                // close.
                if (CanWalk(randomPoint) && Vector3.Distance(selfPos, randomPoint) > CarAgent.targetPointDis)
                {
                    hasRandom = true;
                }
            }

            // The chosen point stays in the list, so later calls can return it again.
            return targetPoints[randomIndex];
        }

        bool CanWalk(Vector3 vec)
        {
            if (GameManager.GameSceneMgr.pathfindingMap.isDeathArea(vec))
            {
                // Only the copy made in RandomSelectLevel loses the point; the config's own array
                // keeps it.
                targetPoints.Remove(vec);
                return false;
            }
            return true;
        }

        //获取当前关卡配置
        public LevelConfig GetCurLevelConfig()
        {
            // Valid only after the config has loaded.
            return config.data[levelIndex];
        }


        //随机Ai进入场景
        void RandomAIPos()
        {
            if (config == null)
            {
                return;
            }
            LevelConfig data = config.data[levelIndex];
            Vector3[] pos = data.aiPos;
            int length = pos.Length;
            // Fisher-Yates shuffle: each slot swaps with itself or a later slot, giving every
            // order equal chance; with 3 spawns, slot 0 swaps with 0..2, slot 1 with 1..2, slot 2
            // with itself.
            for (int i = 0; i < length; i++)
            {
                // The max is exclusive, so randomA falls in i..length-1. The shuffle edits the
                // config's own array in place.
                int randomA = UnityEngine.Random.Range(i, length);
                Vector3 a = pos[i];
                pos[i] = pos[randomA];
                pos[randomA] = a;
            }
            data.aiPos = pos;
        }


        public override void SysLeave()
        {
            base.SysLeave();
        }


        #region  计时
        /// <summary>
        /// 记录某某时间锚点
        /// </summary>
        public void RecordDuring(EGameDuringType eGameDuringType)
        {
            if (!duringDic.ContainsKey(eGameDuringType))
            {
                duringDic.Add(eGameDuringType,Time.time);
            }
            // Either way the anchor ends up at the current Time.time.
            duringDic[eGameDuringType] = Time.time;
        }

        /// <summary>
        /// 时长（秒）
        /// </summary>
        public int GetDuring(EGameDuringType eGameDuringType)
        {
            if (!duringDic.ContainsKey(eGameDuringType))
            {
                // A type with no recorded anchor reports 0 seconds.
                return 0;
            }
            // Elapsed time is truncated and the anchor moves to now, so the next call measures
            // from this one; anchor 10.0 and now 73.9 return 63.
            var during = Time.time - duringDic[eGameDuringType];
            duringDic[eGameDuringType] = Time.time;
            return (int)during;
        }
        #endregion

        #region AI配置

        Dictionary<int, string> aiNameDic = new Dictionary<int, string>();
        public void CacheUserData(string uid, string  uName)
        {
            // int.Parse throws FormatException on a non-numeric uid; a repeated uid keeps its
            // first name.
            int uidKey = int.Parse(uid);
            if (!aiNameDic.ContainsKey(uidKey))
            {
                aiNameDic.Add(uidKey, uName);
            }
        }

        List<int> uidKeys;

        public KeyValuePair<int, string> GetUserInfoByIndex(int index)
        {
            //防止改变
            if (uidKeys==null)
            {
                // The key order is copied on the first call and not refreshed, so uids cached
                // after that cannot be reached by index.
                uidKeys = new List<int>(aiNameDic.Keys);
            }
            // index must be below the number of keys copied on the first call.
            var uidKey = uidKeys[index];
            return new KeyValuePair<int, string>(uidKey, aiNameDic[uidKey]);
        }

        public int GetAICount()
        {
            return aiNameDic.Count;
        }
        #endregion

    }

}
