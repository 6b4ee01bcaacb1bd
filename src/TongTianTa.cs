using UnityEngine;

/// <summary>
/// At Start, hands nSortID to the TongTianTaFinish on prefabFinish, and can show or hide that
/// object.
/// </summary>
public class TongTianTa : MonoBehaviour 
{
	public GameObject prefabFinish;
	public int nSortID = 0;
	
	void Start () 
	{
		if(prefabFinish)
			prefabFinish.GetComponent<TongTianTaFinish>().SetSortID(nSortID);
	}

    void ShowFinish(bool bShow)
    {
        if (prefabFinish)
            prefabFinish.SetActive(bShow);
    }

	void Update () 
	{

	}
}
