namespace XnaPathfidingLibrary
{
    using System;
    using Microsoft.Xna.Framework;

    /// Provides data for the OnSearchFinished event of AbstractSearch
    public class SearchFinishedEventArgs : EventArgs
    {

        /// A value indicating wether the search found a path
        private bool found;

        /// Creates a new instance of SearchFinishedEventArgs
        public SearchFinishedEventArgs(bool found)
        {
            // Stored once, and Found has no setter, so handlers cannot change the result.
            this.found = found;
        }

        /// Gets a value indicating wether the search found a path.
        public bool Found
        {
            get { return this.found; }
        }
    }
}
