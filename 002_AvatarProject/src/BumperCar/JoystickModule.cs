/*
 * Turns touches on a FairyGUI area into joystick directions. A touch-begin locks onto one touch
 * id, places the centre and knob at the clamped touch point and captures the touch. Each move with
 * the same touch id computes the offset from the first touch point, clamps it to a circle of
 * radius radius, moves the knob and reports the angle in degrees through onMove. The matching
 * touch-end hides the joystick, frees the touch id and fires onEnd. Drag-end events are forwarded
 * to onDragEnd.
 */
using FairyGUI;
using System;
using UnityEngine;

namespace BumperCar
{
    public class JoystickModule : EventDispatcher
    {
        public int radius { get; set; }

        /// <summary>
        /// The centre of the joystick_center element as laid out, computed once in the constructor.
        /// </summary>
        private float _InitX;
        private float _InitY;
        /// <summary>
        /// The clamped point where the current touch began; the knob is positioned relative to it.
        /// </summary>
        private float _startStageX;
        private float _startStageY;
        private float _lastStageX;
        private float _lastStageY;

        private GObject _button;
        private GObject _touchArea;
        private GObject _center;
        /// <summary>
        /// -1 means no touch is being tracked; otherwise it is the id of the one touch that move
        /// and end events must match.
        /// </summary>
        private int touchId;


        private GTweener _tweener;
        private Vector2 beginPt;

        public Action<float> onMove;
        public Action onEnd;
        public Action onDragEnd;

        public JoystickModule(GComponent mainView)
        {
            _button = mainView.GetChild("joystick");
            _button.visible = false;
            _touchArea = mainView.GetChild("joystick_touch");
            _center = mainView.GetChild("joystick_center");
            _center.visible = false;
            _InitX = _center.x + _center.width / 2;
            _InitY = _center.y + _center.height / 2;
            touchId = -1;

            radius = 150;

            _touchArea.onTouchBegin.Add(OnTouchBegin);
            _touchArea.onTouchMove.Add(OnTouchMove);
            _touchArea.onTouchEnd.Add(OnTouchEnd);
            _touchArea.onDragEnd.Add(OnDragEnd);
        }

        /// <summary>
        /// Lets a caller forward a touch-begin event from elsewhere, so a drag can start outside
        /// the touch area.
        /// </summary>
        public void Trigger(EventContext context)
        {
            OnTouchBegin(context);
        }

        void OnTouchBegin(EventContext context)
        {
            // A second finger is ignored while one touch is being tracked.
            if (touchId == -1)
            {
                InputEvent inputEvent = (InputEvent)context.data;
                touchId = inputEvent.touchId;

                //按钮状态初始化
                if (_tweener != null)
                {
                    _tweener.Kill();
                    _tweener = null;
                }

                beginPt = GRoot.inst.GlobalToLocal(new Vector2(inputEvent.x, inputEvent.y));
                float bx = beginPt.x;
                float by = beginPt.y;
                //摇杆显示
                _button.visible = true;
                //计算出摇杆的中心位置
                if (bx < 0)
                {
                    bx = 0;
                }
                else if (bx > _touchArea.width + _touchArea.x)
                {
                    bx = _touchArea.width + _touchArea.x;
                }

                if (by > GRoot.inst.height)
                {
                    by = GRoot.inst.height;
                }
                else if (by < _touchArea.y)
                {
                    by = _touchArea.y;
                }
                _lastStageX = bx;
                _lastStageY = by;

                _startStageX = bx;
                _startStageY = by;

                _center.visible = true;

                _center.SetXY(bx - _center.width / 2, by - _center.height / 2);
                _button.SetXY(bx - _button.width / 2, by - _button.height / 2);

                float moveX = bx - _InitX;
                float moveY = by - _InitY;
                float angle = Mathf.Atan2(moveY, moveX) * 180 / 3.1415927f;
                // Capturing the touch keeps move and end events coming here even after the finger
                // leaves the touch area.
                context.CaptureTouch();
            }
        }

        void OnTouchEnd(EventContext context)
        {
            InputEvent inputEvent = (InputEvent)context.data;
            if (touchId != -1 && inputEvent.touchId == touchId)
            {
                touchId = -1;
                _button.visible = false;
                _center.visible = false;

                if (onEnd != null)
                    onEnd();
            }
        }

        void OnTouchMove(EventContext context)
        {
            InputEvent inputEvent = (InputEvent)context.data;
            if (touchId != -1 && inputEvent.touchId == touchId)
            {
                Vector2 bttonLocal = GRoot.inst.GlobalToLocal(new Vector2(inputEvent.x, inputEvent.y));
                float bx = bttonLocal.x;
                float by = bttonLocal.y;
                // The offset is taken from the first touch point and applied to the stick centre.
                float moveX = bx - beginPt.x;
                float moveY = by - beginPt.y;
                // Adding half the knob size back cancels out, so moveCenterX and moveCenterY equal
                // moveX and moveY.
                float buttonX = _startStageX - _button.width / 2 + moveX;
                float buttonY = _startStageY - _button.height / 2 + moveY;
                float moveCenterX = buttonX + _button.width / 2 - _startStageX;
                float moveCenterY = buttonY + _button.height / 2 - _startStageY;
                float angleRad = Mathf.Atan2(moveCenterY, moveCenterX);
                float angle = angleRad * 180 / 3.1415927f;
                // The point on the circle at the same angle. Each axis is clamped to it, so an
                // offset outside the circle lands on its edge. For example, with radius 150 a drag
                // of (300, 0) gives angle 0 and becomes (150, 0), while (30, 40) is within (90,
                // 120) and stays as it is.
                float radiusWidth = radius * Mathf.Cos(angleRad);
                float radiusHeight = radius * Mathf.Sin(angleRad);

                if (Mathf.Abs(moveCenterX) > Mathf.Abs(radiusWidth))
                {
                    moveCenterX = radiusWidth;
                }

                if (Mathf.Abs(moveCenterY) > Mathf.Abs(radiusHeight))
                {
                    moveCenterY = radiusHeight;
                }
                buttonX = _startStageX + moveCenterX;
                buttonY = _startStageY + moveCenterY;
                // Only the left and bottom edges are clamped here.
                if (buttonX < 0)
                {
                    buttonX = 0;
                }

                if (buttonY > GRoot.inst.height)
                {
                    buttonY = GRoot.inst.height;
                }

                _button.SetXY(buttonX - _button.width / 2, buttonY - _button.height / 2);
                // The angle comes from the unclamped offset and is measured in the UI's local
                // coordinates, so its sign follows their y axis.
                if (onMove != null)
                    onMove(angle);
            }
        }

        void OnDragEnd()
        {
            if (onDragEnd != null)
                onDragEnd();
        }
    }
}
