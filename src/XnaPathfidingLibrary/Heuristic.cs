/*
 * Names the two distance heuristics, where Manhattan is 0 and Euclidean is 1.
 */
namespace XnaPathfidingLibrary
{
    public enum Heuristic
    {
        Manhattan,
        Euclidean
    }
}
