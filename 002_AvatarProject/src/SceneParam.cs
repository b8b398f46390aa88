/// <summary>
/// Base of every screen's open parameter. isFromNative marks a screen the Android host opened, so
/// that closing it goes back to the host.
/// </summary>
public class SceneParam
{
    public bool isFromNative;
}
