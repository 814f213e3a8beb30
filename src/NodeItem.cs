using UnityEngine;

namespace GridClass
{
    /// <summary>
    /// One cell of the path grid. pos is the cell's centre in world space; the costs and parent
    /// belong to the latest search.
    /// </summary>
    public class NodeItem
    {
        /// <summary>
        /// 是否为障碍
        /// </summary>
        public bool isWall;
        public Vector3 pos;
        public int x;
        public int y;

        // gCost is the cost from the start, hCost the estimate to the target.
        public int gCost;
        public int hCost;
        public NodeItem parent;

        public int fCost
        {
            get { return gCost + hCost; }
        }

        public NodeItem(bool isWall, Vector3 pos, int x, int y)
        {
            this.isWall = isWall;
            this.pos = pos;
            this.x = x;
            this.y = y;
        }
    }
}
