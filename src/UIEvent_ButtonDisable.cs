/*
 * After a click, locks the button for about limitTime seconds by disabling its collider, then
 * reopens it.
 */
using UnityEngine;
using System.Collections;
using GarviTor;

public class UIEvent_ButtonDisable : MonoBehaviour {
    public float limitTime = 11f;
    private bool canclick = true;

    /// <summary>
    /// Each enable resets the click flag, the button and the collider, so a lock cut short by
    /// deactivation does not persist.
    /// </summary>
    void OnEnable()
    {
        canclick = true;
        GetComponent<UIButton>().enabled = true;
        GetComponent<Collider>().enabled = true;
    }

    void OnClick()
    {
        if (canclick)
        {
            canclick = false;
            // Tells this object it lost selection before the lock starts.
            UICamera.Notify(gameObject, "OnSelect", false);
            StartCoroutine(WaitEnable());

        }
    }

    IEnumerator WaitEnable()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<UIButton>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        GetComponent<UIButton>().enabled = true;
        float myTime = Time.realtimeSinceStartup;
        // Counts real time, so this wait ignores Time.timeScale, and each loop pass waits one
        // frame. With the default 11, clicks resume about 11.4 seconds after the click at normal
        // time scale.
        while (Time.realtimeSinceStartup - myTime < limitTime)
        {
            yield return new WaitForSeconds(0.0f);
        }
        GetComponent<UIButton>().enabled = false;
        GetComponent<Collider>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        GetComponent<UIButton>().enabled = true;
        canclick = true;
    }
}
