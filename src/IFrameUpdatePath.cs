/*
 * Requires a FrameUpdatePath method and a read-write two-dimensional FreestyleCourse grid named
 * Course.
 */
namespace Orb_Tower_Defense
{
    public interface IFrameUpdatePath
    {
        void FrameUpdatePath();
        FreestyleCourse[,] Course { get; set; }
    }
}
