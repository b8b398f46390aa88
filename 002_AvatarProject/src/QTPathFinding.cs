using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* over the walk map's quad-tree leaves. A path is the start point, the centres of the leaves
/// crossed, and the end point; it is empty when either end is off the walkable ground or no way
/// connects them.
/// </summary>
public class QTPathFinding
{
    private readonly QTMap m_map;
    /// <summary>
    /// Search state lives in fields and is cleared at each CalculatePath, so one instance runs one
    /// search at a time. m_cost holds the best known cost from start, m_from the leaf each was
    /// reached from.
    /// </summary>
    private readonly Dictionary<QtWalkableNode, float> m_cost = new Dictionary<QtWalkableNode, float>();
    private readonly Dictionary<QtWalkableNode, QtWalkableNode> m_from = new Dictionary<QtWalkableNode, QtWalkableNode>();
    private readonly HashSet<QtWalkableNode> m_closed = new HashSet<QtWalkableNode>();
    /// <summary>
    /// Open entries are (cost so far + straight distance to goal, leaf); one leaf may sit here
    /// several times with different keys.
    /// </summary>
    private readonly List<KeyValuePair<float, QtWalkableNode>> m_open = new List<KeyValuePair<float, QtWalkableNode>>();

    /// <summary>
    /// A null map is allowed; every query then answers not walkable or no path.
    /// </summary>
    public QTPathFinding(QTMap map)
    {
        m_map = map;
    }

    /// <summary>The point is on the map and its cell is not blocked.</summary>
    public bool IsWalkable(Vector3 pos)
    {
        if (m_map == null || m_map.chunks == null)
        {
            return false;
        }
        MapGrid mg = m_map.GetMapGrid(pos);
        return mg.isValid(m_map) && !m_map.isObstacle(mg);
    }

    private bool IsNodeWalkable(QtWalkableNode node)
    {
        // A leaf counts only if its own flag is set and the cell at its start row and column is
        // walkable too.
        return node != null && node.walkable && MapQuadTree.IsCellWalkable(m_map, node.startRowIdx, node.startColIdx);
    }

    private QtWalkableNode FindNode(Vector3 pos)
    {
        MapGrid mg = m_map.GetMapGrid(pos);
        if (!mg.isValid(m_map))
        {
            return null;
        }
        return m_map.FindQtWalkableNode(mg.row, mg.col);
    }

    /// <summary>
    /// Straight distance between leaf centres; centres (0,0) and (3,4) give 5. It is both the step
    /// cost and the estimate to the goal.
    /// </summary>
    private static float Distance(QtWalkableNode a, QtWalkableNode b)
    {
        float dx = a.nCenterX - b.nCenterX;
        float dy = a.nCenterY - b.nCenterY;
        return Mathf.Sqrt(dx * dx + dy * dy);
    }

    public bool CalculatePath(Vector3 from, Vector3 to, List<Vector3> path)
    {
        // Emptied first, so on any failure the caller sees an empty path.
        path.Clear();
        if (m_map == null || m_map.chunks == null)
        {
            return false;
        }
        QtWalkableNode start = FindNode(from);
        QtWalkableNode goal = FindNode(to);
        if (!IsNodeWalkable(start) || !IsNodeWalkable(goal))
        {
            return false;
        }
        // Both points in one leaf: the straight segment, no search.
        if (start == goal)
        {
            path.Add(from);
            path.Add(to);
            return true;
        }

        m_cost.Clear();
        m_from.Clear();
        m_closed.Clear();
        m_open.Clear();
        m_cost[start] = 0;
        m_open.Add(new KeyValuePair<float, QtWalkableNode>(Distance(start, goal), start));
        bool found = false;
        while (m_open.Count > 0)
        {
            // Linear scan for the lowest key; ties keep the earliest entry.
            int best = 0;
            for (int i = 1; i < m_open.Count; i++)
            {
                if (m_open[i].Key < m_open[best].Key)
                {
                    best = i;
                }
            }
            QtWalkableNode node = m_open[best].Value;
            m_open.RemoveAt(best);
            // Older, dearer copies of a leaf already expanded are dropped here.
            if (m_closed.Contains(node))
            {
                continue;
            }
            // The goal is tested when taken from the open list, not when added, so its cost is
            // final.
            if (node == goal)
            {
                found = true;
                break;
            }
            m_closed.Add(node);
            // Neighbours come from the quad tree of the leaf's own chunk; a chunk without a tree
            // makes the leaf a dead end.
            MapQuadTree tree = m_map.chunks[node.chunkId].m_quadTree;
            if (tree == null)
            {
                continue;
            }
            foreach (QtWalkableNode next in tree.SearchNeighbours(node))
            {
                if (m_closed.Contains(next) || !IsNodeWalkable(next))
                {
                    continue;
                }
                float cost = m_cost[node] + Distance(node, next);
                float old;
                // Only a strictly cheaper cost replaces the old one; a new open entry is added
                // instead of moving the old one.
                if (!m_cost.TryGetValue(next, out old) || cost < old)
                {
                    m_cost[next] = cost;
                    m_from[next] = node;
                    m_open.Add(new KeyValuePair<float, QtWalkableNode>(cost + Distance(next, goal), next));
                }
            }
        }
        if (!found)
        {
            return false;
        }

        var middle = new List<Vector3>();
        // Walks back from the goal's parent and stops before start, so both end leaves are left
        // out and the exact from and to stand in their place. m_from[goal] exists because start
        // differs from goal and the goal was reached through a neighbour.
        for (QtWalkableNode n = m_from[goal]; n != start; n = m_from[n])
        {
            Vector3 center = m_map.GetNodeCenter(n);
            // Leaf centres take the ground height at their position.
            center.y = m_map.GetWorldPosHeight(center);
            middle.Add(center);
        }
        middle.Reverse();
        path.Add(from);
        path.AddRange(middle);
        path.Add(to);
        return true;
    }
}
