/*
 * Depth-first frontier for the pathfinding search: nodes are pushed onto a stack and popped last
 * in, first out. Start clears the stack before the base start, and GetNode returns null once the
 * stack is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

namespace XnaPathfidingLibrary
{
    public class DepthSearch: AbstractSearch
    {
        private Stack<MapNode> stack;

        public DepthSearch(Game game)
            : base(game)
        {
            stack = new Stack<MapNode>();
        }

        public override void Start()
        {
            stack.Clear();
            base.Start();
        }

        public override MapNode GetNode()
        {
            try
            {
                return stack.Pop();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public override void AddNode(MapNode parent, MapNode node)
        {
            // A node is added only once; null, already added, non-navigable or visited nodes are
            // ignored. The parent link is set before the push, and listeners are then notified.
            if (node != null && !node.Added && node.Navigable && !node.Visited)
            {
                node.Parent = parent;
                node.Added = true;
                stack.Push(node);

                if (OnNodeAdded != null)
                    OnNodeAdded(this, new NodeAddedEventArgs(node));
            }
        }

        public override MapNode[] GetAddedNodes()
        {
            return stack.ToArray();
        }
    }
}
