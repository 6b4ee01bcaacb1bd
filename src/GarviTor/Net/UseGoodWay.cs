namespace GarviTor.Net
{
    /// <summary>
    /// How NetPacket_WalletUseGoods uses the goods in its slot (btUseway): 0 none, 1 equip,
    /// 2 use.
    /// </summary>
    public enum UseGoodWay
    {
        UGW_None = 0,
        UGW_Equip = 1,
        UGW_Use = 2,
    }
}
