/*
 * Carries one string, characterName, which is the whole packet body in both OnRead and OnWrite.
 */
namespace GarviTor.Net
{
	public class NetPacket_HouseInfo_Request : NetPacket
	{
		public NetPacket_HouseInfo_Request()
		{
			Clear();
		}
		
		public NetPacket_HouseInfo_Request( ushort id )
			:base( id )
		{
			Clear();
		}
		
		public void Clear()
		{
			// Reset to an empty string rather than null, so a packet sent without setting a name
			// serializes an empty string.
			characterName = string.Empty;
		}
		
		public override bool OnRead( SerialStream stream )
		{
			stream.value_serial( ref characterName, false );
			return true;
		}
		
		public override bool OnWrite( SerialStream stream )
		{
			stream.value_serial( ref characterName, true );
			return true;
		}
		
		public string	characterName;

	}
}
