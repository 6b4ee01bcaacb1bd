/*
 * Carries only a TypeID string. Start and Update are empty.
 */
using UnityEngine;

public class MnPropProperty : MonoBehaviour {
    public string TypeID;
	void Start () {
	
	}
	
	void Update () {
	
	}
}
