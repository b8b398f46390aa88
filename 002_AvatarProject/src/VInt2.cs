/// <summary>
/// An integer 2D point or direction (a VLine's point and direction).
/// </summary>
public struct VInt2
{
    public int x;
    public int y;

    public VInt2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public long sqrMagnitudeLong
    {
        get { return (long)x * x + (long)y * y; }
    }

    public long Dot64(VInt2 other)
    {
        return (long)x * other.x + (long)y * other.y;
    }
}
