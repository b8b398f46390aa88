/*
 * Pools handle-point objects cloned from the "HandlePoint" resource and routes touches to them.
 * The points live in one list that is used like a stack: Get hands out the next run of inactive
 * points and pushes the run length, Recycle pops the newest run, and RecycleAll returns every
 * point. The constructor builds eight points up front. Update passes each frame on to TouchHandle,
 * and the pool forwards its start and end events to the touched point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AvatarProject
{
    public class HandlePointPool : IDisposable
    {
        /// <summary>
        /// Index of the first unused point. Every point before it has been handed out.
        /// </summary>
        private int mCurIndex = 0;
        /// <summary>
        /// Sizes of the runs handed out, newest on top. Recycle depends on this last-in, first-out
        /// order.
        /// </summary>
        private Stack<int> mIndent = new Stack<int>();
        private List<GHandlePoint> mHandlePoints = new List<GHandlePoint>();
        private GameObject mPrefab;
        private Transform mItemParent;
        private int mFreeCount = 8;
        private TouchHandle mTouchHandle;
        private GHandlePoint mSelected;
        public HandlePointPool(Camera cam, Action<bool> switchRotate)
        {
            // CreatePrefab must run before CreateHandlePoint, which clones mPrefab under
            // mItemParent.
            mTouchHandle = new TouchHandle(cam);
            CreatePrefab();
            CreateHandlePoint(mFreeCount);
            mTouchHandle.OnTouchGetPoint = switchRotate;
            mTouchHandle.TouchStartHandler += TouchHandleBeginTouch;
            mTouchHandle.TouchEndHandler += TouchHandleEndTouch;
        }

        /// <summary>
        /// Grows the pool only by the shortfall. With 8 points and 5 in use, Get(4) creates 1,
        /// returns indices 5 to 8 and leaves mCurIndex at 9 with 0 free.
        /// </summary>
        public GHandlePoint[] Get(int size)
        {
            if(size > mFreeCount)
            {
                CreateHandlePoint(size - mFreeCount);
            }
            GHandlePoint[] handlePoints = mHandlePoints.GetRange(mCurIndex,size).ToArray();
            for(int i = 0;i < size;i ++)
            {
                handlePoints[i].SetActive(true);
            }
            mIndent.Push(size);
            mCurIndex += size;
            mFreeCount = mHandlePoints.Count - mCurIndex;
            return handlePoints;
        }

        /// <summary>
        /// Returns only the newest run, deactivated and placed back under the pool's parent. With
        /// no runs out it does nothing.
        /// </summary>
        public void Recycle()
        {
            if(mIndent.Count > 0)
            {
                int lastCount = mIndent.Pop();
                mFreeCount += lastCount;
                mCurIndex -= lastCount;
                for(int i = mCurIndex;i < mCurIndex + lastCount; i ++)
                {
                    mHandlePoints[i].SetActive(false);
                    mHandlePoints[i].transform.SetParent(mItemParent);
                }
            }
        }

        public void RecycleAll()
        {
            for (int i = 0; i < mHandlePoints.Count; i++)
            {
                mHandlePoints[i].SetActive(false);
                mHandlePoints[i].transform.SetParent(mItemParent);
            }
            mFreeCount = mHandlePoints.Count;
            mCurIndex = 0;
            mIndent.Clear();
        }

        /// <summary>
        /// Destroys every point and the shared parent object and empties the bookkeeping.
        /// </summary>
        public void Dispose()
        {
            for(int i = 0;i < mHandlePoints.Count;i ++)
            {
                mHandlePoints[i].Destroy();
            }
            mHandlePoints.Clear();
            mIndent.Clear();
            mTouchHandle = null;
            mCurIndex = -1;
            mFreeCount = 0;
            UnityEngine.Object.Destroy(mItemParent.gameObject);
        }

        /// <summary>
        /// Appends inactive clones at the end, so the indices of existing points do not change.
        /// </summary>
        private void CreateHandlePoint(int size)
        {
            for(int i = 0;i < size;i ++)
            {
                GameObject go = UnityEngine.Object.Instantiate(mPrefab);
                go.transform.SetParent(mItemParent);
                GHandlePoint handlePoint = new GHandlePoint(go);
                handlePoint.SetActive(false);
                mHandlePoints.Add(handlePoint);
            }
        }

        private void CreatePrefab()
        {
            mPrefab = Resources.Load<GameObject>("HandlePoint");
            mItemParent = new GameObject("HandlePointsParent").transform;
            mItemParent.position = Vector3.zero;
        }

        /// <summary>
        /// Finds the wrapper of the touched object and subscribes its move handler, so moves reach
        /// that point until the touch ends.
        /// </summary>
        private void TouchHandleBeginTouch(GameObject go)
        {
            mSelected = mHandlePoints.Find((hp) => {
                return go == hp.gameObject;
            });
            mSelected.OnBeginTouch(go);
            mTouchHandle.TouchMoveHandler += mSelected.OnTouchMove;
        }
        
        /// <summary>
        /// Looks the point up again if the touch ends on another object, then unsubscribes that
        /// point's move handler.
        /// </summary>
        private void TouchHandleEndTouch(GameObject go)
        {
            if(go != mSelected.gameObject)
            {
                mSelected = mHandlePoints.Find((hp) => {
                    return go == hp.gameObject;
                });
            }
            mSelected.OnEndTouch(go);
            mTouchHandle.TouchMoveHandler -= mSelected.OnTouchMove;
        }

        public void Update()
        {
            mTouchHandle.Update();
        }
    }
}
