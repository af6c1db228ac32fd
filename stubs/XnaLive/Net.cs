// Stand-in for Microsoft.Xna.Framework.Net (Xbox LIVE sessions), which MonoGame lacks.
// Sessions live inside one process: several NetworkSession objects (one per peer) share one in-memory hub.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum SendDataOptions { InOrder, ReliableInOrder }

    public enum NetworkSessionType { PlayerMatch }

    public class NetworkSessionJoinException : Exception
    {
        public NetworkSessionJoinException(string message) : base(message) { }
    }

    public class NetworkGamer : Gamer
    {
        internal NetworkGamer(NetworkSession session, GamerEntry entry) : base(entry.Gamertag)
        {
            Session = session;
            Entry = entry;
        }

        internal NetworkSession Session { get; }
        internal GamerEntry Entry { get; }

        public bool IsLocal => this is LocalNetworkGamer;
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        readonly Queue<(byte[] Data, GamerEntry Sender)> inbox = new Queue<(byte[], GamerEntry)>();

        internal LocalNetworkGamer(NetworkSession session, GamerEntry entry) : base(session, entry) { }

        public bool IsDataAvailable
        {
            get { lock (NetworkSession.Sync) return inbox.Count > 0; }
        }

        public void ReceiveData(PacketReader reader, out NetworkGamer sender)
        {
            lock (NetworkSession.Sync)
            {
                if (inbox.Count == 0) throw new InvalidOperationException("No packet is waiting for this gamer.");
                var packet = inbox.Dequeue();
                reader.Load(packet.Data);
                sender = Session.ViewOf(packet.Sender);
            }
        }

        // Delivers to every local gamer of every session object on the hub, this gamer included.
        public void SendData(PacketWriter data, SendDataOptions options) => Send(data, null);

        // Delivers only to the recipient (the same gamer as seen by whichever session object owns it).
        public void SendData(PacketWriter data, SendDataOptions options, NetworkGamer recipient)
        {
            // Neither overload uses options: every packet is delivered, in order, whereas XNA may
            // drop packets sent with SendDataOptions.InOrder.
            Send(data, recipient.Entry);
        }

        void Send(PacketWriter data, GamerEntry only)
        {
            byte[] bytes = data.TakeBytes();
            lock (NetworkSession.Sync)
            {
                if (Session.IsDisposed) return;
                foreach (var session in Session.Hub.Sessions)
                    foreach (var gamer in session.LocalGamers)
                        if (only == null || gamer.Entry == only)
                            gamer.inbox.Enqueue(((byte[])bytes.Clone(), Entry));
            }
        }
    }

    public class PacketWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;

        public PacketWriter() { writer = new BinaryWriter(stream); }

        public void Write(byte value) => writer.Write(value);
        public void Write(float value) => writer.Write(value);
        public void Write(bool value) => writer.Write(value);
        public void Write(int value) => writer.Write(value);
        public void Write(byte[] value) => writer.Write(value);

        public void Write(Vector3 value)
        {
            writer.Write(value.X);
            writer.Write(value.Y);
            writer.Write(value.Z);
        }

        // Hands out the written bytes and empties the writer.
        internal byte[] TakeBytes()
        {
            writer.Flush();
            byte[] bytes = stream.ToArray();
            stream.SetLength(0);
            return bytes;
        }
    }

    public class PacketReader
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(Array.Empty<byte>()));

        public PacketReader() { }

        public byte ReadByte() => reader.ReadByte();
        public float ReadSingle() => reader.ReadSingle();
        public bool ReadBoolean() => reader.ReadBoolean();
        public int ReadInt32() => reader.ReadInt32();
        public byte[] ReadBytes(int count) => reader.ReadBytes(count);

        public Vector3 ReadVector3()
        {
            float x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle();
            return new Vector3(x, y, z);
        }

        internal void Load(byte[] data) => reader = new BinaryReader(new MemoryStream(data));
    }

    public class NetworkSessionProperties
    {
        readonly int?[] values = new int?[8]; // XNA offers eight integer slots

        public NetworkSessionProperties() { }

        public int? this[int index]
        {
            get => values[index];
            set => values[index] = value;
        }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        public GamerJoinedEventArgs(NetworkGamer gamer) { Gamer = gamer; }
        public NetworkGamer Gamer { get; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        public GamerLeftEventArgs(NetworkGamer gamer) { Gamer = gamer; }
        public NetworkGamer Gamer { get; }
    }

    public class NetworkSessionEndedEventArgs : EventArgs { }

    public class AvailableNetworkSession
    {
        internal AvailableNetworkSession(SessionHub hub, IList<SignedInGamer> localGamers)
        {
            Hub = hub;
            LocalGamers = localGamers;
        }

        internal SessionHub Hub { get; }
        internal IList<SignedInGamer> LocalGamers { get; }

        public NetworkSessionProperties SessionProperties => Hub.Properties;
        public string HostGamertag => Hub.Host.Gamertag;

        public int CurrentGamerCount
        {
            get { lock (NetworkSession.Sync) return Hub.Sessions.Sum(s => s.LocalGamers.Count); }
        }
    }

    public class NetworkSession : IDisposable
    {
        internal static readonly object Sync = new object();
        static readonly List<SessionHub> openHubs = new List<SessionHub>();

        readonly Dictionary<GamerEntry, NetworkGamer> views = new Dictionary<GamerEntry, NetworkGamer>();
        readonly Queue<Action> events = new Queue<Action>();
        readonly List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();

        NetworkSession(SessionHub hub)
        {
            Hub = hub;
            LocalGamers = localGamers.AsReadOnly();
        }

        internal SessionHub Hub { get; }
        internal bool IsDisposed { get; private set; }

        public NetworkSessionProperties SessionProperties => Hub.Properties;
        public ReadOnlyCollection<LocalNetworkGamer> LocalGamers { get; }

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        public static NetworkSession Create(NetworkSessionType type, IEnumerable<SignedInGamer> localGamers,
            int maxGamers, int privateGamerSlots, NetworkSessionProperties properties)
        {
            // privateGamerSlots is not used; XNA keeps that many slots for invited gamers.
            var hub = new SessionHub(type, maxGamers, properties ?? new NetworkSessionProperties());
            lock (Sync)
            {
                var session = AddSession(hub, localGamers?.ToList());
                hub.Host = session.localGamers[0].Entry;
                openHubs.Add(hub);
                return session;
            }
        }

        public static ReadOnlyCollection<AvailableNetworkSession> Find(NetworkSessionType type,
            IEnumerable<SignedInGamer> localGamers, NetworkSessionProperties searchProperties)
        {
            var gamers = localGamers?.ToList() ?? new List<SignedInGamer>();
            // searchProperties is not used: every open hub of this type is listed, whereas XNA
            // returns only sessions whose set properties match.
            lock (Sync)
                return openHubs.Where(h => h.Type == type)
                               .Select(h => new AvailableNetworkSession(h, gamers))
                               .ToList().AsReadOnly();
        }

        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            lock (Sync) return AddSession(availableSession.Hub, availableSession.LocalGamers);
        }

        // Called with Sync held: adds a session object for these gamers and queues the GamerJoined events.
        static NetworkSession AddSession(SessionHub hub, IList<SignedInGamer> gamers)
        {
            if (hub.Closed) throw new NetworkSessionJoinException("The session is no longer available.");
            int count = hub.Sessions.Sum(s => s.localGamers.Count);
            if (count + gamers.Count > hub.MaxGamers) throw new NetworkSessionJoinException("The session is full.");

            var session = new NetworkSession(hub);
            foreach (var other in hub.Sessions)
                foreach (var gamer in other.localGamers)
                    session.AddView(gamer.Entry);
            hub.Sessions.Add(session);

            foreach (var signedIn in gamers)
            {
                var entry = new GamerEntry(signedIn.Gamertag, session);
                foreach (var s in hub.Sessions) s.AddView(entry);
            }
            return session;
        }

        void AddView(GamerEntry entry)
        {
            NetworkGamer view;
            if (entry.Owner == this)
            {
                var local = new LocalNetworkGamer(this, entry);
                localGamers.Add(local);
                view = local;
            }
            else view = new NetworkGamer(this, entry);
            views[entry] = view;
            var args = new GamerJoinedEventArgs(view);
            events.Enqueue(() => GamerJoined?.Invoke(this, args));
        }

        internal NetworkGamer ViewOf(GamerEntry entry)
            => views.TryGetValue(entry, out var view) ? view : new NetworkGamer(this, entry);

        // Raises the queued GamerJoined / GamerLeft / SessionEnded events, in order.
        public void Update()
        {
            Action[] pending;
            lock (Sync)
            {
                pending = events.ToArray();
                events.Clear();
            }
            foreach (var raise in pending) raise();
        }

        public void Dispose()
        {
            lock (Sync)
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Hub.Sessions.Remove(this);
                bool hostLeft = localGamers.Any(g => g.Entry == Hub.Host);
                if (hostLeft)
                {
                    Hub.Closed = true;
                    openHubs.Remove(Hub);
                }
                foreach (var other in Hub.Sessions)
                {
                    foreach (var gamer in localGamers)
                    {
                        var args = new GamerLeftEventArgs(other.ViewOf(gamer.Entry));
                        other.events.Enqueue(() => other.GamerLeft?.Invoke(other, args));
                    }
                    if (hostLeft)
                    {
                        var ended = new NetworkSessionEndedEventArgs();
                        other.events.Enqueue(() => other.SessionEnded?.Invoke(other, ended));
                    }
                }
            }
        }
    }

    // The shared in-process session that every NetworkSession object on it looks at.
    internal sealed class SessionHub
    {
        public SessionHub(NetworkSessionType type, int maxGamers, NetworkSessionProperties properties)
        {
            Type = type;
            MaxGamers = maxGamers;
            Properties = properties;
        }

        public NetworkSessionType Type { get; }
        public int MaxGamers { get; }
        public NetworkSessionProperties Properties { get; }
        public List<NetworkSession> Sessions { get; } = new List<NetworkSession>();
        public GamerEntry Host { get; set; }
        public bool Closed { get; set; }
    }

    // One gamer's identity on a hub, shared by that gamer's views in every session object.
    internal sealed class GamerEntry
    {
        public GamerEntry(string gamertag, NetworkSession owner)
        {
            Gamertag = gamertag;
            Owner = owner;
        }

        public string Gamertag { get; }
        public NetworkSession Owner { get; }
    }
}
