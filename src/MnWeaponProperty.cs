/*
 * Runs a weapon as a per-frame state machine with the states Idel, Attack and Reload; this class
 * never sets Attack or Reload itself, and a reload returns the weapon to Idel. In Attack, a shot
 * fires once the cooldown reaches zero: a ray is cast from the weapon toward the eye raycast's hit
 * point, jittered by the current accuracy spread. CreateAmmo then applies the cooldown, the
 * accuracy loss, sound, the HUD ammo display, and either a wall mark or damage with an effect.
 * Update counts the cooldown down and recovers accuracy, which drives the crosshair spread.
 */
using UnityEngine;

public class MnWeaponProperty : MonoBehaviour {

	public enum WeaponState{
		Idel=0,
		Attack=1,
		Reload=2,
	}

	public MnWeaponNode NodeState;

	public WeaponState State;

	public int Attack=20;

	public bool AmmoInfinite=true;
	public int AmmoAllCountMax=120;
	public int AmmoAllCount=120;
	public int AmmoOnceCountMax=20;
	public int AmmoOnceCount;

	public float AttackSpeed = 4f;
	public float ReloadTime=1f;

	public float Accuracy = 1f;
	public Vector3 OutPoint=Vector3.zero;

	public Transform AmmoRootTran;
	public Transform AmmoTran;

	public GameObject AmmoMarkObj;

	public Transform IsCharacter;
	
	public Animator WeaponAnimator;

	public ParticleSystem Wfx;

	/// <summary>
	/// Seconds until the next shot. Update clamps it to exactly 0, so the == 0 checks in IsIdel and
	/// IsAttack can pass.
	/// </summary>
	float AttackCD;
	/// <summary>
	/// Remaining reload time; 0 means no countdown is running, and IsReload then starts a new one.
	/// </summary>
	public float ReloadTick;

	/// <summary>
	/// Makes the reload-finish sound and the animator reset happen once per reload.
	/// </summary>
	bool IsSoundReloadFin;

	void Start(){
		AttackCD = 1;
	}

	void IsIdel(){
		WeaponAnimator.SetInteger("State",0);
		// The effect stays visible until the shot interval has fully elapsed.
		if(AttackCD == 0 && Wfx.gameObject.activeSelf){
			Wfx.gameObject.SetActive(false);
			Wfx.Stop();
		}
	}

	public void SetUIAmmo(){
		MnSceneProperty.SceneNode.UIFightNode.AmmoCount.text = string.Empty + AmmoOnceCount;
		// The fill runs from 0 to 0.2; for example, 10 rounds of 20 gives 0.1.
		MnSceneProperty.SceneNode.UIFightNode.AmmoLine.fillAmount = 0.2f * AmmoOnceCount / AmmoOnceCountMax;
	}

	void CreateAmmo(Transform fTargetTran,Vector3 fTargetPoint,Vector3 fTargetNormal){
		
		if(AttackSpeed > 0){
			// AttackSpeed is shots per second, so 4 gives 0.25 s between shots.
			AttackCD = 1f / AttackSpeed;
		}

		// Each shot cuts accuracy by a quarter; starting from 1, three shots leave about 0.42.
		// Update restores it at 1 per second.
		Accuracy *= 0.75f;

		AmmoTran.gameObject.SetActive(true);


		MnSoundManage.SoundManageNode.CreateSound(MnSoundManage.SoundManageNode.Attack,transform,1);

		SetUIAmmo();
		if(fTargetTran != null){
			Wfx.gameObject.SetActive(true);
			Wfx.Play();
			// Effects sit 0.05 units off the surface along its normal and face into it.
			Vector3 IsP = fTargetPoint + fTargetNormal * 0.05f;
			Quaternion IsR = Quaternion.LookRotation(-fTargetNormal);
			switch(fTargetTran.tag){
			case "WallColl":
				GameObject AM = MnPrefabManage.PrefabNode.NodeDictionary["AmmoMark"];
				if(AM != null){
					GameObject NewAM = Instantiate(AM,IsP,IsR) as GameObject;
					NewAM.GetComponent<MnAmmoMarkProperty>().ShowMark(MnAmmoEffectProperty.AmmoEffectNode);
				}
				break;

			case "AttackColl":
				MnSceneProperty.SceneNode.CreateDemage(IsCharacter,fTargetTran.GetComponent<MnAttackCollProperty>().LinkTran,fTargetTran.GetComponent<MnAttackCollProperty>().fMultiple);
				
				GameObject IsAttackEffect = MnPrefabManage.PrefabNode.NodeDictionary["PAttackEffect"];
				if(IsAttackEffect != null){
					GameObject NewEffect = Instantiate(IsAttackEffect,IsP,IsR) as GameObject;
					Destroy(NewEffect,1);
				}
				break;
			}
		}
	}

