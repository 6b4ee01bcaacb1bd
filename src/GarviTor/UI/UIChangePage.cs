/*
 * Turns arrow-key presses from the game's input manager into page turns. A press counts only when
 * three things hold: this GameObject is the UI camera's selected object, OnSelect has reported it
 * as selected, and the arrow matches the configured direction. Down and Right call NextPage with
 * this component's index, while Up and Left call PreviousPage. Both are empty virtual hooks that
 * subclasses override to forward the turn to a list.
 */
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI
{
    public class UIChangePage : MonoBehaviour
    {
        /// <summary>
        /// Position of the owning slot within its page, written by the slots' SetIndex and handed
        /// to NextPage so the list knows which slot had focus.
        /// </summary>
        public int index = 0;

        //防止在Page切换的时候误按键出现Page闪烁的Bug
        private bool canChangePage = false;            

        //表示该翻页组件处于显示界面的方位，不显示则设为Unknown
        public PageDirection dicection = PageDirection.Unknown;

        protected void Start()
        {
            // Page turns stay blocked until a selection callback arrives, so a key press that
            // lands while the page is being built does nothing.
            canChangePage = false;

            // Removing before adding keeps a single subscription even if Start runs more than
            // once.
            Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
            Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;
        }

        protected void OnDestroy()
        {
            // Unsubscribes so the input manager's event no longer calls into a destroyed
            // component.
            Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
        }

        protected void OnSelect(bool selected)
        {
            if (selected)
            {
                canChangePage = true;
            }
            else
            {
                canChangePage = false;
            }
        }

        protected void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
        {
            //这种if判断一定要加上，因为UIChangePage可能附在不被选中的组件上
            if (UICamera.selectedObject == gameObject)
            {
                // Each arrow acts only for the matching direction, so a component set to Right
                // ignores ArrowDown; Unknown matches no arrow and disables paging.
                switch (key)
                {
                    case InputManager.GameKey.GK_ArrowDown:
                        if (dicection == PageDirection.Down && canChangePage)
                        {
                            NextPage(index);
                        }
                        break;
                    case InputManager.GameKey.GK_ArrowUp:
                        if (dicection == PageDirection.Up && canChangePage)
                        {
                            PreviousPage();
                        }
                        break;
                    case InputManager.GameKey.GK_ArrowRight:
                        if (dicection == PageDirection.Right && canChangePage)
                        {
                            NextPage(index);
                        }
                        break;
                    case InputManager.GameKey.GK_ArrowLeft:
                        if (dicection == PageDirection.Left && canChangePage)
                        {
                            PreviousPage();
                        }
                        break;
               }
            }
       }

        /// <summary>
        /// Defaults do nothing; a direction set on the base class alone has no effect.
        /// </summary>
        protected virtual void NextPage(int index)
        { }

        protected virtual void PreviousPage()
        { }
    }
}
