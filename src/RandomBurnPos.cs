/*
 * When the scene whose index equals levelIndex loads, moves the player to a randomly chosen spawn
 * point under burnPos and turns it to face the same way. Start finds the Player-tagged object if
 * none is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomBurnPos : MonoBehaviour {
	
    public Transform player;
    public int      levelIndex;
    public Transform burnPos;
    private List<Transform>     arrayBurnPos;
	// Use this for initialization
	void Start () 
    {
	    if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
	}

    void Init()
    {
        if (burnPos != null)
        {
            // GetComponentsInChildren also returns burnPos itself and deeper descendants, so the
            // root is removed and every nested transform counts as a spawn point.
            arrayBurnPos                = new List<Transform>(burnPos.GetComponentsInChildren<Transform>());
            arrayBurnPos.Remove(burnPos);
        }
        
    }
    void OnLevelWasLoaded(int level)
    {
        if (level == levelIndex)
        {
            // The list is rebuilt on each matching load; with no points, the player is left where
            // it is.
            Init();
            if (player != null  && arrayBurnPos != null && arrayBurnPos.Count >0)
            {
                int nIndex                  = Random.Range(0, arrayBurnPos.Count);
                player.position             = arrayBurnPos[nIndex].position;
                player.forward              = arrayBurnPos[nIndex].forward;
            }
        }
    } 
}
