/*
 * Decodes one month index followed by a counted list of reward items, seven values per item, into
 * the LandRewardMonthInfo that Clear supplies.
 */
namespace GarviTor.Net
{
    public class NetPacket_LandRewardData : NetPacket
    {
        public GarviTor.Common.LandRewardMonthInfo info;

        public NetPacket_LandRewardData()
        {
            Clear();
        }

        public NetPacket_LandRewardData(ushort id)
            : base(id)
        {
            Clear();
        }

        public void Clear()
        {
            // Each Clear replaces info, so items decoded earlier stay with the old object. OnRead
            // appends to info.arrayLandRewardItemData, so call this before reading into a reused
            // packet.
            info = new GarviTor.Common.LandRewardMonthInfo();
        }

        public override bool OnRead(SerialStream stream)
        {
            // The month index precedes the item count on the wire.
            stream.value_serial(ref (info.nMonthIndex), false);

            int nCount = 0;
            stream.value_serial(ref (nCount), false);

            // Per item the order is index, gift ID, visual type, money, gold, then icon name and
            // item name; a count of 0 leaves the item list untouched.
            for (int i = 0; i < nCount; i++)
            {
                GarviTor.Common.LandRewardItemInfo itemInfo = new GarviTor.Common.LandRewardItemInfo();
                stream.value_serial(ref (itemInfo.nItemIndex), false);
                stream.value_serial(ref (itemInfo.nGiftID), false);
                stream.value_serial(ref (itemInfo.nVisualType), false);
                stream.value_serial(ref (itemInfo.nMoney), false);
                stream.value_serial(ref (itemInfo.nGold), false);
                stream.value_serial(ref (itemInfo.strIconName), false);
                stream.value_serial(ref (itemInfo.strItemName), false);

                info.arrayLandRewardItemData.Add(itemInfo);
            }
            return true;
        }
    }
}
