/*
 * Three modes: AddForever (0), Normal (1) and AddOneTime (2).
 */
namespace FairyGUI
{
    public enum MatClipToOpIndexType
    {
        AddForever,
        Normal,
        AddOneTime
    }
}
