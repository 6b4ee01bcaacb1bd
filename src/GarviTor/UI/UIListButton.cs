/*
 * Links a row button to its row. Gaining selection copies the row's keyword to the list and sets
 * the row's selected flag, and losing it clears the flag; Update sets the flag and keyword when
 * the selection arrives without an OnSelect call.
 */
using UnityEngine;

namespace GarviTor.UI
{
    public class UIListButton : MonoBehaviour
    {
        [HideInInspector]
        public UIListUnit m_listUnit;

        private void OnSelect(bool selected)
        {
            if (selected)
            {
                m_listUnit.m_list.m_strKeyword = m_listUnit.m_strKeyword;
            }

            m_listUnit.selected = selected;
        }

        private void Update()
        {
            if (UICamera.selectedObject == this.gameObject && !m_listUnit.selected)
            {
                m_listUnit.m_list.m_strKeyword = m_listUnit.m_strKeyword;
                m_listUnit.selected = true;
            }
        }
    }
}
