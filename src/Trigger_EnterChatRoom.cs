using UnityEngine;
using System.Collections;
using GarviTor;
using GarviTor.UI;
using GarviTor.Manager;

/// <summary>
/// Portal trigger for the chief player. Entering shows the effect, starts the portal loop and start
/// sounds, and enters the chat room after 0.5 seconds. Leaving hides the effect, stops both sounds
/// and cancels a pending entry.
/// </summary>
public class Trigger_EnterChatRoom : MonoBehaviour {
    public GameObject m_gFX;

	// Use this for initialization
	void Start () {
		// The effect starts hidden and shows only while the chief player is inside.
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
            Game.Instance().AudioController.CreatSound(GarviTor.Manager.SoundType.Portal_Loop, 0);
            Game.Instance().AudioController.CreatSound(GarviTor.Manager.SoundType.Portal_Start, 0);

            StartCoroutine(Open());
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

            // Cancels Open, so leaving within 0.5 seconds never enters the chat room.
            StopAllCoroutines();
        }
    }

    System.Collections.IEnumerator Open()
    {
        yield return new WaitForSeconds(0.5f);

        // Runs only if the chief player stayed inside for the whole delay.
        Game.Instance().UnitManager.ChatRoom.EnterChatRoom();
    }
}
