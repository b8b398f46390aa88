/// <summary>
/// Three small event types each store one float value and set a fixed ID in their constructor:
/// 7000, 7001 and 7002.
/// </summary>
public class MiniCropRightDragEnd:SingnaleNetEvent
{
    public float val;
    public MiniCropRightDragEnd(float _val){
        ID = 7000;
        val = _val;
    }
}

public class MiniCropLeftDragEnd:SingnaleNetEvent
{
    public float val;
    public MiniCropLeftDragEnd(float _val)
    {
        ID = 7001;
        val = _val;
    }
}

public class MusicCropLeftDragEnd:SingnaleNetEvent
{
    public float val;
    public MusicCropLeftDragEnd(float _val)
    {
        ID = 7002;
        val = _val;
    }
}
