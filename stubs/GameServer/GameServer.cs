// The game server stand-in: listener, sessions and the dispatch of packets to the handlers of each area (Areas/*.cs).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    /// <summary>
    /// Marks a method of GameServer as the handler of one packet id the client sends. The method
    /// takes (ClientSession session, SerialStream body). One handler per id; a second one for the
    /// same id stops the server from starting.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    internal sealed class HandlesAttribute : Attribute
    {
        public HandlesAttribute(NetPacketDef id)
        {
            Id = id;
        }

        public NetPacketDef Id { get; private set; }
    }

    /// <summary>
    /// Plain in-memory game server on loopback. Start(port) binds (0 = a free port) and returns the
    /// bound port; Stop() closes the listener and every session. Each area of the game adds its
    /// handlers in its own file as a part of this class (methods with [Handles]); all handlers run
    /// one at a time under the world's lock.
    /// </summary>
    public partial class GameServer
    {
        private delegate void Handler(ClientSession session, SerialStream body);

        private readonly Dictionary<ushort, Handler> handlers = new Dictionary<ushort, Handler>();
        private readonly List<ClientSession> sessions = new List<ClientSession>();
        private TcpListener listener;
        private Thread acceptThread;
        private volatile bool running;

        public GameServer() : this(new World(ServerData.Load()))
        {
        }

        public GameServer(World world)
        {
            World = world;
            RegisterHandlers();
        }

        /// <summary>
        /// Everything the server knows: accounts, characters, who is where. Lock it before reading
        /// it from another thread.
        /// </summary>
        public World World { get; private set; }

        /// <summary>
        /// The port the server listens on, 0 before Start.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// Print one line per packet received and sent (ids and sizes).
        /// </summary>
        public bool Trace { get; set; }

        public int Start(int port)
        {
            if (running)
            {
                return Port;
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            acceptThread = new Thread(AcceptLoop);
            acceptThread.IsBackground = true;
            acceptThread.Name = "GameServer accept";
            acceptThread.Start();
            return Port;
        }

        public void Stop()
        {
            if (!running)
            {
                return;
            }
            running = false;
            try
            {
                listener.Stop();
            }
            catch (SocketException)
            {
            }
            List<ClientSession> copy;
            lock (sessions)
            {
                copy = new List<ClientSession>(sessions);
            }
            foreach (ClientSession session in copy)
            {
                session.Close();
            }
            if (acceptThread != null)
            {
                acceptThread.Join(2000);
            }
        }

        /// <summary>
        /// Sessions currently connected (a copy).
        /// </summary>
        public List<ClientSession> Sessions
        {
            get
            {
                lock (sessions)
                {
                    return new List<ClientSession>(sessions);
                }
            }
        }

        private void RegisterHandlers()
        {
            MethodInfo[] methods = typeof(GameServer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (MethodInfo method in methods)
            {
                foreach (HandlesAttribute attribute in method.GetCustomAttributes<HandlesAttribute>())
                {
                    ushort id = (ushort)attribute.Id;
                    if (handlers.ContainsKey(id))
                    {
                        throw new InvalidOperationException("two handlers for packet " + attribute.Id + " (" + id + ")");
                    }
                    handlers[id] = (Handler)method.CreateDelegate(typeof(Handler), this);
                }
            }
        }

        private void AcceptLoop()
        {
            while (running)
            {
                Socket socket;
                try
                {
                    socket = listener.AcceptSocket();
                }
                catch (SocketException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                socket.NoDelay = true;
                ClientSession session = new ClientSession(this, socket);
                lock (sessions)
                {
                    sessions.Add(session);
                }
                session.StartReceiving();
            }
        }

        /// <summary>
        /// Called on the session's receive thread for each complete frame.
        /// </summary>
        internal void Dispatch(ClientSession session, ushort id, byte[] body)
        {
            if (Trace)
            {
                Console.WriteLine("[server] <- " + session.Name + " " + (NetPacketDef)id + " (" + id + "), " + body.Length + " bytes");
            }
            Handler handler;
            if (!handlers.TryGetValue(id, out handler))
            {
                Console.WriteLine("[server] no handler for packet " + (NetPacketDef)id + " (" + id + ") from " + session.Name);
                return;
            }
            lock (World)
            {
                try
                {
                    handler(session, new SerialStream(body));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[server] packet " + (NetPacketDef)id + " (" + id + ") from " + session.Name + " failed: " + ex);
                }
            }
        }

        /// <summary>
        /// Called once when a session's connection ends, whichever side closed it.
        /// </summary>
        internal void OnSessionClosed(ClientSession session)
        {
            lock (sessions)
            {
                sessions.Remove(session);
            }
            lock (World)
            {
                try
                {
                    OnDisconnect(session);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[server] cleanup of " + session.Name + " failed: " + ex);
                }
            }
        }

        internal void TraceSend(ClientSession session, ushort id, int bodyLength)
        {
            if (Trace)
            {
                Console.WriteLine("[server] -> " + session.Name + " " + (NetPacketDef)id + " (" + id + "), " + bodyLength + " bytes");
            }
        }
    }
}
