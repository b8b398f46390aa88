/// <summary>
/// The video maker's shared state (music, background, action, frame indexes). This part is its
/// manager life cycle; the recorder members are in FantasticShowManager.Recorder.cs.
/// </summary>
public partial class FantasticShowManager : IManager
{
    public void Init()
    {
    }

    public void Update()
    {
    }

    public void LatedUpdate()
    {
    }

    public void Clear()
    {
    }

    public void Reset()
    {
    }
}
