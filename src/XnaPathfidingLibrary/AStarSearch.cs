using System;
using System.Collections.Generic;

namespace XnaPathfidingLibrary
{
    /// <summary>
    /// A* search: the next node taken is the open one with the lowest cost so far plus estimated
    /// cost to the end node, so the first route to reach the end is a shortest one.
    /// </summary>
    public class AStarSearch : AbstractSearch
    {
        // Nodes added and not yet visited.
        private List<MapNode> open;

        private Heuristic heuristic;
        private SearchConfiguration configuration;

        public AStarSearch()
            : base(null)
        {
            open = new List<MapNode>();
        }

        /// <summary>
        /// How the cost from a node to the end node is estimated.
        /// </summary>
        public Heuristic Heuristic
        {
            get { return heuristic; }
            set { heuristic = value; }
        }

        /// <summary>
        /// Kept for the callers, which all set NotTimed: Update runs the whole search whatever
        /// the value.
        /// </summary>
        public SearchConfiguration Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        public override void Start()
        {
            open.Clear();
            base.Start();
        }

        /// <summary>
        /// Takes the open node with the lowest total plus heuristic cost; on a tie, the one
        /// nearer the end, then the one added first.
        /// </summary>
        public override MapNode GetNode()
        {
            if (open.Count == 0)
                return null;

            MapNode best = open[0];
            foreach (MapNode node in open)
            {
                int cost = node.TotalCost + node.HeuristicCost;
                int bestCost = best.TotalCost + best.HeuristicCost;
                if (cost < bestCost || (cost == bestCost && node.HeuristicCost < best.HeuristicCost))
                    best = node;
            }
            open.Remove(best);
            return best;
        }

        /// <summary>
        /// Every step costs one. A node already open that is reached more cheaply takes the new
        /// parent and cost.
        /// </summary>
        public override void AddNode(MapNode parent, MapNode node)
        {
            if (node == null || !node.Navigable || node.Visited)
                return;

            int stepCost = parent == null ? 0 : 1;
            int totalCost = (parent == null ? 0 : parent.TotalCost) + stepCost;

            if (!node.Added)
            {
                node.Parent = parent;
                node.NodeCost = stepCost;
                node.TotalCost = totalCost;
                node.HeuristicCost = Estimate(node);
                node.Added = true;
                open.Add(node);

                if (OnNodeAdded != null)
                    OnNodeAdded(this, new NodeAddedEventArgs(node));
            }
            else if (totalCost < node.TotalCost)
            {
                node.Parent = parent;
                node.NodeCost = stepCost;
                node.TotalCost = totalCost;
            }
        }

        public override MapNode[] GetAddedNodes()
        {
            return open.ToArray();
        }

        // Estimated steps from the node to the end node; neither estimate is ever more than the
        // real number of four-way steps.
        private int Estimate(MapNode node)
        {
            int dx = Math.Abs(Map.EndNode.Position.X - node.Position.X);
            int dy = Math.Abs(Map.EndNode.Position.Y - node.Position.Y);

            if (heuristic == Heuristic.Euclidean)
                return (int)Math.Sqrt(dx * dx + dy * dy);
            return dx + dy;
        }
    }
}
