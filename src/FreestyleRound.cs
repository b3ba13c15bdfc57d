/*
 * Round for free-build play that spawns creeps at a fixed point, (-400, 415), left of the origin.
 * UpdatePaths makes each live creep recompute its path.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaPathfidingLibrary;

namespace Orb_Tower_Defense
{
    public class FreestyleRound : Round
    {
        public FreestyleRound(Game game, int Lastround)
            : base(game, Lastround)
        {
            spawnPosition = new Vector2(-400, 415);
        }

        public void UpdatePaths()
        {
            for (int i = creeps.Length - 1; i > -1; i--)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].Dead)
                    {
                        creeps[i].UpdatePath();
                    }
                }
            }
        }

        public override void Draw(SpriteBatch sb)
        {
            // A dead creep keeps being drawn until its death animation finishes.
            for (int i = 0; i < creeps.Length; i++)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].DeathAnimationDone)
                        creeps[i].Draw(sb);
                }
            }
        }
    }
}
