/*
 * Clones its own GameObject once per second forever, removing this component from each copy so
 * copies do not start their own spawning loop.
 */
using UnityEngine;
using System.Collections;

public class FS_AddSome : MonoBehaviour {

	void Start() {
		StartCoroutine(MakeSomeNewOnes());
	}

	IEnumerator MakeSomeNewOnes() {
		while (true) {
			GameObject go = (GameObject)Instantiate(gameObject);
			Destroy(go.GetComponent<FS_AddSome>());
			yield return new WaitForSeconds(1);
		}
	}
}
