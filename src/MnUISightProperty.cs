/*
 * Pushes four crosshair arms out from the center by a distance interpolated between MinSize and
 * MaxSize, then scaled by RootSize.
 */
using UnityEngine;

public class MnUISightProperty : MonoBehaviour {

	public UISprite SightU;
	public UISprite SightR;
	public UISprite SightD;
	public UISprite SightL;

	public float RootSize=1f;
	public float MinSize=30;
	public float MaxSize=80;

	void Start () {
	
	}

	public void SetSightSize(float fValue){
		// With the defaults and fValue 0.5, IsD is 55, so the up arm sits at (0,55,0) and the left
		// arm at (-55,0,0).
		float IsD = MinSize + (MaxSize - MinSize) * fValue;

		SightU.transform.localPosition = new Vector3(0,IsD * RootSize,0);
		SightR.transform.localPosition = new Vector3(IsD * RootSize,0 ,0);
		SightD.transform.localPosition = new Vector3(0,-IsD * RootSize ,0);
		SightL.transform.localPosition = new Vector3(-IsD * RootSize,0 ,0);
	}
	
	void Update () {
	
	}
}
