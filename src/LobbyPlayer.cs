using Microsoft.Xna.Framework.Net;

namespace Orb_Tower_Defense
{
    public class LobbyPlayer
    {
        public string Name { get; set; }
        public int ID { get; set; }
        public bool IsReady { get; set; }
        public bool HasVoted { get; set; }
        public bool IsMuted { get; set; }
        public int Tag { get; set; }

        /// <summary>
        /// A lobby entry that is not ready, not muted, has no kills (Tag 0) and has not voted.
        /// </summary>
        public LobbyPlayer(string name, int id)
        {
            Tag = 0;
            IsMuted = false;
            IsReady = false;
            Name = name;
            ID = id;
        }
    }
}
