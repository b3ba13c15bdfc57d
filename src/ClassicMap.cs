using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Classic map class, a map with a fixed course.
    /// </summary>
    public abstract class ClassicMap : Map
    {
        Texture2D mapTexture;
        Texture2D mapGridTexture;

        /// <summary>
        /// Constructs a classic map.
        /// </summary>
        /// <param name="x">Size of X.</param>
        /// <param name="y">Size of Y.</param>
        /// <param name="MapTexture">Texture representing the map itsself.</param>
        /// <param name="game">The parent class of it all.</param>
        public ClassicMap(int x, int y, Texture2D MapTexture, Texture2D MapGridTexture, Game game) : base(x, y, game)
        {
            mapGridTexture = MapGridTexture;
            mapTexture = MapTexture;
            // Single route by default; two-path subclasses set IsTwoPath after this constructor
            // runs.
            IsTwoPath = false;
        }

        /// <summary>
        /// Same clamp as the multiplayer map, with an 800 by 480 screen and 75-pixel cells; with
        /// SizeX 11 the X limit is -(825 + 395 - 800) = -420.
        /// </summary>
        public override void FixTopCorner()
        {
            if (TopCorner[game.PlayingPlayer].X > 800 / 2)
            {
                TopCorner[game.PlayingPlayer].X = 800 / 2;
            }
            else if (TopCorner[game.PlayingPlayer].X < -(SizeX * 75 + 395 - 800))
            {
                TopCorner[game.PlayingPlayer].X = -(SizeX * 75 + 395 - 800);
            }
            if (TopCorner[game.PlayingPlayer].Y > 480 / 2)
            {
                TopCorner[game.PlayingPlayer].Y = 480 / 2;
            }
            else if (TopCorner[game.PlayingPlayer].Y < -(SizeY * 75 + 235 - 480))
            {
                TopCorner[game.PlayingPlayer].Y = -(SizeY * 75 + 235 - 480);
            }
        }

        /// <summary>
        /// Draws the map, this is basically just a backround and the build grid.
        /// </summary>
        /// <param name="sb"></param>
        public override void Draw(SpriteBatch sb)
        {
            sb.Draw(mapTexture, TopCorner[game.PlayingPlayer] - new Vector2(500, 345), Color.White);
            if(game.towerManager.BuildingTower[game.PlayingPlayer])
            {
                // The grid overlay is only drawn while this player is building, slightly offset to
                // line up with the cells.
                sb.Draw(mapGridTexture, TopCorner[game.PlayingPlayer] - new Vector2(2, 4), Color.White);
            }
        }
    }
}
