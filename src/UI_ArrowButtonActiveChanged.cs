/*
 * When a button is selected, its Index is compared with LastIndex, which every instance shares. A
 * higher index runs onClickRight, a lower one runs onClickLeft, an equal one runs neither, and the
 * index is then stored. Example: moving from 1 to 3 runs onClickRight.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_ArrowButtonActiveChanged : MonoBehaviour {
    public int Index;// Index 从左至右 1-3
    public List<EventDelegate> onClickLeft = new List<EventDelegate>();
    public List<EventDelegate> onClickRight = new List<EventDelegate>();
    
    private static int LastIndex = 1;

    void OnSelect(bool bSelect)
    {
        if (bSelect)
        {
            if (Index > LastIndex)
            {
                EventDelegate.Execute(onClickRight);
            }
            else if(Index < LastIndex)
            {
                EventDelegate.Execute(onClickLeft);
            }

            LastIndex = Index;
        }
    }
}
