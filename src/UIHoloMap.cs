/*
 * Turns this object to face the player about the vertical axis, both on start and whenever it is
 * enabled, and zeroes pitch and roll so it stays upright.
 */
using UnityEngine;

public class UIHoloMap : MonoBehaviour {

    private Transform player;

	void Start () {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        transform.forward = (player.position - transform.position).normalized;
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
	}

    void OnEnable()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        transform.forward = (player.position - transform.position).normalized;
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }
}
