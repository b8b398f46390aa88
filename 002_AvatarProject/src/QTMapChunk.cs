/*
 * Holds one 256×256 block of the walk map: a per-cell height grid, a per-cell flag grid, and a
 * MapQuadTree of interior nodes, walkable nodes and a flat list of neighbour ints. Load reads
 * these from a binary blob in a fixed order: a 13-byte header, heights, flags, interior node
 * records, walkable node records, then neighbour ints. SaveToFile writes the same order back, so
 * the two must change together. Row arrays, nodes and trees are taken from the shared
 * QTMemeryPool, and Unload hands rows and the tree back to it. The tree's Init receives whatever
 * map SetMap had stored at the time InitData or GenQuadTree runs.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 地图行走块
/// </summary>
public class QTMapChunk
{
    /// <summary>
    /// Overwritten by the first header byte whenever Load(byte[]) runs, so it can differ from the
    /// id given to the constructor.
    /// </summary>
    public byte chunkID;

    /// <summary>
    /// Set from the header in Load and used there as the number of interior node records to read.
    /// </summary>
    public int subNodeCount;

    public int walkableNodeCount;

    public int startCol; //开始的列

    public int startRow; //开始的行

    /// <summary>
    /// Stays null until InitData or GenQuadTree creates it from the pool; Unload clears it and
    /// returns it to the pool.
    /// </summary>
    public MapQuadTree m_quadTree;

    private QTMap m_QTMap;

    public bool m_isLoaded;

    private string chunkName;

    private string ABName;

    private string path;

    /// <summary>
    /// Cells per side; both grids are CHUNK_SIZE arrays of CHUNK_SIZE entries, so 65536 cells per
    /// chunk.
    /// </summary>
    public static int CHUNK_SIZE = 256;

    /// <summary>
    /// Matches the header Load reads: one byte for chunkID plus three Int32 counts, giving 13
    /// bytes.
    /// </summary>
    public static int HEAD_SIZE = 1 + 4 + 4 + 4;
    /// <summary>
    /// Each cell takes a two-byte Int16 height plus a one-byte flag, so 256 * 256 * 3 = 196608
    /// bytes.
    /// </summary>
    public static int BASE_DATA_SIZE = CHUNK_SIZE * CHUNK_SIZE * 3;

    /// <summary>
    /// Seven UInt16 fields plus one mask byte: 7 * 2 + 1 = 15 bytes per interior node record.
    /// </summary>
    public static int SUBNODE_LEN = 15; //子节点长
    /// <summary>
    /// Three UInt16 fields, one Int32 and one byte: 3 * 2 + 4 + 1 = 11 bytes per record.
    /// </summary>
    public static int WALKABLE_NODE_LEN = 11; //可行走长度

    /// <summary>
    /// 三维-1 海拔
    /// </summary>
    public short[][] heightDetail = new short[CHUNK_SIZE][];

    /// <summary>
    /// 三维- 2 及2，3，4，5等标志
    /// </summary>
    public byte[][] flags = new byte[CHUNK_SIZE][];

    public QTMapChunk(byte id, string sceneName)
    {
        chunkID = id;
        // Load() passes this name to the resource manager to find the chunk's data asset.
        chunkName = AStarConst.GetChunkFileName(sceneName, chunkID);
    }

    public void SetMap(QTMap map)
    {
        m_QTMap = map;
    }

    /// <summary>
    /// Gives every one of the 256 rows a height array and a flag array, popping them from the pool
    /// stacks when available and allocating otherwise. Pooled rows keep their old contents, which
    /// Load then overwrites cell by cell. It also sets m_isLoaded before any data has been read.
    /// </summary>
    public void InitData()
    {
        QTMemeryPool NodePool = QTMemeryPool.Instance;
        //初始化
        for (int i = 0; i < CHUNK_SIZE; i++)
        {
            //创建海拔信息
            if (NodePool.HeightPoolSize > 0)
            {
                NodePool.HeightPoolSize--;
                heightDetail[i] = NodePool.heightsPool[NodePool.HeightPoolSize];
                // Clearing the slot keeps the pool from holding a second reference to a row this
                // chunk now owns.
                NodePool.heightsPool[NodePool.HeightPoolSize] = null;
            }
            else
            {
                heightDetail[i] = new short[CHUNK_SIZE];
            }

            //创建第二层标记
            if (NodePool.flagPoolSize > 0)
            {
                NodePool.flagPoolSize--;
                flags[i] = NodePool.flagPool[NodePool.flagPoolSize];
                NodePool.flagPool[NodePool.flagPoolSize] = null;
            }
            else
            {
                flags[i] = new byte[CHUNK_SIZE];
            }
        }

        m_isLoaded = true;

        if (m_quadTree == null)
        {
            // An existing tree is reused; only a missing one is taken from the pool.
            m_quadTree = NodePool.CreateQuadMapTree();
        }

        // Runs on every call, including for a reused tree, binding it to the current map and to
        // this chunk.
        m_quadTree.Init(m_QTMap, this);
    }

    /// <summary>
    /// 不在任意线程中调用，一般在加载模块中调用，此类数据在加载对象池中调用
    /// </summary>
    public void Load()
    {
        // The result arrives in a callback; when the resource is null nothing happens and the
        // chunk stays as it was.
        CyviRio.GameManager.ResourcesMgr.LoadResAsync(CyviRio.EGameResType.E_SceneData, chunkName, res =>
        {
            if (res != null)
            {
                Load((res.Res as TextAsset).bytes);
            }
        });
    }

    /// <summary>
    /// 可在其他线程中调用
    /// </summary>
    /// <param name="buff"></param>
    public void Load(byte[] buff)
    {
        // InitData supplies the rows and the tree that the reads below fill in.
        InitData();
        QTMemeryPool NodePool = QTMemeryPool.Instance;
        using (MemoryStream ms = new MemoryStream(buff))
        {
            using (BinaryReader reader = new BinaryReader(ms))
            {
                chunkID = reader.ReadByte();
                subNodeCount = reader.ReadInt32();
                int walkableCount = reader.ReadInt32();
                int neighbourCount = reader.ReadInt32();
                // For example, 10 sub nodes, 20 walkable nodes and 30 neighbours give 13 + 196608
                // + 150 + 220 + 120 = 197111 bytes.
                int validDataLen = HEAD_SIZE +
                                   BASE_DATA_SIZE +
                                   subNodeCount * SUBNODE_LEN +
                                   walkableCount * WALKABLE_NODE_LEN +
                                   neighbourCount * 4;
                // The header has already been read at this point. A buffer shorter than the
                // computed total logs an error and returns before InitCache, before the grids are
                // read and before any node is created.
                if (buff.Length < validDataLen)
                {
                    Debug.LogError("ChunkData is invalid!!");
                    return;
                }

                // Sizes the tree's lists for the three counts before their items arrays are
                // written by index below.
                m_quadTree.InitCache(subNodeCount, walkableCount, neighbourCount);

                //读取海拔信息
                for (int i = 0; i < CHUNK_SIZE; i++)
                {
                    for (int j = 0; j < CHUNK_SIZE; j++)
                    {
                        // Heights come first in the stream, one Int16 per cell, with the first
                        // index in the outer loop; SaveToFile writes them in the same nesting.
                        heightDetail[i][j] = reader.ReadInt16();
                    }
                }

                //读取第二层标记
                for (int i = 0; i < CHUNK_SIZE; i++)
                {
                    for (int j = 0; j < CHUNK_SIZE; j++)
                    {
                        flags[i][j] = reader.ReadByte();
                    }
                }

                //读取subNodes
                for (int i = 0; i < subNodeCount; i++)
                {
                    // Pops a pooled interior node when one is available, otherwise allocates; the
                    // same pattern is used for walkable nodes below.
                    QTInteriorNode subNode = null;
                    if (NodePool.subNodePoolSize > 0)
                    {
                        NodePool.subNodePoolSize--;
                        subNode = NodePool.lstSubNodePool[NodePool.subNodePoolSize];
                        NodePool.lstSubNodePool[NodePool.subNodePoolSize] = null;
                    }
                    else
                    {
                        subNode = new QTInteriorNode();
                    }

                    subNode.startRowIdx = reader.ReadUInt16();
                    subNode.startColIdx = reader.ReadUInt16();
                    subNode.width = reader.ReadUInt16();
                    subNode.child1 = reader.ReadUInt16();
                    subNode.child2 = reader.ReadUInt16();
                    subNode.child3 = reader.ReadUInt16();
                    subNode.child4 = reader.ReadUInt16();
                    subNode.childTypeMask = reader.ReadByte();
                    subNode.chunkId = this.chunkID;
                    // idx is the node's position in lstSubNodes, and the same position is used
                    // when the node is stored.
                    subNode.idx = (ushort) i;
                    m_quadTree.lstSubNodes.items[i] = subNode;
                }

                if (subNodeCount > 0)
                {
                    // The first interior record is taken as the root; with zero records root is
                    // left as it was.
                    m_quadTree.root = m_quadTree.lstSubNodes.items[0];
                }

                // The size is set only after all items are stored.
                m_quadTree.lstSubNodes.size = subNodeCount;

                for (int i = 0; i < walkableCount; i++)
                {
                    QtWalkableNode walkableNode = null;
                    if (NodePool.walkableNodePoolSize > 0)
                    {
                        NodePool.walkableNodePoolSize--;
                        walkableNode = NodePool.lstWalkabkeNodePool[NodePool.walkableNodePoolSize];
                        NodePool.lstWalkabkeNodePool[NodePool.walkableNodePoolSize] = null;
                    }
                    else
                    {
                        walkableNode = new QtWalkableNode();
                    }


                    walkableNode.startRowIdx = reader.ReadUInt16();
                    walkableNode.startColIdx = reader.ReadUInt16();
                    walkableNode.width = reader.ReadUInt16();
                    walkableNode.nStart = reader.ReadInt32();
                    walkableNode.nCount = reader.ReadByte();
                    walkableNode.chunkId = this.chunkID;
                    // Start column times 10 plus width times 5. For example, start column 4 and
                    // width 2 give 40 + 10 = 50; nCenterY does the same with the start row.
                    walkableNode.nCenterX = (short) (walkableNode.startColIdx * 10 + walkableNode.width * 5);
                    walkableNode.nCenterY = (short) (walkableNode.startRowIdx * 10 + walkableNode.width * 5);
                    walkableNode.idx = (ushort) i;
                    m_quadTree.lstWalkableNode.items[i] = walkableNode;
                }

                m_quadTree.lstWalkableNode.size = walkableCount;

                // The loop already runs zero times for a zero count, so the if only guards against
                // entering it.
                if (neighbourCount > 0)
                {
                    for (int i = 0; i < neighbourCount; i++)
                    {
                        m_quadTree.neighboursList.items[i] = reader.ReadInt32();
                    }
                }

                m_quadTree.neighboursList.size = neighbourCount;
            }
        }

        m_isLoaded = true;
    }

    /// <summary>
    /// 将块保存到文件
    /// </summary>
    /// <param name="fileName"></param>
    public void SaveToFile(string fileName)
    {
        // Without a tree there is nothing to save, and no file is written or deleted.
        if (m_quadTree == null)
        {
            return;
        }

        if (File.Exists(fileName))
        {
            // FileMode.OpenOrCreate does not truncate an existing file, so deleting it first keeps
            // trailing bytes of a longer old file from surviving.
            File.Delete(fileName);
        }

        using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate))
        {
            using (BinaryWriter writer = new BinaryWriter(fs))
            {
                writer.Write(chunkID);
                // Counts are written as ints, which matches the ReadInt32 calls in Load.
                writer.Write(m_quadTree.lstSubNodes.Count);
                writer.Write(m_quadTree.lstWalkableNode.Count);
                writer.Write(m_quadTree.neighboursList.Count);

                for (int i = 0; i < CHUNK_SIZE; i++)
                {
                    for (int j = 0; j < CHUNK_SIZE; j++)
                    {
                        writer.Write(this.heightDetail[i][j]);
                    }
                }

                for (int i = 0; i < CHUNK_SIZE; i++)
                {
                    for (int j = 0; j < CHUNK_SIZE; j++)
                    {
                        writer.Write(this.flags[i][j]);
                    }
                }

                // Field order here must match the reads in Load exactly: three position fields,
                // four child refs, then the mask.
                for (int i = 0; i < m_quadTree.lstSubNodes.Count; i++)
                {
                    QTInteriorNode node = m_quadTree.lstSubNodes.items[i];
                    writer.Write(node.startRowIdx);
                    writer.Write(node.startColIdx);
                    writer.Write(node.width);
                    writer.Write(node.child1);
                    writer.Write(node.child2);
                    writer.Write(node.child3);
                    writer.Write(node.child4);
                    writer.Write(node.childTypeMask);
                }

                for (int i = 0; i < m_quadTree.lstWalkableNode.Count; i++)
                {
                    QtWalkableNode node = m_quadTree.lstWalkableNode.items[i];
                    writer.Write(node.startRowIdx);
                    writer.Write(node.startColIdx);
                    writer.Write(node.width);
                    writer.Write(node.nStart);
                    writer.Write(node.nCount);
                }

                for (int i = 0; i < m_quadTree.neighboursList.Count; i++)
                {
                    writer.Write(m_quadTree.neighboursList.items[i]);
                }
            }
        }
    }

    /// <summary>
    /// 释放块资源内存
    /// </summary>
    public void Unload()
    {
        // Nothing is returned to the pools unless the chunk was loaded.
        if (m_isLoaded)
        {
            QTMemeryPool NodePool = QTMemeryPool.Instance;
            for (int i = 0; i < CHUNK_SIZE; i++)
            {
                //回收海拔
                if (NodePool.HeightPoolSize < QTMemeryPool.MAX_BASE_DATA_SIZE)
                {
                    // Rows are pushed only while the pool is below 1280 entries; rows past that
                    // are not kept by the pool once this chunk nulls them below.
                    NodePool.heightsPool[NodePool.HeightPoolSize++] = heightDetail[i]; //直接回收
                }

                //回收标志信息
                if (NodePool.flagPoolSize < QTMemeryPool.MAX_BASE_DATA_SIZE)
                {
                    NodePool.flagPool[NodePool.flagPoolSize++] = flags[i]; //直接回收
                }

                heightDetail[i] = null;
                flags[i] = null;
            }

            if (m_quadTree != null)
            {
                // ClearData runs before the tree goes back, so the next user gets an emptied tree.
                // Return drops the tree if the pool already holds five.
                m_quadTree.ClearData();
                NodePool.Return(m_quadTree);
                m_quadTree = null;
            }
        }

        // Set to false even when the chunk was not loaded.
        m_isLoaded = false;
    }

    /// <summary>
    /// 生成四叉树数据
    /// </summary>
    public void GenQuadTree()
    {
        // A new tree is created and bound only when none exists; an existing one is emptied
        // instead, so generation always starts from a clear tree.
        if (m_quadTree == null)
        {
            m_quadTree = QTMemeryPool.Instance.CreateQuadMapTree();
            m_quadTree.Init(m_QTMap, this);
        }
        else
        {
            m_quadTree.ClearData();
        }

        m_quadTree.GenQuadTree();
    }

    /// <summary>
    /// 计算四叉树数据的相邻数据
    /// </summary>
    public void CalcNeighbours()
    {
        // Does nothing when the chunk has no tree.
        if (m_quadTree != null)
        {
            m_quadTree.CalcNeighbours();
        }
    }

    /// <summary>
    /// col and row are passed through in the same order; returns null when the chunk has no tree.
    /// </summary>
    public QtWalkableNode FindWalkableNode(int col, int row)
    {
        if (m_quadTree != null)
        {
            return m_quadTree.FindWalkableNodeByPos(col, row);
        }

        return null;
    }
}
