/*
 * Turns the parent to follow the head's yaw with some slack. WaitRotate idles while the parent and
 * the head's Forwards point within about 26 degrees of each other (dot above 0.9). RotateUI then
 * slerps toward the head each frame and flattens the result to yaw, until the dot reaches 0.999
 * (about 2.6 degrees). The two coroutines hand off to each other until OnDisable stops them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// UI保持面对自己的特效
/// </summary>
public class UIRotate : MonoBehaviour {

    Transform m_transHead;

    Vector3 newForward;
    float speed = 8.0f, deltaSpeed = .3f;

    void Awake()
    {
        m_transHead = GameObject.FindGameObjectWithTag("Head").GetComponent<HeadController>().Forwards;
    }

    void OnEnable()
    {
        StartCoroutine(WaitRotate());
    }

    void OnDisable()
    {
        //remove all yield before unspawn
        StopAllCoroutines();
    }

    //等待可旋转的时机
    IEnumerator WaitRotate()
    {
        while (Vector3.Dot(transform.parent.forward, m_transHead.forward) > 0.9f)
        {
            yield return null;
        }
        StartCoroutine(RotateUI());
    }

    IEnumerator RotateUI()
    {

        while (Vector3.Dot(transform.parent.forward, m_transHead.forward) < 0.999f)
        {
            transform.parent.rotation = Quaternion.Slerp(transform.parent.rotation, m_transHead.rotation, Time.deltaTime * speed);
            transform.parent.eulerAngles = new Vector3(0, transform.parent.eulerAngles.y, 0);
            yield return null;
        }
        StartCoroutine(WaitRotate());
    }
}
