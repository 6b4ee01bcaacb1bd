/*
 * Each frame, rebuilds the list of enabled buttons from buttonList after letting each refresh
 * itself through ProcessEnable. It then sorts that list with ScrollImageButtonCompare and shows
 * three of them. The button at currentIndex sits at the world origin, with its wrapped neighbours
 * one buttonSize.x to the left and right. Every other listed button's GameObject is deactivated.
 * Because hiding uses the GameObject's active flag rather than the component's enabled flag,
 * hidden buttons are still candidates on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;
using GarviTor.Common;
using GarviTor.Manager;

namespace GarviTor.UI.Common
{
    public class UIScrollImageButtonController : MonoBehaviour
    {
        public UIScrollImageButton[] buttonList;
        public Vector2 buttonSize = Vector2.zero;

        /// <summary>
        /// Rebuilt from scratch on every call.
        /// </summary>
        private List<UIScrollImageButton> arrayFilterButtons = new List<UIScrollImageButton>();

        private int currentIndex = 0;

        void Start()
        {
            UpdateFilterButtons();
        }

        void Update()
        {
            UpdateFilterButtons();
        }
        //过滤所有内容，更新显示
        public void UpdateFilterButtons()
        {
            arrayFilterButtons.Clear();
            foreach (UIScrollImageButton but in buttonList)
            {
                if (but != null)
                {
                    but.ProcessEnable();
                    if (but.Enable)
                    {
                        arrayFilterButtons.Add(but);
                    }
                }
            }
            // Sorting happens before the index clamp, so currentIndex refers to a position in the
            // sorted order.
            arrayFilterButtons.Sort(new ScrollImageButtonCompare());
            // When the list shrinks, the index is pulled back to the last entry. An empty list
            // gives -1, which GetValidIndex later maps to Count-1.
            if (currentIndex >= arrayFilterButtons.Count)
                currentIndex = arrayFilterButtons.Count - 1;

            UpdatePosition();
        }

        public void UpdatePosition()
        {
            if (arrayFilterButtons.Count == 0)
                return;

            currentIndex = GetValidIndex(currentIndex);
            // With one button, left, middle and right are the same object and it ends at
            // +buttonSize.x, because the right placement is written last. With two buttons, left
            // and right are both the other button.
            int leftIndex = GetValidIndex(currentIndex - 1);
            int midIndex = currentIndex;
            int rightIndex = GetValidIndex(currentIndex + 1);

            midIndex = currentIndex;

            UIScrollImageButton leftButton = arrayFilterButtons[leftIndex];
            UIScrollImageButton midButton = arrayFilterButtons[midIndex];
            UIScrollImageButton rightButton = arrayFilterButtons[rightIndex];

            Vector3 pos = Vector3.zero;
            // Side buttons sit one button width either side of the middle button's fixed spot.
            leftButton.transform.position = new Vector3(pos.x - buttonSize.x, pos.y, pos.z);

            // Sets the world position, not a local one, so the strip's parent transform does not
            // move the middle button.
            midButton.transform.position = Vector3.zero;

            rightButton.transform.position = new Vector3(pos.x + buttonSize.x, pos.y, pos.z);

            foreach (UIScrollImageButton but in buttonList)
            {
                if (but != null && but != leftButton && but != midButton && but != rightButton)
                    but.gameObject.SetActive(false);
            }
            leftButton.gameObject.SetActive(true);
            midButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
        }

        public void Next()
        {
        }



        int GetValidIndex(int idx)
        {
            // Wraps only one step: any index at or past Count becomes 0, and any negative index
            // becomes Count-1.
            if (idx >= arrayFilterButtons.Count)
            {
                idx = 0;
            }
            else if (idx < 0)
            {
                idx = arrayFilterButtons.Count - 1;
            }
            return idx;
        }


    }
}
