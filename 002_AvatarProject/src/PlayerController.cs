/*
 * Moves a character through a CharacterController every frame, building a velocity vector from a
 * stored walking direction, a grounded push-down force, jump requests and gravity. The walking
 * direction comes either from outside calls (ChangeForward variants, Move(bool)) or from MoveTo,
 * which starts a small Start, Moving, Reach state machine that MoveUpdate advances and ends when
 * the horizontal distance to the target falls to 0.1. Update only runs that logic while IsLockMove
 * is false. Separately, collision callbacks recolour the shared shadow material of touched objects
 * and reset it on earlier objects once they are 11 units away. CrossPlatformInputManager only
 * holds two static axis values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrossPlatformInputManager {
   public static float Horizontal;
   public static float Vertical;
}

    [RequireComponent(typeof (CharacterController))]
    public class PlayerController : MonoBehaviour
    {
        
        [SerializeField] protected float m_WalkSpeed;
        [SerializeField] protected float m_JumpSpeed;
        [SerializeField] protected float m_StickToGroundForce;
        [SerializeField] protected float m_GravityMultiplier;
        /// <summary>
        /// A one-shot request: MoveUpdate consumes it on the next frame the controller is grounded,
        /// and it stays pending while airborne.
        /// </summary>
        public bool m_Jump;//是否需要主动执行下落动作

        public float WalkSpeed
        {
            get { return m_WalkSpeed; }
            set { m_WalkSpeed = value; }
        }

        public Vector3 MoveDir
        {
            get { return m_MoveDir; }
        }

        public bool IsLockMove
        {
            get { return m_isLockMove; }
            set
            {
                m_isLockMove = value;
            }
        }

        public bool IsTriggerObject { get; set; }

        public bool IsUpdateMove { get { return m_isUpdateMove; } set
            {
                m_isUpdateMove = value;
            } }
        
        public bool IsNewShadowShow = true;

        public Color GlobalShadowColor = Color.black;
        public float GravityMultiplier { get { return m_GravityMultiplier; } set
            {
                m_GravityMultiplier = value;
            } }

        public float JumpSpeed { get { return m_JumpSpeed; } set
            {
                m_JumpSpeed = value;
            } }

        /// <summary>
        /// Reads or overwrites only the vertical part of the intended velocity; GetDropY instead
        /// reports the controller's measured velocity.
        /// </summary>
        public float DropSpeed
        {
            get { return m_MoveDir.y; }
            set
            {
                //给出Y向向下落的初始速度
                m_MoveDir = new Vector3(m_MoveDir.x, value, m_MoveDir.z);
            }
        }

        [HideInInspector]
        public CharacterController actorController; // A reference to the CharacterController on the object
        
        private bool m_PreviouslyGrounded;
        public bool isJumping;
        /// <summary>
        /// Intended velocity in units per second; MoveUpdate scales it by deltaTime before passing
        /// it to the controller.
        /// </summary>
        private Vector3 m_MoveDir = Vector3.zero;
        private bool m_isUpdateMove = true;
        private bool m_isLockMove = false;
        public bool isGravity = true;

        public float StickToGroundForce { get { return m_StickToGroundForce; } set
            {
                m_StickToGroundForce = value;
            } }
        [HideInInspector]
        public GameObject ChaseTarget;
        [HideInInspector]
        public float ChaseTargetDis;

        //是否可以移动,移动方向：(0,0,-1):虚拟摇杆移动方向或者自动移动的方向
        private bool canMove = false;
        /// <summary>
        /// Last angle applied by the degree-based ChangeForward methods, used to skip repeats;
        /// ChangeOldForward and ChangeForward(Vector3) do not update it.
        /// </summary>
        private float oldDegree = 0f;
        /// <summary>
        /// Walking direction used by MoveUpdate, kept apart from transform.forward so
        /// ChangeOldForward can redirect movement without rotating the model.
        /// </summary>
        private Vector3 oldForward = Vector3.zero;
        private Vector3 mTargetPos = Vector3.zero;
        public MoveToTargetPosState moveToState = MoveToTargetPosState.None;

        /// <summary>
        /// Objects whose shadow colour was turned on and may need resetting once the player is far
        /// from them.
        /// </summary>
        private  List<GameObject> mPrevHits = new List<GameObject>();
        private GameObject mCurrentHit;
        /// <summary>
        /// Accumulates time between collision callbacks to throttle the shadow updates to one per
        /// mIntervalTime.
        /// </summary>
        private float mCurrentTime;
        private float mIntervalTime = 0.2f;
        protected void Awake()
        {            
            actorController = GetComponent<CharacterController>();
        }


        // Use this for initialization
        protected void Start()
        {
            isJumping = false;
            oldForward = transform.forward;
        }

        // Update is called once per frame
        protected void Update()
        {
            float deltaTime = Time.deltaTime;

            if (!IsLockMove)
            {
                // On the landing frame the leftover fall speed is cleared and the jump ends.
                if (!m_PreviouslyGrounded && actorController.isGrounded)
                {
                    m_MoveDir.y = 0f;
                    isJumping = false;
                }

                if (!actorController.isGrounded)
                {
                    // Walking off a ledge without jumping clears the grounded push-down value, so
                    // the fall starts from zero speed and gravity builds it up from there.
                    if (!isJumping && m_PreviouslyGrounded)
                    {
                        m_MoveDir.y = 0f;
                    }
                }

                // Must be recorded before MoveUpdate so the next frame can detect the landing and
                // take-off edges.
                m_PreviouslyGrounded = actorController.isGrounded;

                MoveUpdate(deltaTime);
            }
        }

        public void Jump()
        {
            m_Jump = true;
        }

        public void StopJump()
        {
            m_Jump = false;
            isJumping = false;
            m_MoveDir.y = 0f;
        }

        public void Move(bool canMove)
        {
            this.canMove = canMove;
        }

        public bool MoveTo(Vector3 targetPos)
        {
            //目标点计算
            Vector3 targetDir = targetPos - transform.position;
            // Targets within 0.1 units in full 3D distance are rejected and leave the state
            // unchanged.
            if (Vector3.Distance(targetPos, transform.position) <= 0.1f)
                return false;
            moveToState = MoveToTargetPosState.Start;
            // The state was just set to Start, so this always makes canMove true.
            canMove = moveToState != MoveToTargetPosState.None;//如果需要自动移动，则将canMove=true
            mTargetPos = targetPos;

            targetDir.y = 0f;
            // Only the horizontal direction is used, so the character turns to face the target
            // without tilting.
            var q = Quaternion.LookRotation(targetDir);
            transform.eulerAngles = q.eulerAngles;
            oldForward = transform.forward;//改变方向
            return true;
        }

        public void ResetMoveToTargetPosState()
        {
            moveToState = MoveToTargetPosState.None;
        }

        public void ChangeOldForward(float degree)
        {
            // Rotates Vector3.right about the up axis: 0 degrees gives +X and 90 gives (0, 0, -1).
            Quaternion newQ = Quaternion.AngleAxis(degree, Vector3.up);
            Vector3 tempDir = newQ * Vector3.right;
            oldForward = tempDir;//改变方向
        }

        /// <summary>
        /// 主角有自动寻路，所以需要手动调整移动方向
        /// </summary>
        /// <param name="degree">Degree.</param>
        public void ChangeForward(float degree)
        {
            // Exact float comparison against the last angle set here; the repeated angle is
            // skipped even if the transform was turned by another method in between.
            if (oldDegree == degree)
                return;

            Quaternion newQ = Quaternion.AngleAxis(degree, Vector3.up);
            Vector3 tempDir = newQ * Vector3.right;
            transform.forward = tempDir;//改变方向
            oldForward = tempDir;
            oldDegree = degree;
        }
        public void ChangeForwardSpecificAxis(float degree,Transform parent)
        {
            if (oldDegree == degree)
                return;

            Quaternion newQ = Quaternion.AngleAxis(degree, Vector3.up);
            // Same as ChangeForward, but rotates the parent's right axis, so the angle is measured
            // relative to that parent.
            Vector3 tempDir = newQ * parent.right;
            transform.forward = tempDir;//改变方向
            oldForward = tempDir;
            oldDegree = degree;
        }

        public void ChangeForward(Vector3 forward)
        {
            transform.forward = forward;
            oldForward = forward;
        }

        private void MoveUpdate(float dTime)
        {
            if(IsLockMove)
            {
                return;
            }
            //状态修正
            if (moveToState == MoveToTargetPosState.Start)
                moveToState = MoveToTargetPosState.Moving;

            if (moveToState == MoveToTargetPosState.Moving)
            {//如果是状态移动状态
                if (CheckReachDestination())
                {//判断是否到达目的地
                    moveToState = MoveToTargetPosState.Reach;
                    canMove = false;
                }
            }

            if (canMove)
            {
                Vector3 temp = oldForward;
                // Normalising keeps speed equal to m_WalkSpeed whatever length the stored
                // direction has.
                temp.Normalize();
                
                m_MoveDir.x = temp.x * m_WalkSpeed;
                m_MoveDir.z = temp.z * m_WalkSpeed;
            }
            else
            {
                m_MoveDir.x = 0f;
                m_MoveDir.z = 0f;
                // Any frame without movement sets Reach, even when no MoveTo was ever issued, so a
                // state of None does not survive a standstill frame.
                moveToState = MoveToTargetPosState.Reach;
            }

            if (actorController.isGrounded)
            {
                //自然落实
                m_MoveDir.y = -m_StickToGroundForce;//解决斜坡问题，当角色在坡道时需要有个向下的力，防止浮空
                // A jump replaces the push-down value for this frame only; once airborne gravity
                // takes over.
                if (m_Jump)
                {
                    //主动执行跳跃（向上）
                    m_MoveDir.y = m_JumpSpeed;
                    m_Jump = false;
                    isJumping = true;
                }
            }
            else
            {
                // Gravity accumulates into the whole vector each airborne frame; with gravity (0,
                // -9.81, 0), multiplier 2 and deltaTime 0.02, y drops by about 0.39 per frame.
                if (isGravity)
                    m_MoveDir += Physics.gravity * m_GravityMultiplier * dTime;
            }

            // A zero velocity skips the controller call entirely, which also means no collision
            // callbacks that frame unless IsTriggerObject forces a zero move.
            if (IsUpdateMove && m_MoveDir.sqrMagnitude != 0.0f)
            {
                Move(m_MoveDir * dTime);
            }
            else
            {
                //这里防止外部修改动画的情况下,角色无法移动前进了
                if(IsTriggerObject)
                    Move(Vector3.zero);
            }
        }

        /// <summary>
        /// Overload of the public Move(bool); this one actually moves the controller and does
        /// nothing when it is missing or disabled.
        /// </summary>
        private void Move(Vector3 dir)
        {
            if (actorController != null && actorController.enabled)
            {
                actorController.Move(dir);
            }
        }

        public float GetDropY()
        {
            // Measured velocity after the last CharacterController.Move, which can differ from
            // m_MoveDir when collisions stop the character.
            return actorController.velocity.y;
        }

        public float GetOldDegree()
        {
            return oldDegree;
        }

        private bool CheckReachDestination()
        {
            // Only horizontal positions are compared, so a target at another height still counts
            // as reached within 0.1 units.
            Vector3 tempDest=mTargetPos;
            tempDest.y = 0f;

            Vector3 tempPlayer = transform.position;
            tempPlayer.y = 0f;

            if (Vector3.Distance(tempDest, tempPlayer) <= 0.1f)
            {
                return true;
            }
            return false;
        }

        private void SetShadowReceive(GameObject go, bool isShow)
        {
            MeshRenderer child = go.GetComponent<MeshRenderer>();
            // Writes to sharedMaterial, so every renderer using that material changes colour
            // together; white is the off state.
            if (child != null && child.sharedMaterial != null)
                child.sharedMaterial.SetColor("_ShadowColor", isShow ? GlobalShadowColor : Color.white);
        }

        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            if (!IsNewShadowShow)
                return;
            
            if (hit.gameObject == null)
                return;

            // Time is added per callback, and several hits can arrive in one frame, so the 0.2
            // second interval can pass after fewer real seconds.
            mCurrentTime += Time.deltaTime;
            if (mCurrentTime < mIntervalTime)
                return;
            else
                mCurrentTime = 0;

            GameObject go = hit.gameObject;

            // Repeated hits on the same object do nothing until a different object is touched.
            if (go != null && mCurrentHit != go)
            {
                mCurrentHit = go;

                if (!mPrevHits.Contains(go))
                {
                    mPrevHits.Add(go);
                }

                if (mPrevHits.Count == 0)
                {
                    return;
                }

                // Walks backwards so Remove does not shift entries that are still to be visited.
                for (int i = mPrevHits.Count - 1; i >= 0; i--)
                {
                    GameObject tmp = mPrevHits[i];

                    if (tmp != null && tmp != go)
                    {
                        float dis = Vector3.Distance(tmp.transform.position, gameObject.transform.position);
                        // Objects at 11 units or more, measured between pivot positions, get their
                        // shadow colour reset and leave the list.
                        if (dis >= 11)
                        {
                            SetShadowReceive(tmp, false); //取消影子
                            mPrevHits.Remove(tmp); //去除
                        }
                    }
                }

                SetShadowReceive(go, true);
            }
        }
    }
