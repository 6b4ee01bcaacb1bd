/*
 * Client and server exchange shop pages. The two request packets only write, serializing their
 * public fields in a fixed order. The response packet only reads a page header, two preselection
 * IDs and a counted list of StoreGoodsAttribute records. Callers set the request fields before
 * sending, and the response list grows with each read.
 */
using GarviTor.Common;
using GarviTor.UI;
using System.Collections.Generic;

namespace GarviTor.Net {
	//向服务器请求商城数据包
	public class NetPacket_ShopGoodsInfoRequest : NetPacket {
		
		public byte ySexType;
		public byte yGoodsType;
		public uint uPageIndex; //请求分页信息和分类信息
		public uint uGoodsCountPerPage;
		public byte yHotGoods; //请求热销商品
		public byte ySaleGoods; //请求特价商品
		
		public NetPacket_ShopGoodsInfoRequest() {
		}
		
		public NetPacket_ShopGoodsInfoRequest( ushort id ) : base( id ) {
		}
		
		override
		public bool OnRead( SerialStream stream ) {
			return true;
		}
		
		override
		public bool OnWrite( SerialStream stream ) {
			// Six fields are written in this order. The server reads them positionally, so
			// reordering them or changing a field's type changes the bytes it sees.
			stream.value_serial( ref ySexType, true );
			stream.value_serial( ref yGoodsType, true );
			stream.value_serial( ref uPageIndex, true );
			stream.value_serial( ref uGoodsCountPerPage, true );
			stream.value_serial( ref yHotGoods, true );
			stream.value_serial( ref ySaleGoods, true );
			return true;
		}
	}
	//向服务器请求商城数据包2
	public class NetPacket_ShopGoodsInfoResponse : NetPacket {
		/// <summary>
		/// Header values filled by OnRead; both constructors zero roomType.
		/// </summary>
		public uint totalCount;
		public uint pageIndex;
		public uint roomType;
		public List<StoreGoodsAttribute> arrayShopGoodsInfo = new List<StoreGoodsAttribute>();
  
		/// <summary>
		/// Holds -1 until OnRead replaces it with the server's value; a negative value means no
		/// default selection is applied.
		/// </summary>
		public int nSelectedGoodsID=-1;//用于服务器传给客户端当前应该在哪个分页选中该推荐商品
		public int nSelectedCategoryID = -1;//用于服务器传给客户端满足服务器选中商品的分页
		public NetPacket_ShopGoodsInfoResponse() {
			roomType = 0;
		}
		
		public NetPacket_ShopGoodsInfoResponse( ushort id ) : base( id ) {
			roomType = 0;
		}
		override
		public bool OnRead( SerialStream stream ) {
			stream.value_serial( ref totalCount, false ); //总数量
			stream.value_serial( ref pageIndex, false );
			stream.value_serial( ref roomType, false ); //roomtype
			int Count = 0;
			// The item count is read before the two selection IDs, even though the items come
			// after them, so these three reads must stay in this order.
			stream.value_serial( ref Count, false );
			stream.value_serial( ref nSelectedGoodsID, false ); //用于默认选择某个衣服分页，如果是负数，则不做任何默认反馈
			stream.value_serial( ref nSelectedCategoryID, false ); //用于默认进入下分页，如果是负数，则不做任何默认反馈
			// Each item reads sixteen fields; a Count of zero or less leaves arrayShopGoodsInfo
			// unchanged.
			for( int nIndex = 0; nIndex < Count; nIndex++ ) {
				StoreGoodsAttribute m_ShopGoodsInfo = new StoreGoodsAttribute();
				stream.value_serial( ref m_ShopGoodsInfo.nGoodsID, false );
				stream.value_serial( ref m_ShopGoodsInfo.nAttrItemID, false );
				stream.value_serial( ref m_ShopGoodsInfo.nGoodsOldPrice, false );
				stream.value_serial( ref m_ShopGoodsInfo.nStorePageId, false );
				stream.value_serial( ref m_ShopGoodsInfo.nGoodsIndex, false );
				stream.value_serial( ref m_ShopGoodsInfo.strIconPath, false );
				stream.value_serial( ref m_ShopGoodsInfo.strguid, false );
				stream.value_serial( ref m_ShopGoodsInfo.strDescription, false );
				stream.value_serial( ref m_ShopGoodsInfo.yMoneyType, false );
				stream.value_serial( ref m_ShopGoodsInfo.isHot, false );
				stream.value_serial( ref m_ShopGoodsInfo.nDiscountedPrice, false );
				stream.value_serial( ref m_ShopGoodsInfo.nHostSexType, false );
				stream.value_serial( ref m_ShopGoodsInfo.nGoodsType, false );
				stream.value_serial(ref m_ShopGoodsInfo.nGameObjectParameter, false);
                stream.value_serial( ref m_ShopGoodsInfo.isOwn, false );
				stream.value_serial(ref m_ShopGoodsInfo.strParameter, false);
				arrayShopGoodsInfo.Add( m_ShopGoodsInfo );
			}
			return true;
		}
		
		override
		public bool OnWrite( SerialStream stream ) {
			return true;
		}
	}
	
	//向服务器请求3D衣服商城数据包
	public class NetPacket_ShopGoodsClothesInfoRequest : NetPacket {
		
		public byte ySexType;
		public uint uPageIndex; //请求分页信息和分类信息
		public uint uGoodsCountPerPage;
		public uint uCategoryIndex;
		public uint uRoomType;
		public uint uGoodsType;
		/// <summary>
		/// Starts at -1 and is sent as a signed int, last in OnWrite.
		/// </summary>
		public int nDefaultSelectedGoodsID=-1;
		
		public NetPacket_ShopGoodsClothesInfoRequest() {
		}
		
		public NetPacket_ShopGoodsClothesInfoRequest( ushort id ) : base( id ) {
		}
		
		override
		public bool OnRead( SerialStream stream ) {
			return true;
		}
		
		override
		public bool OnWrite( SerialStream stream ) {
			// Seven fields go out in declaration order, ending with the default selected goods ID.
			stream.value_serial( ref ySexType, true );
			stream.value_serial( ref uPageIndex, true );
			stream.value_serial( ref uGoodsCountPerPage, true );
			stream.value_serial( ref uCategoryIndex, true );
			stream.value_serial( ref uRoomType, true );
 			stream.value_serial( ref uGoodsType, true );
		    stream.value_serial(ref nDefaultSelectedGoodsID, true);
			return true;
		}
	}
}
