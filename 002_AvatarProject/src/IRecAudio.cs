/// <summary>
/// An audio capture for recordings: StartRecording begins it, StopRecording writes it to the path.
/// </summary>
public interface IRecAudio
{
    void StartRecording();
    void StopRecording(string savePath);
}
