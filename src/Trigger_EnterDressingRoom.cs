using GarviTor;
using GarviTor.Manager;
using GarviTor.Net;
using GarviTor.Scene;
using GarviTor.UI;
using UnityEngine;

/// <summary>
/// Dressing-room door that works only in the player's own home. Start compares the territory of the
/// NormalScene on the EnterPos-tagged object with the chief player's name. On a match it shows
/// m_gModel and lets entry change the scene.
/// </summary>
public class Trigger_EnterDressingRoom : MonoBehaviour
{
    public GameObject m_gModel = null;

    private bool m_bIsMyHome = false;

    // Use this for initialization
    void Start()
    {
        m_bIsMyHome = false;
        // m_gModel must be assigned; it stays hidden unless the scene is the player's own.
        m_gModel.SetActive(false);

        if (GameObject.FindGameObjectWithTag("EnterPos") != null)
        {
            if (GameObject.FindGameObjectWithTag("EnterPos").GetComponent<NormalScene>() != null)
            {
                if (GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName ==
                    GameObject.FindGameObjectWithTag("EnterPos").GetComponent<NormalScene>().territory)
                {
                    m_bIsMyHome = true;
                    m_gModel.SetActive(true);
                }
            }
        }
    }

    void OnTriggerEnter(Collider co)
    {
        if (co.tag == CharacterManager.CHIEF_PLAYER_TAG)
        {
            if (m_bIsMyHome)
            {
                // Outside one's own home this trigger does nothing.
                Game.Instance().GameSceneManager.EnterScene(GameSceneType.GameDressingRoom, false);
            }
        }
    }
}
