/*
 * Gaze-confirm cursor. StartAdd records the hovered object and runs a countdown that steps the
 * cursor texture offset each second, then sends OnClick, and OnHover true if asked, through
 * UICamera. StopAdd resets the offset and stops all coroutines. Update shows m_gTip while the
 * state is None and the yaw is outside 120 to 240 degrees. It hides the tip when the yaw returns
 * inside that range or the state is UIController.
 */
using UnityEngine;
using System.Collections;
using GarviTor.Manager;

public class HeadCtrlCursor : MonoBehaviour
{
    public GameObject m_gCursor;
    GameObject m_gHoverObj;

    public GameObject m_gTip;

    public void StartAdd(GameObject g, int i = 2, bool bConFirmAgain = false)
    {
        m_gHoverObj = g;
        // Earlier countdowns are not stopped here, and each one reads the shared m_gHoverObj when
        // it fires.
        StartCoroutine(Add(i, bConFirmAgain));
    }

    /// <summary>
    /// i sets the number of steps. With i = 2, the offsets are 0.5 then 0.75, and the click comes
    /// after 2 seconds. With i of 3 or more, 0.25 comes first and the click takes 3 seconds. With i
    /// of 1 or less, only 0.75 shows, for 1 second.
    /// </summary>
    IEnumerator Add(int i, bool bConFirmAgain)
    {
        if (i >= 3)
        {
            m_gCursor.renderer.material.mainTextureOffset = new Vector2(0.25f, 0);
            yield return new WaitForSeconds(1);
        }

        if (i >= 2)
        {
            m_gCursor.renderer.material.mainTextureOffset = new Vector2(0.50f, 0);
            yield return new WaitForSeconds(1);
        }

        m_gCursor.renderer.material.mainTextureOffset = new Vector2(0.75f, 0);
        yield return new WaitForSeconds(1);

        m_gCursor.renderer.material.mainTextureOffset = new Vector2(0, 0);
        UICamera.Notify(m_gHoverObj, "OnClick", null);

        if (bConFirmAgain)
        {
            UICamera.Notify(m_gHoverObj, "OnHover", true);
        }
    }

    public void StopAdd()
    {
        m_gCursor.renderer.material.mainTextureOffset = new Vector2(0, 0);
        StopAllCoroutines();
    }

    void Update()
    {
        if (GarviTor.Game.Instance().StateManager.State == GameState.None)
        {

            // A yaw of exactly 120 or 240 meets neither test, so the tip is left as it is.
            if (transform.eulerAngles.y < 120 || transform.eulerAngles.y > 240)
            {
                if (!m_gTip.activeSelf)
                {
                    m_gTip.SetActive(true);
                    return;
                }
            }
        }

        if (transform.eulerAngles.y < 240 && transform.eulerAngles.y > 120)
        {
            if (m_gTip.activeSelf)
            {
                m_gTip.SetActive(false);
                return;
            }
        }

        if (GarviTor.Game.Instance().StateManager.State == GameState.UIController)
        {
            if (m_gTip.activeSelf)
            {
                m_gTip.SetActive(false);
            }
        }
    }
}
