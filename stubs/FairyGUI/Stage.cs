// Stand-in for FairyGUI (stage): Stage, StageCamera, UIConfig and UIContentScaler. Touches are read from the
// engine's Input stand-in; nothing is hit-tested, so no touch counts as being on the UI.
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// The root display object that receives touches. Its touch events fire when the code or a test
    /// calls them, e.g. Stage.inst.onTouchBegin.Call(new InputEvent { x = 10, y = 20 }).
    /// </summary>
    public class Stage : Container
    {
        static Stage _inst;

        public static Stage inst
        {
            get
            {
                if (_inst == null)
                    _inst = new Stage();
                return _inst;
            }
        }

        /// <summary>
        /// Whether the current touch is over a UI object; without hit testing it never is.
        /// </summary>
        public static bool isTouchOnUI
        {
            get { return false; }
        }

        Stage()
        {
            _name = "Stage";
        }

        public EventListener onTouchBegin { get { return GetListener("onTouchBegin"); } }
        public EventListener onTouchMove { get { return GetListener("onTouchMove"); } }
        public EventListener onTouchEnd { get { return GetListener("onTouchEnd"); } }

        public int touchCount
        {
            get { return Input.touchCount; }
        }

        /// <summary>
        /// Position of the first touch (or of the mouse when there is none), y from the top.
        /// </summary>
        public Vector2 touchPosition
        {
            get
            {
                Vector2 p = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
                return new Vector2(p.x, Screen.height - p.y);
            }
        }

        /// <summary>
        /// Fills the array with the ids of the current touches (their index in Input's touches) and returns it.
        /// </summary>
        public int[] GetAllTouch(int[] result)
        {
            int count = Input.touchCount;
            if (result == null)
                result = new int[count];
            for (int i = 0; i < result.Length; i++)
                result[i] = i < count ? i : -1;
            return result;
        }

        /// <summary>
        /// Position of the touch with this id, y from the top; zero when there is no such touch.
        /// </summary>
        public Vector2 GetTouchPosition(int touchId)
        {
            if (touchId < 0 || touchId >= Input.touchCount)
                return Vector2.zero;
            Vector2 p = Input.GetTouch(touchId).position;
            return new Vector2(p.x, Screen.height - p.y);
        }
    }

    /// <summary>
    /// The camera that draws the UI; made on first use.
    /// </summary>
    public class StageCamera : MonoBehaviour
    {
        static Camera _main;

        public static Camera main
        {
            get
            {
                if (_main == null)
                {
                    var go = new GameObject("Stage Camera");
                    Object.DontDestroyOnLoad(go);
                    _main = go.AddComponent<Camera>();
                    go.AddComponent<StageCamera>();
                }
                return _main;
            }
        }
    }

    public static class UIConfig
    {
        /// <summary>
        /// Pixels a finger must move before a touch counts as a drag.
        /// </summary>
        public static int touchDragSensitivity = 10;
    }

    /// <summary>
    /// How the design resolution is fitted to the screen (see GRoot.SetContentScaleFactor).
    /// </summary>
    public class UIContentScaler
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            MatchWidth,
            MatchHeight
        }
    }
}
