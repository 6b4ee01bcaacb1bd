/*
 * Forwards the base class's arrow-key page turns to the assigned UIShop, passing the focused slot
 * index on forward turns.
 */
using UnityEngine;

namespace GarviTor.UI
{
    public class UIChangePage_Shop : UIChangePage
    {
        public UIShop shopList;

        protected override void PreviousPage()
        {
            shopList.PreviousPage();
        }

        protected override void NextPage(int index)
        {
            shopList.NextPage(index);
        }
    }
}
