/*
 * Turns a generic change call into a dress-up change, clamping any type of 33 or more to 33 (40
 * becomes 33) before calling the subscriber.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    public class ChangeDressHandler : IChangeHandler
    {
        public Action<EPFDressUpType, int, string> OnChangeHandler;

        public void OnChange(int type, int index, string itemName)
        {
            var pfType = (EPFDressUpType)(type < 33 ? type : 33);
            OnChangeHandler?.Invoke(pfType, index, itemName);
        }
    }
}
