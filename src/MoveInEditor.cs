using UnityEngine;

public class MoveInEditor : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		// Turns off realTime on this object when the scene starts.
		GetComponent<GarviTor.realTime>().enabled = false;

	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
