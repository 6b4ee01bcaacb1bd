/*
 * Reads and writes messages for scene loading, inventory slots, shop pages, backpack pages and
 * store purchases through SerialStream.value_serial. It reads with the flag false and writes with
 * it true. Most packets serialize the same fields in the same order in both directions. The wallet
 * packets are the exception: NetPacket_WalletSlotNumber makes one field depend on another, and the
 * slot-changed and wallet-sync packets fill GoodsNetDefine records from the stream. GoodsNetDefine
 * is a plain field holder whose wire order is set by those read sequences, not by its declaration
 * order.
 */
namespace GarviTor.Net {
	public class NetPacket_SceneLoadSucessful : NetPacket
	{
		/// <summary>
		/// Private, so it is reachable only through the stream. Clear sets it to -1 until OnRead
		/// replaces it.
		/// </summary>
		int sceneID;
		public NetPacket_SceneLoadSucessful()
		{
			Clear();
		}
		
		public NetPacket_SceneLoadSucessful(ushort id) : base(id)
		{
			Clear();
		}
		
		public void Clear()
		{
			sceneID = -1;
		}
		
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref sceneID, false);
			return true;
		}
		
		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref sceneID, true);
			return true;
		}
	}
	/// <summary>
	/// Carries a slot header and, only for an occupied slot, an item count.
	/// </summary>
	public class NetPacket_WalletSlotNumber : NetPacket
	{
		public byte btBuddy;					// 包裹类型 背包 本地 好友《Client---Client Only》
		public byte btWallet;					// 包裹类型 物品 装备《Client---Client Only》
		public byte btInfoNum;					// 每个仓库最大格子限制《Client---Client Only》
		public int nSlot;						// 空为-1
		public uint nNumber;					// 物品数量
		 
		public NetPacket_WalletSlotNumber()
		{
			Clear();
		}
		
		public NetPacket_WalletSlotNumber(ushort id) : base(id)
		{
			Clear();
		}
		
		/// <summary>
		/// Does nothing, so fields keep their construction defaults or the values from an earlier
		/// read.
		/// </summary>
		public void Clear()
		{
	
		}
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref btBuddy, false);
			stream.value_serial(ref btWallet, false);
			stream.value_serial(ref btInfoNum, false);
		
			// nSlot is always serialized, and nNumber follows only when nSlot is 0 or more. With
			// nSlot 4 the stream carries the three bytes, 4, then the count. With nSlot -1 it ends
			// after the slot, and nNumber keeps its earlier value.
			stream.value_serial(ref nSlot, false);			
			if(nSlot >= 0)
			{
				stream.value_serial(ref nNumber, false);
			}			
			return true;
		}	
		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref btBuddy, true);
			stream.value_serial(ref btWallet, true);
			stream.value_serial(ref btInfoNum, true);
				
			stream.value_serial(ref nSlot, true);			
			if(nSlot >= 0)
			{
				stream.value_serial(ref nNumber, true);
			}			
			return true;
		}
	}		
	public class ShopPageGoods : NetPacket
	{
		public byte m_yPageType;
		public int m_nPageIndex;

		public ShopPageGoods()
		{
			Clear();
		}
		
		public ShopPageGoods(ushort id) : base(id)
		{
			Clear();
		}
		
		public void Clear()
		{
			m_nPageIndex = 0 ;
			m_yPageType = 0;
		}
		
		public override bool OnRead(SerialStream stream)
		{
			// Page index goes on the wire before page type, although m_yPageType is declared
			// first.
			stream.value_serial(ref m_nPageIndex, false);
			stream.value_serial(ref m_yPageType, false);
			
			return true;
		}
		
		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref m_nPageIndex, true);
			stream.value_serial(ref m_yPageType, true);
			return true;
		}
	}
	/// <summary>
	/// Filled field by field by the wallet packets. Its 24 fields travel in the order of those read
	/// sequences, ending with strActFile then bCanUse, so a new field must be added to every read
	/// sequence at the same position.
	/// </summary>
	public class GoodsNetDefine
	{
		public uint nPrototype ;
		public uint nSlot;
		public uint nStackDurable;
		public uint nID;
		public string strguid;
		public string strName;
		public uint nLevel;
		public uint nRequireLevel;
		public uint nRequireProf;
		public byte eSlot;
		public byte	eClassify;
		public byte eWallet;
		public string strDesc;
		public string strIconPath;
		public uint nSellPrice;
		public uint nBuyPrice;
		public byte bStackEnable;
		public byte bDecCountAfterUse;
		public byte bDeleteOnZeroStack;
		public byte bDisableSale;
		public byte bDisableAbandon;
		public uint nMaxStackDurable;
		public byte bCanUse;
		public string strActFile;
	}

	/// <summary>
	/// Reads the slot header and then one full goods record.
	/// </summary>
	public class NetPacket_WalletSlotChanged : NetPacket
	{
		public byte btBuddy;					// 包裹类型 背包 本地 好友《Client---Client Only》
		public byte btWallet;					// 包裹类型 物品 装备《Client---Client Only》
		public byte btInfoNum;					// 每个仓库最大格子限制《Client---Client Only》
		public uint nSlot;
		// 商品数据
		public GoodsNetDefine goods ;				
		public NetPacket_WalletSlotChanged()
		{
			Clear();
		}
		
		public NetPacket_WalletSlotChanged(ushort id) : base(id)
		{
			Clear();
		}

		public void Clear()
		{

		}

		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref btBuddy, false);
			stream.value_serial(ref btWallet, false);
			stream.value_serial(ref btInfoNum, false);
			stream.value_serial(ref nSlot, false);
			
			// A new GoodsNetDefine is created on each read so that no values carry over from a
			// previous record.
			goods = new GoodsNetDefine() ;
			stream.value_serial(ref goods.nPrototype, false);
			stream.value_serial(ref goods.nSlot, false);
			stream.value_serial(ref goods.nStackDurable, false);
			stream.value_serial(ref goods.nID, false);
			stream.value_serial(ref goods.strguid, false);
			stream.value_serial(ref goods.strName, false);
			stream.value_serial(ref goods.nLevel, false);
			stream.value_serial(ref goods.nRequireLevel, false);
			stream.value_serial(ref goods.nRequireProf, false);
			stream.value_serial(ref goods.eSlot, false);
			stream.value_serial(ref goods.eClassify, false);
			stream.value_serial(ref goods.eWallet, false);
			stream.value_serial(ref goods.strDesc, false);
			stream.value_serial(ref goods.strIconPath, false);
			stream.value_serial(ref goods.nSellPrice, false);
			stream.value_serial(ref goods.nBuyPrice, false);
			stream.value_serial(ref goods.bStackEnable, false);
			stream.value_serial(ref goods.bDecCountAfterUse, false);
			stream.value_serial(ref goods.bDeleteOnZeroStack, false);
			stream.value_serial(ref goods.bDisableSale, false);
			stream.value_serial(ref goods.bDisableAbandon, false);
			stream.value_serial(ref goods.nMaxStackDurable, false);
			// strActFile is read before bCanUse, the reverse of declaration order;
			// NetPacket_WalletSynchClient uses the same order.
			stream.value_serial(ref goods.strActFile, false);
			stream.value_serial(ref goods.bCanUse, false);
			
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref btBuddy, true);
			stream.value_serial(ref btWallet, true);
			stream.value_serial(ref btInfoNum, true);
			stream.value_serial(ref nSlot, true);
			return true;
		}
	}


	public class NetPacket_WalletSynchClient : NetPacket
	{
		public byte btBuddy;					// 0 当前角色， 1 好友（交易使用）
		public byte btWallet;					// 0 包裹（保存没有装备的道具）， 1 装备仓库

		public uint nCount;
		public uint	nTotalGoodsNum;
		public int m_nCurPage ;
		/// <summary>
		/// Fixed capacity of 20. OnRead fills only the first nCount entries and leaves the rest as
		/// they were.
		/// </summary>
		public GoodsNetDefine[] goods = new GoodsNetDefine[20] ;
		
		public NetPacket_WalletSynchClient()
		{
			Clear();
		}
		
		public NetPacket_WalletSynchClient(ushort id) : base(id)
		{
			Clear();
		}
		
		public void Clear()
		{

		}

		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref btBuddy, false);
			stream.value_serial(ref btWallet, false);

			// nCount is the number of goods records in this message; nTotalGoodsNum and m_nCurPage
			// are read as plain values and do not size the loop.
			stream.value_serial(ref nCount, false);
			stream.value_serial(ref nTotalGoodsNum, false);
			stream.value_serial(ref m_nCurPage, false);

			// A count above 20 makes OnRead return false before any record is read, though the
			// header fields are already overwritten. For example, nCount 25 fails, while nCount 20
			// fills indexes 0 through 19.
			if (nCount > goods.Length)
			{
				return false;
			}

			for (int i = 0; i < nCount; ++i)
			{
				goods[i] = new GoodsNetDefine();
				stream.value_serial(ref goods[i].nPrototype, false);
				stream.value_serial(ref goods[i].nSlot, false);
				stream.value_serial(ref goods[i].nStackDurable, false);
				stream.value_serial(ref goods[i].nID, false);
				stream.value_serial(ref goods[i].strguid, false);
				stream.value_serial(ref goods[i].strName, false);
				stream.value_serial(ref goods[i].nLevel, false);
				stream.value_serial(ref goods[i].nRequireLevel, false);
				stream.value_serial(ref goods[i].nRequireProf, false);
				stream.value_serial(ref goods[i].eSlot, false);
				stream.value_serial(ref goods[i].eClassify, false);
				stream.value_serial(ref goods[i].eWallet, false);
				stream.value_serial(ref goods[i].strDesc, false);
				stream.value_serial(ref goods[i].strIconPath, false);
				stream.value_serial(ref goods[i].nSellPrice, false);
				stream.value_serial(ref goods[i].nBuyPrice, false);
				stream.value_serial(ref goods[i].bStackEnable, false);
				stream.value_serial(ref goods[i].bDecCountAfterUse, false);
				stream.value_serial(ref goods[i].bDeleteOnZeroStack, false);
				stream.value_serial(ref goods[i].bDisableSale, false);
				stream.value_serial(ref goods[i].bDisableAbandon, false);
				stream.value_serial(ref goods[i].nMaxStackDurable, false);
				stream.value_serial(ref goods[i].strActFile, false);
				stream.value_serial(ref goods[i].bCanUse, false);
			}
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref btBuddy, true);
			stream.value_serial(ref btWallet, true);
			stream.value_serial(ref nCount, true);
			stream.value_serial(ref nTotalGoodsNum, true);
			stream.value_serial(ref m_nCurPage, true);
			return true;
		}
	}

	public class NetPacket_AskBackPackPage : NetPacket
	{
		public int		m_nPage ;
		public byte		m_yPackType ;
		public int		countPerPage;
		/// <summary>
		/// Both constructors zero the three fields directly; there is no Clear method.
		/// </summary>
		public NetPacket_AskBackPackPage()
		{
			m_nPage = 0 ;
			m_yPackType = 0;
			countPerPage = 0;
		}

		public NetPacket_AskBackPackPage(ushort id) : base(id)
		{
			m_nPage = 0 ;
			m_yPackType = 0;
			countPerPage = 0;
		}

		public override bool OnRead(SerialStream stream)
		{
			// Order is page, pack type, then count per page, the same in OnRead and OnWrite.
			stream.value_serial(ref m_nPage, false);
			stream.value_serial(ref m_yPackType, false);
			stream.value_serial(ref countPerPage, false);
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref m_nPage, true);
			stream.value_serial(ref m_yPackType, true);
			stream.value_serial(ref countPerPage, true);
			return true;
		}
	}

	public class NetPacket_StoreBuy : NetPacket
	{
		public uint nGoodsID;
		public uint nStoreBuyState;
		public uint nValidBuyCount;
		public uint nValidBuyCountTotal;
		public uint nBuyNum;

		public NetPacket_StoreBuy()
		{
		}

		public NetPacket_StoreBuy(ushort id) : base(id)
		{
		}

		public override bool OnRead(SerialStream stream)
		{
			// Five uints in fixed order: goods id, purchase state, the two buy-count values, and
			// the number bought.
			stream.value_serial(ref nGoodsID, false);
			stream.value_serial(ref nStoreBuyState, false);
			stream.value_serial(ref nValidBuyCount, false);
			stream.value_serial(ref nValidBuyCountTotal, false);
			stream.value_serial(ref nBuyNum, false);
			
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nGoodsID, true);
			stream.value_serial(ref nStoreBuyState, true);
			stream.value_serial(ref nValidBuyCount, true);
			stream.value_serial(ref nValidBuyCountTotal, true);
			stream.value_serial(ref nBuyNum, true);			
			return true;
		}
		/// 购买商品结果状态
		public enum StoreBuyState
		{
			/// <summary>
			/// Values start at 1, so a state of 0 matches no member.
			/// </summary>
			SBS_Succ                =   1,      //购买成功
			SBS_NoEnoughMoney       =   2,      //没有足够金钱购买
			SBS_InvalidLevel        =   3,      //等级不符
			SBS_InvalidVipLevel     =   4,      //VIP等级不符
			SBS_InvalidDateTime     =   5,      //购买时间不允许
			SBS_NoEnoughCountToday  =   6,      //今天购买数量不足
			SBS_NoGoods             =   7,      //找不到需要购买的商品
			SBS_PayError		    =   8,      //付费失败
			SBS_BagFull        	    =   9,      //背包满
			SBS_NoEnoughCount       =   10,     //购买数量不足（需要可叠加的数量不足）
			SBS_NoEnoughMoney_BD    =   11,     //没有足够金钱购买（另一种钱）
		};
	}
}
