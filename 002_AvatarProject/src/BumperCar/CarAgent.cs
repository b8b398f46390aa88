/*
 * Behaviour-tree agent that steers one AI bumper car. Awake points behaviac at the exported XML
 * trees and loads CarBT, and Update runs the tree each frame while it reports running. SeekEnemy
 * picks a nearby target, with some randomness, and switches to Tail; with no target it picks a
 * random level point and switches to Escape. Tail and Escape compute a path and queue a
 * change-forward command toward the next path point on the Actor passed to RegisterActor.
 * CheckFindEnemy counts the seek timer down and then allows seeking again.
 */
using System.Collections.Generic;
using behaviac;
using DG.Tweening;
using CyviRio;
using UnityEngine;

namespace BumperCar
{
    public class CarAgent:Agent
    {
        
        /*控制gameObj 相关数据*/
        private bool canFindEnemy = true;//是否可以寻敌
        /// <summary>
        /// Countdown in seconds; SeekEnemy sets it to 3 for tailing or 2 for escaping.
        /// </summary>
        private float checkEnemyTime = 5f;//检查时间

        public bool canControl;
        private ECarState curState;//状态机状态
        public Actor target;
        
        /// <summary>
        /// Static, so every agent uses the same arrival radius, measured on the XZ plane.
        /// </summary>
        public static float targetPointDis = 0.5f;
        private Vector3 targetPos;

        private Actor self;

        private string BTName = "CarBT";

        /// <summary>
        /// When btexec returns anything other than running, Update stops running the tree.
        /// </summary>
        private EBTStatus _status = EBTStatus.BT_RUNNING;
        
        /// <summary>
        /// Refilled by every CalculatePath call and also drawn by OnDrawGizmos.
        /// </summary>
        private List<Vector3> pathList = new List<Vector3>();
        /// <summary>
        /// How far ahead, in world units, CheckCanWalk probes along the heading.
        /// </summary>
        private float edgeParam = 3f;

        private const float tarilTime = 3f;//追寻时间

        private const float escapeTime = 2f;//逃跑时间

        /// <summary>
        /// Starts at 8, but ResetFighting in Awake sets it to 7, and BeginFighting raises it to 15.
        /// </summary>
        private float attackDis = 8f;//攻击范围
        private int trailProb = 50;//追击角色概率


        /// <summary>
        /// Once GetTarget finds fewer neighbours than this, the agent switches to fight values.
        /// </summary>
        private const float fightStageCount = 8f;//激烈战斗阶段结算的角色数量

        /// <summary>
        /// Static scratch list shared by all agents; GetTarget fills it and clears it again before
        /// returning.
        /// </summary>
        private static List<Actor> actorList = new List<Actor>();

        #region 行为树

        public void _set_canFindEnemy(bool value)
        {
            canFindEnemy = value;
        }
        public bool _get_canFindEnemy()
        {
            return canFindEnemy;
        }

        public void _set_checkEnemyTime(float value)
        {
            checkEnemyTime = value;
        }

        public float _get_checkEnemyTime()
        {
            return checkEnemyTime;
        }

        public void _set_curState(ECarState value)
        {
            curState = value;
        }
        public ECarState _get_curState()
        {
            return curState;
        }
        public void ChangeState(ECarState state)
        {
            curState = state;
        }
        public bool CheckFindEnemy()
        {
            // Counts down once per frame: at 60 fps a tail time of 3 seconds lasts about 180
            // calls.
            checkEnemyTime -= UnityEngine.Time.deltaTime;
            if (checkEnemyTime <= 0)
            {
                canFindEnemy = true;
                curState = ECarState.Idle;
                return true;
            }

            return false;
        }

        public void Dead()
        {
            canControl = false;
        }

        public void Escape()
        {
            // Computes a path to the escape point chosen by SeekEnemy.
            GameManager.GameSceneMgr.Pathfinding.CalculatePath(self.transform.position, targetPos, pathList);
            // With no path, seeking is re-enabled and this step ends.
            if (pathList.Count == 0)
            {
                canFindEnemy = true;
                return;
            }

            // Steers toward the second path point, with height removed so the car turns only on
            // the ground plane.
            Vector3 forward = pathList[1] - self.transform.position;
            forward.y = 0;

            // A blocked probe ends the step; CheckCanWalk has already re-enabled seeking.
            if (!CheckCanWalk(forward))
            {
                return;
            }
            Vector2 curPos = new Vector2(self.transform.position.x,self.transform.position.z);
            
            Vector2 coverPos = new Vector2(targetPos.x,targetPos.z);
        
            
            // Arrival is judged on XZ only: a car 0.3 units from the point (within 0.5) goes back
            // to Idle and may seek again.
            if ((curPos - coverPos).magnitude<= targetPointDis)
            {
                canFindEnemy = true;
                ChangeState(ECarState.Idle);
                return;
            }
            forward.y = 0;
            // Unity's Vector3 equality allows tiny differences, so no command is queued when the
            // car already faces almost exactly this way.
            if (self.Forward == forward.normalized)
            {
                return;
            }

            // The command comes from the object pool and is queued on the controlled actor's
            // input.
            ChangeForwardCommandData changeForwardCommandData = ObjectPool.Get<ChangeForwardCommandData>();
            changeForwardCommandData.forward = forward.normalized;
            self.AddInputCommand(changeForwardCommandData);
        }

