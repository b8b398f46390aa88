/*
 * Turns a generic change call into a texture change: a type of 20 or more is clamped to 20 (25
 * becomes 20), while smaller values pass unchanged.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    public class ChangeTextureHandler : IChangeHandler
    {
        public Action<EPFChangeTexType, int, string> OnChangeHandler;

        public void OnChange(int type, int index, string itemName)
        {
            var pfType = (EPFChangeTexType)(type < 20 ? type : 20);
            OnChangeHandler?.Invoke(pfType, index, itemName);
        }
    }
}
