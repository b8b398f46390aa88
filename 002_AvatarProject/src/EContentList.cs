/// <summary>
/// The video maker's tabs in the shared content list (VirtualRecorder.Page*Index): Mix is the
/// record tab, where the music and the microphone are mixed.
/// </summary>
public enum EContentList
{
    Action = 0,
    Music = 1,
    Bg = 2,
    TextEffect = 3,
    Mix = 4,
}
