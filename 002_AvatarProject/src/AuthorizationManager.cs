using UnityEngine.Android;

/// <summary>
/// Asks the user for the camera and the microphone before a camera screen opens.
/// </summary>
public static class AuthorizationManager
{
    public static void RequestForAuthorization()
    {
        if (!Permission.HasUserAuthorizedPermission(Permission.Camera))
        {
            Permission.RequestUserPermission(Permission.Camera);
        }
        if (!Permission.HasUserAuthorizedPermission(Permission.Microphone))
        {
            Permission.RequestUserPermission(Permission.Microphone);
        }
    }
}
