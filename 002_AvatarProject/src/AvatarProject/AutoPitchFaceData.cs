namespace AvatarProject
{
    /// <summary>
    /// The auto face-pinch screen's data holder (AutoPitchFaceScene.mAutoPitchFaceData); nothing is kept in it yet.
    /// </summary>
    public class AutoPitchFaceData
    {
    }
}
