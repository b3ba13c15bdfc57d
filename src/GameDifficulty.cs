/*
 * Four difficulty levels, ordered from Easy up to Impossible.
 */
namespace Orb_Tower_Defense
{
    public enum GameDifficulty
    {
        Easy, Medium, Hard, Impossible
    }
}
