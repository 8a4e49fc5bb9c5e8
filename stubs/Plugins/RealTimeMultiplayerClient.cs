// Stands in for Google Play Games real-time multiplayer (GooglePlayGames.BasicApi.Multiplayer):
// a two-player room over TCP loopback 127.0.0.1 on PLAYGAMES_ROOM_PORT (default 27600).
// The first process to ask for a room listens, the second connects; they swap participant ids and
// names, then frames (4-byte big-endian length, 1 type byte, payload) carry the messages.
// Every listener call is posted to the game's main thread with Engine.Post.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public class Player : PlayGamesUserProfile
    {
        internal Player(string id, string name) : base(id, name) { }
    }

    public class Participant
    {
        internal Participant(string participantId, string displayName, Player player)
        {
            ParticipantId = participantId; DisplayName = displayName; Player = player;
        }
        public string ParticipantId { get; }
        public string DisplayName { get; }
        public Player Player { get; }
    }

    public class Invitation
    {
        public enum InvType { RealTime }
        public string InvitationId { get; private set; }
        public InvType InvitationType { get; private set; }
        public Participant Inviter { get; private set; }
    }

    public class RealTimeMultiplayerClient
    {
        Room room; // the room of the last create/accept call, until LeaveRoom

        // No invitation server: a quick game, the invitation screen and the inbox all join the loopback room.
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) => Join(listener);
        /// <summary>
        /// As in CreateQuickGame, the opponent counts and the variant are ignored. Play Games uses
        /// them to match players, while this room always holds exactly two.
        /// </summary>
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) => Join(listener);
        public void AcceptFromInbox(RealTimeMultiplayerListener listener) => Join(listener);
        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener) => Join(listener);

        /// <summary>
        /// The list is always empty in this stub, unlike Play Games, which returns the player's
        /// pending invitations.
        /// </summary>
        public void GetAllInvitations(Action<Invitation[]> callback) => Engine.Post(() => callback?.Invoke(new Invitation[0]));

        /// <summary>
        /// Unreliable messages go over the same TCP stream as reliable ones, so they always arrive,
        /// in order. This is unlike Play Games, whose unreliable messages may be lost or reordered.
        /// </summary>
        public void SendMessageToAll(bool reliable, byte[] data) => room?.Send(reliable ? Room.Reliable : Room.Unreliable, data);

        public Participant GetSelf() => room != null && room.connected ? room.self : null;

        public List<Participant> GetConnectedParticipants()
        {
            var list = new List<Participant>();
            if (room == null || !room.connected) return list;
            list.Add(room.self);
            if (!room.peerGone) list.Add(room.peer);
            return list.OrderBy(p => p.ParticipantId, StringComparer.Ordinal).ToList();
        }

        public Participant GetParticipant(string participantId) =>
            GetConnectedParticipants().FirstOrDefault(p => p.ParticipantId == participantId);

        public void LeaveRoom()
        {
            Room r = room;
            if (r == null) return;
            room = null;
            r.Close();
            Engine.Post(() => r.listener.OnLeftRoom());
        }

        /// <summary>Closes the room without telling its listener (PluginStandIns.Reset).</summary>
        internal void Drop() { room?.Close(); room = null; }

        void Join(RealTimeMultiplayerListener listener)
        {
            if (room != null || !PlayGamesPlatform.Instance.IsAuthenticated())
            {
                // Not signed in, or already in a room (one room at a time): the request fails.
                Engine.Post(() => listener.OnRoomConnected(false));
                return;
            }
            string portText = Environment.GetEnvironmentVariable("PLAYGAMES_ROOM_PORT");
            int port = int.TryParse(portText, out int p) && p > 0 && p < 65536 ? p : 27600;
            var me = PlayGamesPlatform.Instance.User;
            room = new Room(listener, port, me.id, me.userName);
            Engine.Post(() => listener.OnRoomSetupProgress(20f));
            room.Start();
        }

        class Room
        {
            public const byte Hello = 0, Reliable = 1, Unreliable = 2;

            public readonly RealTimeMultiplayerListener listener;
            readonly int port;
            readonly string playerId, playerName;
            readonly object gate = new object();
            volatile bool left;
            TcpListener server;
            TcpClient client;
            NetworkStream stream;
            public Participant self, peer;
            public bool connected, peerGone; // main thread only

            public Room(RealTimeMultiplayerListener listener, int port, string playerId, string playerName)
            {
                this.listener = listener; this.port = port; this.playerId = playerId; this.playerName = playerName;
            }

            public void Start() => new Thread(Run) { IsBackground = true, Name = "PlayGamesRoom" }.Start();

            public void Close()
            {
                lock (gate)
                {
                    left = true;
                    server?.Stop();
                    client?.Close();
                }
            }

            public void Send(byte type, byte[] data)
            {
                lock (gate)
                {
                    if (left || stream == null) return;
                    try { WriteFrame(stream, type, data ?? new byte[0]); }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { }
                }
            }

            void Run()
            {
                TcpClient c = Connect(out bool opened);
                if (c == null) return; // left while waiting
                Participant me = null, other = null;
                try
                {
                    lock (gate)
                    {
                        if (left) { c.Close(); return; }
                        client = c;
                        stream = c.GetStream();
                        // The one who opened the room is p_1, the one who joined is p_2.
                        me = new Participant(opened ? "p_1" : "p_2", playerName, new Player(playerId, playerName));
                        WriteFrame(stream, Hello, Encoding.UTF8.GetBytes(me.ParticipantId + "\n" + playerId + "\n" + playerName));
                    }
                    var (type, payload) = ReadFrame(stream);
                    string[] f = Encoding.UTF8.GetString(payload).Split('\n');
                    if (type != Hello || f.Length != 3 || f[0] == me.ParticipantId) throw new IOException("bad hello");
                    other = new Participant(f[0], f[2], new Player(f[1], f[2]));
                    Engine.Post(() =>
                    {
                        if (left) return;
                        self = me; peer = other; connected = true;
                        PlayGamesPlatform.Instance.RememberPlayer(other.Player.id, other.DisplayName);
                        listener.OnRoomSetupProgress(100f);
                        listener.OnPeersConnected(new[] { other.ParticipantId });
                        listener.OnRoomConnected(true);
                    });
                    while (true)
                    {
                        var (t, data) = ReadFrame(stream);
                        if (t == Reliable || t == Unreliable)
                            Engine.Post(() => { if (!left) listener.OnRealTimeMessageReceived(t == Reliable, other.ParticipantId, data); });
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException || e is EndOfStreamException) { }
                lock (gate) { client?.Close(); }
                if (left) return;
                if (other == null)
                {
                    Engine.Post(() => { if (!left) listener.OnRoomConnected(false); });
                    return;
                }
                Engine.Post(() =>
                {
                    if (left) return;
                    peerGone = true;
                    listener.OnPeersDisconnected(new[] { other.ParticipantId });
                    listener.OnParticipantLeft(other);
                });
            }

            /// <summary>Connects to a room already open on the port, else opens it and waits for
            /// the second player; if another process takes the port first, connects to it.</summary>
            TcpClient Connect(out bool opened)
            {
                opened = false;
                while (!left)
                {
                    var c = new TcpClient();
                    try
                    {
                        c.Connect(IPAddress.Loopback, port);
                        if (c.Client.LocalEndPoint.Equals(c.Client.RemoteEndPoint)) throw new SocketException(); // connected to itself
                        return c;
                    }
                    catch (SocketException) { c.Dispose(); }

                    var l = new TcpListener(IPAddress.Loopback, port);
                    try { l.Start(1); }
                    catch (SocketException) { Thread.Sleep(100); continue; } // taken: someone else opened it
                    lock (gate)
                    {
                        if (left) { l.Stop(); return null; }
                        server = l;
                    }
                    try
                    {
                        var accepted = l.AcceptTcpClient();
                        opened = true;
                        return accepted;
                    }
                    catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) { return null; }
                    finally
                    {
                        lock (gate) { l.Stop(); server = null; }
                    }
                }
                return null;
            }

            static void WriteFrame(Stream s, byte type, byte[] data)
            {
                int n = data.Length + 1;
                var buf = new byte[4 + n];
                buf[0] = (byte)(n >> 24); buf[1] = (byte)(n >> 16); buf[2] = (byte)(n >> 8); buf[3] = (byte)n;
                buf[4] = type;
                Buffer.BlockCopy(data, 0, buf, 5, data.Length);
                s.Write(buf, 0, buf.Length);
                s.Flush();
            }

            static (byte, byte[]) ReadFrame(Stream s)
            {
                var head = new byte[4];
                s.ReadExactly(head);
                int n = head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3];
                if (n < 1 || n > (1 << 24)) throw new IOException("bad frame length " + n);
                var body = new byte[n];
                s.ReadExactly(body);
                return (body[0], body.Skip(1).ToArray());
            }
        }
    }
}
