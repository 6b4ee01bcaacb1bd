/*
 * On click, acts by the item's wallet. A maid-equip item sends an equip request for slotIndex. A
 * backpack item is remembered as the wallet UI's default selection, and the item detail screen
 * opens for it. Back reselects this button for controller input.
 */
using UnityEngine;
using System.Collections;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.UI
{
	public class UIEvent_UseItem : MonoBehaviour {
		
		public ZSGoods goodsInfo;
        public int slotIndex;

		void OnClick()
		{
			if (goodsInfo.m_eWallet == WalletClassify.WalletClassify_MaidEquip) {
				NetPacket_WalletUseGoods pkt = new NetPacket_WalletUseGoods ((ushort)NetPacketDef.WalletUseGoods);
				pkt.btUseway = (byte)UseGoodWay.UGW_Equip;
				pkt.nSlot = (uint)slotIndex;

				int i;
				// The buddy index is the bit position of nLevel: the loop stops at the first i
				// with 1<<i equal to nLevel, so nLevel 8 gives 3.
				for(i=0;;i++)
				{
					if(1<<i == goodsInfo.m_sPrototype.nLevel)
					{
						break;
					}
				}
				
				byte btBuddy = (byte)i;

				pkt.btBuddy = btBuddy;
			
				Game.Instance ().SendPacket (pkt);
			}

			if (goodsInfo.m_eWallet == WalletClassify.WalletClassify_Backpack) {
                ((Game.Instance().UIManager.Controller.GetUI(UIType.UIT_Wallet)) as UIBackPack).dafaultSelectObj = gameObject;
                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_ItemDetail, new UI_ItemDetail_Parameter(goodsInfo), null);
			}
		}

        public void Back()
        {
            UICamera.currentScheme = UICamera.ControlScheme.Controller;
            StartCoroutine(SelectObj());
        }

        IEnumerator SelectObj()
        {
            while (UICamera.selectedObject != gameObject)
            {
                UICamera.selectedObject = gameObject;
                yield return new WaitForFixedUpdate();
            }
        }
	}
}
