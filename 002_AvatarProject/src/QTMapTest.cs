/*
 * Debug MonoBehaviour that draws the shared pathfinding map as Scene-view gizmos and runs test
 * queries from on-screen buttons. Start takes the map and the path finder from the game scene
 * manager; while the map is null, gizmo drawing and UpdateMap return at once. OnDrawGizmos either
 * walks each chunk's quadtree and draws its walkable leaves, or, when bDrawGrid is set, draws one
 * cube per cell coloured by its flags. Both modes draw the last path stored in lstPoint, which the
 * path test button in OnGUI fills through QTPathFinding.CalculatePath.
 */
using System.Collections.Generic;
using UnityEngine;

public class QTMapTest : MonoBehaviour
{
    public float m_fHeight; //地图实际高度

    public float m_fWidth; //地图实际宽度

    public float m_fCellSize; //单个格子宽高

    private int m_totalCellColumn;

    private int m_totalCellRow;

    private QTMap m_map;

    public GameObject goStart;

    public GameObject goEnd;

    public GameObject goTestNode;

    /// <summary>
    /// When false, grid cubes are flattened to y = 0 instead of sitting at each cell's height.
    /// </summary>
    public bool m_bShowGridHeight;

    /// <summary>
    /// Chooses between the quadtree view (false) and the per-cell grid view (true) in OnDrawGizmos.
    /// </summary>
    public bool bDrawGrid;

    public bool m_bShowGridGizmos = true;

    /// <summary>
    /// Filled by CalculatePath and drawn as a cyan polyline in both gizmo modes.
    /// </summary>
    private List<Vector3> lstPoint = new List<Vector3>(32);

    private bool m_bEnable = true;

    private QTPathFinding pf;

    private void Start()
    {
        var gameManager = CyviRio.GameManager.GameSceneMgr;
        if (gameManager != null)
        {
            m_map = gameManager.pathfindingMap;
            pf = gameManager.Pathfinding;
        }
    }

    protected void UpdateMap()
    {
        if (m_map == null)
        {
            return;
        }

        // The map's centerPos is a 2D point; its y goes to world z, and the object's own height is
        // kept.
        this.gameObject.transform.position = new Vector3(m_map.centerPos.x, this.gameObject.transform.position.y,
            m_map.centerPos.y);

        // The collider is added once, sized to the map's width and height and only 0.1 thick.
        if (this.GetComponent<BoxCollider>() == null)
        {
            BoxCollider box = this.gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(m_map.width, 0.1f, m_map.height);
        }
    }

    /// <summary>
    /// Colours a walkable leaf by its nCount, drawing closed nodes gray first. Any nCount above 6
    /// falls back to green, the same as 0.
    /// </summary>
    private static void DrawWalkableNode(QTMap m_map, QtWalkableNode node)
    {
        if (node == null)
        {
            return;
        }

        if (node.walkable)
        {
            QtWalkableNode walkNode = node;
            if (walkNode.close)
            {
                Gizmos.color = Color.gray;
            }
            else if (walkNode.nCount == 0)
            {
                Gizmos.color = Color.green;
            }
            else if (walkNode.nCount == 1)
            {
                Gizmos.color = Color.yellow;
            }
            else if (walkNode.nCount == 2)
            {
                Gizmos.color = Color.cyan;
            }
            else if (walkNode.nCount == 3)
            {
                Gizmos.color = Color.blue;
            }
            else if (walkNode.nCount == 4)
            {
                Gizmos.color = Color.black;
            }
            else if (walkNode.nCount == 5)
            {
                Gizmos.color = Color.white;
            }
            else if (walkNode.nCount == 6)
            {
                Gizmos.color = Color.magenta;
            }
            else
            {
                Gizmos.color = Color.green;
            }

            Vector3 cPos = m_map.GetNodeCenter(walkNode);
            cPos.y = 0;
            // Scaling by 0.95 leaves a small gap between adjacent nodes so their borders stay
            // visible; cubes sit at y = 0 with height 1.
            Gizmos.DrawCube(cPos,
                new Vector3(walkNode.width * 0.95f * m_map.cellSize, 1, walkNode.width * 0.95f * m_map.cellSize));
        }
        else
        {
            // Only the colour is set for a non-walkable node; no cube is drawn.
            Gizmos.color = Color.red;
        }
    }

