/*
 * Keeps a countdown that DownTrigger restarts at Interval seconds and Update runs down to zero in
 * unscaled time.
 */
using UnityEngine;

public class MnPointProperty : MonoBehaviour {

    [HideInInspector]
    public bool On = false;
    public int Number;
    private float Tick;
    public float Interval = 10f;

    //触发器
    public void DownTrigger() {
        Tick = Interval;
    }

	void Start () {
	}
	
	void Update () {
        if (Tick > 0) {
            Tick -= Time.unscaledDeltaTime;
        } else {
            Tick = 0f;
        }
	}
}
