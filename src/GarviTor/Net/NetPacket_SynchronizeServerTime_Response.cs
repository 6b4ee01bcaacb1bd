/*
 * Carries a client time and a server time as two ulongs, serialized in that order in both
 * directions and zeroed through Clear by both constructors.
 */
namespace GarviTor.Net
{
	public class NetPacket_SynchronizeServerTime_Response : NetPacket
	{
		public ulong timeClient ;
		public ulong timeServer ;
		
		
		public NetPacket_SynchronizeServerTime_Response()
		{
			Clear();
		}
		public NetPacket_SynchronizeServerTime_Response(ushort id) : base(id)
		{
			Clear();
		}
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref timeClient, false);
			stream.value_serial(ref timeServer, false);
			return true;
		}
		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref timeClient, true);
			stream.value_serial(ref timeServer, true);
			return true;
		}
		public void Clear()
		{
			timeClient = 0;
			timeServer = 0;
		}
	}

}
