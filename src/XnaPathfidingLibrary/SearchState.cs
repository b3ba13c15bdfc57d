/*
 * Tracks search progress, and NotStarted, as value 0, is the default state.
 */
namespace XnaPathfidingLibrary
{
    public enum SearchState
    {
        NotStarted,
        Started,
        FinishedFound,
        FinishedNotFound,
        Paused
    }
}
