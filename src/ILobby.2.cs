using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public interface ILobby
    {
        bool IsGamePlaying { get; set; }
        void Update(GameTime gameTime);
        void Draw(SpriteBatch sb);
        void CloseLobby();
        /// <summary>
        /// Takes a player id and returns an int index.
        /// </summary>
        int FindPlayerByID(int id);
        List<LobbyPlayer> players { get; set; }
    }
}
