/*
 * Serializes a counted list of society records, nine values each: strName, nLevel,
 * nProfessionSexuality, nFlags, nCemeteryLev, nVip, nFarmData, nExterior and strIcon. OnRead
 * appends decoded records to arraySocietyInfo, and OnWrite emits the list's count and then each
 * record in the same order.
 */
using GarviTor.Common;
using System.Collections.Generic;

namespace GarviTor.Net
{
    public class NetPacket_SyncSociety : NetPacket
    {
		/// <summary>
		/// Created at declaration and kept for the packet's lifetime. Clear empties it in place, so
		/// code holding the list sees it emptied.
		/// </summary>
		public List<SocietyInfo>	arraySocietyInfo = new List<SocietyInfo>();
        
        public NetPacket_SyncSociety()
        {
            Clear();
        }
        
        public NetPacket_SyncSociety( ushort id )
            :base( id )
        {
            Clear();
        }
        
        public void Clear()
        {
			arraySocietyInfo.Clear();
        }
        
        public override bool OnRead( SerialStream stream )
        {
			int nCount = 0;
            // Reading appends without clearing, and a count of 0 adds nothing and reads nothing
            // further.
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

				arraySocietyInfo.Add(info);
			}

            return true;
        }
        
        public override bool OnWrite( SerialStream stream )
        {
			int nCount = arraySocietyInfo.Count;
			// The count is written as int, matching the int that OnRead reads back.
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
			}
			
            return true;
        }
    }
}
