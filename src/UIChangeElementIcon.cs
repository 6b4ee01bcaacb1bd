using UnityEngine;

public class UIChangeElementIcon : MonoBehaviour {
    public GameObject GOSendTarget;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        if (GOSendTarget != null)
        {
            // The receiving object must have an OnClickChangeIcon method, or Unity logs an error
            // because SendMessage requires a receiver.
            GOSendTarget.SendMessage("OnClickChangeIcon");
        }
    }
}
