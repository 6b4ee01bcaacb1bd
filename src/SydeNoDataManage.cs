/*
 * Publishes the most recently awakened instance as the static DataNode and does nothing else.
 */
using UnityEngine;

public class SydeNoDataManage : MonoBehaviour {

	public static SydeNoDataManage DataNode;

	void Awake(){
		DataNode = this;
	}

	void Start () {
	
	}

	void Update () {
	
	}
}
