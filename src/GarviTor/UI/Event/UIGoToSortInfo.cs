/*
 * On click, requests info for the sort id and type held by the SortChildInfo on this object, then
 * closes the child dialog. It also closes the sort screen if that is now the current UI, and opens
 * the info screen marked as entered from the sort screen.
 */
using UnityEngine;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.UI.Event
{
    public class UIGoToSortInfo : MonoBehaviour 
    {
        void OnClick()
        {
			NetPacket_IntInt pkt = new NetPacket_IntInt((ushort)NetPacketDef.SortInfo);
			pkt.nFirst = GetComponent<SortChildInfo>().nSortID;
			pkt.nSecond = GetComponent<SortChildInfo>().nType;
			Game.Instance ().SendPacket (pkt);

			Game.Instance().UIManager.Controller.CloseUI(UIType.UIT_SortChild);
			if (Game.Instance ().UIManager.Controller.CurrentUI.UIType == UIType.UIT_Sort)
			{
				Game.Instance ().UIManager.Controller.CloseUI (UIType.UIT_Sort);
			}
			
			Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_SortInfo, null, null);
			((Game.Instance ().UIManager.Controller.GetUI (UIType.UIT_SortInfo)) as UISortDesInfoList).m_yOpenType = UIType.UIT_Sort;
        }
    }
}
