using CyviRio;
using FairyGUI;
using UnityEngine;

namespace BumperCar
{
    /// <summary>
    /// Steers the player's car from the joystick: the stick's screen angle becomes the car's forward
    /// on the ground (screen right is +X, screen up is +Z), queued as a forward-change command.
    /// </summary>
    public class GameController
    {
        private JoystickModule joystick;
        private GObject touchArea;
        private bool mControlling;

        public GameController(GComponent CurrentCom)
        {
            joystick = new JoystickModule(CurrentCom);
            joystick.onMove = OnMove;
            touchArea = CurrentCom.GetChild("joystick_touch");
            touchArea.visible = false;
        }

        public void StartControl()
        {
            mControlling = true;
            touchArea.visible = true;
        }

        public void HideControl()
        {
            mControlling = false;
            touchArea.visible = false;
        }

        private void OnMove(float angle)
        {
            if (!mControlling || GameManager.ActorMgr == null)
            {
                return;
            }
            Actor self = GameManager.ActorMgr.self;
            if (self == null || self.IsDie || self.IsDying())
            {
                return;
            }
            float rad = angle * Mathf.Deg2Rad;
            var data = ObjectPool.Get<ChangeForwardCommandData>();
            data.forward = new Vector3(Mathf.Cos(rad), 0, -Mathf.Sin(rad));
            self.AddInputCommand(data);
        }
    }
}