	void IsAttack(){
		if(AttackCD == 0){
			if(AmmoOnceCount > 0){
				WeaponAnimator.SetInteger ("State", 1);
				AmmoOnceCount --;
				
				// An accuracy of 1 gives no spread; an accuracy of 0.42 gives about ±0.116 along
				// the muzzle root's local x and y.
				float IsRange = (1f - Accuracy) * 0.2f;
				Vector3 IsDir = AmmoRootTran.TransformDirection(new Vector3(Random.Range(-IsRange,IsRange),Random.Range(-IsRange,IsRange),0));
				// The offset is scaled by the hit distance, so the angular spread stays roughly
				// the same; at 10 m, an offset of 0.1 moves the aim point 1 unit.
				OutPoint = MnEyeRaycast.EyeRaycastNode.TargetHit.point + IsDir * MnEyeRaycast.EyeRaycastNode.TargetHit.distance;
				RaycastHit IsOutPoint;
				if(Physics.Raycast(transform.position,(OutPoint - transform.position).normalized,out IsOutPoint,100,MnEyeRaycast.EyeRaycastNode.RaycastMask)){
				}
				
				// On a miss, the out hit is default and its transform is null, so CreateAmmo
				// applies only the cooldown, accuracy, sound and HUD updates.
				CreateAmmo(IsOutPoint.transform,IsOutPoint.point,IsOutPoint.normal);
			}else{
				// With an empty magazine, the no-ammo sound repeats once per cooldown interval.
				WeaponAnimator.SetInteger ("State", 0);
				if(AttackSpeed > 0){
					AttackCD = 1f / AttackSpeed;
				}

				MnSoundManage.SoundManageNode.CreateSound(MnSoundManage.SoundManageNode.NoAmmo,transform,1);
				Wfx.gameObject.SetActive(false);
				Wfx.Stop();
			}
		}
	}

	void IsReload(){
		MnSceneProperty.SceneNode.UIFightNode.ReloadLine.fillAmount = 0.15f * (ReloadTime - ReloadTick) / ReloadTime;
		
		Wfx.gameObject.SetActive(false);
		Wfx.Stop();

		// Zero marks a fresh reload, so the countdown restarts from ReloadTime.
		if(ReloadTick == 0){
			ReloadTick = ReloadTime;
		}

		if(ReloadTick > 0){
			ReloadTick -= Time.unscaledDeltaTime;

			// During the last 0.6 s, the finish sound plays and the animator returns to state 0.
			if(ReloadTick > 0.6f){
				WeaponAnimator.SetInteger("State",2);
			}else{
				if(!IsSoundReloadFin){	
					IsSoundReloadFin = true;
					MnSoundManage.SoundManageNode.CreateSound(MnSoundManage.SoundManageNode.ReloadFin,transform,1);
					WeaponAnimator.SetInteger("State",0);
				}
			}
		}else{
			IsSoundReloadFin = false;
			ReloadTick = 0;
			
			if(!AmmoInfinite){
				// Example: with a maximum of 20, 5 rounds left and 120 in reserve, 15 are taken
				// and the reserve drops to 105. With only 8 in reserve, the magazine ends at 13
				// and the reserve at 0.
				int IsAmmoDis = AmmoOnceCountMax - AmmoOnceCount;
				if(AmmoAllCount >= IsAmmoDis){
					AmmoAllCount -= IsAmmoDis;
					AmmoOnceCount = AmmoOnceCountMax;
				}else{
					AmmoOnceCount += AmmoAllCount;
					AmmoAllCount = 0;
				}
			}else{
				AmmoOnceCount = AmmoOnceCountMax;
			}
			
			State = WeaponState.Idel;
			MnSceneProperty.SceneNode.UIFightNode.AmmoCount.text = string.Empty + AmmoOnceCount;
			MnSceneProperty.SceneNode.UIFightNode.AmmoLine.fillAmount = 0.2f * AmmoOnceCount / AmmoOnceCountMax;
		}
	}

	void Update () {
		if(AttackCD > 0){
			AttackCD -= Time.unscaledDeltaTime;
		}else{
			AttackCD = 0;
		}

		// The crosshair spread is 1 - Accuracy and is updated only while accuracy is still
		// recovering.
		if(Accuracy < 1f){
			Accuracy += Time.unscaledDeltaTime;
			MnSceneProperty.SceneNode.UIFightNode.UISightNode.SetSightSize(1f - Accuracy);
		}else{
			Accuracy = 1f;
		}

		switch(State){
		case WeaponState.Idel:
			IsIdel();
			break;
		case WeaponState.Attack:
			IsAttack();
			break;
		case WeaponState.Reload:
			IsReload();
			break;
		}
	}
}
