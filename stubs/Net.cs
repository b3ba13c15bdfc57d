// Stands in for the console's LIVE network sessions (Microsoft.Xna.Framework.Net), whose
// matchmaking service can't be had: a plain session in this process, with only the members the
// game calls. The signed-in gamer hosts; no other game is here, so a find returns no sessions and
// a join fails. Packets sent are delivered on the session's next Update, to every gamer or to one,
// the sender included, and handed back in order with their sender; events are raised on Update.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        PlayerMatch
    }

    [Flags]
    public enum SendDataOptions
    {
        None = 0,
        Reliable = 1,
        InOrder = 2,
        ReliableInOrder = 3
    }

    public class NetworkSessionCreateException : Exception
    {
        public NetworkSessionCreateException(string message)
            : base(message)
        {
        }
    }

    public class NetworkSessionJoinException : Exception
    {
        public NetworkSessionJoinException(string message)
            : base(message)
        {
        }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        public NetworkGamer Gamer { get; private set; }

        public GamerJoinedEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        public NetworkGamer Gamer { get; private set; }

        public GamerLeftEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }
    }

    public class GameStartedEventArgs : EventArgs
    {
    }

    public class GameEndedEventArgs : EventArgs
    {
    }

    public class NetworkSessionEndedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Writes a packet in binary; a send takes what was written and leaves the writer empty.
    /// </summary>
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        public void Write(Vector2 value)
        {
            Write(value.X);
            Write(value.Y);
        }

        internal byte[] TakeData()
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] data = stream.ToArray();
            stream.SetLength(0);
            return data;
        }
    }

    /// <summary>
    /// Reads the last packet received into it, from the start.
    /// </summary>
    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }

        public int Length
        {
            get { return (int)BaseStream.Length; }
        }

        public int Position
        {
            get { return (int)BaseStream.Position; }
            set { BaseStream.Position = value; }
        }

        public Vector2 ReadVector2()
        {
            float x = ReadSingle();
            return new Vector2(x, ReadSingle());
        }

        internal void SetData(byte[] data)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(data, 0, data.Length);
            stream.Position = 0;
        }
    }

    public class NetworkGamer : Gamer
    {
        // Ids are unique in this process.
        static byte nextId;

        public byte Id { get; private set; }
        public bool IsHost { get; private set; }
        public bool IsReady { get; set; }
        public NetworkSession Session { get; private set; }

        public bool IsLocal
        {
            get { return this is LocalNetworkGamer; }
        }

        // Every gamer is in this process.
        public TimeSpan RoundtripTime
        {
            get { return TimeSpan.Zero; }
        }

        // No one has voice here.
        public bool HasVoice
        {
            get { return false; }
        }

        public bool IsTalking
        {
            get { return false; }
        }

        public bool IsMutedByLocalUser
        {
            get { return false; }
        }

        internal NetworkGamer(NetworkSession session, string gamertag, bool isHost)
        {
            Session = session;
            Gamertag = gamertag;
            IsHost = isHost;
            Id = nextId++;
        }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        Queue<(NetworkGamer Sender, byte[] Data)> received = new Queue<(NetworkGamer, byte[])>();
        HashSet<NetworkGamer> voiceOff = new HashSet<NetworkGamer>();

        internal LocalNetworkGamer(NetworkSession session, string gamertag, bool isHost)
            : base(session, gamertag, isHost)
        {
        }

        public bool IsDataAvailable
        {
            get { return received.Count > 0; }
        }

        /// <summary>
        /// Sends what the writer holds to every gamer in the session, this one included.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            Session.Send(this, null, data.TakeData());
        }

        /// <summary>
        /// Sends what the writer holds to one gamer.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options, NetworkGamer recipient)
        {
            Session.Send(this, recipient, data.TakeData());
        }

        /// <summary>
        /// Puts the oldest packet received into the reader.
        /// </summary>
        public void ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            (NetworkGamer Sender, byte[] Data) packet = received.Dequeue();
            data.SetData(packet.Data);
            sender = packet.Sender;
        }

        public void EnableSendVoice(NetworkGamer remoteGamer, bool enable)
        {
            if (enable)
                voiceOff.Remove(remoteGamer);
            else
                voiceOff.Add(remoteGamer);
        }

        internal void Deliver(NetworkGamer sender, byte[] data)
        {
            received.Enqueue((sender, data));
        }
    }

    public class AvailableNetworkSession
    {
        internal AvailableNetworkSession()
        {
        }

        public int CurrentGamerCount { get; private set; }
        public string HostGamertag { get; private set; }
        public QualityOfService QualityOfService { get; private set; }
    }

    public class QualityOfService
    {
        public bool IsAvailable { get; private set; }
        public TimeSpan AverageRoundtripTime { get; private set; }
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>, IDisposable
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> list)
            : base(list)
        {
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    public class NetworkSession : IDisposable
    {
        List<NetworkGamer> allGamers = new List<NetworkGamer>();
        List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();
        List<(NetworkGamer Sender, NetworkGamer Recipient, byte[] Data)> outgoing = new List<(NetworkGamer, NetworkGamer, byte[])>();
        Queue<Action> events = new Queue<Action>();

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;
        public event EventHandler<GameStartedEventArgs> GameStarted;
        public event EventHandler<GameEndedEventArgs> GameEnded;
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        public GamerCollection<NetworkGamer> AllGamers { get; private set; }
        public GamerCollection<LocalNetworkGamer> LocalGamers { get; private set; }
        public bool AllowHostMigration { get; set; }
        public bool IsDisposed { get; private set; }

        // This machine hosts every session it has: joins never succeed.
        public bool IsHost
        {
            get { return true; }
        }

        public TimeSpan SimulatedLatency
        {
            get { return TimeSpan.Zero; }
        }

        public bool IsEveryoneReady
        {
            get { return allGamers.TrueForAll(gamer => gamer.IsReady); }
        }

        NetworkSession(SignedInGamer host)
        {
            AllGamers = new GamerCollection<NetworkGamer>(allGamers);
            LocalGamers = new GamerCollection<LocalNetworkGamer>(localGamers);

            LocalNetworkGamer gamer = new LocalNetworkGamer(this, host.Gamertag, true);
            allGamers.Add(gamer);
            localGamers.Add(gamer);
            events.Enqueue(() => GamerJoined?.Invoke(this, new GamerJoinedEventArgs(gamer)));
        }

        /// <summary>
        /// Hosts a session with the first signed-in gamer, who needs online privileges. The
        /// result is complete when returned; EndCreate throws NetworkSessionCreateException if
        /// the session could not be made.
        /// </summary>
        public static IAsyncResult BeginCreate(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers,
            AsyncCallback callback, object asyncState)
        {
            return Complete(() =>
            {
                if (Gamer.SignedInGamers.Count == 0 || !Gamer.SignedInGamers[0].Privileges.AllowOnlineSessions)
                    throw new NetworkSessionCreateException("No signed-in gamer may play online.");
                return new NetworkSession(Gamer.SignedInGamers[0]);
            }, callback, asyncState);
        }

        public static NetworkSession EndCreate(IAsyncResult result)
        {
            return End<NetworkSession>(result);
        }

        /// <summary>
        /// Finds the sessions open to join: none, as no other game is here. The game passes no
        /// search properties.
        /// </summary>
        public static IAsyncResult BeginFind(NetworkSessionType sessionType, int maxLocalGamers, object searchProperties,
            AsyncCallback callback, object asyncState)
        {
            return Complete(() => new AvailableNetworkSessionCollection(new List<AvailableNetworkSession>()),
                callback, asyncState);
        }

        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result)
        {
            return End<AvailableNetworkSessionCollection>(result);
        }

        /// <summary>
        /// EndJoin throws NetworkSessionJoinException: no session here can be joined.
        /// </summary>
        public static IAsyncResult BeginJoin(AvailableNetworkSession availableSession, AsyncCallback callback, object asyncState)
        {
            return Complete<NetworkSession>(() =>
            {
                throw new NetworkSessionJoinException("The session cannot be found.");
            }, callback, asyncState);
        }

        public static NetworkSession EndJoin(IAsyncResult result)
        {
            return End<NetworkSession>(result);
        }

        // Runs the work at once; the task is the IAsyncResult, complete when returned.
        static IAsyncResult Complete<T>(Func<T> work, AsyncCallback callback, object asyncState)
        {
            Task<T> task = new Task<T>(state => work(), asyncState);
            task.RunSynchronously();
            if (callback != null)
                callback(task);
            return task;
        }

        // Hands back the result, or throws what the work threw.
        static T End<T>(IAsyncResult result)
        {
            return ((Task<T>)result).GetAwaiter().GetResult();
        }

        public NetworkGamer FindGamerById(byte gamerId)
        {
            return allGamers.Find(gamer => gamer.Id == gamerId);
        }

        internal void Send(NetworkGamer sender, NetworkGamer recipient, byte[] data)
        {
            outgoing.Add((sender, recipient, data));
        }

        public void StartGame()
        {
            events.Enqueue(() => GameStarted?.Invoke(this, new GameStartedEventArgs()));
        }

        /// <summary>
        /// Clears every gamer's ready flag; GameEnded follows on Update.
        /// </summary>
        public void EndGame()
        {
            foreach (NetworkGamer gamer in allGamers)
                gamer.IsReady = false;
            events.Enqueue(() => GameEnded?.Invoke(this, new GameEndedEventArgs()));
        }

        /// <summary>
        /// Delivers the packets sent since the last Update, then raises the events due. After
        /// Dispose it only raises the GamerLeft and SessionEnded that Dispose left.
        /// </summary>
        public void Update()
        {
            if (!IsDisposed)
            {
                foreach ((NetworkGamer Sender, NetworkGamer Recipient, byte[] Data) packet in outgoing)
                {
                    foreach (LocalNetworkGamer gamer in localGamers)
                    {
                        if (packet.Recipient == null || packet.Recipient == gamer)
                            gamer.Deliver(packet.Sender, packet.Data);
                    }
                }
                outgoing.Clear();
            }

            while (events.Count > 0)
                events.Dequeue()();
        }

        /// <summary>
        /// Ends the session: each gamer leaves (GamerLeft), then SessionEnded, raised on a later
        /// Update if one comes. The gamer lists keep their last members.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            outgoing.Clear();
            foreach (NetworkGamer gamer in allGamers)
                events.Enqueue(() => GamerLeft?.Invoke(this, new GamerLeftEventArgs(gamer)));
            events.Enqueue(() => SessionEnded?.Invoke(this, new NetworkSessionEndedEventArgs()));
        }
    }
}
