/*
 * On click, finds the first entry in the sort manager's list whose dwSortID equals sortID and
 * routes by its child count. With one child it requests that child's info and switches to the info
 * screen; otherwise it opens the child dialog with the whole child list. No match does nothing.
 */
using UnityEngine;
using GarviTor.Common;
using GarviTor.Net;
using System.Collections.Generic;

namespace GarviTor.UI.Event
{
    public class UIGoToSortChildDialg : MonoBehaviour
    {
        public uint sortID;

        void OnClick()
        {
			List<SortDataListDefine> lists = Game.Instance().SortManager.listSort;
			for(int i=0;i<lists.Count;i++)
			{
				if(lists[i].dwSortID == sortID)
				{
					// A single child list skips the child dialog and asks for that child's list.
					if(lists[i].listSortDataDefine.Count == 1)
					{
						NetPacket_IntInt pkt = new NetPacket_IntInt((ushort)NetPacketDef.SortInfo);
						// The request names the sort and the type of its only child.
						pkt.nFirst = (int)sortID;
						pkt.nSecond = lists[i].listSortDataDefine[0].yChildType;
		                Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType.UIT_Sort, UIType.UIT_SortInfo, null, null);
						
						((Game.Instance().UIManager.Controller.GetUI(UIType.UIT_SortInfo)) as UISortDesInfoList).m_yOpenType = UIType.UIT_Sort;
						
						Game.Instance ().SendPacket (pkt);
						break;
					}
					else
					{
						Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_SortChild, new UI_SortChild_Parameter(lists[i].listSortDataDefine), null);
						break;
					}
				}
			}
        }
    }
}
