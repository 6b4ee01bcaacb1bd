/*
 * Decodes store page listings, full store data and popup message text from a SerialStream. The
 * OnWrite overrides here return true without writing anything. Store goods are StoreGoodsAttribute
 * records, read with sixteen fields each in the page response and seven in the full-store message.
 * MailListUnit only holds mail fields.
 */
using System.Collections.Generic;

using GarviTor.Common;

namespace GarviTor.Net {
	public class NetPacket_AskShopGoodsRt : NetPacket
	{
		public byte m_yPageType;
		public int m_nPageType;
		public int m_nTotalGoodsNum;
		public List<StoreGoodsAttribute> mapGoods;

		public NetPacket_AskShopGoodsRt()
		{
			Clear();
		}

		public NetPacket_AskShopGoodsRt(ushort id) : base(id)
		{
			Clear();
		}

		public void Clear()
		{
			m_nTotalGoodsNum = 0;
			m_nPageType = 0;
			m_yPageType = 0;
			mapGoods = new List<StoreGoodsAttribute>();
		}

		public override bool OnRead(SerialStream stream)
		{
			int iCount = 0 ;
			
			stream.value_serial(ref m_yPageType, false);
			stream.value_serial(ref m_nPageType, false);
			stream.value_serial(ref m_nTotalGoodsNum, false);
			// iCount sizes the loop. m_nTotalGoodsNum is read just before it as a separate value
			// and is not used to size anything here.
			stream.value_serial(ref iCount, false);
			
			for (int i = 0; i < iCount; i++)
			{
				StoreGoodsAttribute item = new StoreGoodsAttribute();
				stream.value_serial(ref item.nGoodsID, false);
				stream.value_serial(ref item.nAttrItemID, false);
				stream.value_serial(ref item.nGoodsOldPrice, false);
				stream.value_serial(ref item.nStorePageId, false);
				stream.value_serial(ref item.nGoodsIndex, false);
				stream.value_serial(ref item.strIconPath, false);
				stream.value_serial(ref item.strguid, false);
				stream.value_serial(ref item.strDescription, false);
				stream.value_serial(ref item.yMoneyType, false);
				stream.value_serial(ref item.isHot, false);
				stream.value_serial(ref item.nDiscountedPrice, false);
				stream.value_serial(ref item.nHostSexType, false);
				stream.value_serial(ref item.nGoodsType, false);
				stream.value_serial(ref item.nGameObjectParameter, false);
				stream.value_serial(ref item.isOwn, false);
				stream.value_serial(ref item.strParameter, false);
				mapGoods.Add(item);
			}

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			return true;
		}
	}

	/// 所有商品
	public class NetPacket_StoreAll : NetPacket
	{
		/// 商店的必要数据
		public ZSStoreGoodsData data = new ZSStoreGoodsData();

		public NetPacket_StoreAll()
		{
			data.Clear();
		}

		/// <summary>
		/// Unlike the parameterless constructor, this one does not call data.Clear, so data is left
		/// as its own initializer created it.
		/// </summary>
		public NetPacket_StoreAll(ushort id) : base(id)
		{
		}

		public override bool OnRead(SerialStream stream)
		{
			int nPageCount = 0 ;
			int nGoodsCount = 0 ;

			// Both counts come before either list. With nPageCount 2 and nGoodsCount 3, the stream
			// holds the two counts, two index-and-title pairs, then three seven-field goods
			// records.
			stream.value_serial(ref nPageCount, false);
			stream.value_serial(ref nGoodsCount, false);

			for (int i = 0; i < nPageCount; i++)
			{
				ZSStorePageInfo storePageInfo = new ZSStorePageInfo();
				stream.value_serial(ref storePageInfo.nPageIndex, false);
				stream.value_serial(ref storePageInfo.strPageTitle, false);
				data.arrayPage.Add(storePageInfo);
			}

			for (int i = 0; i < nGoodsCount; i++)
			{
				StoreGoodsAttribute item = new StoreGoodsAttribute();
				stream.value_serial(ref item.nGoodsID, false);
				stream.value_serial(ref item.nAttrItemID, false);
				stream.value_serial(ref item.nGoodsOldPrice, false);
				stream.value_serial(ref item.nStorePageId, false);
				stream.value_serial(ref item.nGoodsIndex, false);
				stream.value_serial(ref item.strIconPath, false);
				stream.value_serial(ref item.strguid, false);
				data.mapGoods.Add(item);
			}

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			return true;
		}
	}

	public class MailListUnit:Infobase
	{
		public long		id;
		public string 	strTypename;
		public string 	strTitle;
		public string 	strMsg;
		public byte		eSenderSex;
		public string 	strSenderName;
		public string 	strIcon;
		public string 	strImageUrl;
		public byte		bRead;
		public ulong	m_tCreateTime;// 发送时间
	}

	/// 消息框
	public class NetPacket_Tipinfo : NetPacket
	{
		public long id;
		public string	strTypename;
		public string	strTitle;
		public string	strMsg;
		public string	strParames;// 解析字符串
		public string	strSenderName;// 发送者的名字
		public string	strSendIcon;
		public byte		eSex;// 性别
		public string	strSendImageUrl;
		
		/// <summary>
		/// Sets every string to empty so that a packet that is never read holds no null text.
		/// </summary>
		public NetPacket_Tipinfo()
		{
			id = 0;
			eSex = 0 ;
			strTypename = string.Empty;
			strTitle = string.Empty ;
			strMsg = string.Empty ;
			strParames = string.Empty ;
			strSenderName = string.Empty ;
			strSendIcon = string.Empty ;
			strSendImageUrl = string.Empty ;
		}

		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref id, false);
			stream.value_serial(ref strTypename, false);
			stream.value_serial(ref strTitle, false);
			stream.value_serial(ref strMsg, false);
			stream.value_serial(ref strParames, false);
			stream.value_serial(ref strSenderName, false);
			stream.value_serial(ref strSendIcon, false);
			// eSex is read after strSendIcon, not in declaration order.
			stream.value_serial(ref eSex, false);
			stream.value_serial(ref strSendImageUrl, false);
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			return true;
		}
	}

}
