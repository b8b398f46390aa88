using System.Collections.Generic;
using CyviRio;
using UnityEngine;

namespace BumperCar
{
    /// <summary>
    /// The car's body on the proxy object: drives along the actor's forward at a steady speed, keeps
    /// it on the walk map's height, bumps into other cars (the faster-closing one pushes, the other is
    /// knocked back in proportion to the pusher's strength), and makes the actor die once it is on a
    /// deadly cell. The last car that pushed it, within KILL_CREDIT_TIME, is its killer.
    /// </summary>
    public class ActorRigidbody : MonoBehaviour
    {
        /// <summary>Cruising speed in units per second.</summary>
        public const float DRIVE_SPEED = 4f;
        /// <summary>Speed given to a car that is hit, times the pusher's strength over its own.</summary>
        public const float KNOCK_SPEED = 9f;
        /// <summary>How fast a knock-back fades into the normal drive (per second).</summary>
        public const float KNOCK_DAMPING = 3f;
        /// <summary>A push counts as the kill if the car dies within this many seconds of it.</summary>
        public const float KILL_CREDIT_TIME = 3f;
        public const float BASE_RADIUS = 0.5f;

        public Rigidbody mRigidBody;
        public float strong = 1f;
        public Vector3 velocity;
        public bool canMove;
        public bool bPushed;
        /// <summary>Kills credited to this car (its own plus those it took over); a killer gains FakeKil + 1.</summary>
        public int FakeKil;

        private Actor mActor;
        private Actor mLastPusher;
        private float mLastPushTime = -100f;
        private Vector3 mKnockVelocity;
        private bool mDead;
        private readonly List<Actor> mNeighbors = new List<Actor>();

        public float Radius
        {
            get { return BASE_RADIUS * transform.localScale.x; }
        }

        private void Awake()
        {
            mRigidBody = GetComponent<Rigidbody>();
            if (mRigidBody == null)
            {
                mRigidBody = gameObject.AddComponent<Rigidbody>();
            }
            mRigidBody.isKinematic = true;
            mRigidBody.useGravity = false;
        }

        public void SetActor(Actor actor)
        {
            mActor = actor;
        }

        /// <summary>The actor turned: the drive follows the new forward from the next step.</summary>
        public void OnForwardChange()
        {
            if (canMove && !bPushed)
            {
                velocity = mActor.Forward * DRIVE_SPEED;
            }
        }

        public void OnDie()
        {
            mDead = true;
            canMove = false;
            velocity = Vector3.zero;
            mKnockVelocity = Vector3.zero;
        }

        public void Stop()
        {
            canMove = false;
            velocity = Vector3.zero;
            mKnockVelocity = Vector3.zero;
            bPushed = false;
        }

        /// <summary>Adds kills: the car gets stronger and a little bigger.</summary>
        public void IncreaseStronge(int value)
        {
            FakeKil += value;
            strong = 1f + 0.2f * FakeKil;
            float scale = Mathf.Min(1f + 0.1f * FakeKil, 2f);
            transform.localScale = Vector3.one * scale;
        }

        /// <summary>The car that pushed this one last, if that was recent enough to count.</summary>
        public Actor GetKiller()
        {
            if (mLastPusher != null && Time.time - mLastPushTime <= KILL_CREDIT_TIME)
            {
                return mLastPusher;
            }
            return null;
        }

        private void Update()
        {
            if (mActor == null || mDead || mActor.IsDie || mActor.IsDying())
            {
                return;
            }
            float dt = Time.deltaTime;
            if (dt <= 0)
            {
                return;
            }

            Vector3 drive = canMove ? mActor.Forward * DRIVE_SPEED : Vector3.zero;
            mKnockVelocity = Vector3.Lerp(mKnockVelocity, Vector3.zero, Mathf.Clamp01(KNOCK_DAMPING * dt));
            if (bPushed && mKnockVelocity.magnitude < 0.5f)
            {
                bPushed = false;
                mKnockVelocity = Vector3.zero;
            }
            velocity = (bPushed ? Vector3.zero : drive) + mKnockVelocity;
            if (mRigidBody != null)
            {
                mRigidBody.velocity = velocity;
            }
            if (velocity == Vector3.zero)
            {
                return;
            }

            Vector3 pos = mActor.position + velocity * dt;
            var sceneMgr = GameManager.GameSceneMgr;
            if (sceneMgr != null && sceneMgr.pathfindingMap != null && sceneMgr.pathfindingMap.chunks != null)
            {
                if (sceneMgr.pathfindingMap.isDeathArea(pos))
                {
                    mActor.position = pos;
                    mActor.Die();
                    return;
                }
                pos.y = sceneMgr.pathfindingMap.GetWorldPosHeight(pos);
            }
            mActor.position = pos;
            Collide();
        }

        /// <summary>Separates this car from any car it overlaps and settles who pushed whom.</summary>
        private void Collide()
        {
            if (GameManager.ActorMgr == null)
            {
                return;
            }
            GameManager.ActorMgr.GetNeighbors(mActor, mNeighbors);
            foreach (var other in mNeighbors)
            {
                var otherBody = other.RigidBody;
                if (otherBody == null || other.transform == null)
                {
                    continue;
                }
                Vector3 delta = other.position - mActor.position;
                delta.y = 0;
                float dist = delta.magnitude;
                float minDist = Radius + otherBody.Radius;
                if (dist >= minDist)
                {
                    continue;
                }
                Vector3 normal = dist > 0.0001f ? delta / dist : mActor.Forward;
                // Move apart so they no longer overlap.
                float overlap = minDist - dist;
                mActor.position -= normal * (overlap * 0.5f);
                other.position += normal * (overlap * 0.5f);

                float myClosing = Vector3.Dot(velocity, normal);
                float otherClosing = Vector3.Dot(otherBody.velocity, -normal);
                if (myClosing >= otherClosing)
                {
                    Push(mActor, this, other, otherBody, normal);
                }
                else
                {
                    Push(other, otherBody, mActor, this, -normal);
                }
            }
            mNeighbors.Clear();
        }

        private static void Push(Actor pusher, ActorRigidbody pusherBody, Actor target, ActorRigidbody targetBody, Vector3 normal)
        {
            targetBody.bPushed = true;
            targetBody.mLastPusher = pusher;
            targetBody.mLastPushTime = Time.time;
            targetBody.mKnockVelocity = normal * (KNOCK_SPEED * pusherBody.strong / Mathf.Max(targetBody.strong, 0.1f));
            // The pusher bounces back a little.
            pusherBody.mKnockVelocity = -normal * (KNOCK_SPEED * 0.3f * targetBody.strong / Mathf.Max(pusherBody.strong, 0.1f));
            pusherBody.bPushed = true;
            if (pusher.StateController.CanPerformTransition(EActorStateTransition.ToPush))
            {
                pusher.StateController.PerformTransition(EActorStateTransition.ToPush);
            }
            if (target.StateController.CanPerformTransition(EActorStateTransition.ToBackUp))
            {
                target.StateController.PerformTransition(EActorStateTransition.ToBackUp);
            }
        }
    }
}
