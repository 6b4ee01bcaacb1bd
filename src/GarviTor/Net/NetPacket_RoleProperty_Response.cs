/*
 * Serializes four ints in the order nMoney, nGold, nAddMoney, nAddGold, and OnRead and OnWrite use
 * that same order.
 */
namespace GarviTor.Net
{
    public class NetPacket_RoleProperty_Response : NetPacket
    {
		public NetPacket_RoleProperty_Response()
		{
			Clear();
		}
          
        public NetPacket_RoleProperty_Response( ushort id )
            :base( id )
        {
            Clear();
        }
        
        public void Clear()
        {
            // Only the two totals are reset here. nAddMoney and nAddGold start at the C# default 0
            // on a new packet and otherwise keep their last values until a read overwrites them.
            nMoney = 0;
            nGold = 0;
        }

        public override bool OnRead( SerialStream stream )
        {
            stream.value_serial( ref( nMoney ), false );
            stream.value_serial( ref( nGold ), false );
            stream.value_serial( ref( nAddMoney ), false );
            stream.value_serial( ref( nAddGold ), false );
            return true;
        }
        
        public override bool OnWrite( SerialStream stream )
        {
            stream.value_serial( ref( nMoney ), true );
            stream.value_serial( ref( nGold ), true );
            stream.value_serial( ref( nAddMoney ), true );
            stream.value_serial( ref( nAddGold ), true );
            return true;
        }
        
        public int		nMoney;
        public int		nGold;
        public int		nAddMoney;
        public int		nAddGold;
    }
}
