/*
 * Button behaviours: Common (0), Check (1) and Radio (2).
 */
namespace FairyGUI
{
    public enum ButtonMode
    {
        Common,
        Check,
        Radio
    }
}
