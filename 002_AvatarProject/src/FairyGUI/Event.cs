/*
 * UI source contract with a file name, a loaded flag and a callback-based Load.
 */
namespace FairyGUI
{
    using UnityEngine;

    public interface IUISource
    {
        string fileName { get; set; }
        bool loaded { get; }
        void Load(UILoadCallback callback);
    }

    public delegate void UILoadCallback();
}