        public void ResetState()
        {
            Log("ResetState--------");
            canControl = true;
            canFindEnemy = true;
            ResetFighting();
        }

        public void SeekEnemy()
        {
            // GetTarget may also switch this agent to fight values as a side effect.
            target = GetTarget();
            canFindEnemy = false;
            if (target != null)
            {
                checkEnemyTime = tarilTime;
                ChangeState(ECarState.Tail);
                return;
            }
            checkEnemyTime = escapeTime;
            // Without a target, the car escapes to a random level point chosen relative to its own
            // position.
            targetPos = GameManager.GameConfigMgr.GetRandomLevelPoint(self.position);
            ChangeState(ECarState.Escape);
        }

        public bool SeekProp()
        {
            return false;
        }

        public void Tail()
        {
            // A dead or dying target ends the tail and allows a new search.
            if (target.IsDie || target.IsDying())
            {
                canFindEnemy = true;
                return;
            }
            GameManager.GameSceneMgr.Pathfinding.CalculatePath(self.transform.position, target.position, pathList);
            if (pathList.Count == 0)
            {
                // An empty path keeps the Tail state; only the timer or a blocked step allows
                // seeking again.
                return;
            }
            
            
            Vector3 forward = pathList[1] - self.transform.position;
            forward.y = 0;
            
            if (!CheckCanWalk(forward))
            {
                return;
            }
            forward.y = 0;
            if (self.Forward == forward.normalized)
            {
                return;
            }

            ChangeForwardCommandData changeForwardCommandData = ObjectPool.Get<ChangeForwardCommandData>();
            changeForwardCommandData.forward = forward.normalized;
            self.AddInputCommand(changeForwardCommandData);
        }

        #endregion
        
        /// <summary>
        /// The Windows editor and player use an absolute path under dataPath; every other platform
        /// gets a path relative to Assets.
        /// </summary>
        private string FilePath
        {
            get
            {
                string relativePath = "/Game/Resources/AI/behaviac/export";
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    return Application.dataPath + relativePath;
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    return Application.dataPath + relativePath;
                }
                return "Assets" + relativePath;
            }
        }

        private bool InitBehavic()
        {
            behaviac.Workspace.Instance.FilePath = FilePath;
            behaviac.Workspace.Instance.FileFormat = behaviac.Workspace.EFileFormat.EFF_xml;
            
            return true;
        }

        private bool InitPlayer()
        {
            // The tree is made current only if CarBT loaded; a failed load is returned but not
            // acted on in Awake.
            bool ret = btload(BTName);
        
            if (ret)
            {
                btsetcurrent(BTName);
            }
            return ret;
        }

        public void Awake()
        {
            InitBehavic();
            InitPlayer();
            // Puts the agent on the normal values of 50 percent and a range of 7.
            ResetFighting();
        }

        public void Update()
        {
            if (_status == EBTStatus.BT_RUNNING)
            {
                _status = btexec();
            }
        }


        public void OnDrawGizmos()
        {
            if (pathList.Count>0)
            {
                // Draws a line between each pair of consecutive path points in the scene view.
                for (int i = 1; i < pathList.Count; i++)
                {
                    Gizmos.DrawLine(pathList[i-1],pathList[i]);
                }
            }
        }

        public void RegisterActor(Actor actor)
        {
            self = actor;
        }
        
        private Actor GetTarget()
        {
            int index = -1;
            GameManager.ActorMgr.GetNeighbors(self, actorList);
            // Fewer than 8 neighbours switches this agent to fight values, which stay until
            // ResetFighting is called.
            if (actorList.Count < fightStageCount)
            {
                //人数少于fightStageCount时进入战斗阶段
                BeginFighting();
            }
            int count = actorList.Count;
            float distance = 10000;
            Actor target =null;
            // Finds the nearest neighbour in 3D distance. For example, with neighbours at 6 and 12
            // and a range of 7, the one at 6 is chosen, and it becomes the target only if the
            // random roll passes.
            for (int i = 0; i < count; i++)
            {
                float tempDis = Vector3.Distance(self.position, actorList[i].position);
                if (tempDis < distance)
                {
                    distance = tempDis;
                    index = i;
                }
            }
            if (index != -1 && distance <= attackDis && canTrailEnemy())
            {
                target = actorList[index];
            }

            actorList.Clear();
            return target;
        }
        
        private bool CheckCanWalk(Vector3 forward)
        {
            // Probes the point edgeParam units ahead: with 3 and a heading along +x, the point is
            // 3 units to the right.
            Vector3 point = self.transform.position + forward.normalized * edgeParam;
            if ( GameManager.GameSceneMgr.pathfindingMap.isDeathArea(point) || !GameManager.GameSceneMgr.Pathfinding.IsWalkable(point))
            {
                canFindEnemy = true;
                return false;
            }
            return true;
        }

        private bool canTrailEnemy()
        {
            // Random.Range with integers returns 0 to 99, so <= 50 passes on 51 of 100 values; at
            // 75 it passes on 76.
            if (UnityEngine.Random.Range(0, 100) <= trailProb)
            {
                return true;
            }

            return false;
        }
        public void BeginFighting()
        {
            // Fight values widen the search range and raise the chance of chasing a target.
            trailProb = 75;
            attackDis = 15f;
        }

        public void ResetFighting()
        {
            trailProb = 50;
            attackDis = 7f;
        }

        private void Log(string content) 
        {
        }
    }
}
