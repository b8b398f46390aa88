using System.Collections.Generic;

/// <summary>
/// The quad tree of one map chunk: interior nodes (lstSubNodes, root first) split a square into four
/// (child1 top-left, child2 top-right, child3 bottom-left, child4 bottom-right; a set childTypeMask
/// bit 1/2/4/8 means that child is an interior node, else a leaf). Leaves (lstWalkableNode) are squares
/// whose cells are all walkable or all blocked; each leaf's neighbouring leaves are the slice
/// neighboursList[nStart .. nStart + nCount), each entry (chunkId &lt;&lt; 16) | leaf index.
/// </summary>
public class MapQuadTree
{
    public QTQuickList<QTInteriorNode> lstSubNodes = new QTQuickList<QTInteriorNode>();
    public QTQuickList<QtWalkableNode> lstWalkableNode = new QTQuickList<QtWalkableNode>();
    public QTQuickList<int> neighboursList = new QTQuickList<int>();
    public QTInteriorNode root;

    private QTMap m_map;
    private QTMapChunk m_chunk;
    private int[,] m_walkSum;

    public void Init(QTMap map, QTMapChunk chunk)
    {
        m_map = map;
        m_chunk = chunk;
    }

    /// <summary>Makes room for the counts a chunk file declares before its nodes are read in by index.</summary>
    public void InitCache(int subNodeCount, int walkableCount, int neighbourCount)
    {
        ClearData();
        lstSubNodes.Capacity = System.Math.Max(subNodeCount, 1);
        lstWalkableNode.Capacity = System.Math.Max(walkableCount, 1);
        neighboursList.Capacity = System.Math.Max(neighbourCount, 1);
    }

    public void ClearData()
    {
        lstSubNodes.Clear();
        lstWalkableNode.Clear();
        neighboursList.Clear();
        root = null;
    }

    public QTInteriorNode GetSubNode(ushort idx)
    {
        return idx < lstSubNodes.Count ? lstSubNodes.items[idx] : null;
    }

    public QtWalkableNode GetWalkableNode(ushort idx)
    {
        return idx < lstWalkableNode.Count ? lstWalkableNode.items[idx] : null;
    }

    /// <summary>A cell can be driven on: inside the map, not blocked and not deadly.</summary>
    public static bool IsCellWalkable(QTMap map, int row, int col)
    {
        if (row < 0 || col < 0 || row >= map.rowCount || col >= map.columnCount)
        {
            return false;
        }
        return !map.HaveFlag(row, col, CellType.Untwalkable) && !map.HaveFlag(row, col, CellType.Deathful);
    }

    /// <summary>Builds the tree from the chunk's cell flags (root always split once).</summary>
    public void GenQuadTree()
    {
        ClearData();
        int size = QTMapChunk.CHUNK_SIZE;
        int r0 = m_chunk.startRow;
        int c0 = m_chunk.startCol;
        // Summed-area table of walkable cells, so any square's count is four lookups.
        m_walkSum = new int[size + 1, size + 1];
        for (int r = 0; r < size; r++)
        {
            int rowSum = 0;
            for (int c = 0; c < size; c++)
            {
                rowSum += IsCellWalkable(m_map, r0 + r, c0 + c) ? 1 : 0;
                m_walkSum[r + 1, c + 1] = m_walkSum[r, c + 1] + rowSum;
            }
        }
        root = BuildInterior(r0, c0, size, 65535);
        m_walkSum = null;
    }

    private int WalkableCount(int row, int col, int width)
    {
        int r = row - m_chunk.startRow;
        int c = col - m_chunk.startCol;
        return m_walkSum[r + width, c + width] - m_walkSum[r, c + width] - m_walkSum[r + width, c] + m_walkSum[r, c];
    }

    private QTInteriorNode BuildInterior(int row, int col, int width, ushort parent)
    {
        QTInteriorNode node = QTMemeryPool.Instance.CreateSubNode();
        node.idx = (ushort)lstSubNodes.Count;
        node.startRowIdx = (ushort)row;
        node.startColIdx = (ushort)col;
        node.width = (ushort)width;
        node.chunkId = m_chunk.chunkID;
        node.parent = parent;
        node.childTypeMask = 0;
        lstSubNodes.Add(node);

        int half = width / 2;
        node.child1 = BuildChild(node, 1, row, col, half);
        node.child2 = BuildChild(node, 2, row, col + half, half);
        node.child3 = BuildChild(node, 4, row + half, col, half);
        node.child4 = BuildChild(node, 8, row + half, col + half, half);
        return node;
    }

