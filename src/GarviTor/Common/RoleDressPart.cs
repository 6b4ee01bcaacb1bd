namespace GarviTor.Common
{
    /// <summary>
    /// RDP_Hair is 0 while EquipSlotClassify_Hair is 1. A direct cast between the two is off by
    /// one.
    /// </summary>
    public enum RoleDressPart
    {
        RDP_Hair,// 头发
        RDP_Head,// 头
        RDP_UpperBody,// 上身
        RDP_LowerBody,// 下身
        RDP_Shoes,// 鞋
        RDP_BaseBody,// 内衣
        RDP_Eye,// 眼珠
        RDP_HairColor,// 发色
        RDP_SkinColor,// 肤色
        RDP_EyeColor,// 瞳色
        Unknown
    }
}
