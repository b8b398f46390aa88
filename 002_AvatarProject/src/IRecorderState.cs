/// <summary>
/// One state of the video maker's recorder (RecorderFactory): started with its REC_STATE, stepped
/// by the recorder's frame and MonoBehaviour updates, then stopped.
/// </summary>
public interface IRecorderState
{
    REC_STATE Global_REC_STATE { get; }
    void FrameUpdate();
    void MonoUpdate();
    void MonoFrameUpdate();
    void MonoLatedUpdate();
    void Start(REC_STATE sta);
    void Stop();
}
