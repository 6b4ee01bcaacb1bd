/*
 * Shared client data holders: a movement sync snapshot for the local role, currency totals, login
 * and social records, monthly rewards, opened scenes, and the role dress system. Most classes put
 * their defaults in a Clear method that the constructor calls, so a new object and a reset one
 * read the same. RoleDress owns one RoleDressComponent per body part. Each component keeps a list
 * of CharacterDressInfo and an Index cursor that the next, previous, random and select methods
 * move, and CurrentDressID reads through it. A Hashtable maps each part to a ChangeDressPartInfo
 * lock record, which the lock, refresh and query methods read and change. Two comparers set the
 * sort order for scroll buttons and goods.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GarviTor.Common
{    
	//-----------------------------------------------------------------------
	public class SpriteNameDefine {
		// Sprite 名
		public static readonly string SPRITE_NAME_GOLD_ICON = "UI_Common_TuBiao_JiLeZuan"; // 金币图标
		public static readonly string SPRITE_NAME_MONEY_ICON = "UI_Common_TuBiao_JiLeBi"; // 银币图标
	}
    //-----------------------------------------------------------------------
    /// <summary>
    /// 当前客户端主角的数据同步信息
    /// </summary>
    public class RoleSyncInfo
    {
		public string	roleName;
		public Vector3 	pos;
		public Vector3  moveDir;
		public Vector3  faceDir;
		public long     timestamp;
		public float  	moveSpeed;
		public bool 	used;
		public float 	lerp;   //运动时的数据插值
		public UInt32	uSyncType;
		
        public RoleSyncInfo()
        {
            Clear();
        }

        public void Clear()
        {
            roleName    = string.Empty;
			pos       	= Vector3.zero;
			moveDir     = Vector3.zero;
			faceDir		= Vector3.zero;
			moveSpeed   = 0;
			// Clear sets used to true, not false, so a new or reset record reads as used.
			used        = true;
			lerp        = 0;
			timestamp  	= 0;
			uSyncType	= 0;
        }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 用户属性集(不同场景用户所关心的属性不同)
    /// </summary>
    public class RolePropertyInfo
    {
        // 金币，钻石
		public int nMoney {get; set;}
		public int nGold  {get; set;}
		/// <summary>
		/// The Last values are separate properties; nothing in this class copies nMoney or nGold
		/// into them.
		/// </summary>
		public int nLastMoney {get; set;}
		public int nLastGold  {get; set;}
    }

    //-----------------------------------------------------------------------
    public class PlayerLoginInfo
    {
        // 账号名
        public string AccountName { get; set; }
        // 昵称
        public string NickName { get; set; }
        // 账号密码
        public string AccountPassword { get; set; }
        // 家庭管家
        public string ChiefPlayerName { get; set; }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 社交信息
    /// </summary>
    public class SocietyInfo
    {
        public string strName;                       // 名字
        public UInt32 nExterior;                     // 外观ID
        public Int16  nLevel;                        // 等级
        public Byte   nProfessionSexuality;          // 职业
        public Byte   nCemeteryLev;                  // 陵园等级
        public Byte   nFlags;                        // 状态标志 bit0:adult or children  | bit1: online or offline
        public Byte   nVip;                          // VIP状态
        public Byte   nFarmData;                     // 母亲节用数据
        
        public string   strIcon;                     // 头像
        public byte     bHaveNoRead;                 //是否有未读消息

		public string	strImage;

        public SocietyInfo()
        {
            Clear();
        }

        /// <summary>
        /// Strings are reset to string.Empty rather than null, and every numeric field to 0.
        /// </summary>
        public void Clear()
        {
            strName = string.Empty;
            strIcon = string.Empty;
            strImage = string.Empty;
            nExterior = 0;
            nLevel = 0;
            nProfessionSexuality = 0;
            nCemeteryLev = 0;
            nFlags = 0;
            nVip = 0;
            nFarmData = 0;
            bHaveNoRead = 0;
        }
    }

    //------------------------------------------------------------------------
    // 角色换装状态
    public class ChangeDressPartInfo{
    	// 部位换装状态
    	private RolePartState 	state;

    	// 上次部位装备内容，存的是服务器数据名字
    	private string 			lastPartName;

    	// 绑定来源部位（有些部位之间存在联动，eg. 某些身体换装会使得整个角色无法越狱。）
    	private RoleDressPart   bindSourcePart;

    	public ChangeDressPartInfo(){
    		state = RolePartState.Unknown;
    		lastPartName = string.Empty;
    		bindSourcePart = RoleDressPart.Unknown;
    	}

    	/// <summary>
    	/// bindSourcePart starts as Unknown; RoleDress.LockDressPart sets it when it locks this
    	/// part.
    	/// </summary>
    	public ChangeDressPartInfo(RolePartState s,string partName){
    		state = s;
    		lastPartName = partName;
    		bindSourcePart = RoleDressPart.Unknown;
    	}

    	public RolePartState DressPartState{
    		get{return state;}
    		set{state = value;}
    	}

    	public string LastPart{
    		get{ return lastPartName;}
    		set{ lastPartName = value;}
    	}

    	public RoleDressPart BindSourcePart{
    		get{return bindSourcePart;}
    		set{bindSourcePart = value;}
    	}

    };
    //-----------------------------------------------------------------------
    // 角色每个换装组件
    public class RoleDressComponent
    {
        /// <summary>
        /// Candidate dresses for this part, in insertion order. Index is an unchecked cursor into
        /// this list, which is why CurrentDressID tests the range.
        /// </summary>
        private List<CharacterDressInfo> dressInfo;

        public RoleDressComponent()
        {
            this.Clear();
        }

        /// <summary>
        /// Clear resets DressPart to Unknown, so the part must be assigned after it, not before.
        /// </summary>
        public RoleDressComponent(RoleDressPart part)
        {
            this.Clear();
            this.DressPart = part;
        }
        #region Getter && Setter
        public RoleDressPart DressPart { get; set; }
        /// 当前换装的索引
        public int Index { get; set; }

        public string CategoryName { get; set; }

        /// 当前换装的DressID
        public uint CurrentDressID 
        { 
            // Returns 0 when Index is out of range. For example, after Empty the Index is 0 and
            // Count is 0, so 0 comes back instead of an exception.
            get 
            {
                if (0 <= Index && Index < dressInfo.Count)
                {
                    return dressInfo[Index].nDressID;
                }
                return 0;
            }
        }

        /// 该装备部位的所有DressInfo
        public List<CharacterDressInfo> DressInfo { get { return dressInfo; } }
        #endregion

        #region Methods

        /// 添加3D装备
        public void AddDress(CharacterDressInfo info)
        {
            // CategoryName follows the most recently added entry, so a list that mixes categories
            // reports only the last one.
            this.dressInfo.Add(info);
            CategoryName = info.strCategoryName;
        }
        private void Clear()
        {
            DressPart = RoleDressPart.Unknown;
            this.dressInfo = new List<CharacterDressInfo>();
            this.dressInfo.Clear();
        }

		/// <summary>
		/// Unlike Clear, this keeps DressPart, CategoryName and the same list object, and resets
		/// only the cursor and the contents.
		/// </summary>
		public void Empty()
        {
            Index = 0;
			this.dressInfo.Clear();
        }

        /// 选下一个
        /// int nCharacterIdx
        /// 可视外形索引(男 女)
        public CharacterDressInfo GetNextDressInfo(int nCharacterIdx)
        {
            // Steps Index forward with wraparound until an entry matches nCharacterIdx and has
            // uCreateVisible equal to 1. The loop ends only on such a match, so the list must hold
            // at least one.
            do
            {
                this.Index++;
                // Same as Index >= Count. With 3 entries and Index 2, the increment gives 3, 3 + 1
                // > 3 holds, and Index wraps to 0.
                if (this.Index + 1 > dressInfo.Count)
                {
                    this.Index = 0;
                }
            }
            while(dressInfo[this.Index].nCharacterIndex != nCharacterIdx || dressInfo[this.Index].uCreateVisible != 1);

            return this.dressInfo[this.Index];
        }

        /// 分类名 元素名 选择服装
        public void SelectDress(string strCategoryName, string strElementName)
        {
            // Scans the whole list without breaking, so if several entries match both names the
            // last one wins. If none match, Index keeps its old value. A CompareTo result of 0
            // means the strings are equal under culture-sensitive comparison.
            int i = 0;
            foreach (CharacterDressInfo info in dressInfo)
            {
                if (null != info)
                {
                    if (0 == info.strCategoryName.CompareTo(strCategoryName) && 0 == info.strElementName.CompareTo(strElementName))
                    {
                        this.Index = i;
                    }
                }
                // Counts every entry, null or not, so i always equals the list position of info.
                ++i;
            }
        }

        /// random
        /// int nCharacterIdx
        /// 可视外形索引(男 女)
        public CharacterDressInfo GetRandomDressInfo(int nCharacterIdx)
        {
            // Draws positions from Range(0, Count), whose int upper bound is exclusive, until the
            // entry matches the character index and is visible at creation. It then stores that
            // position in Index. As with the stepping methods, the loop ends only on a match.
            CharacterDressInfo ret = null;
            do
            {
                int curIndex = UnityEngine.Random.Range(0, this.dressInfo.Count);
                ret = this.dressInfo[curIndex];
                if (ret.nCharacterIndex == nCharacterIdx && ret.uCreateVisible == 1)
                {
                    this.Index = curIndex;
                    break;
                }
            }
			while(true);

            return ret;
        }


        /// 选上一个
        /// int nCharacterIdx
        /// 可视外形索引(男 女)
        public CharacterDressInfo GetPrevDressInfo(int nCharacterIdx)
        {
            // Works like GetNextDressInfo but moves backward. With 4 entries, Index 0 steps to -1
            // and wraps to 3.
            do
            {
                --this.Index;
                if (this.Index < 0)
                {
                    this.Index = this.dressInfo.Count - 1;
                }
            }
            while(this.dressInfo[this.Index].nCharacterIndex != nCharacterIdx || this.dressInfo[this.Index].uCreateVisible != 1);

            return this.dressInfo[this.Index];
        }
        #endregion
    }

    //-----------------------------------------------------------------------
    /// <summary>
    ///  角色装备
    /// </summary>
    public class RoleDress
    {
        #region Constructor
        // 角色部件预定义
        public static string  DRESS_PART_NAME_HAIR   = "toufa";
        public static string  DRESS_PART_NAME_HEAD   = "tou";
        public static string  DRESS_PART_NAME_UPPER  = "shangyi";
        public static string  DRESS_PART_NAME_LOWER   = "xiayi";
        public static string  DRESS_PART_NAME_SHOE    = "xie";
		public static string  DRESS_PART_NAME_BODY    = "shenti";
        public static string  DRESS_PART_NAME_EYE     = "yanjing";        

        public static string  FEMALE_DEFAULT_BODY_ELEMENT_NAME = "jszjgirl001_shenti-001_0";
        public static string  MALE_DEFAULT_BODY_ELEMENT_NAME   = "jszjman001_shenti-000";
        public static string  FEMALE_DEFAULT_BODY_ICON_NAME = "JsZjGirl001_Xie-002";

        /// <summary>
        /// Field initializers, including the Hashtable, run before this body, so the table already
        /// exists and receives seven free entries here.
        /// </summary>
        public RoleDress()
        {
            if (tblDressPartChangeInfo.Count <= 0)
				Init();
        }

        /// <summary>
        /// Hashtable.Add throws on a duplicate key, so Init must only run on an empty table. The
        /// constructor and LockDressPart check Count first, which lets LockDressPart refill the
        /// table after Clear has emptied it.
        /// </summary>
        public void Init()
        {
    		tblDressPartChangeInfo.Add(RoleDressPart.RDP_Hair, 	  new ChangeDressPartInfo(RolePartState.RPS_Free,string.Empty));
            tblDressPartChangeInfo.Add(RoleDressPart.RDP_Head, 	  new ChangeDressPartInfo(RolePartState.RPS_Free,string.Empty));
            tblDressPartChangeInfo.Add(RoleDressPart.RDP_UpperBody, 	  new ChangeDressPartInfo(RolePartState.RPS_Free,string.Empty));
            tblDressPartChangeInfo.Add(RoleDressPart.RDP_LowerBody,   new ChangeDressPartInfo(RolePartState.RPS_Free,string.Empty));
			tblDressPartChangeInfo.Add(RoleDressPart.RDP_Shoes,		  new ChangeDressPartInfo(RolePartState.RPS_Free,string.Empty));
			tblDressPartChangeInfo.Add(RoleDressPart.RDP_BaseBody,	  new ChangeDressPartInfo(RolePartState.RPS_Free,string.Empty));
			tblDressPartChangeInfo.Add(RoleDressPart.RDP_Eye,		  new ChangeDressPartInfo(RolePartState.RPS_Free,string.Empty));
        }

		// 绑定某部位状态
		public void LockDressPart(RoleDressPart part,RoleDressPart bindSourcePart){

			if (tblDressPartChangeInfo.Count <= 0)
				Init();

			// 目标部位被锁定。
			if (tblDressPartChangeInfo.ContainsKey(part))
			{
				(tblDressPartChangeInfo[part] as ChangeDressPartInfo).DressPartState = RolePartState.RPS_Lock;
				(tblDressPartChangeInfo[part] as ChangeDressPartInfo).BindSourcePart = bindSourcePart;
			}
		}
		
		// 接触绑定来源部位的锁定状态
		public void RefreshLockDressPart(RoleDressPart part){
			
			// Frees every entry whose bind source is the given part.
			IDictionaryEnumerator enumerator = tblDressPartChangeInfo.GetEnumerator();
				// Only field values of the stored objects change; the table's entries are not
				// added or replaced, so the enumeration stays valid.
				while(enumerator.MoveNext()){
					// Parts locked from another source stay locked. BindSourcePart is not reset,
					// so a later refresh with the same source frees the part again.
					if(((ChangeDressPartInfo)enumerator.Value).BindSourcePart == part){
						((ChangeDressPartInfo)enumerator.Value).DressPartState = RolePartState.RPS_Free;
					}
				}
		}
		
		// 是否被禁止换装
		public bool IsDressPartLock(RoleDressPart part){
			// Any state other than RPS_Free, Unknown included, counts as locked. A part missing
			// from the table, as after Clear, counts as unlocked.
			if(tblDressPartChangeInfo.ContainsKey(part))
				return ((tblDressPartChangeInfo[part] as ChangeDressPartInfo).DressPartState == RolePartState.RPS_Free) ? false : true;
			else
				return false;
		}

		/// <summary>
		/// Returns the table itself, so changes made by callers affect the lock queries.
		/// </summary>
		public System.Collections.Hashtable DressPartChangeTable{
			get{ return tblDressPartChangeInfo;}
		}

        #endregion

        #region Private member
        // 发型
        private RoleDressComponent dressComponentHair = new RoleDressComponent(RoleDressPart.RDP_Hair);
        // 头饰
        private RoleDressComponent dressComponentHead = new RoleDressComponent(RoleDressPart.RDP_Head);
        // 上衣
        private RoleDressComponent dressComponentUpperBody = new RoleDressComponent(RoleDressPart.RDP_UpperBody);
        // 下衣
        private RoleDressComponent dressComponentLowerBody = new RoleDressComponent(RoleDressPart.RDP_LowerBody);
        // 鞋子
        private RoleDressComponent dressComponentShoes = new RoleDressComponent(RoleDressPart.RDP_Shoes);
        private RoleDressComponent dressComponentBaseBody = new RoleDressComponent(RoleDressPart.RDP_BaseBody);
        private RoleDressComponent dressComponentEye = new RoleDressComponent(RoleDressPart.RDP_Eye);

        /// <summary>
        /// Keys are RoleDressPart values and values are ChangeDressPartInfo. Because Hashtable is
        /// untyped, every read casts the value back.
        /// </summary>
        private System.Collections.Hashtable 				tblDressPartChangeInfo 	  = new System.Collections.Hashtable();
		#endregion

        #region
        public RoleDressComponent Hair
        {
            get { return this.dressComponentHair; }
        }

        public RoleDressComponent Head
        {
            get { return this.dressComponentHead; }
        }
        
        public RoleDressComponent UpperBody
        {
            get { return this.dressComponentUpperBody; }
        }

        public RoleDressComponent LowerBody
        {
            get { return this.dressComponentLowerBody; }
        }
        
        public RoleDressComponent Shoes
        {
            get { return this.dressComponentShoes; }
        }

        public RoleDressComponent BaseBody
        {
            get { return this.dressComponentBaseBody; }
        }

        public RoleDressComponent Eyes
        {
            get { return this.dressComponentEye; }
        }
        /// <summary>
        /// Also empties the lock table, so every part reads as unlocked until a LockDressPart call
        /// runs Init again.
        /// </summary>
        public void Clear()
        {
            this.dressComponentHair.Empty();
            this.dressComponentHead.Empty();
            this.dressComponentUpperBody.Empty();
            this.dressComponentLowerBody.Empty();
            this.dressComponentShoes.Empty();
            this.dressComponentBaseBody.Empty();
            this.dressComponentEye.Empty();
			this.tblDressPartChangeInfo.Clear();
        }

        /// <summary>
        /// Both sides are lowercased, so matching ignores case: "TouFa" gives RDP_Hair, and any
        /// unmatched name gives Unknown. A null strName throws at ToLower.
        /// </summary>
        public static RoleDressPart GetDressPartByName(string strName)
        {
            RoleDressPart retPart = RoleDressPart.Unknown;
            string strPart = strName.ToLower();
            if (0 == strPart.CompareTo(DRESS_PART_NAME_HAIR.ToLower()))
            {
                retPart = RoleDressPart.RDP_Hair;
            }
            else if (0 == strPart.CompareTo(DRESS_PART_NAME_HEAD.ToLower()))
            {
                retPart = RoleDressPart.RDP_Head;
            }
            else if (0 == strPart.CompareTo(DRESS_PART_NAME_UPPER.ToLower()))
            {
                retPart = RoleDressPart.RDP_UpperBody;
            }
            else if (0 == strPart.CompareTo(DRESS_PART_NAME_LOWER.ToLower()))
            {
                retPart = RoleDressPart.RDP_LowerBody;
            }
            else if (0 == strPart.CompareTo(DRESS_PART_NAME_SHOE.ToLower()))
            {
                retPart = RoleDressPart.RDP_Shoes;
            }
            else if (0 == strPart.CompareTo(DRESS_PART_NAME_BODY.ToLower()))
            {
                retPart = RoleDressPart.RDP_BaseBody;
            }
            else if (0 == strPart.CompareTo(DRESS_PART_NAME_EYE.ToLower()))
            {
                retPart = RoleDressPart.RDP_Eye;
            }
            return retPart;
        }
        #endregion
    }

    //-----------------------------------------------------------------------
	/// <summary>
	/// 每月的领取情况
	/// </summary>
	public class LandRewardItemInfo
	{
		// 领取的奖励项
		public uint			nItemIndex;
		public uint			nGiftID;
		public uint 		nVisualType;
		public int 			nMoney;
		public int 			nGold;
		public string 		strIconName;
		public string 		strItemName;
		
		public LandRewardItemInfo()
		{
			Clear();
		}

		public void Clear()
		{
			nItemIndex 	= 0;
			nGiftID		= 0;
			nVisualType = 0;
			nMoney 		= 0;
			nGold		= 0;
			strIconName = string.Empty;
			strItemName = string.Empty;
		}
		
	}

	//-----------------------------------------------------------------------
	public class LandRewardMonthInfo
	{
		// 奖励月份
		public uint nMonthIndex;

		// 领取的某月奖励项
		public List<LandRewardItemInfo> arrayLandRewardItemData;
		
		public LandRewardMonthInfo()
		{
			Clear();
		}

		/// <summary>
		/// Assigns a new list instead of clearing the old one, so a list handed out earlier keeps
		/// its items.
		/// </summary>
		public void Clear()
		{
			nMonthIndex = 0;
			arrayLandRewardItemData = new List<LandRewardItemInfo>();
		}
	}

	//-----------------------------------------------------------------------
	public class SGreetInfo
	{
		public uint nCharacterID;
		public string strCharacterName;
		public SGreetInfo()
		{
			Clear();
		}

		public void Clear()
		{
			nCharacterID = 0;
			strCharacterName = string.Empty;
		}
	}
	

	//-----------------------------------------------------------------------
	public class SMazeInfo
	{
		public uint nMazeID;
		public uint nMazeTypeID;
		public int nCost;
		public int nReward;
		public int nTime;
		public string strDesc;
		public SMazeInfo()
		{
			Clear();
		}
		
		public void Clear()
		{
			nMazeID = 0;
			nMazeTypeID = 0;
			nCost = 0;
			nReward = 0;
			nTime = 0;
			strDesc = string.Empty;
		}
		
	}

	//-----------------------------------------------------------------------
	public class SceneOpenInfo
	{
		// 用来与startscene预设名相匹配
		public string strSceneName;

		public SceneOpenInfo()
		{
			Clear();
		}

		public void Clear()
		{
			strSceneName = string.Empty;
		}
	}

    public class ItemInfo
    {
        public string strItemGuid;
        public int nItemNum;
    }

	//-----------------------------------------------------------------------
	public class SceneOpenList
	{
		// 已经开启的地图
		public List<SceneOpenInfo> arraySceneOpenData;

        /// <summary>
        /// Untyped table; callers choose its key and value types.
        /// </summary>
        public Hashtable arrItemInfo { get; set; }

		public SceneOpenList()
		{
			Clear();
		}

		/// <summary>
		/// Replaces both collections with new empty ones instead of clearing them in place.
		/// </summary>
		public void Clear()
		{
            arraySceneOpenData = new List<SceneOpenInfo>();
            arrItemInfo = new Hashtable();
		}
	}
    //-------------------------------------------------------------------------
    /// <summary>
    /// 场景员会对普通场景查询，多人场景下线消息的处理进行区分
    /// </summary>
    public class NormalSceneInfo
    {
        public NormalSceneInfo()
        {
        }

        public bool IsPersionalScene { get;set; }
    }

    //--------------------------------------------------------------------------
/// <summary>
/// 被圈人物保存信息
/// </summary>
public class TofbPlayerInfo
{
    /// <summary>
    /// Only the name has an initializer; the numeric fields start at their defaults of 0.
    /// </summary>
    public string strPlayerName = string.Empty;
    public int uScore;
    public uint uState;
    public uint uHouseID;
    public uint uCampID;
    public uint uTeared;
    public uint uLife;
    public float fLastTearTime;
};
//-------------------------------------------------------------------------
public class ChatPlayerInfo : Infobase
{
    /// <summary>
    /// The string fields start empty rather than null.
    /// </summary>
    public string strCharacterName = string.Empty;
    public uint uSexTypeID;
    public int nStateFlag;

    public string strHeadIconName = string.Empty;
    public string strImageUrl = string.Empty;
};
    
//--------------------------------------------------------------------------
public class CinemaPlayerInfo : Infobase
{
    /// <summary>
    /// Same field layout as ChatPlayerInfo; the string fields start empty.
    /// </summary>
    public string strCharacterName = string.Empty;
    public uint uSexTypeID;
    public int nStateFlag;

    public string strHeadIconName = string.Empty;
    public string strImageUrl = string.Empty;
};
  
    //排序
    #region 排序
    public class ScrollImageButtonCompare : IComparer<UI.Common.UIScrollImageButton>
    {
        /// <summary>
        /// Sorts ascending by Index. For example, Index 2 against Index 5 returns -1, so 2 comes
        /// first.
        /// </summary>
        public int Compare(UI.Common.UIScrollImageButton left, UI.Common.UIScrollImageButton right)
        {
            if (left.Index > right.Index)
            {
                return 1;
            }
            else if(left.Index == right.Index)
            {
                return 0;
            }
            return -1;
        }
    }

    public class GoodsCompare : IComparer<ZSGoods>
    {
        /// <summary>
        /// Sorts by prototype nID descending, then by stack count ascending when the IDs are equal.
        /// For IDs 3 and 7, left 3 &lt; right 7 returns 1, so 7 comes first. Equal ID and equal
        /// count returns 0.
        /// </summary>
        public int Compare(ZSGoods left, ZSGoods right)
        {
            //物品id相同
            if (left.m_sPrototype.nID == right.m_sPrototype.nID)
            {
                //物品数量从小到大
                if (left.m_nStackDurable > right.m_nStackDurable)
                {
                    return 1;
                }
                else if (left.m_nStackDurable < right.m_nStackDurable)
                {
                    return -1;
                }
            } 
            else
            {
                //物品id从大到小
                if (left.m_sPrototype.nID < right.m_sPrototype.nID)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            return 0;
        }
    }
    #endregion
}
