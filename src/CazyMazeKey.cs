/*
 * A key pickup: when a collider tagged Player enters its trigger, it reports its key name to the
 * controller, sets the UI sprite to IsspriteName and destroys its own object.
 */
using UnityEngine;

public class CazyMazeKey : MonoBehaviour
{
    public CazyMazeController controller;


    public UISprite IsUi;
    public string IsspriteName;
    //钥匙标识
    public string key = string.Empty;

    public void OnTriggerEnter(Collider co)
    {
        if (co.tag == "Player")
        {
            controller.GetKey(key);
            IsUi.spriteName = IsspriteName;
            Destroy(gameObject);
        }
    }
}
