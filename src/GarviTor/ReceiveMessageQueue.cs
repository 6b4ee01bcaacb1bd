/*
 * Buffers packets raised by a TCP client's ReceiveData event and hands them out later.
 * OnReceiveMessage wraps the header and payload and enqueues them under a lock on the queue.
 * ProcessData takes everything queued and raises the static EvnOnReceiveMessageFromServer for each
 * packet with its packet id and payload. Because of the lock, the event source and the consumer
 * can run on different threads.
 */
using System.Collections.Generic;

namespace GarviTor
{
    public class ReceivePacketData
    {
        public Net.NetHeader netHeader;
        public byte[] packetData;
    }

    public class ReceiveMessageQueue
    {
        private Queue<ReceivePacketData> queueReceivePacketData = new Queue<ReceivePacketData>();

        public ReceiveMessageQueue()
        {
            queueReceivePacketData.Clear();
        }

        /// <summary>
        /// Only this constructor attaches to a client. A queue made with the parameterless form, or
        /// with null, receives nothing through the event.
        /// </summary>
        public ReceiveMessageQueue(Net.TcpClient tcpClient)
        {
            if( tcpClient != null )
            {
                tcpClient.ReceiveData += new Net.NETCLIENT_EVENT( OnReceiveMessage );
            }
        }

        public static event Delegate_ReceiveMessageFromServer EvnOnReceiveMessageFromServer;
        /// <summary>
        /// Takes one packet, or null when the queue is empty, without raising the event.
        /// </summary>
        public ReceivePacketData GetReceivePacketData()
        {
            ReceivePacketData receivePacketData = null;

            lock( queueReceivePacketData )
            {
                if( queueReceivePacketData.Count > 0 )
                {
                    receivePacketData = queueReceivePacketData.Dequeue();
                }
            }
            return receivePacketData;
        }

        public int ProcessData()
        {
            int nPacket = 0;

            Queue<ReceivePacketData> tmpQueueReceivePacketData = null;
            lock( queueReceivePacketData )
            {
                // The queue is copied and cleared under the lock, so handlers run without holding
                // it; packets arriving meanwhile wait for the next call.
                tmpQueueReceivePacketData = new Queue<ReceivePacketData>( queueReceivePacketData.ToArray() );
                queueReceivePacketData.Clear();
            }

            while( tmpQueueReceivePacketData.Count > 0 )
            {
                ReceivePacketData receivePacketData = tmpQueueReceivePacketData.Dequeue();
                // Packets taken while no handler is subscribed are discarded and not counted in
                // the result.
                if( receivePacketData != null && EvnOnReceiveMessageFromServer != null )
                {
                    EvnOnReceiveMessageFromServer.Invoke(receivePacketData.netHeader.packet_id, receivePacketData.packetData);
                    nPacket++;
                }
            }
            return nPacket;
        }

        public int GetReceivePacketCount()
        {
            int nCount = 0;
            lock( queueReceivePacketData )
            {
                nCount = queueReceivePacketData.Count;
            }
            return nCount;
        }
        #region  OnReceiveMessage

        void OnReceiveMessage( Net.TcpClient client, object data, int nLength, byte[] packetData )
        {
            ReceivePacketData receivePacketData = new ReceivePacketData();
            receivePacketData.netHeader = (Net.NetHeader)data;
            receivePacketData.packetData = packetData;

            lock( queueReceivePacketData )
            {
                queueReceivePacketData.Enqueue( receivePacketData );
            }
        }
        #endregion
    }
}
