/*
 * Builds a snapshot grid over the current level's range and runs A* on it, turning two world
 * positions into a list of cells from start to target. InitGrid fills grid, width, height, xMin
 * and yMin, which GetItem and GetNeighbours read; FindingRoundPoint returns an empty list until
 * InitGrid has run. Each search writes its costs and parents into the shared NodeItem objects,
 * replacing whatever the previous search left there. Costs are integers, 10 per straight step and
 * 14 per diagonal, so the heuristic and the step costs use the same scale.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GridClass
{
    /// <summary>
    /// A* over a grid laid on the current level's range. A cell is blocked when it holds a tile or
    /// a collider tagged Wall sits at its centre; the grid is a snapshot, so InitGrid must run again
    /// after the level or its walls change.
    /// </summary>
    public class FindPath : MonoSingletonBase<FindPath>
    {
        /// <summary>
        /// 格子边长
        /// </summary>
        public float nodeSize = 0.5f;

        private NodeItem[,] grid;
        private int width;
        private int height;
        private float xMin;
        private float yMin;
        /// <summary>
        /// Shared buffer reused by every IsWall call; only the first 20 colliders the overlap
        /// reports are checked for the Wall tag.
        /// </summary>
        private Collider2D[] results = new Collider2D[20];

        /// <summary>
        /// 按当前关卡范围生成网格
        /// </summary>
        public void InitGrid()
        {
            CreateItemClass range = LevelManage.Instance.GetCurrTileMapRange();
            TilemapManage tileMap = LevelManage.Instance.GetCurrTileMap();

            xMin = range.createRange_Xmin;
            yMin = range.createRange_Ymin;
            // At least one cell each way, so a range of zero height still gets a row.
            width = Mathf.Max(1, Mathf.CeilToInt((range.createRange_Xmax - range.createRange_Xmin) / nodeSize));
            // Rounding up covers the whole range; e.g. a span of 3.2 with nodeSize 0.5 gives 6.4
            // and so 7 cells, the last reaching 0.3 past the edge.
            height = Mathf.Max(1, Mathf.CeilToInt((range.createRange_Ymax - range.createRange_Ymin) / nodeSize));

            grid = new NodeItem[width, height];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // Cell centre: with xMin -1 and nodeSize 0.5, cell x = 2 sits at -1 + 2.5 *
                    // 0.5 = 0.25.
                    Vector3 pos = new Vector3(xMin + (x + 0.5f) * nodeSize, yMin + (y + 0.5f) * nodeSize, 0);
                    bool isWall = tileMap.IsInTileMap(pos) || IsWall(pos);
                    grid[x, y] = new NodeItem(isWall, pos, x, y);
                }
            }
        }

        //检测格子中心是否有墙
        private bool IsWall(Vector3 pos)
        {
            // A radius of 0.4 cell stays inside the cell's half-width of 0.5 cell, so a wall has
            // to reach this cell itself to block it.
            int count = Physics2D.OverlapCircleNonAlloc(pos, nodeSize * 0.4f, results);
            for (int i = 0; i < count; i++)
            {
                if (results[i].gameObject.tag == "Wall")
                {
                    return true;
                }
            }
            return false;
        }

        //世界坐标所在的格子，超出范围返回null
        private NodeItem GetItem(Vector3 pos)
        {
            // FloorToInt rather than a cast, so a point just left of xMin (e.g. -0.2 cells) gives
            // -1 and falls out of range instead of landing in cell 0.
            int x = Mathf.FloorToInt((pos.x - xMin) / nodeSize);
            int y = Mathf.FloorToInt((pos.y - yMin) / nodeSize);
            if (x < 0 || x >= width || y < 0 || y >= height)
            {
                return null;
            }
            return grid[x, y];
        }

        /// <summary>
        /// 寻路，返回从起点到终点的格子；无路可走时返回空列表
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="targetPos"></param>
        /// <returns></returns>
        public List<NodeItem> FindingRoundPoint(Vector3 startPos, Vector3 targetPos)
        {
            List<NodeItem> path = new List<NodeItem>();
            if (grid == null)
            {
                return path;
            }

            NodeItem startNode = GetItem(startPos);
            NodeItem endNode = GetItem(targetPos);
            // A blocked start is allowed, so a soldier pressed against a wall can still walk away.
            if (startNode == null || endNode == null || endNode.isWall)
            {
                return path;
            }

            List<NodeItem> openList = new List<NodeItem>();
            HashSet<NodeItem> openSet = new HashSet<NodeItem>();
            HashSet<NodeItem> closeSet = new HashSet<NodeItem>();
            // The start's costs and parent are reset because cells keep the values of earlier
            // searches; other cells are overwritten when first opened.
            startNode.gCost = 0;
            startNode.hCost = GetDistance(startNode, endNode);
            startNode.parent = null;
            openList.Add(startNode);
            openSet.Add(startNode);

            while (openList.Count > 0)
            {
                // Lowest total cost first; ties go to the one nearer the target.
                NodeItem currNode = openList[0];
                // A linear scan over the open list, so each pick costs time in proportion to the
                // number of open cells.
                for (int i = 1; i < openList.Count; i++)
                {
                    if (openList[i].fCost < currNode.fCost || (openList[i].fCost == currNode.fCost && openList[i].hCost < currNode.hCost))
                    {
                        currNode = openList[i];
                    }
                }
                openList.Remove(currNode);
                openSet.Remove(currNode);
                closeSet.Add(currNode);

                // The target is checked when it leaves the open list, not when it is first
                // reached, so its gCost is already the lowest.
                if (currNode == endNode)
                {
                    // Walks back through the parents, then reverses so the start comes first.
                    for (NodeItem node = endNode; node != null; node = node.parent)
                    {
                        path.Add(node);
                    }
                    path.Reverse();
                    return path;
                }

                foreach (NodeItem neighbour in GetNeighbours(currNode))
                {
                    // With this heuristic a closed cell's cost is final, so it is never reopened.
                    if (neighbour.isWall || closeSet.Contains(neighbour))
                    {
                        continue;
                    }
                    int newCost = currNode.gCost + GetDistance(currNode, neighbour);
                    bool isOpen = openSet.Contains(neighbour);
                    // A cell is updated when first seen or when this route to it is cheaper; its
                    // parent then points back along the cheaper route.
                    if (!isOpen || newCost < neighbour.gCost)
                    {
                        neighbour.gCost = newCost;
                        neighbour.hCost = GetDistance(neighbour, endNode);
                        neighbour.parent = currNode;
                        if (!isOpen)
                        {
                            openList.Add(neighbour);
                            openSet.Add(neighbour);
                        }
                    }
                }
            }

            // The open list ran dry without reaching the target, so no route exists; a start equal
            // to the target instead returns one cell.
            return path;
        }

        //周围8个格子；斜向的两侧都不是墙时才可走，避免穿过墙角
        private List<NodeItem> GetNeighbours(NodeItem node)
        {
            List<NodeItem> list = new List<NodeItem>();
            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    if (i == 0 && j == 0)
                    {
                        continue;
                    }
                    int x = node.x + i;
                    int y = node.y + j;
                    if (x < 0 || x >= width || y < 0 || y >= height)
                    {
                        continue;
                    }
                    // Both side cells are in range once the diagonal target is, so these grid
                    // lookups need no separate bounds check.
                    if (i != 0 && j != 0 && (grid[node.x + i, node.y].isWall || grid[node.x, node.y + j].isWall))
                    {
                        continue;
                    }
                    list.Add(grid[x, y]);
                }
            }
            return list;
        }

        //两个格子间的代价：直走10，斜走14
        private int GetDistance(NodeItem a, NodeItem b)
        {
            int dx = Mathf.Abs(a.x - b.x);
            int dy = Mathf.Abs(a.y - b.y);
            // Diagonal steps cover the shorter axis and straight steps the rest; e.g. dx 3, dy 1
            // gives 14 * 1 + 10 * 2 = 34.
            return 14 * Mathf.Min(dx, dy) + 10 * (Mathf.Abs(dx - dy));
        }
    }
}
