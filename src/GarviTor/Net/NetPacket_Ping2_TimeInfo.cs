/*
 * A packet bound to the NetPacketDef.Ping2_TimeInfo id that carries a UInt64 client time, four
 * floats and an int frame count, read and written in one shared order.
 */
using System;

namespace GarviTor.Net
{
	public class NetPacket_Ping2_TimeInfo : NetPacket
	{

		public NetPacket_Ping2_TimeInfo()
			: base((ushort)NetPacketDef.Ping2_TimeInfo)
		{

			Clear();

		}

		public void Clear()
		{
			m_nClientTime = 0;
			// Every field is zeroed, including m_ftimeScale, so a cleared packet reports a scale
			// of 0.
			m_fdeltaTime = 0f;
			m_frealtimeSinceStartup = 0f;
			m_ftime = 0f;
			m_ftimeScale = 0f;
			m_nframeCount = 0;
		}

		public override bool OnRead(SerialStream stream)
		{
			// Order is m_nClientTime, m_fdeltaTime, m_frealtimeSinceStartup, m_ftime,
			// m_ftimeScale, m_nframeCount, and OnWrite must keep the same order.
			stream.value_serial(ref m_nClientTime, false);
			stream.value_serial(ref m_fdeltaTime, false);
			stream.value_serial(ref m_frealtimeSinceStartup, false);
			stream.value_serial(ref m_ftime, false);
			stream.value_serial(ref m_ftimeScale, false);
			stream.value_serial(ref m_nframeCount, false);
		
				return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref m_nClientTime, true);
			stream.value_serial(ref m_fdeltaTime, true);
			stream.value_serial(ref m_frealtimeSinceStartup, true);
			stream.value_serial(ref m_ftime, true);
			stream.value_serial(ref m_ftimeScale, true);
			stream.value_serial(ref m_nframeCount, true);

			return true;
		}

		public UInt64 m_nClientTime;
		public float m_fdeltaTime;
		public float m_frealtimeSinceStartup;
		public float m_ftime;
		public float m_ftimeScale;
		public int m_nframeCount;
	}

}
