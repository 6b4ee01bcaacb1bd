/*
 * Counts down on label_Num and plays the iTween events "Up" or "Down" on this object when the
 * count ends. The first upward trip waits until the server clock is set, and each upward wait ends
 * on a 30-second mark of the server clock. The player rides along while inside the trigger.
 */
using UnityEngine;
using System.Collections;

using GarviTor;

public class Elevator : MonoBehaviour {

    public UILabel label_Num;
    public float myWaitTime;
    public float waitTime = 5;//电梯等待时间
    public GameObject Ban;

	// Use this for initialization
	void Start () {
        Debug.Log("Start");
        StartCoroutine("FirstWaitUp");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //电梯下去
    public void Down()
    {
        StartCoroutine("WaitDown");
    }

    //电梯上来
    public void Up()
    {
        StartCoroutine("WaitUp");
    }

    IEnumerator WaitDown()
    {
        StopCoroutine("StatTimeing");
        StartCoroutine(StartTiming(waitTime));
        yield return new WaitForSeconds(waitTime);
        iTweenEvent.GetEvent(gameObject, "Down").Play();
    }

    IEnumerator FirstWaitUp()
    {
        // Polls every fixed step while the server time still reads year 1970, so the 30-second
        // alignment below uses a real clock.
        while (Game.Instance().GetServerTime().Year == 1970)
        {
            yield return new WaitForFixedUpdate();
        }

        // Waits until the next multiple of 30 server seconds: at second 47 it waits 30 - 17 = 13
        // s; at second 0 it waits the full 30, never 0.
        myWaitTime = 30 - Game.Instance().GetServerTime().Second % 30;
        StopCoroutine("StatTimeing");
        StartCoroutine(StartTiming(myWaitTime));
        yield return new WaitForSeconds(myWaitTime);
        iTweenEvent.GetEvent(gameObject, "Up").Play();
    }

    IEnumerator WaitUp()
    {
        myWaitTime = 30 - Game.Instance().GetServerTime().Second % 30;
        StopCoroutine("StatTimeing");
        StartCoroutine(StartTiming(myWaitTime));
        yield return new WaitForSeconds(myWaitTime);
        iTweenEvent.GetEvent(gameObject, "Up").Play();
    }

    IEnumerator StartTiming(float n)
    {
        float myTime = 0;
        while (myTime < n)
        {
            yield return new WaitForFixedUpdate();
            myTime += Time.deltaTime;
            // Shows whole seconds left, truncated: with n = 13, after 0.5 s it shows 12.
            label_Num.text = (""+(int)(n - myTime));
        }
    }

    void OnTriggerEnter(Collider co)
    {
        if (co.tag == "Player")
        {
            co.transform.SetParent(Ban.transform);
        }
    }

    void OnTriggerExit(Collider co)
    {
        if (co.tag == "Player")
        {
            // Detaches every child of Ban, not just the player leaving.
            Ban.transform.DetachChildren();
        }
    }
}
