/*
 * Buffers outgoing packets in a lock-guarded FIFO. SendPacket only enqueues, and ProcessSend hands
 * packets, one per call, to the TCP client of the game's NetPacketManager while that client is
 * connected.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarviTor
{
    public class SendMessageQueue
    {
        Net.NetPacket currentSendPacket;
        private Queue<Net.NetPacket> queueSendNetPacket = new Queue<Net.NetPacket>();

        public SendMessageQueue()
        {
            queueSendNetPacket.Clear();
        }

        /// <summary>
        /// Returns the number of outgoing packets still queued, not counting a packet held for
        /// retry.
        /// </summary>
        public int GetReceivePacketCount()
        {
            int nCount = 0;
            lock( queueSendNetPacket )
            {
                nCount = queueSendNetPacket.Count;
            }
            return nCount;
        }

        /// <summary>
        /// Sends at most one packet per call. A packet whose send fails is kept in
        /// currentSendPacket and retried next call before any further packet is dequeued.
        /// </summary>
        public void ProcessSend()
        {
            lock( queueSendNetPacket )
            {
                var packetmanager = Game.Instance().NetPacketManager;
                // With no manager or no connection nothing is dequeued, so packets keep their
                // order until the link returns.
                if(packetmanager != null && packetmanager.GetTcpClient().IsConnect())
                {
                    if(currentSendPacket == null && queueSendNetPacket.Count > 0)
                    {
                        currentSendPacket = queueSendNetPacket.Dequeue();
                    }

                    if(currentSendPacket != null && packetmanager.GetTcpClient().SendPacket(currentSendPacket))
                    {
                        currentSendPacket = null;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the next queued packet without sending it. A packet already held for retry is
        /// not returned.
        /// </summary>
        public Net.NetPacket GetReceivePacketData()
        {
            Net.NetPacket receivePacketData = null;

            lock( queueSendNetPacket )
            {
                if( queueSendNetPacket.Count > 0 )
                {
                    receivePacketData = queueSendNetPacket.Dequeue();
                }
            }
            return receivePacketData;
        }

        /// <summary>
        /// Only enqueues; nothing is sent until ProcessSend runs.
        /// </summary>
        public void SendPacket( Net.NetPacket packt )
        {
            lock(queueSendNetPacket)
            {
                queueSendNetPacket.Enqueue( packt );
            }
        }
    }
}
