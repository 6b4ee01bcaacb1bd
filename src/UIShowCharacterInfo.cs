/*
 * Sets the attached UILabel once, at Start, to the chief player's character name, or to "NoName"
 * when no player info exists.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Unit;

public class UIShowCharacterInfo : MonoBehaviour {

    void Start()
    {
        if (Game.Instance().CharacterManager.ChiefPlayerInfo != null)
            GetComponent<UILabel>().text = Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName;
        else
            GetComponent<UILabel>().text = "NoName";
    }

    void OnDestroy()
    {
    }
}
