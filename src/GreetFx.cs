/*
 * Destroys its own GameObject 1.1 seconds of scaled time after Start.
 */
using UnityEngine;
using System.Collections;

public class GreetFx : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(DestoryThis());
    }

    IEnumerator DestoryThis()
    {
        yield return new WaitForSeconds(1.1f);
        Destroy(gameObject);
    }

}
