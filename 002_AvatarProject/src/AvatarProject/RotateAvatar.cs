using System;
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// Turns an avatar with horizontal drags on a UI area: each pixel dragged turns it by Speed
    /// degrees about the rotation axis (up by default), which passes through the avatar's local
    /// point set by SetRotateAxis. The avatar can be given later through Avatar.
    /// </summary>
    public class RotateAvatar
    {
        public const float DefaultSpeed = 0.2f;

        public EventHandler OnBeginRotate;
        public EventHandler OnRotating;
        public EventHandler OnEndRotate;

        public bool CanRotate = true;

        public float Speed { get; set; }

        private Transform mAvatar;
        private GObject mTouchArea;
        private Vector3 mAxisPoint = Vector3.zero;
        private Vector3 mAxis = Vector3.up;
        private bool mIsRotating;
        private float mLastX;

        public Transform Avatar
        {
            get { return mAvatar; }
            set { mAvatar = value; }
        }

        public RotateAvatar(GObject touchArea) : this(null, touchArea, DefaultSpeed)
        {
        }

        public RotateAvatar(GObject touchArea, float speed) : this(null, touchArea, speed)
        {
        }

        public RotateAvatar(Transform avatar, GObject touchArea) : this(avatar, touchArea, DefaultSpeed)
        {
        }

        public RotateAvatar(Transform avatar, GObject touchArea, float speed)
        {
            mAvatar = avatar;
            mTouchArea = touchArea;
            Speed = speed;
            if (mTouchArea != null)
            {
                mTouchArea.onTouchBegin.Add(OnTouchBegin);
                mTouchArea.onTouchMove.Add(OnTouchMove);
                mTouchArea.onTouchEnd.Add(OnTouchEnd);
            }
        }

        /// <summary>
        /// A point in the avatar's local space the rotation axis goes through; Vector3.forward
        /// (used for flat prizes) turns about the forward axis through the pivot instead.
        /// </summary>
        public void SetRotateAxis(Vector3 axis)
        {
            if (axis == Vector3.forward)
            {
                mAxis = Vector3.forward;
                mAxisPoint = Vector3.zero;
            }
            else
            {
                mAxis = Vector3.up;
                mAxisPoint = axis;
            }
        }

        private void OnTouchBegin(EventContext context)
        {
            if (!CanRotate || mAvatar == null)
                return;
            context.CaptureTouch();
            mIsRotating = true;
            mLastX = context.inputEvent.x;
            OnBeginRotate?.Invoke(this, EventArgs.Empty);
        }

        private void OnTouchMove(EventContext context)
        {
            if (!mIsRotating || !CanRotate || mAvatar == null)
                return;
            float x = context.inputEvent.x;
            Rotate(-(x - mLastX) * Speed);
            mLastX = x;
            OnRotating?.Invoke(this, EventArgs.Empty);
        }

        private void OnTouchEnd(EventContext context)
        {
            if (!mIsRotating)
                return;
            mIsRotating = false;
            OnEndRotate?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Turns the avatar by the given degrees about its axis.
        /// </summary>
        public void Rotate(float degrees)
        {
            if (mAvatar == null)
                return;
            Vector3 pivot = mAvatar.TransformPoint(mAxisPoint);
            mAvatar.RotateAround(pivot, mAvatar.TransformDirection(mAxis), degrees);
        }
    }
}
