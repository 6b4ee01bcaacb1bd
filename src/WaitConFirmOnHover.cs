/*
 * Hovering asks the HeadCtrlCursor on the Head-tagged object to run its two-step countdown on this
 * object, passing m_bConfirmAgain. Leaving the object stops that countdown. With m_bContinousClick
 * set, each click schedules another OnClick half a second later, so clicks repeat until the hover
 * ends.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 悬浮一段时间触发Button的Click事件
/// </summary>
public class WaitConFirmOnHover : MonoBehaviour {

    public bool m_bContinousClick;
    public bool m_bConfirmAgain;

    void OnHover(bool isOver)
    {
        if (isOver)
        {
            GameObject.FindGameObjectWithTag("Head").GetComponent<HeadCtrlCursor>().StartAdd(gameObject, 2, m_bConfirmAgain);
        }
        else
        {
            GameObject.FindGameObjectWithTag("Head").GetComponent<HeadCtrlCursor>().StopAdd();
            StopAllCoroutines();
        }
    }

    void OnClick()
    {
        if (m_bContinousClick)
        {
            StartCoroutine(NextClick());
        }
    }

    IEnumerator NextClick()
    {
        yield return new WaitForSeconds(0.5f);
        UICamera.Notify(gameObject, "OnClick", null);
    }

}
