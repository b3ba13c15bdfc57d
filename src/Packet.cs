using System.Linq;
using Microsoft.Xna.Framework.Net;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Singleton providing services for building and reading packet data. Also provide a 
    /// repository for packet ids.
    /// </summary>
    public static class Packet
    {
        /// <summary>
        /// Send the random number generator seed to init the random number generator.
        /// </summary>
        public const byte PACKETID_SEED = 1;

        /// <summary>
        /// Player requested to have a tower (or upgrade) placed at a location.
        /// </summary>
        public const byte PACKETID_PLACETOWER = 2;

        /// <summary>
        /// Assign the local player an id.
        /// </summary>
        public const byte PACKETID_PLAYERID = 3;

        /// <summary>
        /// Message ids need not be contiguous; this one jumps to 42, so each value must only stay
        /// distinct from every other id.
        /// </summary>
        public const byte PACKETID_SECONDSTOGO = 4;
        public const byte PACKETID_SECONDSTOGO2 = 42;
        public const byte PACKETID_SELLTOWER = 5;
        public const byte PACKETID_UPGRADETOWER = 6;
        public const byte PACKETID_UPGRADEATTACK = 7;

        public const byte PACKETID_VOTESTARTROUND = 8;

        public const byte PACKETID_SPEEDUP_YES = 9;
        public const byte PACKETID_SPEEDUP_NO = 10;

        public const byte PACKETID_VOTEDX = 11;
        public const byte PACKETID_VOTEDY = 12;

        public const byte PACKETID_PLACESPECIAL = 13;

        public const byte PACKETID_TIMEPACKET = 14;

        public const byte PACKETID_VOICE = 15;

        public const byte PACKETID_MAPTOPLAY = 16;
        public const byte PACKETID_MAPTOPLAYNOCHANGE = 17;

        public const byte PACKETID_TAG = 18;
        public const byte PACKETID_TAGREQUEST = 19;

        /// <summary>
        /// One shared writer and reader are reused for every message instead of being allocated per
        /// packet.
        /// </summary>
        public static PacketWriter packetWriter = new PacketWriter();
        public static PacketReader packetReader = new PacketReader();
    }

    /// <summary>
    /// Class desription for packets.
    /// </summary>
    public class StoredPacket
    {
        public bool TimeToProcess { get; private set; }

        public byte PacketID;

        public bool Read { get; set; }
        public uint turn;

        /// <summary>
        /// Holds a copy of the packet data.
        /// </summary>
        public PacketReader PacketReader;

        /// <summary>
        /// Which player did the packet come from
        /// </summary>
        public string Sender;

        public byte PacketSenderID;

        /// <summary>
        /// Initialize the packet reader so later code have a copy of data from the packet.
        /// </summary>
        public StoredPacket()
        {
            // Each stored packet gets its own reader so its data stays readable after the shared
            // Packet.packetReader moves on to the next message.
            PacketReader = new PacketReader();
        }

        /// <summary>
        /// check if the current turn has initiated the need for this packet.
        /// </summary>
        /// <param name="turn"></param>
        public void Update(uint turn)
        {
            // Processing is due once the stored turn is at or before the given turn, so a packet
            // whose turn has already passed runs at once rather than being lost.
            if (this.turn <= turn)
            {
                // The flag is only ever set here and never cleared, so a stored packet stays ready
                // for processing once it becomes due.
                TimeToProcess = true;
            }
        }
    }
}
