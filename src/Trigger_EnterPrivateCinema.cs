using UnityEngine;
using System.Collections;
using GarviTor;
using GarviTor.UI;
using GarviTor.Manager;

/// <summary>
/// Portal trigger for the private cinema. When the chief player enters, it shows the effect, plays
/// the portal sounds and switches to the PrivateCinema scene after 0.5 seconds. Leaving first hides
/// the effect, stops the sounds and cancels the switch.
/// </summary>
public class Trigger_EnterPrivateCinema : MonoBehaviour {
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

        Game.Instance().GameSceneManager.EnterScene(GameSceneType.PrivateCinema, false);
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

            // Cancels Open, so leaving within 0.5 seconds keeps the player in this scene.
            StopAllCoroutines();
        }
    }
}
