/*
 * Holds an NPC's display state, character info and distance; Awake sets them to the dummy state, a
 * new CharacterInfo and a distance of 1000.
 */
using UnityEngine;
using GarviTor.Common;

/********************************npc显示状态 记录用***************************************/
public class NpcShowState : MonoBehaviour {
	public NpcShowState() {}
	
	public NpcShow showState { get; set; }
	public CharacterInfo info { get; set; }
	public float distance { get; set; }
	
	void Awake()
	{
		showState = NpcShow.NpcShow_Dummy;
		info = new CharacterInfo ();
		distance = 1000;
	}

	// Use this for initialization
	void Start () {
	}
}
