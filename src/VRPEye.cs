/*
 * Each eye camera renders into its own square texture and, on its first render, builds the quad
 * and radial-undistortion material that VRPCamera draws for it; VRPCamera then discards the
 * texture through DiscardContent after drawing.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Manager;
/// <summary>
/// This distortion implementation is based on Google Cardboard.
/// </summary>
public class VRPEye : MonoBehaviour {
	public class VFGlassTypeCardBoard {

		protected static float inverse_k1 = -0.423f;
		protected static float inverse_k2 = 0.239f;
		protected static float distortion_k1 = 0.441f;
		protected static float distortion_k2 = 0.156f;

		// post-distortion view
		public static Mesh GenMesh(Camera c) {
			// The half-side is a quarter of the head view's width, so two quads fill it; size 5
			// and aspect 2 give xscale 5, a 10-unit quad in a 20-unit view.
			float xscale = c.orthographicSize * c.aspect / 2f;
			float yscale = xscale;
			Mesh mesh = new Mesh();
			mesh.vertices = new Vector3[] {new Vector3(-xscale,yscale,0),  new Vector3(xscale,yscale,0),
				new Vector3(-xscale,-yscale,0),   new Vector3(xscale,-yscale,0)  };

			mesh.uv = new Vector2[] {new Vector2(-0.075f, 1f), new Vector2(1.075f, 1f),
				new Vector2(-0.075f, 0), new Vector2(1.075f, 0)};
			mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
			mesh.RecalculateNormals();
			mesh.UploadMeshData(true);
			return mesh;
		}
		
		// texture mapping from pre-distortion view to post-distortion view  (pre-distortion view UV)
		public static Material GenMaterial(RenderTexture rt) {
			Vector4 Projection = new Vector4(0.6f, 0.6f, -0.5f, -0.5f);
			Vector4 Unprojection = new Vector4(0.8f, 0.7f, -0.5f, -0.5f);
			// These are global properties: every material reading these names sees them, and each
			// eye's call rewrites the same values.
			Shader.SetGlobalVector("_Projection", Projection);
			Shader.SetGlobalVector("_Unprojection", Unprojection);
			Shader.SetGlobalVector("_Undistortion", new Vector4(inverse_k1, inverse_k2));
			Shader.SetGlobalVector("_Distortion", new Vector4(distortion_k1, distortion_k2));
			
			return new Material(Shader.Find("Cardboard/Radial Undistortion")){ mainTexture = rt };
		}
		
	}

	public bool m_bIsLeft;

	[HideInInspector]
	public Camera m_headCamera;
	[HideInInspector]
	public Mesh m_mesh;	
	[HideInInspector] 
	public Material m_material;
	[HideInInspector]
	public RenderTexture m_renderTexture;
	
	public void Start() {
		// Square, half the screen width on each side, with a 24-bit depth buffer.
		m_renderTexture = new RenderTexture(Screen.width/2, Screen.width/2, 24);
		m_renderTexture.antiAliasing = 2;
	
		GetComponent<Camera>().targetTexture = m_renderTexture;
	}

	private void OnPostRender() {
		// Deferred to the first render because m_headCamera is assigned by VRPCamera.SetEye; a
		// null mesh marks both the mesh and the material as unbuilt.
		if (m_mesh == null) {
			m_mesh = VFGlassTypeCardBoard.GenMesh(m_headCamera);
			m_material = VFGlassTypeCardBoard.GenMaterial(m_renderTexture);
		}
	}
	
	public void DiscardContent(){
		m_renderTexture.DiscardContents();
	}
	
}
