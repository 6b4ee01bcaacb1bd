namespace GarviTor.Common
{
    /// <summary>
    /// Index into BackPackManager.m_sWallet of the wallets whose goods the shop marks as owned:
    /// common goods are the player's clothes (wallet 0), gold goods the companion's (wallet 1).
    /// </summary>
    public enum ECurrencyType
    {
        CURRENCY_COMMON = 0,
        CURRENCY_GOLD = 1,
    }
}
