using GarviTor;
using GarviTor.Manager;
using GarviTor.Unit;

/// <summary>
/// Button handler that enters the house for the message sender.
/// </summary>
public class UIMessageVisitPlayerHouse : UnityEngine.MonoBehaviour
{
    public MessageItem mi;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void OnClickedVisitHouse()
    {
        if(mi != null)
            Game.Instance().GameSceneManager.EnterHouse(mi.Parameter);
    }
}
