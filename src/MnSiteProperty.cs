/*
 * When a site tile starts during Play, switches on each spawn point directly under MonsterPoint.
 */
using UnityEngine;

public class MnSiteProperty : MonoBehaviour {
    public Transform MonsterPoint;
	void Start () {
        if (MnGameManager.GameNode.State == MnGameManager.MnGameState.Play) {
            foreach (Transform item in MonsterPoint) {
                // Each child of MonsterPoint must carry MnPointCreateMonsterProperty.
                item.GetComponent<MnPointCreateMonsterProperty>().OnKey();
            }
        }
	}
	
	void Update () {
	
	}
}
