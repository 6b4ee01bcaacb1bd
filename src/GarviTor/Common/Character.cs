/*
 * Plain data holders for character, dress, house, title, friend and self-profile records, with no
 * behaviour beyond resetting their own fields. Most classes reset every field in a Clear method
 * that the constructor calls, so a new object and a cleared one start out the same. TitleInfo and
 * FriendInfo share the empty Infobase parent, so code can hold either type through that base.
 */
namespace GarviTor.Common
{
    /// <summary>
    /// 人物头像
    /// </summary>
    public class CharacterHeadIcon
    {
        public string strHeadIcon;
        public byte eSex;

        public CharacterHeadIcon()
        {
            strHeadIcon = string.Empty;
            // A new head icon starts with no icon name and eSex set to 1, not 0.
            eSex = 1;
        }
    }

    /// <summary>
    /// 人物装扮
    /// </summary>
    public class CharacterDressInfo
    {
        public string strCategoryName;  //分类名称
        public uint nDressID;           //物件ID
        public uint nPartID;            //部件类型
        public uint nSexTypeID;         //性别类型
        public string strCharacterName; //人物名称
        public uint nCharacterIndex;    //人物索引
        public string strElementName;   //物件名称
        public string strIcon;          //图标名称
        public string strBindPart;      //绑定部件
        public uint nHostID;            //所属版权方
        public uint nSuitID;            //所属套装
        public string strDependtCondition; // 依赖的条件
        public uint uCreateVisible;     //是否显示

        /// <summary>
        /// The constructor only calls Clear. Clear is private, so these defaults can be set only at
        /// construction time.
        /// </summary>
        public CharacterDressInfo()
        {
            Clear();
        }

        /// <summary>
        /// 清除
        /// </summary>
        void Clear()
        {
            // Every string is reset to string.Empty rather than null. Code that reads these fields
            // can compare or concatenate without a null check.
            strCategoryName = string.Empty;
            nDressID = 0;
            nPartID = 0;
            nSexTypeID = 0;
            strCharacterName = string.Empty;
            nCharacterIndex = 0;
            strElementName = string.Empty;
            strIcon = string.Empty;
            strBindPart = string.Empty;
            nHostID = 0;
            nSuitID = 0;
            strDependtCondition = string.Empty; // 依赖的条件
            uCreateVisible = 0;
        }
    }

    /// <summary>
    /// 房屋信息
    /// </summary>
    public class HouseInfo
    {
        public uint nHouseID;

        public HouseInfo()
        {
            nHouseID = 0;
        }

        /// <summary>
        /// This does the same as the constructor. Calling it on a reused instance returns nHouseID
        /// to 0.
        /// </summary>
        public void Clear()
        {
            nHouseID = 0;
        }
    }

    /// <summary>
    /// Empty common base for TitleInfo and FriendInfo. It holds no state, so deriving from it adds
    /// no fields.
    /// </summary>
    public class Infobase
    {
        public Infobase()
        {
        }
    }

    public class TitleInfo : Infobase
    {
        public string strTitle;

        public TitleInfo()
        {
            Clear();
        }

        public void Clear()
        {
            strTitle = string.Empty;
        }
    }

    public class FriendInfo : Infobase
    {
        public uint nCharacterID;
        public string strCharacterName;
        public byte bFlag;
        public string strIcon;
        public string strImage;
        public bool bNoRead;

        /// <summary>
        /// Clear runs before the name is assigned; the other order would leave strCharacterName
        /// empty. For example, new FriendInfo("A") ends with strCharacterName "A" and every other
        /// field cleared.
        /// </summary>
        public FriendInfo(string name)
        {
            Clear();
            strCharacterName = name;
        }
        public FriendInfo()
        {
            Clear();
        }

        /// <summary>
        /// Clear does not touch bNoRead. A reused FriendInfo keeps its earlier bNoRead value, while
        /// a new one has the bool default of false.
        /// </summary>
        public void Clear()
        {
            nCharacterID = 0;
            strCharacterName = string.Empty;
            bFlag = 0;
            strIcon = string.Empty;
            strImage = string.Empty;
        }
    }

    /// <summary>
    /// 玩家自己保存的信息
    /// </summary>
    public class OCCharacterSelfInfo
    {
        public uint m_dwTotalExp;
        public uint m_dwCurDayExp;
        public uint m_dwDayMaxExp;
        public uint m_dwLoginExp;
        public uint m_dwLevel;
        public uint m_dwYear;
        public uint m_dwMonth;
        public uint m_dwDay;
        public uint m_dwAge;
        public string m_strAddress;
        public string m_strFeelingUrl;
        public string m_strImageUrl;
        public string m_strIcon;
        public string m_strName;
        public string m_strTitle;
        public string m_strVoiceUrl;

        public OCCharacterSelfInfo()
        {
            Clear();
        }

        /// <summary>
        /// All sixteen fields are reset. The numbers are zero except m_dwYear, m_dwMonth and
        /// m_dwDay, which default to 1990, 1 and 1, and m_strAddress, which defaults to "--" rather
        /// than empty.
        /// </summary>
        void Clear()
        {
            m_dwTotalExp = 0;
            m_dwCurDayExp = 0;
            m_dwLoginExp = 0;
            m_dwLevel = 0;
            m_strFeelingUrl = string.Empty;
            m_dwYear = 1990;
            m_dwMonth = 1;
            m_dwDay = 1;
            m_strAddress = "--";
            m_dwDayMaxExp = 0;
            m_dwAge = 0;
            m_strImageUrl = string.Empty;
            m_strIcon = string.Empty;
            m_strName = string.Empty;
            m_strTitle = string.Empty;
            m_strVoiceUrl = string.Empty;
        }
    }
}
