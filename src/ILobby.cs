/*
 * Defines the lobby contract: a list of players, a game-playing flag, per-frame Update and Draw, a
 * player lookup by ID, and a CloseLobby teardown.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public interface ILobby
    {
        bool IsGamePlaying { get; set; }

        void CloseLobby();
        void Update(GameTime gameTime);
        void Draw(SpriteBatch sb);
        int FindPlayerByID(int id);
        List<LobbyPlayer> players { get; set; }
    }
}
