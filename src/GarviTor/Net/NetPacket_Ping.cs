/*
 * A packet bound to the NetPacketDef.Ping id that moves m_nClientTime and then m_nServerTime, both
 * UInt64, through SerialStream in the same order for reading and writing.
 */
using System;

namespace GarviTor.Net
{
	public class NetPacket_Ping : NetPacket
	{

		public NetPacket_Ping()
			: base((ushort)NetPacketDef.Ping)
		{

			Clear();

		}

		public void Clear()
		{
			m_nClientTime = 0;
			m_nServerTime = 0;

		}

		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref m_nClientTime, false);
			stream.value_serial(ref m_nServerTime, false);


			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref m_nClientTime, true);
			stream.value_serial(ref m_nServerTime, true);

			return true;
		}

		public UInt64 m_nClientTime;
		public UInt64 m_nServerTime;
	}

}
