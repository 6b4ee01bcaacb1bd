/*
 * One row of a UIList: it shows or hides its child objects and turns arrow keys into page changes
 * on its list. UIList.Awake sets m_nIndex and m_list, while this row's own Awake points each
 * button back at the row, and the buttons keep selected in step with the UI selection. Every row
 * listens to the same key event, and only the row whose button holds the selection acts on it.
 */
using UnityEngine;
using GarviTor.Common;
using GarviTor.Manager;


namespace GarviTor.UI
{
    public class UIListUnit : MonoBehaviour
    {
        [HideInInspector]
        public int m_nIndex;
        [HideInInspector]
        public string m_strKeyword;
        [HideInInspector]
        public UIList m_list;
        [HideInInspector]
        public bool selected = false;

        public UIListButton[] m_buttons;
        /// <summary>
        /// Down or Right moves to the next page and Up or Left to the previous one; Unknown matches
        /// no key, so the row never pages.
        /// </summary>
        public PageDirection m_direction = PageDirection.Unknown;

        void Awake()
        {
            for (int i = 0; i < m_buttons.Length; ++i)
            {
                m_buttons[i].m_listUnit = this;
            }
        }


        void Start()
        {
            selected = false;
            // Removing before adding keeps the handler from being subscribed twice.
            Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
            Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;
        }

        void OnDestroy()
        {
            // Unsubscribes so the shared input manager stops calling a destroyed row.
            Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
        }

        //! 清除当前一页
        public virtual void Clear()
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        //! 激活页
        public virtual void Activity(Infobase o = null)
        {
            // This base version shows every child and does not read o.
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }


        bool IsSelected()
        {
            bool bSel = false;

            foreach (UIListButton btn in m_buttons)
            {
                if (UICamera.selectedObject == btn.gameObject)
                    bSel = true;
            }

            return bSel;
        }

        /// <summary>
        /// Both IsSelected and the selected flag must hold before a key counts. NextPage passes
        /// this row's index so the list can keep the highlight on the same row of the new page.
        /// </summary>
        protected void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
        {
            if (!IsSelected())
                return;
            switch (key)
            {
                case InputManager.GameKey.GK_ArrowDown:
                    {
                        if (m_direction == PageDirection.Down && this.selected)
                        {
                            NextPage(m_nIndex);
                        }
                        break;
                    }
                case InputManager.GameKey.GK_ArrowUp:
                    {
                        if (m_direction == PageDirection.Up && this.selected)
                        {
                            PreviousPage();
                        }
                        break;
                    }
                case InputManager.GameKey.GK_ArrowRight:
                    {
                        if (m_direction == PageDirection.Right && this.selected)
                        {
                            NextPage(m_nIndex);
                        }
                        break;
                    }
                case InputManager.GameKey.GK_ArrowLeft:
                    {
                        if (m_direction == PageDirection.Left && this.selected)
                        {
                            PreviousPage();
                        }
                        break;
                    }
            }
        }

        void NextPage(int index)
        {
            m_list.NextPage(index);
        }

        void PreviousPage()
        {
            m_list.PreviousPage();
        }
    }
}
