/*
 * Lists three search limit modes: timed, untimed, or capped by iteration count.
 */
namespace XnaPathfidingLibrary
{
    public enum SearchConfiguration
    {
        Timed,
        NotTimed,
        IterationLimited
    }
}
