/*
 * Shows a wall mesh only while a ChiefRoleController is inside this trigger and fades the wall's
 * material alpha with that object's distance to it. Each frame a ray is cast forward from the
 * object; while it hits the wall, the alpha is set from the hit distance.
 */
using UnityEngine;

public class NearToTransparent : MonoBehaviour {

    public float Distance = 5.0f;
    public GameObject wall;
    private GameObject moveObject;
	void Start () 
    {
        if (wall != null)
        {
            SetObjectMeshEnable(wall , false );
        }
	}

    void Update()
    {
        if (moveObject != null)
        {
            RaycastHit hit;
            Ray ray = new Ray(moveObject.transform.position,moveObject.transform.forward);
            // Only layer 11 is tested, and only hits within Distance are returned.
            if (Physics.Raycast(ray, out hit , Distance , 1<<11))
            {
                if (hit.collider.gameObject == wall)
                {
                    float transparent = 0.0f;
                    Debug.DrawLine(moveObject.transform.position, hit.point, Color.red);
                    // Alpha ends up as 1 - distance / Distance: with Distance 5 and a hit at 2,
                    // the alpha is 0.6, so a nearer hit gives a more opaque wall.
                    transparent = hit.distance / Distance;
                    // The clamp keeps alpha at zero or more should the ratio exceed 1.
                    transparent = (transparent > 1.0f) ? 1.0f : transparent;
                    
                    MeshRenderer[] MeshRenderers = wall.GetComponents<MeshRenderer>();
                    foreach (MeshRenderer meshRenderer in MeshRenderers)
                    {
                        if (meshRenderer != null)
                        {
                            // These are this renderer's own material instances, so the change
                            // stays on this wall only.
                            Material[] materials = meshRenderer.materials;
                            foreach (Material material in materials)
                            {
                                if (material != null)
                                {
                                    Color color = material.color;
                                    // The alpha stays at its last value after the object leaves,
                                    // until a later hit changes it.
                                    color.a = 1.0f - transparent;
                                    material.color = color;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject != null)
        {
            if (collider.gameObject.GetComponent<ChiefRoleController>() != null)
            {
                moveObject = collider.gameObject;
                SetObjectMeshEnable(wall, true);
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject != null)
        {
            if (collider.gameObject.GetComponent<ChiefRoleController>() != null)
            {
                if (moveObject != null)
                {
                    // Only the object that entered clears the state, and the wall is hidden again.
                    SetObjectMeshEnable(wall, false);
                    moveObject = null;
                }
            }
        }
    }

    void RefreshMaxDistance()
    {
        BoxCollider[] box = gameObject.GetComponents<BoxCollider>();
        foreach (BoxCollider collider in box)
        {
            if (collider != null &&  collider.isTrigger)
            {
            }
        }
    }

    /// <summary>
    /// Toggles only the first MeshRenderer on obj; a null obj or a missing renderer is ignored.
    /// </summary>
    void SetObjectMeshEnable(GameObject obj, bool bActive)
    {
        if (obj != null)
        {
            MeshRenderer mr = obj.GetComponent<MeshRenderer>();
            if (mr != null)
            {
                mr.enabled = bActive;
            }
        }
    }
}
