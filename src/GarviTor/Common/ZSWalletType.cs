namespace GarviTor.Common
{
    /// <summary>
    /// Wallet index of a goods page, the same numbers as WalletClassify: the depot is the
    /// equipment store (wallet 1, "装备仓库"), the backpack is wallet 2.
    /// </summary>
    public enum ZSWalletType
    {
        EZSWT_Depot = 1,
        EZSWT_Backpack = 2,
    }
}
