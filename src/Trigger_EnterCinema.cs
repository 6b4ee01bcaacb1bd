using UnityEngine;
using System.Collections;
using GarviTor;
using GarviTor.UI;
using GarviTor.Manager;

/// <summary>
/// Portal trigger for the cinema. When the chief player enters, it shows the effect, plays the
/// portal sounds and starts Open. Open waits 0.5 seconds and then opens a Wi-Fi warning or requests
/// the movie info. Leaving hides the effect, stops the sounds and cancels the pending Open.
/// </summary>
public class Trigger_EnterCinema : MonoBehaviour {
    public GameObject m_gFX;

	// Use this for initialization
	void Start () {
        if (m_gFX != null)
        {
            m_gFX.SetActive(false);
        }
	}
	
	void OnTriggerEnter(Collider co)
    {
        if (co.tag == CharacterManager.CHIEF_PLAYER_TAG)
        {
            if (m_gFX != null)
            {
                m_gFX.SetActive(true);
            }

            // 声音
            Game.Instance().AudioController.CreatSound(GarviTor.Manager.SoundType.Portal_Loop, 0);
            Game.Instance().AudioController.CreatSound(GarviTor.Manager.SoundType.Portal_Start, 0);

            StartCoroutine(Open());
        }
    }
    
    System.Collections.IEnumerator Open()
    {
        yield return new WaitForSeconds(0.5f);

        // Without a Wi-Fi connection, only the warning window opens and no movie info is
        // requested.
        if (!Game.Instance().UnitManager.Image.IsNetworkWIFI())
        {
            Game.Instance().UIController.OpenUI(UIType.UIT_Cinema_WiFiWarning, null, null);
        }
        else
        {
            Game.Instance().UnitManager.CinemaManage.GetMovieInfo();
        }
    }

    void OnTriggerExit(Collider co)
    {
        if (co.tag == CharacterManager.CHIEF_PLAYER_TAG)
        {
            if (m_gFX != null)
            {
                m_gFX.SetActive(false);
            }

            Game.Instance().AudioController.SoundStop(GarviTor.Manager.SoundType.Portal_Loop);
            Game.Instance().AudioController.SoundStop(GarviTor.Manager.SoundType.Portal_Start);

            // Leaving within 0.5 seconds cancels both the warning and the request.
            StopAllCoroutines();
        }
    }
}
