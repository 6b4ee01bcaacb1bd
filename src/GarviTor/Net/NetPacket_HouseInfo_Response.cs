/*
 * Serializes a character ID string followed by the house ID held in a HouseInfo. Only nHouseID of
 * that object goes on the wire, and OnRead and OnWrite use the same two-value order.
 */
using UnityEngine;
using GarviTor.Common; 

namespace GarviTor.Net
{
	public class NetPacket_HouseInfo_Response : NetPacket
	{

		public NetPacket_HouseInfo_Response()
		{
			Clear();
		}
		
		public NetPacket_HouseInfo_Response( ushort id )
			:base( id )
		{
			Clear();
		}
		
		public void Clear()
		{
			strCharacterID = string.Empty;
			// Clear replaces houseInfo with a new HouseInfo, resetting nHouseID before the next
			// read.
			houseInfo = new HouseInfo();

		}
		
		public override bool OnRead( SerialStream stream )
		{
			stream.value_serial( ref strCharacterID, false );
			stream.value_serial( ref houseInfo.nHouseID, false );
	
			return true;
		}
		
		public override bool OnWrite( SerialStream stream )
		{
			stream.value_serial( ref strCharacterID, true );
			stream.value_serial( ref houseInfo.nHouseID, true );
			return true;
		}
		
		public string			strCharacterID;
		public HouseInfo		houseInfo; 
	}
}
