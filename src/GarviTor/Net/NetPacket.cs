/*
 * Base network packet that stores a 16-bit packet ID given to its constructor; OnRead and OnWrite
 * return false here, so each concrete packet must override them to read or write its own fields
 * through a SerialStream.
 */
using System.Runtime.InteropServices;
using System;

namespace GarviTor.Net
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class NetPacket
    {
        protected ushort m_PacketID;

        public NetPacket()
        {
        }

        public NetPacket(ushort id)
        {
            m_PacketID = id;
        }

        public ushort GetPktID()
        {
            return m_PacketID;
        }

        public virtual bool OnRead(SerialStream stream)
        {
            return false;
        }

        public virtual bool OnWrite(SerialStream stream)
        {
            return false;
        }
    }
}
