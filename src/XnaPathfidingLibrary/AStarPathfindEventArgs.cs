using System;

namespace XnaPathfidingLibrary
{
    /// <summary>
    /// This class is used in the <see cref="AbstractSearch.OnNodeVisited"/> event. 
    /// It allows the event handler to know which node a search visited 
    /// </summary>
    public class NodeVisitedEventArgs : EventArgs
    {
        //The node currently being visited by the search
        private MapNode node;

        /// <summary>
        /// Create a new node visited event args based on a specified node
        /// </summary>
        /// <param name="node">The node being visited</param>
        public NodeVisitedEventArgs(MapNode node)
        {
            // Keeps the visited node for handlers; the value is stored exactly as passed.
            this.node = node;
        }//end of NodeVisitedEventArgs CTOR

        /// <summary>
        /// Get the node being visited by the search
        /// </summary>
        public MapNode Node
        {
            get
            {
                return node;
            }
        }//end of Node
    }//end of NodeVisitedEventArgs

    /// <summary>
    /// This class is used in the <see cref="AbstractSearch.OnNodeAdded"/> event. 
    /// It allows the event handler to know which node a search added 
    /// </summary>
    public class NodeAddedEventArgs : EventArgs
    {
        //The node added by the search
        private MapNode node;

        /// <summary>
        /// Create a new node added event args based on a specified node
        /// </summary>
        /// <param name="node">The node being added</param>
        public NodeAddedEventArgs(MapNode node)
        {
            // Keeps the node that the search added so handlers can read it through Node.
            this.node = node;
        }//end of NodeAddedEventArgs CTOR

        /// <summary>
        /// Get the node added by the search
        /// </summary>
        public MapNode Node
        {
            get
            {
                return node;
            }
        }//end of Node
    }//end of NodeAddedEventArgs
}//end of XnaPathfidingLibrary
