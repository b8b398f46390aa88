/*
 * Turns the first screen touch into grab, drag and release callbacks for objects on the
 * HandlePoint layer. Update must be called every frame: it reads the touch phase and routes it to
 * the start, move or end step. Those steps share mIsFindHP and mTouchedHP, so only a touch that
 * first hit a handle point produces move and end events.
 */
using UnityEngine;
using System;

namespace AvatarProject
{
    public class TouchHandle
    {
        public event Action<GameObject> TouchStartHandler;

        public event Action<Vector2> TouchMoveHandler;

        public event Action<GameObject> TouchEndHandler;


        private int mLayerMask;

        private bool mIsFindHP;

        private Vector2 mLastPos;
        private Vector2 mCurPos;

        private Camera mCamera;
        private GameObject mTouchedHP;

        public Action<bool> OnTouchGetPoint;

        public TouchHandle(Camera cam)
        {
            mCamera = cam;

            // Raycasts hit only colliders on the HandlePoint layer.
            mLayerMask = (1 << LayerMask.NameToLayer("HandlePoint"));
        }

        public void Update()
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                // Stationary is treated like Began, so a held finger that missed at first retries
                // the raycast each frame. mIsFindHP stops repeated starts once a handle is
                // grabbed.
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                {
                    StartTouch(touch);
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    OnTouchMove(touch);
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    OnTouchEnd();
                }
            }
        }

        private void StartTouch(Touch touch)
        {
            RaycastHit rayHit;
            // The ray length is 100 world units.
            if (!mIsFindHP && Physics.Raycast(mCamera.ScreenPointToRay(touch.position), out rayHit, 100, mLayerMask))
            {
                mIsFindHP = true;
                // Drag positions come from Input.mousePosition, not from touch.position.
                mLastPos = Input.mousePosition;
                mTouchedHP = rayHit.transform.gameObject;

                if (TouchStartHandler != null)
                {
                    TouchStartHandler(mTouchedHP);
                }

                if (OnTouchGetPoint != null)
                {
                    // false is sent when a handle is grabbed and true when it is released.
                    OnTouchGetPoint(false);
                }
            }
        }

        private void OnTouchMove(Touch touch)
        {
            if (mIsFindHP)
            {
                mCurPos = Input.mousePosition;

                if (TouchMoveHandler != null)
                {
                    // Sends the movement since the previous frame. For example, moving from (100,
                    // 200) to (110, 195) gives the handler (10, -5).
                    TouchMoveHandler(mCurPos - mLastPos);
                }

                mLastPos = mCurPos;
            }
        }

        private void OnTouchEnd()
        {
            if (mIsFindHP)
            {
                mIsFindHP = false;

                if (TouchEndHandler != null)
                {
                    TouchEndHandler(mTouchedHP);
                }
                // Cleared only after the end handler runs, so the handler still receives the
                // object that was grabbed.
                mTouchedHP = null;

                if (OnTouchGetPoint != null)
                {
                    OnTouchGetPoint(true);
                }
            }

        }

    }
}
