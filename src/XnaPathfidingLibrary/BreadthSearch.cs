namespace XnaPathfidingLibrary
{
    using Microsoft.Xna.Framework;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// Represents an graph search that searches the graph nodes in a breadth pattern
    public class BreadthSearch : AbstractSearch
    {

        /// A queue to hold the nodes that are going to be searched
        private Queue<MapNode> queue;

        /// Creates a new breadth-first graph search using the specified game instance.
        public BreadthSearch(Game game)
            : base(game)
        {
            // First-in, first-out order is what makes the search spread out from the start one
            // step at a time.
            this.queue = new Queue<MapNode>();
        }

        /// Starts the search and clears the queue and the visited array
        public override void Start()
        {
            // Clearing before base.Start drops nodes left over from an earlier search.
            this.queue.Clear();
            base.Start();
        }

        /// Gets a node from the queue if the queue is not empty
        public override MapNode GetNode()
        {
            // Dequeue throws on an empty queue. Returning null tells the caller there is nothing
            // left to visit.
            try
            {
                return this.queue.Dequeue();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// Adds an node to the queue if the node is visitable and not added
        public override void AddNode(MapNode parent, MapNode node)
        {
            // Added stops a node from being queued twice. Each node keeps the parent that reached
            // it first, which is the fewest-step route.
            if (node != null && !node.Added && node.Navigable && !node.Visited)
            {
                node.Parent = parent;
                node.Added = true;
                this.queue.Enqueue(node);
                if (this.OnNodeAdded != null)
                {
                    this.OnNodeAdded(this, new NodeAddedEventArgs(node));
                }
            }
        }

        /// Returns the nodes that are added to the queue at the moment as an array
        public override MapNode[] GetAddedNodes()
        {
            return this.queue.ToArray();
        }

    }
}
