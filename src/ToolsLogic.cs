using UnityEngine;

public class ToolsLogic : MonoBehaviour {
    public static ToolsLogic sToolsLogic = null;
    public RuntimeAnimatorController RAC_Boy;       //5_dnanim_boy
    public RuntimeAnimatorController RAC_Girl;      //5_dnanim_girl

    /// <summary>
    /// Set in Awake so EditorTaskManager can parent its runner here before any task is created.
    /// </summary>
    void Awake()
    {
        sToolsLogic = this;
    }

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {

    }
}
