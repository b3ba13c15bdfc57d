/*
 * Chooses four-way or eight-way neighbour search, and FourWay is the zero default.
 */
namespace XnaPathfidingLibrary
{
    public enum SearchType
    {
        FourWay,
        EightWay
    }
}
