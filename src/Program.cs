/*
 * Entry point: creates a Game1, runs its loop, then disposes it.
 */
using System;

namespace Orb_Tower_Defense
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The using block disposes the game even if Run throws.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
