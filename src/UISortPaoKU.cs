using UnityEngine;

/// <summary>
/// This class only holds the component. It has no behaviour of its own.
/// </summary>
public class UISortPaoKU : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
