/*
 * Moves a thrown projectile toward its target each frame, and resolves the impact once the
 * projectile is within one frame's travel of that target. Update aims at Target's position if
 * Target is set, and otherwise at the stored TargetHit point. The impact always uses TargetHit: it
 * leaves a timed mark on walls or reports damage through the scene node on attack colliders, then
 * destroys the projectile.
 */
using UnityEngine;

public class MnThrowProperty : MonoBehaviour {

	public float Speed=12;

	public Vector3 AddVelocity;

	public Transform IsCharacter;

	public Transform Target;

	Vector3 TargetPos;

	public int Damage;

	public RaycastHit TargetHit;
	public GameObject AmmoMarkObj;

	void Start(){
		// Six-second lifetime, so a projectile that never reaches its target is still removed.
		Destroy(gameObject,6f);
	}

	void IsCollisionEnter(RaycastHit fTargetHit){
		if(fTargetHit.transform != null){
			if(fTargetHit.transform.tag == "WallColl"){
				Vector3 IsPos = fTargetHit.point;
				Quaternion IsRotation = Quaternion.LookRotation(-fTargetHit.normal);

				GameObject NewObj = Instantiate(AmmoMarkObj,IsPos,IsRotation) as GameObject;
				Destroy(NewObj,3f);
			}

			if(fTargetHit.transform.tag == "AttackColl"){
				MnSceneProperty.SceneNode.CreateDemage(IsCharacter,fTargetHit.transform.GetComponent<MnAttackCollProperty>().LinkTran,fTargetHit.transform.GetComponent<MnAttackCollProperty>().fMultiple);
			}
		}

		Destroy(gameObject);
	}
	
	void Update () {
		if(Target != null){
			TargetPos = Target.position;
		}else{
			TargetPos = TargetHit.point;
		}

		// The threshold is one frame's step (Speed 12 at 0.02 s gives 0.24), so the projectile
		// never overshoots. Movement uses unscaled time and ignores Time.timeScale.
		if(Vector3.Distance(TargetPos,transform.position) > Speed * Time.unscaledDeltaTime){
			transform.forward = TargetPos - transform.position;
			transform.Translate((Vector3.forward * Speed + AddVelocity) * Time.unscaledDeltaTime);

			
		}else{
			IsCollisionEnter(TargetHit);
		}
	}
}
