/*
 * Keeps one TCP connection to an IPv4 server and frames each message as a 4-byte header (packet
 * id, then total length including the header) followed by its body. Connect starts a worker thread
 * that begins the connect and waits up to five seconds; on success the callback marks the state
 * connected, starts a receive thread and raises EvnNetConnected. The receive thread appends socket
 * bytes to a MemoryStream, splits off each complete packet, hands it to ReceiveData and moves
 * leftover bytes to the front. Init must run before Connect, since the receive path writes to the
 * stream Init creates.
 */
using System;
using System.IO;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace GarviTor.Net
{
    public class TcpClient
    {
        /// <summary>
        /// Header size: two UInt16 values, the packet id and the packet's total length.
        /// </summary>
        public const ushort NET_HEADER_SIZE = 4;
        /// <summary>
        /// Bytes asked of each Receive call; one read can hold several packets or only part of one.
        /// </summary>
        public const int MAX_RECEIVE_BUFFER_SIZE = 4096;
        public const int MAX_PACKET_CACHE = 2097152;

        
        /// <summary>
        /// Guards m_eState, which the connect, callback and receive threads write and IsConnect and
        /// IsCut read.
        /// </summary>
        object syncObject = new object();

        public byte m_MIX_OFFSET = 0;

        public object m_BindData;

        private string m_strServer;
        private uint m_uIP;
        private ushort m_uPort;
        private bool m_bUpdating = false;
        private bool m_bConnectOnce = false;
        private Socket m_Socket = null;
        private NetState m_eState;
        private Thread m_threadConnect = null;
        private Thread m_threadReceive = null;
        /// <summary>
        /// Volatile because the caller's thread sets it during a close and the receive thread reads
        /// it at the top of each pass.
        /// </summary>
        private volatile bool m_bClosing = false;

        Semaphore m_SendSemaphore = null;
        Array m_SendBuffer = null;

        Array m_ReceiveBuffer = null;
        /// <summary>
        /// Count of valid bytes at the front of m_streamReceiveBuffer; new data is written at this
        /// offset.
        /// </summary>
        private long m_lRecvLength = 0;

        private MemoryStream m_streamReceiveBuffer = null;
        private bool m_bSendSuccess = true;

        /// <summary>
        /// Raised on the receive thread, so handlers run off the caller's thread.
        /// </summary>
        public  event NETCLIENT_EVENT ReceiveData;
        public  event Delegate_NetConnected EvnNetConnected;
        /// <summary>
        /// Raised from the receive thread when it finds the socket no longer connected.
        /// </summary>
        public event Delegate_NetConnectError EvnNetConnectedError;

        public uint get_IP()
        {
            return m_uIP;
        }

        public ushort get_Port()
        {
            return m_uPort;
        }

        public NetState get_State()
        {
            return m_eState;
        }

        /// <summary>
        /// Must be called before Connect, or the first received bytes hit a null stream.
        /// </summary>
        public bool Init()
        {
            m_streamReceiveBuffer = new MemoryStream();
            return true;
        }

        /// <summary>
        /// Returns true once the connect thread starts; the real outcome shows later through
        /// IsConnect, IsCut and the events.
        /// </summary>
        public bool Connect(string strServer, ushort uPort)
        {
            m_strServer = strServer;
            m_uPort = uPort;

            Debug.Log("net=============Connect"+strServer);

            return Reconnect();
        }

        /// <summary>
        /// Sets Invalid rather than Disconnect, so IsCut stays false after a deliberate disconnect.
        /// </summary>
        public void Disconnect()
        {
            _closesocket();
            Debug.Log("net=============Disconnect");
            lock (syncObject)
            {
                m_eState = NetState.NetState_Invalid;
            }
        }

        /// <summary>
        /// Closes any earlier socket and waits for its threads first, so two receive loops never
        /// read one connection.
        /// </summary>
        bool Reconnect()
        {
            // 如果当前的连接存在，先关闭
            _closesocket();

            // A new socket every time, since a closed Socket cannot connect again.
            m_Socket = new Socket(AddressFamily.InterNetwork,
                                         SocketType.Stream,
                                         ProtocolType.Tcp);
          
           
            // Connecting runs on its own thread so the caller does not block during the wait of up
            // to five seconds.
            m_threadConnect = new Thread(_StartSocketThread_);
            m_threadConnect.Start();
            return true;
        }

        void _StartSocketThread_()
        {
            try
            {
                // Parse takes only address text, not a host name; bad text throws and is caught
                // below, which closes the socket and sets Disconnect.
                IPAddress ip = IPAddress.Parse(m_strServer);
                IPEndPoint ipEndpoin = new IPEndPoint(ip, m_uPort);
                IAsyncResult result = null;

                Debug.Log("net=============_StartSocketThread_");

                result = m_Socket.BeginConnect(ipEndpoin, new AsyncCallback(_connectCallback), m_Socket);     
                // Blocks this thread for up to 5000 ms; false means no completion in time, so the
                // socket is closed and the state set to Disconnect.
                bool bConnectSuccess = result.AsyncWaitHandle.WaitOne(5000, true);
                if (bConnectSuccess == false)  
                {
                    if (m_Socket != null)
                    {
                        m_Socket.Close();
                    }
                    lock (syncObject)
                    {
                        m_eState = NetState.NetState_Disconnect;
                    }
                    Console.Write("TcpClient connect timeout !");
                }
            }
            catch (Exception e)
            {
                if (m_Socket != null)
                {
                    m_Socket.Close();
                }
                lock (syncObject)
                {
                    m_eState = NetState.NetState_Disconnect;
                }
                Console.Write("Connect Thread Exception: " + e.ToString());
            }
        }

        void _connectCallback(IAsyncResult result)
        {
            try
            {
                Debug.Log("net=============_connectCallback");
                // The socket was passed as the async state in BeginConnect, so this is the socket
                // being connected.
                Socket handler = (Socket)result.AsyncState;
                if (handler != null)
                {
                    // EndConnect throws when the connect failed; the catch below then sets
                    // Disconnect.
                    handler.EndConnect(result);
                }

                if (handler.Connected == true)
                {
                    lock (syncObject)
                    {
                        m_eState = NetState.NetState_Connect;
                    }
                    // The receive thread starts only after a successful connect, and only from
                    // here.
                    m_threadReceive = new Thread(ProcessReceive);
                    m_threadReceive.Start();

                    if (EvnNetConnected != null)
                    {
                        EvnNetConnected();
                    }
                }
                else
                {
                    lock (syncObject)
                    {
                        m_eState = NetState.NetState_Disconnect;
                    }
                }
            }
            catch (Exception e)
            {
                lock (syncObject)
                {
                    m_eState = NetState.NetState_Disconnect;
                }
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Closes the socket, which ends a pending connect and a blocked Receive, then waits for
        /// both worker threads to end, so neither uses the next socket. Bytes left from the old
        /// connection are dropped.
        /// </summary>
        void _closesocket()
        {
            m_bClosing = true;
            if (m_Socket != null)
            {
                m_Socket.Close();
            }

            if (m_threadConnect != null)
            {
                m_threadConnect.Join();
            }

            if (m_threadReceive != null)
            {
                m_threadReceive.Join();
            }
            m_lRecvLength = 0;
            m_bClosing = false;
        }

        void _socketthread()
        {
        }
        
        void ResetReceiveBuffer()
        {
            m_streamReceiveBuffer.Close();
            m_lRecvLength = 0;
        }
        /// <summary>
        /// Sends synchronously on the calling thread; returns false when there is no connected
        /// socket or Send throws, and keeps that result in m_bSendSuccess.
        /// </summary>
        public bool Send(byte[] data)
        {
            if (m_Socket != null && m_Socket.Connected == true)
            {
                try
                {
                    m_Socket.Send(data);
                    m_bSendSuccess = true;
                }
                catch (System.Exception ex)
                {
                    m_bSendSuccess = false;
                    NGUIDebug.Log(new object[]{"Send data exception ! - "+ex.ToString()});
                }
            }
            else
            {
                m_bSendSuccess = false;
            }
            return m_bSendSuccess;
        }

        /// <summary>
        /// Serializes the body first to learn its length, then writes the header before it: a
        /// 10-byte body gives a length field of 14.
        /// </summary>
        public bool SendPacket(NetPacket pck)
        {
            bool bSendSucc = true;
            SerialStream ss = new SerialStream();
            pck.OnWrite(ss);

            SerialStream ss2 = new SerialStream();
            UInt16 Id = pck.GetPktID();
            // The cast keeps only the low 16 bits, so a body of 65532 bytes or more wraps the
            // length.
            UInt16 sendLength = (ushort)(ss.Position + NET_HEADER_SIZE);
            ss2.value_serial(ref Id, true);
            ss2.value_serial(ref sendLength, true);

            MemoryStream streamData = new MemoryStream();
            streamData.Write(ss2.Buffer, 0, (int)ss2.Position);
            streamData.Write(ss.Buffer, 0, (int)ss.Position);
            bSendSucc = Send(streamData.ToArray());

            return bSendSucc;
        }
       
        public UInt16 ReceivePacket()
        {
            UInt16 uRev = 0;
            return uRev;
        }

        public bool IsConnect()
        {
            bool ret = false;
            lock (syncObject)
            {
                ret = (m_eState == NetState.NetState_Connect) ? true : false;
            }
            return ret;
        }
        public bool IsCut()
        {
            bool ret = false;
            lock (syncObject)
            {
                ret = (m_eState == NetState.NetState_Disconnect) ? true : false;
            }
            return ret;
        }

        /// <summary>
        /// Runs on the receive thread until a close is flagged or the socket is found disconnected;
        /// each pass reads once, appends, then dispatches every complete packet.
        /// </summary>
        public void ProcessReceive()
        {
            while (true)
            {
                // A deliberate close ends the loop silently, as aborting the thread did.
                if (m_bClosing)
                    break;
                if (m_Socket.Connected == false)
                 {
                     lock (syncObject)
                     {
                         m_eState = NetState.NetState_Disconnect;
                         
                     }
                     
                     Console.Write("与服务器断开连接!");
                     if(EvnNetConnectedError != null)
                     {
                        EvnNetConnectedError("与服务器断开连接!");
                     }
                     
                     break;
                 }
                byte[] receiveData = new byte[MAX_RECEIVE_BUFFER_SIZE];
                
                int lenRecv = 0;
                try
                {
                    // Blocks until data arrives, the socket closes or an error occurs; on an
                    // exception lenRecv stays 0, so the append below adds nothing.
                    lenRecv = m_Socket.Receive(receiveData, 0, MAX_RECEIVE_BUFFER_SIZE, 0);
                    // 0 bytes: the server closed the connection. Closing this end too lets the
                    // check above report the cut on the next pass.
                    if (lenRecv == 0)
                    {
                        m_Socket.Close();
                    }
                }
                catch (SocketException exp)
                {
                    // Only Shutdown and Disconnecting set the state here; other socket errors fall
                    // through and the loop goes round again.
                    if (exp.SocketErrorCode == SocketError.Shutdown || exp.SocketErrorCode == SocketError.Disconnecting)
                    {
                        lock (syncObject)
                        {
                            m_eState = NetState.NetState_Disconnect;
                        }
                    }
                }
                catch (ObjectDisposedException)
                {
                }

                // Appends after the valid bytes; stream contents beyond m_lRecvLength from earlier
                // passes are overwritten or ignored.
                m_streamReceiveBuffer.Seek(m_lRecvLength, SeekOrigin.Begin);
                m_streamReceiveBuffer.Write(receiveData,  0, lenRecv);
                m_lRecvLength += lenRecv;

                // Parsing starts only once a full 4-byte header is buffered.
                if (m_lRecvLength >= NET_HEADER_SIZE)
                {
                    long lCur = 0;
                    m_streamReceiveBuffer.Seek(0, SeekOrigin.Begin);
                    bool bHeaderIncomplete = false;
                    try
                    {
                        // Keeps four header bytes available at lCur. Example: 20 bytes holding a
                        // 14-byte packet and 6 bytes of one whose header says 10; the first
                        // passes, the second stops as incomplete because 14 + 10 > 20.
                        while (lCur <= m_lRecvLength - 4)
                        {
                            NetHeader stNetHeader;
                            byte[] arrayPacketID = new byte[4];
                            m_streamReceiveBuffer.Read(arrayPacketID, 0, 2);
                            stNetHeader.packet_id = BitConverter.ToUInt16(arrayPacketID, 0);

                            byte[] arrayHeadLength = new byte[4];
                            m_streamReceiveBuffer.Read(arrayHeadLength, 0, 2);
                            stNetHeader.head_length = BitConverter.ToUInt16(arrayHeadLength, 0);

                            // A length under 4 cannot cover its own header; lCur jumps to the end,
                            // so every buffered byte is dropped and framing restarts with the next
                            // data received.
                            if (stNetHeader.head_length < 4)
                            {
                                lCur = m_lRecvLength;
                                Debug.Log("tcp Client bad error !!!!!!");
                                break;
                            }
                           
                            // The packet has not fully arrived; it is kept for a later pass.
                            if (lCur + stNetHeader.head_length > m_lRecvLength)
                            {
                                bHeaderIncomplete = true;
                                break;
                            }
                            
                            if (ReceiveData != null)
                            {
                                // The array is head_length long, but only its first head_length -
                                // 4 bytes are filled with the body; the rest stay zero.
                                byte[] body = new byte[stNetHeader.head_length];
                                m_streamReceiveBuffer.Read(body, 0, stNetHeader.head_length - NET_HEADER_SIZE);
                                this.ReceiveData(this, (object)stNetHeader, stNetHeader.head_length, body);
                            }
                            lCur += stNetHeader.head_length;
                        }

                        // Moves the unparsed tail to the front. In the example above,
                        // m_lRecvLength becomes 20 - 14 = 6 and those 6 bytes are copied to offset
                        // 0.
                        if (m_lRecvLength > 0 && lCur > 0)
                        {
                            m_lRecvLength -= lCur;
                            if (m_lRecvLength > 0)
                            {
                                byte[] bufferLeft = new byte[m_lRecvLength];
                                if (bHeaderIncomplete)
                                {
                                    // After an incomplete packet, the stream sits 4 bytes past its
                                    // start because its header was read; stepping back makes the
                                    // kept bytes begin with that header.
                                    m_streamReceiveBuffer.Seek(-4, SeekOrigin.Current);
                                }
                                m_streamReceiveBuffer.Read(bufferLeft, 0, (int)m_lRecvLength);
                                m_streamReceiveBuffer.Seek(0, SeekOrigin.Begin);
                                m_streamReceiveBuffer.Write(bufferLeft, 0, (int)m_lRecvLength);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors during parsing, including those thrown by ReceiveData handlers,
                        // are logged, and the loop continues.
                        Debug.Log("Receive Message EXCEPTION! : " + ex.ToString());
                    }
                }
            }
        }


    }
}
