using UnityEngine;

/// <summary>
/// Empty component; the Unity Start and Update hooks here do nothing.
/// </summary>
public class Recording : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