    private ushort BuildChild(QTInteriorNode parent, byte maskBit, int row, int col, int width)
    {
        int walkable = WalkableCount(row, col, width);
        if (width > 1 && walkable != 0 && walkable != width * width)
        {
            parent.childTypeMask |= maskBit;
            return BuildInterior(row, col, width, parent.idx).idx;
        }
        QtWalkableNode leaf = QTMemeryPool.Instance.CreateWalkableNode();
        leaf.idx = (ushort)lstWalkableNode.Count;
        leaf.startRowIdx = (ushort)row;
        leaf.startColIdx = (ushort)col;
        leaf.width = (ushort)width;
        leaf.walkable = walkable != 0;
        leaf.chunkId = m_chunk.chunkID;
        leaf.parent = parent.idx;
        leaf.nCenterX = (short)(col * 10 + width * 5);
        leaf.nCenterY = (short)(row * 10 + width * 5);
        leaf.nStart = 0;
        leaf.nCount = 0;
        lstWalkableNode.Add(leaf);
        return leaf.idx;
    }

    /// <summary>The leaf holding a map cell of this chunk; null without a tree.</summary>
    public QtWalkableNode FindWalkableNodeByPos(int row, int col)
    {
        QTInteriorNode node = root;
        if (node == null)
        {
            return lstWalkableNode.Count == 1 ? lstWalkableNode.items[0] : null;
        }
        while (true)
        {
            int half = node.width / 2;
            bool bottom = row >= node.startRowIdx + half;
            bool right = col >= node.startColIdx + half;
            ushort child;
            byte bit;
            if (!bottom && !right) { child = node.child1; bit = 1; }
            else if (!bottom) { child = node.child2; bit = 2; }
            else if (!right) { child = node.child3; bit = 4; }
            else { child = node.child4; bit = 8; }
            if (node.CheckChildMask(bit))
            {
                node = GetSubNode(child);
                if (node == null)
                {
                    return null;
                }
            }
            else
            {
                return GetWalkableNode(child);
            }
        }
    }

    /// <summary>Records each leaf's neighbours: the leaves touching its four sides (any chunk).</summary>
    public void CalcNeighbours()
    {
        neighboursList.Clear();
        var found = new List<int>();
        for (int i = 0; i < lstWalkableNode.Count; i++)
        {
            QtWalkableNode leaf = lstWalkableNode.items[i];
            found.Clear();
            int r0 = leaf.startRowIdx, c0 = leaf.startColIdx, w = leaf.width;
            for (int k = 0; k < w; k++)
            {
                AddNeighbour(found, r0 - 1, c0 + k);
                AddNeighbour(found, r0 + w, c0 + k);
                AddNeighbour(found, r0 + k, c0 - 1);
                AddNeighbour(found, r0 + k, c0 + w);
            }
            leaf.nStart = neighboursList.Count;
            int count = System.Math.Min(found.Count, 255);
            for (int k = 0; k < count; k++)
            {
                neighboursList.Add(found[k]);
            }
            leaf.nCount = (byte)count;
        }
    }

    private void AddNeighbour(List<int> found, int row, int col)
    {
        if (row < 0 || col < 0 || row >= m_map.rowCount || col >= m_map.columnCount)
        {
            return;
        }
        QtWalkableNode node = m_map.FindQtWalkableNode(row, col);
        if (node == null)
        {
            return;
        }
        int key = (node.chunkId << 16) | node.idx;
        if (!found.Contains(key))
        {
            found.Add(key);
        }
    }

    /// <summary>The leaves next to a leaf of this chunk, from its neighbour slice.</summary>
    public List<QtWalkableNode> SearchNeighbours(QtWalkableNode node)
    {
        var result = new List<QtWalkableNode>();
        for (int i = node.nStart; i < node.nStart + node.nCount && i < neighboursList.Count; i++)
        {
            int key = neighboursList.items[i];
            int chunkId = key >> 16;
            ushort idx = (ushort)(key & 0xffff);
            if (m_map.chunks != null && chunkId < m_map.chunks.Length && m_map.chunks[chunkId] != null && m_map.chunks[chunkId].m_quadTree != null)
            {
                QtWalkableNode n = m_map.chunks[chunkId].m_quadTree.GetWalkableNode(idx);
                if (n != null)
                {
                    result.Add(n);
                }
            }
        }
        return result;
    }
}
