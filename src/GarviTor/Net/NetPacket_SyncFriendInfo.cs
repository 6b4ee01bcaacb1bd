/*
 * Serializes a counted list of society records followed by three int parameters. Each record has
 * eleven values: the nine of a NetPacket_SyncSociety record followed by bHaveNoRead and strImage.
 * OnRead appends records to arraySocietyInfo and then reads the parameters, and OnWrite emits them
 * in the same order.
 */
using GarviTor.Common;
using System.Collections.Generic;

namespace GarviTor.Net
{
    public class NetPacket_SyncFriendInfo : NetPacket
    {
		/// <summary>
		/// These come after the list on the wire, not before it. Clear leaves them unchanged, so a
		/// reused packet keeps their previous values until a read replaces them.
		/// </summary>
		public int nParameter1,nParameter2,nParameter3;
		public List<SocietyInfo>	arraySocietyInfo = new List<SocietyInfo>();
        
        public NetPacket_SyncFriendInfo()
        {
            Clear();
        }
        
        public NetPacket_SyncFriendInfo( ushort id )
            :base( id )
        {
            Clear();
        }
        
        public void Clear()
        {
			// Empties the existing list in place; OnRead appends, so call this before reading into
			// a reused packet.
			arraySocietyInfo.Clear();
        }
        
        public override bool OnRead( SerialStream stream )
        {
			int nCount = 0;
            stream.value_serial( ref (nCount), false );

			for (int i = 0; i < nCount; i++) {
	            SocietyInfo info = new SocietyInfo();
	            stream.value_serial( ref( info.strName ), false );
				stream.value_serial( ref (info.nLevel), false );
				stream.value_serial( ref (info.nProfessionSexuality), false );
				stream.value_serial( ref (info.nFlags), false );
				stream.value_serial( ref (info.nCemeteryLev), false );
				stream.value_serial( ref (info.nVip), false );
				stream.value_serial( ref (info.nFarmData), false );
				stream.value_serial( ref (info.nExterior), false );
				stream.value_serial( ref( info.strIcon ), false );
				stream.value_serial( ref( info.bHaveNoRead ), false );
				stream.value_serial( ref( info.strImage ), false );

				arraySocietyInfo.Add(info);
			}

            // The parameters come only after every record, so the reader must consume exactly
            // nCount records first; e.g. with nCount 2 the parameters start after the
            // twenty-second record value.
            stream.value_serial( ref( nParameter1 ), false );
            stream.value_serial( ref( nParameter2 ), false );
			stream.value_serial( ref( nParameter3 ), false );
			
            return true;
        }
        
        public override bool OnWrite( SerialStream stream )
        {
			int nCount = arraySocietyInfo.Count;
			stream.value_serial( ref nCount, true );
			foreach(SocietyInfo info in arraySocietyInfo) {
	            stream.value_serial( ref( info.strName ), true );
				stream.value_serial( ref (info.nLevel), true );
				stream.value_serial( ref (info.nProfessionSexuality), true );
				stream.value_serial( ref (info.nFlags), true );
				stream.value_serial( ref (info.nCemeteryLev), true );
				stream.value_serial( ref (info.nVip), true );
				stream.value_serial( ref (info.nFarmData), true );
				stream.value_serial( ref (info.nExterior), true );
				stream.value_serial( ref( info.strIcon ), true );
				stream.value_serial( ref( info.bHaveNoRead ), true );
				stream.value_serial( ref( info.strImage ), true );
			}
			
			stream.value_serial( ref( nParameter1 ), true );
			stream.value_serial( ref( nParameter2 ), true );
			stream.value_serial( ref( nParameter3 ), true );
			
            return true;
        }
    }
}
