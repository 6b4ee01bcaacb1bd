using UnityEngine;
using System.Collections;
using GarviTor;
using GarviTor.UI;
using GarviTor.Manager;

/// <summary>
/// Portal trigger for the shop. When the chief player enters, it shows the effect, plays the portal
/// sounds and opens the shop front page after 0.5 seconds. Leaving first hides the effect, stops
/// the sounds and cancels the opening.
/// </summary>
public class Trigger_EnterShop : MonoBehaviour {
    public GameObject m_gFX;

	// Use this for initialization
	void Start () {
		if(m_gFX != null)
        {
            m_gFX.SetActive(false);
        }
	}
	
	void OnTriggerEnter(Collider co)
    {
        if (co.tag == CharacterManager.CHIEF_PLAYER_TAG)
        {
            if(m_gFX != null)
            {
                m_gFX.SetActive(true);
            }

            // 声音
            Game.Instance().AudioController.CreatSound(SoundType.Portal_Loop, 0);
            Game.Instance().AudioController.CreatSound(SoundType.Portal_Start, 0);

            StartCoroutine(Open());
        }
    }

    System.Collections.IEnumerator Open()
    {
        yield return new WaitForSeconds(0.5f);

        Game.Instance().UIController.OpenUI(UIType.UIT_ShopFrontPage, null, null);
    }

    void OnTriggerExit(Collider co)
    {
        if (co.tag == CharacterManager.CHIEF_PLAYER_TAG)
        {
            if (m_gFX != null)
            {
                m_gFX.SetActive(false);
            }

            Game.Instance().AudioController.SoundStop(SoundType.Portal_Loop);
            Game.Instance().AudioController.SoundStop(SoundType.Portal_Start);

            // Cancels Open, so leaving within 0.5 seconds keeps the shop closed.
            StopAllCoroutines();
        }
    }
}
