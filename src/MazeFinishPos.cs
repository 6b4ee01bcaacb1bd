using UnityEngine;

/// <summary>
/// Calls parentMaze.OnMazeDone(true, "") whenever a collider with a ChiefRoleController enters this
/// trigger; without parentMaze set, nothing happens.
/// </summary>
public class MazeFinishPos : MonoBehaviour {

    public Maze    parentMaze;
	void Start () 
    {
	
	}
	

    void Update()
    {

    }

    void OnTriggerEnter(Collider collider)
    {
        if (parentMaze != null)
        {
            GameObject collObj = collider.gameObject;
            if (collObj != null)
            {
                if (parentMaze != null && collObj.GetComponent<ChiefRoleController>() != null)
                {
                    parentMaze.OnMazeDone(true, "");
                }
            }
        }
    }


}
