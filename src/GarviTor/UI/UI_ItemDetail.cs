/*
 * Shows one goods item's icon, name and description and offers a use or discard action on it.
 * OpenUI picks the sprite atlas by wallet kind, stores the goods in m_goodsInfo and lays out one
 * or two buttons. Envent then sends a wallet packet for that stored item and closes the panel.
 */
using UnityEngine;
using GarviTor.Net;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UI_ItemDetail_Parameter : UIParameterBase
    {
        public ZSGoods m_goodsInfo;

        public UI_ItemDetail_Parameter(ZSGoods goodsInfo){
            m_goodsInfo = goodsInfo;
        }
    }

    public class UI_ItemDetail : UIBase
    {
        public UISprite m_spriteItemIcon;
        public UILabel m_labelItemName;
        public UILabel m_labelItemDescription;
        public ZSGoods m_goodsInfo;
        public UIAtlas m_atlas_DaoJu;
        public UIAtlas m_atlas_Maid;

        public GameObject m_gButton_Use;
        public GameObject m_gButton_Close;

        public UILabel m_labelButton_Label;

        public override void OpenUI(UIParameterBase parameter)
        {
            UI_ItemDetail_Parameter parameterValue = parameter as UI_ItemDetail_Parameter;
            // Only backpack and maid-equipment goods switch the atlas; other wallet kinds keep
            // whichever atlas the sprite already had.
            if (parameterValue.m_goodsInfo.m_eWallet == WalletClassify.WalletClassify_Backpack)
            {
                m_spriteItemIcon.atlas = m_atlas_DaoJu;
            }
            else if (parameterValue.m_goodsInfo.m_eWallet == WalletClassify.WalletClassify_MaidEquip)
            {
                m_spriteItemIcon.atlas = m_atlas_Maid;
            }
            m_spriteItemIcon.spriteName = parameterValue.m_goodsInfo.m_sPrototype.strIconPath;
            // A full-width colon is appended after the item name.
            m_labelItemName.text = parameterValue.m_goodsInfo.m_sPrototype.strName+"：";
            m_labelItemDescription.text = parameterValue.m_goodsInfo.m_sPrototype.strDesc;

            m_goodsInfo = parameterValue.m_goodsInfo;

            // bCanUse is checked first, so an item with both flags gets the use button. With an
            // action button, the close button moves to x 80 beside it. With none, the close button
            // centres at x 0 and becomes the default selection.
            if (m_goodsInfo.m_sPrototype.bCanUse)
            {
                m_gButton_Use.gameObject.SetActive(true);
                dafaultSelectObj = m_gButton_Use;
                m_labelButton_Label.text = "使用";
                m_gButton_Close.transform.localPosition = new Vector3(80, -60, 0);
            }
            else if (m_goodsInfo.m_sPrototype.bDisableAbandon)
            {
                m_gButton_Use.gameObject.SetActive(true);
                dafaultSelectObj = m_gButton_Use;
                m_labelButton_Label.text = "丢弃";
                m_gButton_Close.transform.localPosition = new Vector3(80, -60, 0);
            }
            else
            {
                m_gButton_Use.gameObject.SetActive(false);
                m_gButton_Close.transform.localPosition = new Vector3(0, -60, 0);
                dafaultSelectObj = m_gButton_Close;
            }


            uiRoot.SetActive(true);
        }

        #region
        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            Game.Instance().UIManager.Controller.CloseUI(this.UIType);
            // After this panel closes, the menu key also closes the wallet if the wallet is now
            // the current UI.
            if (Game.Instance().UIManager.Controller.CurrentUI.UIType == UIType.UIT_Wallet)
            {
                Game.Instance().UIManager.Controller.CloseUI(UIType.UIT_Wallet);
            }
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseUI(this.UIType);
        }
        #endregion

        #region UIEvent

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);

            switch (idx)
            {
                case UIEventIndex.UIEI_ButtonClicked_1:
                    //使用

                    NetPacket_WalletUseGoods packet = new NetPacket_WalletUseGoods((ushort)NetPacketDef.WalletUseGoods);
                    // The packet identifies the item by wallet and slot taken from m_goodsInfo, so
                    // OpenUI must have run before this button is handled.
                    packet.btBuddy = 0;
                    packet.btWallet = (byte)m_goodsInfo.m_eWallet;
                    packet.nSlot = (uint)m_goodsInfo.m_nSlot;
                    
                    // Use way 2 goes with the use button and 0 with the discard button. This
                    // follows the same flag order OpenUI used to choose the label.
                    if (m_goodsInfo.m_sPrototype.bCanUse)
                    {
                        packet.btUseway = 2;
                    }
                    else if (m_goodsInfo.m_sPrototype.bDisableAbandon)
                    {
                        packet.btUseway = 0;
                    }
                    Game.Instance().SendPacket(packet);

                    Game.Instance().UIManager.Controller.CloseUI(this.UIType);

                    break;

                case UIEventIndex.UIEI_ButtonClicked_2:

                    // Button 2 only closes the panel.
                    Game.Instance().UIManager.Controller.CloseUI(this.UIType);
                    break;

                default:
                    break;
            }
        }

        #endregion
    }

}
