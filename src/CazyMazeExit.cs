/*
 * Shows an exit as open: Open swaps both indicator meshes to ExitMesh1 and turns both doors to the
 * fixed local rotation (-90, -90, 0), so calling it again changes nothing.
 */
using UnityEngine;

public class CazyMazeExit : MonoBehaviour
{
    //出口指示
    public GameObject ExitText1Obj;
    public GameObject ExitText2Obj;
    //出口门
    public Transform Door1Obj;
    public Transform Door2Obj;
    //指示物的材质
    public Mesh ExitMesh0;
    public Mesh ExitMesh1;


    /// <summary>
    /// 打开出口
    /// </summary>
    public void Open()
    {
        ExitText1Obj.GetComponent<MeshFilter>().mesh = ExitMesh1;
        ExitText2Obj.GetComponent<MeshFilter>().mesh = ExitMesh1;

        Door1Obj.transform.localEulerAngles = new Vector3(-90, -90, 0);
        Door2Obj.transform.localEulerAngles = new Vector3(-90, -90, 0);
    }
}
