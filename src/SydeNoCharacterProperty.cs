/*
 * Plain data holder that links a character's state, look direction, prop node and weapon; it has
 * no behaviour of its own.
 */
using UnityEngine;

public class SydeNoCharacterProperty : MonoBehaviour {

	public CharacterNode State;

	public Vector3 LookDirection;

	public enum CharacterType{
		Observer=0,
		Character=1,
		XiangZi=2,
		LunTai=3,
		ShouZhi=4,
	}

	/// <summary>
	/// This nested class has no [Serializable], so Unity does not serialize the State field or show
	/// it in the inspector.
	/// </summary>
	public class CharacterNode{
		public string Name=string.Empty;

		public int Gender;

		public int GroupN;

		public int Hp;

		public CharacterType Type;

		public bool IsLock;
	}

	public SydeNoPropProperty CharacterPropNode;

	public Transform WeaponRootPoint;

	public SydeNoWeaponProperty WeaponTran;
}
