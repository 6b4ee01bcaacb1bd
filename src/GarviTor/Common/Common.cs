/*
 * Holds shared enums for equipment slots, item kinds, action codes, movie layouts, NPC display,
 * scenes, store pages and wallets. Several end with a _MAX__ member whose value equals the count
 * of members before it. WalletSynchClassify is a bit set whose combined members are ORs of its
 * single-bit ones.
 */
namespace GarviTor.Common
{
    public enum EquipSlotClassify
    {
        EquipSlotClassify_None,
        EquipSlotClassify_Hair,
        EquipSlotClassify_Head,
        EquipSlotClassify_UpperBody,
        EquipSlotClassify_LowerBody,
        EquipSlotClassify_Shoes,
        EquipSlotClassify_BaseBody,
        EquipSlotClassify_Eye,
        /// <summary>
        /// Value 8, the number of slots from None through Eye.
        /// </summary>
        EquipSlotClassify_MAX__,
    }

    public enum ItemClassify
    {
        ItemClassify_None,
        ItemClassify_Cloth,
        ITemClassify_Item,
        ItemClassify_
    }

    /// <summary>
    /// Values 1 to 9 have no name; after reset at 0, the codes run from 10 to 19.
    /// </summary>
    public enum ActionCode
    {
        reset       = 0x00,

        roar        = 10,
        pointing    = 11,
        cheerJump   = 12,
        wallSit     = 13,
        russianDance= 14,

        talk0       = 15,
        talk1       = 16,
        talk2       = 17,

        idleInCar   = 18,
        idleDriver  = 19
    }

    public enum LocalMovieType
    {
        is2D,
        is3DLR,
        is3DUD,
        is3DRB,
        Unknown
    }

    public enum NpcShow
    {
        NpcShow_Dummy,
        NpcShow_Model,
        NpcShow_Loading,
        NpcShow_Loading_To_Dummy,
        NpcShow_Loading_To_Model,
    }

    public enum SceneType
    {
        Home,
        Square,
        JurassicPack,
        PlayGround,
        AmusementParkHall,
        RollerCar,
    }

    public enum StorePageIndexClassify
    {
        StorePageIndexClassify_0 = 0,
        StorePageIndexClassify_1,
        StorePageIndexClassify_2,
        StorePageIndexClassify_3,
    }

    public enum WalletClassify
    {
        WalletClassify_Equip,
        WalletClassify_MaidEquip,
        WalletClassify_Backpack,
        /// <summary>
        /// Value 3, the count of wallet kinds before it.
        /// </summary>
        WalletClassify_MAX__,
    }

    public enum WalletSynchClassify
    {
        WalletSynchClassify_None  = 0,
        WalletSynchClassify_Self  = 1,
        WalletSynchClassify_Other = 2,
        WalletSynchClassify_Info  = 4,
        /// <summary>
        /// Self 1 OR Info 4 gives 5; All is 1|2 = 3, and AllInfo is 3|4 = 7.
        /// </summary>
        WalletSynchClassify_SelfInfo = (WalletSynchClassify_Self | WalletSynchClassify_Info),
        WalletSynchClassify_All = (WalletSynchClassify_Self | WalletSynchClassify_Other),
        WalletSynchClassify_AllInfo = (WalletSynchClassify_All | WalletSynchClassify_Info),
    }
}
