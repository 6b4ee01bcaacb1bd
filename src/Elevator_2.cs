/*
 * Counts down waitTime seconds on digit sprites and then plays the iTween event "Up" or "Down" on
 * this object, starting with an upward trip at Start. A player inside the trigger is parented to
 * the elevator so it rides along.
 */
using UnityEngine;
using System.Collections;

public class Elevator_2 : MonoBehaviour {

    public UISprite[] nums;
    public float waitTime = 5;//电梯等待时间
    public GameObject elevator;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("WaitUp");
    }

    // Update is called once per frame
    void Update()
    {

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

    IEnumerator WaitUp()
    {
        StopCoroutine("StatTimeing");
        StartCoroutine(StartTiming(waitTime));
        yield return new WaitForSeconds(waitTime);
        iTweenEvent.GetEvent(gameObject, "Up").Play();
    }

    void OnTriggerEnter(Collider co)
    {
        if (co.tag == "Player")
        {
            co.transform.SetParent(elevator.transform);
        }
    }

    void OnTriggerExit(Collider co)
    {
        if (co.tag == "Player")
        {
            // Detaches every child of the elevator, not only the player leaving.
            elevator.transform.DetachChildren();
        }
    }

    IEnumerator StartTiming(float n)
    {
        float myTime = 0;
        while (myTime < n)
        {
            yield return new WaitForFixedUpdate();
            myTime += Time.deltaTime;
            for (int i = 0; i < nums.Length; i++)
            {
                // The main sprite shows the ones digit of whole seconds and child 0 shows tenths:
                // 3.74 s left gives digits 3 and 7. Each entry in nums needs a child with a
                // UISprite.
                nums[i].spriteName = "UI_Common_YeJingZiTi_" + ((int)(n - myTime) % 10);
                nums[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = "UI_Common_YeJingZiTi_" + (int)((n - myTime) * 10) % 10;
            }
        }
    }
}
