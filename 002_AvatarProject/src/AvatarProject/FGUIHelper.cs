/*
 * Stacks a FairyGUI group's visible children vertically and resizes the group to cover them.
 */
using FairyGUI;
using UnityEngine;

namespace AvatarProject {
    public static class FGUIHelper
    {
        /// <summary>
        /// 重置高度
        /// </summary>
        /// <param name="_gGro"></param>
        /// <param name="_gCom"></param>
        public static void ResetHeight(this GGroup _gGro,  GComponent _gCom, float _offline = 0)
        {
            _gGro.layout = GroupLayoutType.None;
            GObject _g2 = null;
            float _locstY = 0;
            for (int g = 0; g < _gCom.numChildren; g++)
            {
                if (_gCom.GetChildAt(g).group == _gGro && _gCom.GetChildAt(g).visible == true)
                {
                    if (_g2 != null)
                    {
                        // The first visible child keeps its y; each next one goes below the
                        // previous, e.g. y 10 and height 20 with offset 5 puts it at 35.
                        _gCom.GetChildAt(g).y = _g2.y + _g2.height + _offline;
                    }
                    else
                    {
                        _locstY = _gCom.GetChildAt(g).y;
                    }
                    _g2 = _gCom.GetChildAt(g);
                }
            }
            // A group with no visible child keeps its height.
            if (_g2 != null)
            {
                // Example: first child at y 10, last at 35 with height 20 gives a height of 45.
                _gGro.height = _g2.y - _locstY + _g2.height;
            }
        }
    }
}
