using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace XnaPathfidingLibrary
{
    /// <summary>
    /// A graph search over a Map, from its start node to its end node. The subclasses decide the
    /// order in which nodes are taken (GetNode) and how they are held (AddNode).
    /// </summary>
    public abstract class AbstractSearch
    {
        private Map map;
        private SearchType type;
        private SearchOrientation orientation;
        private SearchState state;
        private List<MapNode> path = new List<MapNode>();

        // Plain delegate fields rather than events, because the subclasses invoke OnNodeAdded
        // themselves.
        public EventHandler<NodeAddedEventArgs> OnNodeAdded;
        public EventHandler<NodeVisitedEventArgs> OnNodeVisited;
        public EventHandler<SearchFinishedEventArgs> OnSearchFinished;

        /// <summary>
        /// The search itself needs nothing from the game; the subclasses are made with one.
        /// </summary>
        public AbstractSearch(Game game)
        {
        }

        public Map Map
        {
            get { return map; }
            set { map = value; }
        }

        /// <summary>
        /// Which neighbours Map.GetNeighborhood returns.
        /// </summary>
        public SearchType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// The order in which Map.GetNeighborhood returns the neighbours.
        /// </summary>
        public SearchOrientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        public SearchState State
        {
            get { return state; }
        }

        /// <summary>
        /// The route found, from the start node to the end node, both included. Empty until a
        /// search finds one.
        /// </summary>
        public List<MapNode> Path
        {
            get { return path; }
        }

        /// <summary>
        /// Clears the search state of every node and the path. Navigable is the map's own data and
        /// is kept.
        /// </summary>
        public void Reset()
        {
            foreach (MapNode node in map.Nodes)
            {
                node.Visited = false;
                node.Added = false;
                node.Parent = null;
                node.TotalCost = 0;
                node.HeuristicCost = 0;
                node.NodeCost = 0;
            }
            path.Clear();
            state = SearchState.NotStarted;
        }

        /// <summary>
        /// Starts a new search from the map's start node. The subclasses clear their own open
        /// nodes first.
        /// </summary>
        public virtual void Start()
        {
            Reset();
            state = SearchState.Started;
            AddNode(null, map.StartNode);
        }

        /// <summary>
        /// Runs the search until it finishes. A node is visited when it is taken; reaching the end
        /// node ends the search found, running out of nodes ends it not found.
        /// </summary>
        public void Update()
        {
            while (state == SearchState.Started)
            {
                MapNode node = GetNode();

                if (node == null)
                {
                    Finish(false);
                    break;
                }

                node.Visited = true;
                if (OnNodeVisited != null)
                    OnNodeVisited(this, new NodeVisitedEventArgs(node));

                if (node == map.EndNode)
                {
                    // The parents lead back from the end to the start, so each node goes in front.
                    for (MapNode step = node; step != null; step = step.Parent)
                        path.Insert(0, step);
                    Finish(true);
                    break;
                }

                foreach (MapNode neighbor in map.GetNeighborhood(node, type, orientation))
                    AddNode(node, neighbor);
            }
        }

        private void Finish(bool found)
        {
            state = found ? SearchState.FinishedFound : SearchState.FinishedNotFound;
            if (OnSearchFinished != null)
                OnSearchFinished(this, new SearchFinishedEventArgs(found));
        }

        /// <summary>
        /// Takes the next node to visit, or null when none is left.
        /// </summary>
        public abstract MapNode GetNode();

        /// <summary>
        /// Adds a node reached from parent (null for the start node) to the nodes still to visit.
        /// Null, blocked and visited nodes are skipped.
        /// </summary>
        public abstract void AddNode(MapNode parent, MapNode node);

        /// <summary>
        /// The nodes added and not yet visited.
        /// </summary>
        public abstract MapNode[] GetAddedNodes();
    }
}
