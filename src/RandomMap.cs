/*
 * Provides an 8 by 5 playfield drawn from one static texture, with no route search, since it
 * overrides neither UpdatePath hook.
 */
using Orb_Tower_Defense;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class RandomMap : Map
    {
        public static Texture2D MapTexture;

        public RandomMap(Game game)
            : base(8, 5, game)
        {
            
        }

        /// <summary>
        /// The lower limits come from the texture size, so MapTexture must be loaded first. A 2000
        /// by 1200 texture allows X down to -(2000-1405) = -595 and Y down to -(1200-935) = -265.
        /// </summary>
        public override void FixTopCorner()
        {
            if (TopCorner[game.PlayingPlayer].X > 400)
                TopCorner[game.PlayingPlayer].X = 400;
            else if (TopCorner[game.PlayingPlayer].X < -(MapTexture.Width - 800 - 605))
                TopCorner[game.PlayingPlayer].X = -(MapTexture.Width - 800 - 605);

            if (TopCorner[game.PlayingPlayer].Y > 240)
                TopCorner[game.PlayingPlayer].Y = 240;
            else if (TopCorner[game.PlayingPlayer].Y < -(MapTexture.Height - 480 - 455))
                TopCorner[game.PlayingPlayer].Y = -(MapTexture.Height - 480 - 455);
        }

        public override void Draw(SpriteBatch sb)
        {
            // Uses the same 500 by 345 px draw offset as the multiplayer map.
            sb.Draw(MapTexture, new Vector2(TopCorner[game.PlayingPlayer].X - 500, TopCorner[game.PlayingPlayer].Y - 345), Color.White);
        }
    }
}
