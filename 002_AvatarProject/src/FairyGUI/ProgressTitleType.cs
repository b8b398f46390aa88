/*
 * Progress title formats; Percent is 0, the default.
 */
namespace FairyGUI
{
    public enum ProgressTitleType
    {
        Percent,
        ValueAndMax,
        Value,
        Max
    }
}
