// The game server stand-in: one connected client, its framing ([u16 id][u16 length incl. 4-byte header][body], little-endian) and what it is logged in as.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class ClientSession
    {
        public const int HeaderSize = 4;

        private static int nextNumber;

        private readonly GameServer server;
        private readonly Socket socket;
        private readonly object sendLock = new object();
        private Thread receiveThread;
        private int closed;

        internal ClientSession(GameServer server, Socket socket)
        {
            this.server = server;
            this.socket = socket;
            Number = Interlocked.Increment(ref nextNumber);
        }

        public int Number { get; private set; }

        /// <summary>
        /// The account this connection logged in (or registered) as; null before.
        /// </summary>
        public Account Account { get; internal set; }

        /// <summary>
        /// The account's character; null before login or while it has none.
        /// </summary>
        public CharacterInfo Character
        {
            get { return Account != null ? Account.Character : null; }
        }

        /// <summary>
        /// The scene the character is shown in to the others (a World scene key), null while
        /// loading or before the first scene.
        /// </summary>
        public string Scene { get; internal set; }

        /// <summary>
        /// The scene the client was told to load and will report loaded with SceneLoadSuccessful
        /// or QueryAllUnit.
        /// </summary>
        public string PendingScene { get; internal set; }

        public string Name
        {
            get
            {
                if (Character != null)
                {
                    return "#" + Number + " " + Character.strCharacterName;
                }
                if (Account != null)
                {
                    return "#" + Number + " account " + Account.Name;
                }
                return "#" + Number;
            }
        }

        public bool IsClosed
        {
            get { return closed != 0; }
        }

        internal void StartReceiving()
        {
            receiveThread = new Thread(ReceiveLoop);
            receiveThread.IsBackground = true;
            receiveThread.Name = "GameServer session " + Number;
            receiveThread.Start();
        }

        /// <summary>
        /// Sends one packet with the packet class's own OnWrite.
        /// </summary>
        internal void Send(NetPacket packet)
        {
            SerialStream body = Wire.NewBody();
            packet.OnWrite(body);
            SendFrame(packet.GetPktID(), body);
        }

        /// <summary>
        /// Sends a body written by hand (for replies whose packet class only reads).
        /// </summary>
        internal void Send(NetPacketDef id, SerialStream body)
        {
            SendFrame((ushort)id, body);
        }

        private void SendFrame(ushort id, SerialStream body)
        {
            int bodyLength = (int)body.Position;
            if (bodyLength + HeaderSize > ushort.MaxValue)
            {
                throw new InvalidOperationException("packet " + id + " too long: " + bodyLength + " bytes");
            }
            SerialStream header = new SerialStream(HeaderSize);
            ushort length = (ushort)(bodyLength + HeaderSize);
            header.value_serial(ref id, true);
            header.value_serial(ref length, true);
            byte[] frame = new byte[bodyLength + HeaderSize];
            Buffer.BlockCopy(header.Buffer, 0, frame, 0, HeaderSize);
            Buffer.BlockCopy(body.Buffer, 0, frame, HeaderSize, bodyLength);
            server.TraceSend(this, id, bodyLength);
            lock (sendLock)
            {
                if (IsClosed)
                {
                    return;
                }
                try
                {
                    socket.Send(frame);
                }
                catch (SocketException)
                {
                    Close();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Ends the connection; the server then forgets the session (scene leave etc.).
        /// </summary>
        public void Close()
        {
            if (Interlocked.Exchange(ref closed, 1) != 0)
            {
                return;
            }
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            socket.Close();
            server.OnSessionClosed(this);
        }

        private void ReceiveLoop()
        {
            byte[] chunk = new byte[4096];
            MemoryStream pending = new MemoryStream();
            try
            {
                while (!IsClosed)
                {
                    int read = socket.Receive(chunk);
                    if (read <= 0)
                    {
                        break;
                    }
                    pending.Write(chunk, 0, read);
                    pending = DispatchFrames(pending);
                    if (pending == null)
                    {
                        break;
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            Close();
        }

        /// <summary>
        /// Hands every complete frame to the server; returns what is left of an incomplete one, or
        /// null on a bad header (length below 4), which ends the connection.
        /// </summary>
        private MemoryStream DispatchFrames(MemoryStream pending)
        {
            byte[] data = pending.ToArray();
            int offset = 0;
            while (data.Length - offset >= HeaderSize)
            {
                SerialStream header = new SerialStream(data, offset, HeaderSize);
                ushort id;
                ushort length;
                header.b_2_value(out id);
                header.b_2_value(out length);
                if (length < HeaderSize)
                {
                    Console.WriteLine("[server] bad frame header from " + Name + " (length " + length + ")");
                    return null;
                }
                if (data.Length - offset < length)
                {
                    break;
                }
                byte[] body = new byte[length - HeaderSize];
                Buffer.BlockCopy(data, offset + HeaderSize, body, 0, body.Length);
                offset += length;
                server.Dispatch(this, id, body);
            }
            MemoryStream rest = new MemoryStream();
            rest.Write(data, offset, data.Length - offset);
            return rest;
        }
    }
}