    /// <summary>
    /// Recursively walks an interior node's four children and draws every walkable leaf reached.
    /// </summary>
    public static void DrawQuadTree(QTMap m_map, QTInteriorNode node)
    {
        if (node == null)
        {
            return;
        }

        QTInteriorNode inode = node;

        // Child references are looked up in the tree of the chunk named by the node's chunkId.
        MapQuadTree qt = m_map.chunks[node.chunkId].m_quadTree;
        if (qt != null)
        {
            // Mask bits 1, 2, 4 and 8 belong to child1 through child4. A set bit means the child
            // index refers to an interior node and recursion continues; a clear bit means it
            // refers to a walkable node.
            if (inode.CheckChildMask(1))
            {
                DrawQuadTree(m_map, qt.GetSubNode(inode.child1));
            }
            else
            {
                DrawWalkableNode(m_map, qt.GetWalkableNode(inode.child1));
            }

            if (inode.CheckChildMask(2))
            {
                DrawQuadTree(m_map, qt.GetSubNode(inode.child2));
            }
            else
            {
                DrawWalkableNode(m_map, qt.GetWalkableNode(inode.child2));
            }

            if (inode.CheckChildMask(4))
            {
                DrawQuadTree(m_map, qt.GetSubNode(inode.child3));
            }
            else
            {
                DrawWalkableNode(m_map, qt.GetWalkableNode(inode.child3));
            }

            if (inode.CheckChildMask(8))
            {
                DrawQuadTree(m_map, qt.GetSubNode(inode.child4));
            }
            else
            {
                DrawWalkableNode(m_map, qt.GetWalkableNode(inode.child4));
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (m_map == null)
        {
            return;
        }

        if (!bDrawGrid)
        {
            // Chunks that are null or have no tree are skipped.
            for (int i = 0; i < m_map.chunks.Length; i++)
            {
                QTMapChunk chunk = m_map.chunks[i];
                if (chunk != null && chunk.m_quadTree != null)
                {
                    DrawQuadTree(m_map, chunk.m_quadTree.root);
                }
            }

            if (lstPoint != null && lstPoint.Count > 0)
            {
                // Starting at 1 joins each point to the one before it; a single point draws
                // nothing.
                for (int i = 1; i < lstPoint.Count; i++)
                {
                    Gizmos.color = Color.cyan;
                    Vector3 a = lstPoint[i - 1];
                    a.y = 0;
                    Vector3 b = lstPoint[i];
                    b.y = 0;
                    Gizmos.DrawLine(a, b);
                }
            }
        }
        else
        {
            if (m_bShowGridGizmos)
            {
                // Cubes are 90% of a cell wide so neighbouring cells stay distinguishable.
                Vector3 vecSize = new Vector3(m_map.cellSize * 0.9f, 0.1f, m_map.cellSize * 0.9f);
                Vector3 p = this.transform.position;
                if (m_map.version >= 7)
                {
                    for (int j = 0; j < m_map.chunks.Length; j++)
                    {
                        DrawChunkGridGizmos(m_map.chunks[j], vecSize);
                    }
                }
                else
                {
                    for (int i = 0; i < m_map.chunks.Length; i++)
                    {
                        DrawChunkGridGizmos(m_map.chunks[i], vecSize);
                    }
                }
            }

            if (lstPoint != null && lstPoint.Count > 0)
            {
                for (int i = 1; i < lstPoint.Count; i++)
                {
                    Gizmos.color = Color.cyan;
                    Vector3 a = lstPoint[i - 1];
                    a.y = 0;
                    Vector3 b = lstPoint[i];
                    b.y = 0;
                    Gizmos.DrawLine(a, b);
                }
            }
        }
    }

    private void DrawChunkGridGizmos(QTMapChunk chunk, Vector3 vecSize)
    {
        // Unloaded chunks have no grid data to draw.
        if (chunk == null || !chunk.m_isLoaded)
        {
            return;
        }

        // Rows and columns are global map coordinates, offset by the chunk's start row and column.
        for (int row = chunk.startRow; row < chunk.startRow + QTMapChunk.CHUNK_SIZE; row++)
        {
            for (int col = chunk.startCol; col < chunk.startCol + QTMapChunk.CHUNK_SIZE; col++)
            {
                // Deathful is tested before Untwalkable, so a cell with both flags shows yellow.
                Vector3 vecPos = m_map.GetCenterPos(row, col);
                // Deathful takes precedence over Untwalkable when a cell carries both flags.
                if (m_map.HaveFlag(row, col, CellType.Deathful))
                {
                    Gizmos.color = Color.yellow;
                }
                else if (m_map.HaveFlag(row, col, CellType.Untwalkable))
                {
                    Gizmos.color = Color.red;
                }
                else
                {
                    Gizmos.color = Color.green;
                }

                if (!m_bShowGridHeight)
                {
                    vecPos.y = 0;
                }

                Gizmos.DrawCube(vecPos, vecSize);
            }
        }
    }


    private void Test1()
    {
        QTInteriorNode bbb = new QTInteriorNode();
    }

    private void Test2()
    {
        QtWalkableNode bbb = new QtWalkableNode();
    }

    private void Test5()
    {
        byte[] buff = new byte[0];
    }

    public void OnGUI()
    {
        Test1();

        Test2();

        GUI.skin.button.fontSize = 24;
        if (GUILayout.Button("查看格子信息"))
        {
            if (goTestNode != null)
            {
                // Maps the test object's world position to a grid cell, then looks up the walkable
                // node and chunk covering that cell.
                MapGrid grid = m_map.GetMapGrid(goTestNode.transform.position);
                QtWalkableNode node = m_map.FindQtWalkableNode(grid.row, grid.col);
                QTMapChunk chunk = m_map.GetChunk(grid.row, grid.col);
                Debug.Log(node.walkable);
                if (node.walkable)
                {
                    // Neighbours are searched only for walkable nodes.
                    chunk.m_quadTree.SearchNeighbours(node);
                }
            }
        }

        if (GUILayout.Button("测试寻路", new GUILayoutOption[] {GUILayout.Height(100)}))
        {
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            Vector3 srcPoint = goStart.transform.position;
            // Each endpoint's y is replaced with the map height at that position before the query.
            srcPoint.y = m_map.GetWorldPosHeight(goStart.transform.position);
            Vector3 dstPoint = goEnd.transform.position;
            dstPoint.y = m_map.GetWorldPosHeight(goEnd.transform.position);
            pf.CalculatePath(srcPoint, dstPoint, lstPoint);
            Debug.Log(lstPoint.Count);
            sw.Stop();
            // Logs raw Stopwatch ticks, not milliseconds.
            Debug.Log(sw.ElapsedTicks.ToString());
        }

        GUILayout.Button("  加载行走层  ", new GUILayoutOption[] {GUILayout.Height(100)});
    }
}
