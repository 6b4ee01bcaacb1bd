using UnityEngine;

/// <summary>
/// The Update body is empty.
/// </summary>
public class FreeLook : MonoBehaviour {

    public GameObject GONeck;

	// Update is called once per frame
	void Update () {
	}
}
