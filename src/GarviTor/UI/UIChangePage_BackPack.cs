/*
 * Forwards page-change input to the linked UIBackPack, passing the slot index on to NextPage.
 */
using UnityEngine;

namespace GarviTor.UI
{
	public class UIChangePage_BackPack : UIChangePage
	{
		public UIBackPack backPackList;
		
		protected override void PreviousPage()
		{
			backPackList.PreviousPage();
		}
		
		protected override void NextPage(int index)
		{
			backPackList.NextPage(index);
		}
	}
}
