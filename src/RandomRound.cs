/*
 * Round for a player-built course: the spawn point follows the first point of the current course.
 * Starting is refused while any course point lies on an open tile. Until the round starts, only
 * the course arrows are drawn; after that, creeps and darkened course tiles are shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaPathfidingLibrary;

namespace Orb_Tower_Defense
{
    public class RandomRound : Round
    {
        public RandomRound(Game game, int Lastround)
            : base(game, Lastround)
        {
            // -100 is because the map is moved over by 100
            spawnPosition = new Vector2(game.currentCourse.CoursePoints[0].X + 34 - 100, game.currentCourse.CoursePoints[0].Y + 34.5f);
        }

        public override bool StartRound()
        {
            // Check the couse
            for (int t = 0; t < game.currentCourse.CoursePoints.Length; t++)
            {
                // Each course point maps to a 75-pixel tile, so (160, 310) becomes tile (2, 4). If
                // any of those tiles is open, the round does not start and stays in course view.
                if (game.map.IsSpaceOpen((int)((game.currentCourse.CoursePoints[t].X) / 75), (int)((game.currentCourse.CoursePoints[t].Y) / 75)))
                {
                    return false;
                }
            }
            // The spawn point is recomputed from the course as it stands when the round starts,
            // not as it was at construction.
            spawnPosition = new Vector2(game.currentCourse.CoursePoints[0].X + 34 - 100, game.currentCourse.CoursePoints[0].Y + 34.5f);

            return base.StartRound();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // While the course is shown the base update does nothing else, so the course itself is
            // updated here.
            if (showCourse)
                game.currentCourse.Update(gameTime);
        }

        public override void Draw(SpriteBatch sb)
        {
            if (!showCourse)
            {
                for (int x = 0; x < creeps.Length; x++)
                {
                    if (creeps[x] != null)
                    {
                        if (!creeps[x].DeathAnimationDone)
                            creeps[x].Draw(sb);
                    }
                }
            }
        }

        public override void DrawSpots(SpriteBatch sb)
        {
            if (!showCourse)
            {
                game.currentCourse.DrawDarkenTiles(sb, elementType);
            }
        }

        public override void DrawPath(SpriteBatch sb)
        {
            if (showCourse)
            {
                game.currentCourse.DrawArrows(sb);
            }
        }
    }
}
