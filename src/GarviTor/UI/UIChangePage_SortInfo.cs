/*
 * Routes the base class's arrow-key page turns to the assigned UISortDesInfoList, sending the
 * focused slot's index along with every next-page call.
 */
using UnityEngine;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.UI;

namespace GarviTor.UI
{
    public class UIChangePage_SortInfo : UIChangePage
    {
        public UISortDesInfoList friendList;

        protected override void NextPage(int index)
        {
            friendList.NextPage(index);
        }

        protected override void PreviousPage()
        {
            friendList.PreviousPage();
        }
    }
}
