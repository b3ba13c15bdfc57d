using System.Linq;
using Microsoft.Xna.Framework;

namespace XnaPathfidingLibrary
{
    /// <summary>
    /// Represents a single node in the map.
    /// </summary>
    public class MapNode
    {
        /// <summary>
        /// Indicates whether the node is navigable.
        /// </summary>
        private bool navigable;

        /// <summary>
        /// Indicates whether the node is already visited.
        /// </summary>
        private bool visited;

        /// <summary>
        /// Indicates whether the node is already added in the open nodes list.
        /// </summary>
        private bool added;

        /// <summary>
        /// Position of the MapNode in the array of MapNodes.
        /// </summary>
        private Point position;

        /// <summary>
        /// Parent of the current node. Used for navigating to the source.
        /// </summary>
        private MapNode parent;

        /// <summary>
        /// Total cost of the path form the source to the node.
        /// </summary>
        private int totalCost;

        /// <summary>
        /// Heuristic cost from the node to the destination.
        /// </summary>
        private int heuristicCost;

        /// <summary>
        /// Actual cost of the node moving from the parent to the node.
        /// </summary>
        private int nodeCost;

        /// <summary>
        /// Tile data
        /// </summary>
        private object data;

        /// <summary>
        /// Constructor of the MapNode class.
        /// </summary>
        /// <param name="navigable">Whether the node is free to walk on</param>
        /// <param name="position">Position of the MapNode in the array of MapNodes.</param>
        public MapNode(bool navigable, Point position)
        {
            // The remaining search state is reset to default values.
            this.navigable = navigable;
            this.position = position;

            visited = false;
            added = false;
            parent = null;
            totalCost = 0;
            heuristicCost = 0;
            nodeCost = 0;
        }

        /// <summary>
        /// Position of the MapNode in the array of MapNodes.
        /// </summary>
        public Point Position
        {
            get { return position; }
        }

        /// <summary>
        /// Indicates whether the node is navigable.
        /// </summary>
        public bool Navigable
        {
            get { return navigable; }
            set { navigable = value; }
        }

        /// <summary>
        /// Indicates whether the node is already visited.
        /// </summary>
        public bool Visited
        {
            get { return visited; }
            set { visited = value; }
        }

        /// <summary>
        /// Indicates whether the node is already added in the open nodes list.
        /// </summary>
        public bool Added
        {
            get { return added; }
            set { added = value; }
        }

        /// <summary>
        /// Parent of the current node. Used for navigating to the source.
        /// </summary>
        public MapNode Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Total cost of the path form the source to the node.
        /// </summary>
        public int TotalCost
        {
            get { return totalCost; }
            set { totalCost = value; }
        }

        /// <summary>
        /// Heuristic cost from the node to the destination.
        /// </summary>
        public int HeuristicCost
        {
            get { return heuristicCost; }
            set { heuristicCost = value; }
        }

        /// <summary>
        /// Actual cost of the node moving from the parent to the node.
        /// </summary>
        public int NodeCost
        {
            get { return nodeCost; }
            set { nodeCost = value; }
        }

        /// <summary>
        /// Data of the tile.
        /// </summary>
        public object Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
