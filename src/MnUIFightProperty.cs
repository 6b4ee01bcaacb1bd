/*
 * Drives the combat HUD each frame. It shows a pulsing overlay when health is depleted, a
 * crosshair placed and scaled at the eye raycast distance with a distance readout, and a
 * damage-direction marker that fades in and then out. The weapon writes the ammo and reload fills
 * straight into the public fields, and ShowUIWeaponState shows or hides the weapon widgets
 * together.
 */
using UnityEngine;

public class MnUIFightProperty : MonoBehaviour {

	public MnUISightProperty UISightNode;
	public Transform UIStateTran;

	public UILabel DisText;

	public UILabel AmmoCount;

	public UILabel HpCount;

	public UISprite AmmoLine;
	public UISprite ReloadLine;
	public UISprite HpLine;

	public UISprite Pattack;

	public UISprite HpMinEffect;

	public UILabel UITick;
	public UILabel UIScore;

	public UILabel UITask;

	/// <summary>
	/// Phase of the Pattack marker: 0 hidden, 1 fading in, 2 fading out.
	/// </summary>
	int IsPattacA;

	/// <summary>
	/// Vertical field of view in degrees, used to size the crosshair; it falls back to 90 when no
	/// main camera exists at Start.
	/// </summary>
	float CameraV;

	void Start () {
		IsPattacA = 0;
		if(Camera.main == null){
			CameraV = 90;
		}else{
			CameraV = Camera.main.fieldOfView;
		}
		UITask.text = string.Empty;
	}

	public void SetTaskText(string fText){
		UITask.text = fText;
	}

	/// <summary>
	/// Direction of the overlay's alpha pulse: 1 rising, -1 falling.
	/// </summary>
	int IsColorAdd = 1;
	void SetHpMinEffect(){
		MnCharacterProperty IsCha = MnSceneProperty.SceneNode.CharacterNode;
		// Multiplying by 1f forces float division of the integer values; the overlay shows only
		// when Hp is zero or below.
		float IsOI = 1f * IsCha.Hp / IsCha.NodeData.HpMax;
		if(IsOI <= 0){

			HpMinEffect.gameObject.SetActive(true);
			Color IsC = HpMinEffect.color;
			if(IsColorAdd == 1){
				// Alpha pulses between 0 and about 0.2 at 0.2 per second, so each half-cycle lasts
				// about one second.
				if(IsC.a < 0.2){
					IsC.a += Time.unscaledDeltaTime * 0.2f;
				}else{
					IsColorAdd *= -1;
				}
			}else{
				if(IsC.a > 0){
					IsC.a -= Time.unscaledDeltaTime * 0.2f;
				}else{
					IsColorAdd *= -1;
				}
			}
			HpMinEffect.color = IsC;
		}else{
			HpMinEffect.gameObject.SetActive(false);
		}
	}

	public void PAttack(Transform IsTran){
		// Vector2.Angle is unsigned (0 to 180), so the sign is flipped for sources on the right. A
		// source straight to the right (x=1, z=0) gives 90, flipped to -90, and a sprite rotation
		// of -125.
		Vector3 IsP = MnSceneProperty.SceneNode.CharacterNode.transform.InverseTransformPoint(IsTran.position);
		float IsA = Vector2.Angle(Vector2.up,new Vector2(IsP.x,IsP.z));
		if(IsP.x > 0){
			IsA *= -1;
		}
		Pattack.transform.localEulerAngles = new Vector3(0,0,IsA - 35);
		Pattack.gameObject.SetActive(true);
		Color IsC = Pattack.color;
		IsC.a = 0;
		Pattack.color = IsC;
		IsPattacA = 1;
	}
	
	void SetSightPos(){
		// Distances beyond 18 m are clamped to 18 for placement and shown as ">18m".
		float IsMax = 18f;
		float IsValue = IsMax;
		if(MnEyeRaycast.EyeRaycastNode.TargetHit.distance <= IsMax){
			IsValue = MnEyeRaycast.EyeRaycastNode.TargetHit.distance;
			DisText.text = string.Empty + Mathf.RoundToInt(IsValue) + "m";
		}else{
			DisText.text = ">" + IsMax + "m";
		}
		// IsV is 2·tan(fov/2), the visible height per unit of distance. With fov 60 it is about
		// 1.155, so at 10 m IsD ≈ 5.77, half the visible height; scaling by IsD keeps the
		// crosshair's on-screen size steady.
		float IsV = Mathf.Tan(CameraV * 0.5f * Mathf.PI / 180) * 2;
		UISightNode.transform.position = MnEyeRaycast.EyeRaycastNode.transform.position + transform.forward * IsValue;
		float IsD = IsValue * IsV * 0.5f;
		// Closer than 2 m, the state widget follows the crosshair and shrinks with it; farther
		// away, it stays fixed 2 m ahead at unit scale.
		if(IsValue < 2){
			UISightNode.transform.localScale = Vector3.one * IsD * 0.7f * 0.5f;
			UIStateTran.position = UISightNode.transform.position;
			UIStateTran.localScale = Vector3.one * (IsD * 0.5f);
		}else{
			UISightNode.transform.localScale = Vector3.one * (1.2f + IsD * 0.8f) * 0.5f * 0.5f;
			UIStateTran.position = MnEyeRaycast.EyeRaycastNode.transform.position + transform.forward * 2f;
			UIStateTran.localScale = Vector3.one;
		}
	}

	public void ShowUIWeaponState(MnWeaponProperty WeaponNode){
		if(WeaponNode != null){
			UISightNode.gameObject.SetActive(true);
			AmmoCount.gameObject.SetActive(true);
			AmmoLine.gameObject.SetActive(true);
			ReloadLine.gameObject.SetActive(true);
		}else{
			UISightNode.gameObject.SetActive(false);
			AmmoCount.gameObject.SetActive(false);
			AmmoLine.gameObject.SetActive(false);
			ReloadLine.gameObject.SetActive(false);
		}
	}
	
	void Update () {
		SetHpMinEffect();
		if(MnGameManager.GameNode.State == MnGameManager.MnGameState.Play){

			SetSightPos();

			// The marker fades in at 20 per second (about 0.05 s) and out at 2 per second (about
			// 0.5 s), then hides.
			if(IsPattacA == 1){
				Color IsC = Pattack.color;
				if(IsC.a < 1){
					IsC.a += Time.unscaledDeltaTime * 20.0f;
					Pattack.color = IsC;
				}else{
					IsPattacA = 2;
				}
			}

			if(IsPattacA == 2){
				Color IsC = Pattack.color;
				if(IsC.a > 0){
					IsC.a -= Time.unscaledDeltaTime * 2.0f;
					Pattack.color = IsC;
				}else{
					IsPattacA = 0;
					Pattack.gameObject.SetActive(false);
				}
			}
		}
	}
}
