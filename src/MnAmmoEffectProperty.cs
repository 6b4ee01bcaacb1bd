/*
 * Draws all current hit marks as one mesh on this object, with one textured quad per registered
 * transform. Awake publishes the instance in the static AmmoEffectNode. Start adds the MeshFilter
 * and MeshRenderer and creates the list, so AddPoint and DeletePoint work only after Start. Each
 * add or removal updates the list and then rebuilds the whole mesh through CreateMesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 石子土壤的痕迹轨迹效果
/// </summary>
public class MnAmmoEffectProperty : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; a later instance replaces an earlier one.
    /// </summary>
    public static MnAmmoEffectProperty AmmoEffectNode;

    public Material TrailMaterial;
    public MnUIFightProperty UIFightNode;

    // 定义一个Mesh集合
    private Mesh mMesh;
    private MeshFilter mFilter;
    private MeshRenderer mRen;
    // 形成Mark的ammo刚体的集合
    private List<Transform> PointList;
    private Vector2[] PointDefaultUv;

    /// <summary>
    /// Mark体积大小
    /// </summary>
    public float MarkSize = 1f;

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        //赋值
        AmmoEffectNode = this;
    }

    /// <summary>
    /// Start
    /// 给每个slug添加一个MeshRender
    /// 给每个slug添加一个材质球
    /// </summary>
    void Start()
    {
        mFilter = gameObject.AddComponent<MeshFilter>();
        mRen = gameObject.AddComponent<MeshRenderer>();

        mMesh = new Mesh();
        mFilter.mesh = mMesh;
        mRen.material = TrailMaterial;

        PointList = new List<Transform>();

        // UV corners in the same order as the quad corners built in CreateMesh.
        PointDefaultUv = new Vector2[4] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
    }

    /// <summary>
    /// 添加一个子弹Mark刚体
    /// </summary>
    /// <param name="AmmoRootTran"></param>
    public void AddPoint(Transform AmmoRootTran)
    {
        PointList.Add(AmmoRootTran);
        // The mark becomes a child of this object, so it moves with it.
        AmmoRootTran.SetParent(gameObject.transform);

        //生成Mesh
        StartCoroutine(CreateMesh());
    }

    /// <summary>
    /// 移除一个
    /// </summary>
    /// <param name="AmmoRootTran"></param>
    public void DeletePoint(Transform AmmoRootTran)
    {
        // A transform that was never added causes only a rebuild.
        if (PointList.Contains(AmmoRootTran))
        {
            PointList.Remove(AmmoRootTran);
        }
        //生成Mesh
        StartCoroutine(CreateMesh());
    }

    /// <summary>
    ///  CreateMesh
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateMesh()
    {
        // All of this runs inside StartCoroutine, before the single yield. The renderer is hidden
        // while the mesh is cleared and is shown again only if at least one point remains, so an
        // empty list leaves nothing drawn.
        if (mRen != null)
        {
            mRen.enabled = false;
            mMesh.Clear();

            //点的数量
            int FaceCount = PointList.Count;

            if (FaceCount > 0)
            {
                // 定义顶点和uv集合
                int VertexCount = FaceCount * 4;
                Vector3[] Vertes = new Vector3[VertexCount];
                Vector2[] Uvs = new Vector2[VertexCount];

                // 定义三角形集合
                int TriangleCount = FaceCount * 6;
                int[] Triangles = new int[TriangleCount];

                // 循环设置顶点，uv和三角形
                for (int i = 0; i < FaceCount; i++)
                {
                    Vector3[] FacePoss = new Vector3[4];
                    // The corners sit at (±MarkSize, ±MarkSize) in the point's own XY plane and
                    // are converted from world space to this object's local space. With MarkSize
                    // 1, the quad is 2 units across before the point's scale.
                    FacePoss[0] = transform.InverseTransformPoint(PointList[i].TransformPoint(new Vector3(MarkSize, MarkSize, 0)));
                    FacePoss[1] = transform.InverseTransformPoint(PointList[i].TransformPoint(new Vector3(MarkSize, -MarkSize, 0)));
                    FacePoss[2] = transform.InverseTransformPoint(PointList[i].TransformPoint(new Vector3(-MarkSize, -MarkSize, 0)));
                    FacePoss[3] = transform.InverseTransformPoint(PointList[i].TransformPoint(new Vector3(-MarkSize, MarkSize, 0)));


                    for (int j = 0; j < 4; j++)
                    {
                        if (i < PointList.Count)
                        {
                            Vertes[i * 4 + j] = FacePoss[j];
                            Uvs[i * 4 + j] = PointDefaultUv[j];
                        }
                        else
                        {
                            Vertes[i * 4 + j] = FacePoss[j];
                            Uvs[i * 4 + j] = PointDefaultUv[j];
                        }
                        //End
                    }

                    // Each quad gets two triangles. Point 2 uses vertices 8 to 11 and writes
                    // indices 12 to 17 as 8,9,10 and 8,10,11.
                    Triangles[i * 6] = i * 4;
                    Triangles[i * 6 + 1] = i * 4 + 1;
                    Triangles[i * 6 + 2] = i * 4 + 2;
                    Triangles[i * 6 + 3] = i * 4;
                    Triangles[i * 6 + 4] = i * 4 + 2;
                    Triangles[i * 6 + 5] = i * 4 + 3;
                }

                // 设置mesh的数据，顶点渲染mesh才会生成
                if (PointList.Count > 0)
                {
                    // Vertices are assigned before triangles so that every index refers to an
                    // existing vertex.
                    mMesh.vertices = Vertes;
                    mMesh.uv = Uvs;
                    mMesh.triangles = Triangles;
                }

                //End
                if (mRen != null)
                {
                    mRen.enabled = true;
                }
            }
        }

        yield return 0;
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
    }
}
