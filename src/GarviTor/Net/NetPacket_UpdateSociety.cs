/*
 * Serializes one society entry as a name, a short level, five byte values and a head-icon string,
 * in the order strName, nLevel, nProfessionSexuality, nFlags, nCemeteryLev, nVip, nFarmData,
 * strHeadIcon.
 */
using GarviTor.Common;

namespace GarviTor.Net
{
    public class NetPacket_UpdateSociety : NetPacket
    {
        public string strName;
        public uint nExterior;
		public short nLevel;
		public byte nProfessionSexuality;
		public byte nCemeteryLev;
		/// <summary>
		/// Declared after nCemeteryLev but sent before it. The order in OnRead and OnWrite is what
		/// the wire follows, not the declaration order.
		/// </summary>
		public byte nFlags;
		public byte nVip;
		public byte nFarmData;
		public string strHeadIcon;
        
        public NetPacket_UpdateSociety()
        {
            Clear();
        }
        
        public NetPacket_UpdateSociety( ushort id )
            :base( id )
        {
            Clear();
        }
        
        public void Clear()
        {
            // Only strName is reset here. The numeric fields and strHeadIcon keep earlier values
            // on a reused packet, or the C# defaults 0 and null on a new one.
            strName = string.Empty;
        }
        
        public override bool OnRead( SerialStream stream )
        {
            stream.value_serial( ref( strName ), false );
			stream.value_serial( ref (nLevel), false );
			stream.value_serial( ref (nProfessionSexuality), false );
			stream.value_serial( ref (nFlags), false );
			stream.value_serial( ref (nCemeteryLev), false );
			stream.value_serial( ref (nVip), false );
			stream.value_serial( ref (nFarmData), false );
			stream.value_serial( ref( strHeadIcon ), false );
            return true;
        }
        
        public override bool OnWrite( SerialStream stream )
        {
            stream.value_serial( ref( strName ), true );
			stream.value_serial( ref (nLevel), true );
			stream.value_serial( ref (nProfessionSexuality), true );
			stream.value_serial( ref (nFlags), true );
			stream.value_serial( ref (nCemeteryLev), true );
			stream.value_serial( ref (nVip), true );
			stream.value_serial( ref (nFarmData), true );
			stream.value_serial( ref( strHeadIcon ), true );
			
            return true;
        }
    }
}
