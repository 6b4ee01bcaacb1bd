/*
 * Sizes a monster health bar to fraction × 400 pixels wide and 10 high, hiding it at zero or
 * below; a fraction of 0.25 gives a width of 100.
 */
using UnityEngine;

public class MnUIMonsterState : MonoBehaviour {

	public UISprite UiHpObj;

	public void SetHp(float fP){
		if(fP <= 0){
			UiHpObj.gameObject.SetActive(false);
		}else{
			UiHpObj.gameObject.SetActive(true);
		}
		UiHpObj.SetDimensions(Mathf.RoundToInt(fP * 400),10);

	}

	void Start () {
	
	}

	void Update () {
	
	}
}
