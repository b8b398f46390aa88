/*
 * Holds every actor of a match in a dictionary keyed by Id, creates the player and the AI actors
 * at level spawn points, and drives them each frame. SysUpdate first steps movement and collision
 * on a fixed 0.0167-second timestep, then updates each actor and disposes and removes those
 * flagged IsDie. Death is reported through coroutines stored in each actor's dieEvent. After
 * dieDelayTime, they raise GameEndEvent and analytics depending on the rank. The rank is derived
 * from how many actors are neither dead nor dying.
 */
using CyviRio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace BumperCar
{
    public class ActorManager : CGameSystem
    {
        /// <summary>
        /// Dictionary.Add throws if two actors share an Id, for example an AI uid equal to the
        /// player's uid.
        /// </summary>
        protected Dictionary<int, Actor> mActors = new Dictionary<int, Actor>();
        public ActorLabelMgr labelMgr = new ActorLabelMgr();

        public Actor self = null;
        // 累积时间
        private float mAccumulativeTime;
        /// <summary>
        /// Roughly one sixtieth of a second; UpdateCollision consumes accumulated frame time in
        /// slices of this size.
        /// </summary>
        public const float PHYSIC_UPDATE_DURATION = 0.0167f;

        /// <summary>
        /// Seconds each die coroutine waits before reporting the outcome.
        /// </summary>
        private float dieDelayTime = .5f;

        public override bool SysEnter()
        {
            CreatActor();

            //Player Bgm
            GameManager.GetGameSystem<AudioManager>().PlayBgm();
            return base.SysEnter();
        }

        public void CreatActor()
        {
            LevelConfig levelConfig = GameManager.GetGameSystem<GameConfigManager>().GetCurLevelConfig();
            Actor player = new Actor();
            player.Init((int)MonoSingleton<AvatarManager>.instance.UserInfo.uid, ActorType.Player);
            // The player takes spawn slot 0 and CreatAI uses slots 1 onward, so they never share a
            // point; RandomSelectLevel has already shuffled aiPos.
            Vector3 pos = levelConfig.aiPos[0];
            // Only the height is replaced, with the pathfinding map's ground height at that spawn
            // point.
            float y = GameManager.GameSceneMgr.pathfindingMap.GetWorldPosHeight(pos);
            pos.y = y;

            player.position = pos;
            player.transform.localRotation = Quaternion.Euler(0, 180, 0);
            self = player;

            // Calling an iterator method only creates the coroutine object; none of its body runs
            // until something starts it.
            self.dieEvent = actorDieEvent();

            mActors.Add(player.Id, player);

            EventManager.instance.Raise(new CameraTargetChangeEvent { followTarget = self.transform });
        }



        /// <summary>
        /// Player death: after the delay, records match analytics and ends the game with the
        /// current rank and the player's killer as attacker.
        /// </summary>
        IEnumerator actorDieEvent()
        {
            yield return new WaitForSeconds(dieDelayTime);

            int level = GameManager.GameConfigMgr.levelIndex;
            // GetDuring also moves the Match anchor to the current time.
            int during = GameManager.GameConfigMgr.GetDuring(EGameDuringType.Match);
            int mode = (int)GameManager.GameConfigMgr.GameMode;
            //Donut_Analytics_Game_MatchOver
            GameAnalysis.RecordGameAys(new Game_MatchOver_Event { PlayerRank = GetRank(), During=during,Mode=mode,Scene=level,Map=level,IfQuit=1 }, AvatarProject.EAnalysisPlatform.UMeng);

            EventManager.instance.Raise(new GameEndEvent { rank = GetRank(), coinCount = 0, attacker = self.GetKiller() });
        }

        public void CreatAI()
        {
            LevelConfig levelConfig = GameManager.GetGameSystem<GameConfigManager>().GetCurLevelConfig();
            int aiCount = GameManager.GameConfigMgr.GetAICount();
            int levelConfigLength = levelConfig.aiPos.Length;
            // One slot belongs to the player, so at most aiPos.Length - 1 AIs spawn; with 5 cached
            // AIs and 4 spawn points, min(5, 3) = 3 are created.
            int length = aiCount > levelConfigLength - 1 ? levelConfigLength - 1 : aiCount;
            for (int i = 0; i < length; i++)
            {
                AIActor actor = new AIActor();
                // Index i picks the i-th cached uid and name pair from GameConfigManager.
                var userInfo = GameManager.GameConfigMgr.GetUserInfoByIndex(i);
                actor.Init(userInfo.Key, ActorType.AI, userInfo.Value);
                Vector3 pos = levelConfig.aiPos[i + 1];
                float y = GameManager.GameSceneMgr.pathfindingMap.GetWorldPosHeight(pos);
                pos.y = y;
                actor.position = pos;
                actor.dieEvent = aiDieEvent(actor);
                mActors.Add(actor.Id, actor);
            }
        }

        /// <summary>
        /// AI death: hides its label, then checks whether the player has won or whether this AI had
        /// killed the player.
        /// </summary>
        IEnumerator aiDieEvent(Actor other)
        {
            yield return new WaitForSeconds(dieDelayTime);

            GameManager.ActorMgr.labelMgr.HideBar(other);

            int rank = GetRank();
            // GetRank counts 1 plus every actor neither dead nor dying, so 2 means exactly one
            // remains; if the player is that survivor, they are declared rank 1.
            if (rank == 2 && !self.IsDie && !self.IsDying())
            {
                self.Stop();
                EventManager.instance.Raise(new GameEndEvent { rank = 1, coinCount = 0, attacker = self });
            }
            // When this AI is the player's recorded killer and the player is dead or dying, the
            // game ends naming this AI's own killer. This is skipped at rank 1, where no actor is
            // left alive.
            if (self.KillerID == other.Id)
            {
                if (self.IsDie || self.IsDying())
                {
                    if (rank != 1)
                    {
                        var k = other.GetKiller();
                        EventManager.instance.Raise(new GameEndEvent { rank = GetRank(), coinCount = 0, attacker = k });
                    }
                }
            }

        }

        public void ActiveAllActor()
        {
            foreach (var index in mActors)
            {
                index.Value.Active();
            }
        }

        public Dictionary<int, Actor> GetAllActors()
        {
            return mActors;
        }

        public override void LateUpdate()
        {
            foreach (var item in mActors)
            {
                labelMgr.Update(item.Value);
                item.Value.LateUpdate();
            }

        }

        public override void SysUpdate()
        {
            UpdateCollision();

            // Dead actors are collected first and removed after the loop, because removing entries
            // from mActors during its foreach would throw.
            List<Actor> dieActors = ObjectPool.Get<List<Actor>>();
            foreach (var item in mActors)
            {
                item.Value.Update();
                if (item.Value.IsDie)
                {
                    dieActors.Add(item.Value);
                }
            }
            foreach (var item in dieActors)
            {
                item.Dispose();
                mActors.Remove(item.Id);
            }
            ObjectPool.Return(dieActors);
        }

        /// <summary>
        /// Clears the caller's list, then fills it with every other actor that is neither dead nor
        /// dying.
        /// </summary>
        public void GetNeighbors(Actor actor, List<Actor> neighborsr)
        {
            neighborsr.Clear();
            foreach (var item in mActors)
            {
                if (!item.Value.IsDie && !item.Value.IsDying() && item.Value != actor)
                {
                    neighborsr.Add(item.Value);
                }
            }
        }

        /// <summary>
        /// Returns the first living, non-dying actor in dictionary enumeration order, or null when
        /// none remain.
        /// </summary>
        public Actor GetRandomActor()
        {
            foreach (var item in mActors)
            {
                if (!item.Value.IsDie && !item.Value.IsDying())
                {
                    return item.Value;
                }
            }
            return null;
        }

        // 获取当前排名
        public int GetRank()
        {
            // Example: three actors alive gives 4, one alive gives 2, none alive gives 1.
            int rank = 1;
            foreach (var item in mActors)
            {
                if (!item.Value.IsDie && !item.Value.IsDying())
                {
                    rank += 1;
                }
            }
            return rank;
        }

        public void Reset()
        {
            foreach (var item in mActors)
            {
                item.Value.Release();
            }
            mActors.Clear();
        }

        protected void UpdateCollision()
        {
            mAccumulativeTime += Time.deltaTime;

            // A 0.05 s frame runs two steps (0.05 to 0.0333 to 0.0166) and carries 0.0166 into the
            // next frame.
            while (mAccumulativeTime > PHYSIC_UPDATE_DURATION)
            {
                mAccumulativeTime -= PHYSIC_UPDATE_DURATION;
                foreach (var item in mActors)
                {
                    if (!item.Value.IsDie && !item.Value.IsDying())
                    {
                        item.Value.UpdatePosition(PHYSIC_UPDATE_DURATION);
                    }
                }
                // All positions in a step are advanced before any collision is checked, so
                // collisions see every actor's new position.
                foreach (var item in mActors)
                {
                    if (!item.Value.IsDie && !item.Value.IsDying())
                    {
                        item.Value.UpdateCollision(PHYSIC_UPDATE_DURATION);
                    }
                }
            }
        }

        public override void SysFinalize()
        {
            // Actors are released and the dictionary emptied before the label manager is disposed.
            Reset();
            labelMgr.Dispose();
        }
    }
}
