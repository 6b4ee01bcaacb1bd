using UnityEngine;

/// <summary>
/// Hit zone linking a collider to the owner it damages, with a damage multiplier.
/// </summary>
public class SydeNoAttackCollProperty : MonoBehaviour {

	public Transform LinkTran;

	public float fMultiple;

}
