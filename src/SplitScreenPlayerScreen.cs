/*
 * Keeps lobby players sorted by Tag, highest first, and draws them as a Player/Kills table. Each
 * local player index has a shown flag; Draw shows the table only for the playing player's flag.
 */
namespace Orb_Tower_Defense
{
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;



    public class SplitScreenPlayerScreen
    {
        private List<LobbyPlayer> players;
        /// <summary>
        /// One flag per player index 0–3; any other index throws in IsShown, Show and Hide.
        /// </summary>
        private bool[] isShown = new bool[4];


        public SplitScreenPlayerScreen()
        {
            // Sorted by Tag descending. Tag is the value printed in the Kills column, so rows are
            // ordered highest first.
            players =
                (from player in Game1.lobby.players
     orderby player.Tag descending
     select player).ToList<LobbyPlayer>();
        }


        public bool IsShown(int player)
        {
            return this.isShown[player];
        }


        public void Show(int player)
        {
            this.isShown[player] = true;
        }


        public void Hide(int player)
        {
            this.isShown[player] = false;
        }


        /// <summary>
        /// Rebuilds the sorted list from the lobby every frame, so joins, leaves and changes to Tag
        /// show up on the next Draw.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            players =
                (from player in Game1.lobby.players
     orderby player.Tag descending
     select player).ToList<LobbyPlayer>();
        }



        public void Draw(SpriteBatch sb)
        {
            // Only the playing player's flag matters here, even though all four can be set.
            if (this.isShown[Game1.game.PlayingPlayer])
            {
                sb.DrawString(MainMenu.Font, "Player", new Vector2(65.0f, 75.0f), Color.White);
                sb.DrawString(MainMenu.Font, "Kills", new Vector2(665.0f, 75.0f), Color.White);

                for (int i = 0; i < players.Count; i++)
                {
                    // Rows start at y=125 and step 40 px: the first at 125, the fourth at 245.
                    sb.DrawString(MainMenu.GameModeFont, players[i].Name, new Vector2(75.0f, (125 + i * 40)), Color.White);
                    sb.DrawString(MainMenu.GameModeFont, players[i].Tag.ToString(), new Vector2(675.0f, (125 + i * 40)), Color.White);
                }
            }
        }
    }
}
