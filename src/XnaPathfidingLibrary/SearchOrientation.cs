/*
 * Selects clockwise or counterclockwise order, and Clockwise, as value 0, is the default.
 */
namespace XnaPathfidingLibrary
{
    public enum SearchOrientation
    {
        Clockwise,
        Counterclockwise
    }
}
