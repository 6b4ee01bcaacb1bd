/*
 * Builds a ribbon behind this object. Each LateUpdate adds a pair of world-space edge points and
 * rebuilds a strip of quads from the last TrailLife pairs. The mesh lives on a separate NodeTrail
 * object created in Start at the world origin, so world positions can serve directly as its
 * vertices. OnDestroy removes that object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 尾气效果
/// </summary>
public class MnEffectTrailAni : MonoBehaviour
{
    /// <summary>
    /// 是否双面渲染
    /// </summary>
    public bool Sided;
    public float TrailWidth = 0.4f;
    /// <summary>
    /// Number of point pairs kept: the default 6 keeps 12 points, covering the last 6 frames.
    /// </summary>
    public int TrailLife = 6;
    /// <summary>
    /// 偏移
    /// </summary>
    public Vector3 TrailPos = new Vector3(0, 0, 0);
    /// <summary>
    /// 朝向
    /// </summary>
    public Vector3 TrailDir = new Vector3(1, 0, 0);

    // 定义一个child gameObject
    private GameObject mChild;

    // 定义一个Mesh集合
    private Mesh mMesh;

    // 定义一个顶点集合
    private List<Vector3> mPosS = new List<Vector3>();

    // 定义skinnedMeshRenderer的属性值，meshRender，材质集合
    private MeshFilter mFilter;
    private MeshRenderer mRen;

    /// <summary>
    /// 材质
    /// </summary>
    public Material TrailMaterial;

    // Use this for initialization
    void Start()
    {
        // 创建一个child gameObject
        mChild = new GameObject("NodeTrail");

        // 给每个slug添加一个MeshRender
        mFilter = mChild.AddComponent<MeshFilter>();
        mRen = mChild.AddComponent<MeshRenderer>();

        // 设置mesh
        mMesh = new Mesh();
        mMesh.name = "ddd";
        mFilter.mesh = mMesh;

        // 给每个slug添加一个材质球
        mRen.material = TrailMaterial;
    }

    void LateUpdate()
    {
        // The mesh is cleared every frame, so with fewer than 4 points, as on the first frame,
        // nothing is drawn.
        mMesh.Clear();

        // 添加slug的尾部顶点
        mPosS.Add(transform.TransformPoint(TrailDir * TrailWidth * 0.5f + TrailPos));
        mPosS.Add(transform.TransformPoint(-TrailDir * TrailWidth * 0.5f + TrailPos));

        // 根据slug不同的生命周期，即用于製造slug的長短
        if (mPosS.Count > TrailLife * 2)
        {
            // Two points are added per frame, so removing two keeps the count at TrailLife × 2.
            mPosS.RemoveAt(0);
            mPosS.RemoveAt(0);
        }

        // 确保顶点数最少为4
        if (mPosS.Count >= 4)
        {
            // 根据顶点数量定义顶点数组，uv信息数组，三角形数组
            int mVertexCount = mPosS.Count;
            Vector3[] mVertices = new Vector3[mVertexCount];
            Vector2[] uvs = new Vector2[mVertexCount];

            // 产生顶点数组和uv坐标
            for (int i = 0; i < mVertexCount / 2; i++)
            {
                mVertices[i * 2] = mPosS[i * 2];
                mVertices[i * 2 + 1] = mPosS[i * 2 + 1];
                // V runs from 0 at the oldest pair toward 1: with 12 points, pair i gets i / 6, so
                // the newest pair ends at 5/6.
                uvs[i * 2] = new Vector2(0, (i / (mVertexCount / 2.0f)));
                uvs[i * 2 + 1] = new Vector2(1, (i / (mVertexCount / 2.0f)));
            }

            int[] triangles;
            // 产生三角形数组
            // 设置Slug双层实现（两个方向实现看到Slug的效果）
            if (Sided)
            {
                // P points form (P − 2) / 2 quads of 6 indices each. The second half of the array
                // repeats them with reversed winding, so the strip shows from both sides. With 12
                // points, that is 5 quads and 60 indices.
                triangles = new int[(mVertexCount - 2) * 3 * 2];
                for (int i = 0; i < ((mVertexCount - 2) / 2); i++)
                {
                    triangles[i * 6] = i * 2; //0 , 1 , 2 , 1 , 3 , 2
                    triangles[i * 6 + 1] = i * 2 + 1;
                    triangles[i * 6 + 2] = i * 2 + 2;
                    triangles[i * 6 + 3] = i * 2 + 3;
                    triangles[i * 6 + 4] = i * 2 + 2;
                    triangles[i * 6 + 5] = i * 2 + 1;

                    triangles[i * 6 + (triangles.Length / 2)] = i * 2 + 2; //2 , 1 , 0 , 2 , 3 , 1
                    triangles[i * 6 + 1 + (triangles.Length / 2)] = i * 2 + 1;
                    triangles[i * 6 + 2 + (triangles.Length / 2)] = i * 2;
                    triangles[i * 6 + 3 + (triangles.Length / 2)] = i * 2 + 1;
                    triangles[i * 6 + 4 + (triangles.Length / 2)] = i * 2 + 2;
                    triangles[i * 6 + 5 + (triangles.Length / 2)] = i * 2 + 3;
                }
            }
            else
            {
                // One-sided strip: 12 points give 5 quads and 30 indices.
                triangles = new int[(mVertexCount - 2) * 3];
                for (int i = 0; i < ((mVertexCount - 2) / 2); i++)
                {
                    triangles[i * 6] = i * 2; //0 , 1 , 2 , 1 , 3 , 2
                    triangles[i * 6 + 1] = i * 2 + 1;
                    triangles[i * 6 + 2] = i * 2 + 2;
                    triangles[i * 6 + 3] = i * 2 + 3;
                    triangles[i * 6 + 4] = i * 2 + 2;
                    triangles[i * 6 + 5] = i * 2 + 1;
                }
            }

            // 设置mesh的顶点，UV和三角形属性，这样才会在regeneratedSpline里每桢显示一个mesh
            mMesh.vertices = mVertices;
            mMesh.uv = uvs;
            mMesh.triangles = triangles;
        }
    }

    /// <summary>
    /// NodeTrail is not a child of this object, so it is destroyed here; otherwise it would remain
    /// in the scene.
    /// </summary>
    void OnDestroy()
    {
        // 一周期结束就销毁child-gameObject
        Destroy(mChild);
    }
}
