/*
 * Serializes six values in the order btBuddy, btWallet, btUseway, nSlot, btGoldCoin, btPaperMoney:
 * five bytes, with the uint nSlot in fourth place.
 */
namespace GarviTor.Net
{
    public class NetPacket_WalletUseGoods : NetPacket
    {
		public byte btBuddy;
		public byte btWallet;
		public byte btUseway;
		public uint nSlot;
		public byte btGoldCoin;
		public byte btPaperMoney;

		public NetPacket_WalletUseGoods()
        {
            Clear();
        }
        
        public NetPacket_WalletUseGoods( ushort id )
            :base( id )
        {
            Clear();
        }
        
        public override bool OnRead( SerialStream stream )
        {
			// The field order here must match OnWrite exactly, since each call takes the next
			// value from the stream.
			stream.value_serial( ref( btBuddy ), false );
			stream.value_serial( ref( btWallet ), false );
			stream.value_serial( ref( btUseway ), false );
			stream.value_serial( ref( nSlot ), false );
			stream.value_serial( ref( btGoldCoin ), false );
			stream.value_serial( ref( btPaperMoney ), false );
            return true;
        }
        
        public override bool OnWrite( SerialStream stream )
        {
            stream.value_serial( ref( btBuddy ), true );
			stream.value_serial( ref( btWallet ), true );
			stream.value_serial( ref( btUseway ), true );
			stream.value_serial( ref( nSlot ), true );
			stream.value_serial( ref( btGoldCoin ), true );
			stream.value_serial( ref( btPaperMoney ), true );
			
            return true;
        }

		/// <summary>
		/// Zeroes all six fields. OnRead overwrites every one of them, so no value from before a
		/// read survives it.
		/// </summary>
		public void Clear()
		{
			btBuddy = 0;
			btWallet = 0;
			btUseway = 0;
			nSlot = 0;
			btGoldCoin = 0;
			btPaperMoney = 0;
		}
    }
}
