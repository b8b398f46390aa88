/// <summary>
/// 四叉树的内部节点
/// </summary>
public class QTInteriorNode
{
    public ushort idx;

    public ushort startRowIdx;
    public ushort startColIdx;
    public ushort width;
    public byte chunkId;

    //地图编辑器不保存 阻挡信息，阻挡信息在游戏里动态生成
    public byte childTypeMask;

    //parent child 初始化为65535 以区分以后生成的寻路节点
    public ushort parent = 65535;
    public ushort child1 = 65535;
    public ushort child2 = 65535;
    public ushort child3 = 65535;
    public ushort child4 = 65535;

    public bool CheckChildMask(byte mask) {
        // True only when every bit set in mask is also set in childTypeMask, so a zero mask always
        // returns true.
        return (mask & childTypeMask) == mask;
    }
}
/// <summary>
/// 一个可以行走的深度为MAX_DEPTH-1的节点
/// 可以更新 会话Session，
/// </summary>
public class QtWalkableNode
{
    public ushort idx;

    public ushort startRowIdx;

    public ushort startColIdx;

    public ushort width;

    public ushort parent = 65535;

    public byte parentChunk;

    public byte chunkId;

    public bool walkable = true;

    public int m_nSession = 8;

    public int heapIdx;

    public ushort G;

    public ushort F;

    public short nCenterX;

    public short nCenterY;

    public int nStart;

    public byte nCount;

    public bool close;

    public int Session
    {
        set
        {
            // G, F, close and parent are cleared only when the session number changes, so
            // assigning the same value again keeps the node's current search state.
            if (m_nSession != value)
            {
                G = 0;
                F = 0;
                close = false;
                // Resets parent to 65535, the same unset value the field starts with.
                parent = 65535;
            }
            m_nSession = value;
        }
    }

}
