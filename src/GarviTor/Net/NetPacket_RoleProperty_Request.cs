/*
 * Defines a packet whose body is empty: Clear has no state to reset, and OnRead and OnWrite leave
 * the stream untouched and return true.
 */
namespace GarviTor.Net
{
    public class NetPacket_RoleProperty_Request : NetPacket
    {
		public NetPacket_RoleProperty_Request()
		{
			Clear();
		}
          
        public NetPacket_RoleProperty_Request( ushort id )
            :base( id )
        {
            Clear();
        }
        
        public void Clear()
        {
        }

        public override bool OnRead( SerialStream stream )
        {
            return true;
        }
        
        public override bool OnWrite( SerialStream stream )
        {
            return true;
        }
    }
}
