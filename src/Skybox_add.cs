using UnityEngine;


public class Skybox_add : MonoBehaviour {


	// Use this for initialization
	void Start () {

        // A SkyboxMesh on this object replaces the global skybox material, so that material is
        // cleared.
        if(RenderSettings.skybox  &&  GetComponent<SkyboxMesh>())
        {
            RenderSettings.skybox = null;
        }
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
