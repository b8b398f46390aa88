/*
 * Passes a background change to its subscriber with only the item name, dropping the type and
 * index.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    public class ChangeBgColorHandler : IChangeHandler
    {
        public Action<string> OnChangeHandler;

        public void OnChange(int type, int index, string itemName)
        {
            OnChangeHandler?.Invoke(itemName);
        }
    }
}
