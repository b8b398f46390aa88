/*
 * Process-wide free lists for quadtree nodes, whole MapQuadTree objects, and the 256-element
 * height and flag rows of chunks. Each pool is a fixed array used as a stack with a public count.
 * Taking an item decrements the count, reads that slot and nulls it; giving one back writes at the
 * count and increments it only while the array has room. QTMapChunk also reads and writes the row
 * and node stacks directly through these public fields.
 */
using UnityEngine;

public class QTMemeryPool
{
    public const int MAX_WALKABLENODE_POOL_SIZE = 1024 * 64;
    public const int MAX_SUB_NODE_POOL_SIZE = 1024 * 32;
    public const int MAX_QUADMAPTREE_POOL_SIZE = 5;

    /// <summary>
    /// 1280 rows is five chunks of 256 rows, the same count as the tree pool.
    /// </summary>
    public const int MAX_BASE_DATA_SIZE = 1280;

    /// <summary>
    /// 行走区块池
    /// </summary>
    public QtWalkableNode[] lstWalkabkeNodePool = new QtWalkableNode[MAX_WALKABLENODE_POOL_SIZE];

    public int walkableNodePoolSize;

    /// <summary>
    /// 可行走子节点池
    /// </summary>
    public QTInteriorNode[] lstSubNodePool = new QTInteriorNode[MAX_SUB_NODE_POOL_SIZE];

    public int subNodePoolSize;

    public MapQuadTree[] lstQTMapTreePool = new MapQuadTree[MAX_QUADMAPTREE_POOL_SIZE];

    public int quadMapTreePoolSize;

    /// <summary>
    /// The declarations are interleaved: heightsPool is counted by HeightPoolSize, and flagPool by
    /// flagPoolSize.
    /// </summary>
    public short[][] heightsPool = new short[MAX_BASE_DATA_SIZE][];
    public int flagPoolSize;

    public byte[][] flagPool = new byte[MAX_BASE_DATA_SIZE][];
    public int HeightPoolSize;

    private QTMemeryPool()
    {
    }

    private static QTMemeryPool s_qtMemeryPool;

    /// <summary>
    /// Created lazily on first access and kept for the rest of the process.
    /// </summary>
    public static QTMemeryPool Instance
    {
        get
        {
            if (s_qtMemeryPool == null)
            {
                s_qtMemeryPool = new QTMemeryPool();
            }

            return s_qtMemeryPool;
        }
    }

    public QtWalkableNode CreateWalkableNode()
    {
        if (walkableNodePoolSize > 0)
        {
            walkableNodePoolSize--;
            QtWalkableNode node = lstWalkabkeNodePool[walkableNodePoolSize];
            lstWalkabkeNodePool[walkableNodePoolSize] = null;
            return node;
        }

        return new QtWalkableNode();
    }

    public QTInteriorNode CreateSubNode()
    {
        if (subNodePoolSize > 0)
        {
            subNodePoolSize--;
            QTInteriorNode node = this.lstSubNodePool[subNodePoolSize];
            this.lstSubNodePool[subNodePoolSize] = null;
            return node;
        }

        return new QTInteriorNode();
    }

    /// <summary>
    /// 创建阻挡四叉树
    /// </summary>
    /// <returns></returns>
    public MapQuadTree CreateQuadMapTree()
    {
        if (quadMapTreePoolSize > 0)
        {
            quadMapTreePoolSize--;
            MapQuadTree node = this.lstQTMapTreePool[quadMapTreePoolSize];
            this.lstQTMapTreePool[quadMapTreePoolSize] = null;
            return node;
        }

        return new MapQuadTree();
    }

    /// <summary>
    /// When the pool already holds five trees, the returned tree is not stored.
    /// </summary>
    public void Return(MapQuadTree mqt)
    {
        if (quadMapTreePoolSize < MAX_QUADMAPTREE_POOL_SIZE)
        {
            lstQTMapTreePool[quadMapTreePoolSize++] = mqt;
        }
    }
}
