/// <summary>
/// Toolbar placement: Top (0) or Bottom (1).
/// </summary>
public enum UniWebViewToolbarPosition
{
    Top = 0,
    Bottom = 1
}
