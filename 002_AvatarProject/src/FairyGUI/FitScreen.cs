/*
 * Screen fit modes; None (0) is the default.
 */
namespace FairyGUI
{
    using UnityEngine;

    public enum FitScreen
    {
        None,
        FitSize,
        FitWidthAndSetMiddle,
        FitHeightAndSetCenter
    }
}
