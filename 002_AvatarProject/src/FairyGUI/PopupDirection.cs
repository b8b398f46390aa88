/*
 * Popup direction; Auto is 0, the default value.
 */
namespace FairyGUI
{
    public enum PopupDirection
    {
        Auto,
        Up,
        Down
    }
}
