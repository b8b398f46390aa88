/*
 * Turns a generic change call into a face-module change: a type of 4 or more is clamped to 4 (7
 * becomes 4), while smaller values pass unchanged.
 */
using System;

namespace AvatarProject
{
    public class ChangeFaceHandler : IChangeHandler
    {
        public Action<EPFModuleDataType, int, string> OnChangeHandler;

        public void OnChange(int type, int index, string itemName)
        {
            var pfType = (EPFModuleDataType)(type < 4 ? type : 4);
            OnChangeHandler?.Invoke(pfType, index, itemName);
        }
    }
}
