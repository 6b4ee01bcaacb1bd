/*
 * Shows the chief player's gold and money in two optional labels. It caches the last values shown
 * and polls them every frame, rewriting a label's text only when its value changes.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Unit;

public class UIShowPlayerAttributes : MonoBehaviour {

    public UILabel gold;
    public UILabel money;

    /// <summary>
    /// Last gold and money values seen, compared against the player's properties on each frame.
    /// </summary>
    private int n_glodCount;
    private int n_moneyCount;
	// Use this for initialization
	void Start () {
        if (gold)
            gold.text = Game.Instance().CharacterManager.ChiefPlayerProperty.nGold.ToString();
        if (money)
            money.text = Game.Instance().CharacterManager.ChiefPlayerProperty.nMoney.ToString();
        // Values are cached even when a label is unassigned, so the change checks in Update still
        // work.
        n_glodCount = Game.Instance().CharacterManager.ChiefPlayerProperty.nGold;
        n_moneyCount = Game.Instance().CharacterManager.ChiefPlayerProperty.nMoney;
	}
	
	// Update is called once per frame
	void Update () {
        // Text is rebuilt only when the value differs from the cache, not on every frame.
        if(n_glodCount != Game.Instance().CharacterManager.ChiefPlayerProperty.nGold)
        {
            n_glodCount = Game.Instance().CharacterManager.ChiefPlayerProperty.nGold;
            if (gold)
                gold.text = Game.Instance().CharacterManager.ChiefPlayerProperty.nGold.ToString();
        }
        if (n_moneyCount != Game.Instance().CharacterManager.ChiefPlayerProperty.nMoney)
        {
            n_moneyCount = Game.Instance().CharacterManager.ChiefPlayerProperty.nMoney;
            if (money)
                money.text = Game.Instance().CharacterManager.ChiefPlayerProperty.nMoney.ToString();
        }
	}
}
