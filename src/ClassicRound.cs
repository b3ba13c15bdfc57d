/*
 * Round that follows a fixed map course and spawns each creep beside the course's first point.
 * While the course is shown, it draws direction arrows for one course, or for two when the map has
 * a second one; spawning, updating and bounty come from the base round.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaPathfidingLibrary;

namespace Orb_Tower_Defense
{
    public class ClassicRound : Round
    {
        public ClassicRound(Game game, int Lastround)
            : base(game, Lastround)
        {
            // The spawn sits 34.5 pixels below the first course point, except on ClassicMap3,
            // where it sits 34.5 pixels to the right of that point.
            if (!(game.map is ClassicMap3))
                spawnPosition = game.map.course.CoursePoints[0] + new Vector2(0, 34.5f);
            else
                spawnPosition = game.map.course.CoursePoints[0] + new Vector2(34.5f, 0);
        }

        public override void Draw(SpriteBatch sb)
        {
            // game rounds
            for (int x = 0; x < creeps.Length; x++)
            {
                if (creeps[x] != null)
                {
                    if (!creeps[x].DeathAnimationDone)
                        creeps[x].Draw(sb);
                }
            }
        }

        public override void DrawPath(SpriteBatch sb)
        {
            if (showCourse)
            {
                game.map.course.DrawArrows(sb);
                if (game.map.course2 != null)
                    game.map.course2.DrawArrows(sb);
            }
        }
    }
}
