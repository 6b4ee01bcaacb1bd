/*
 * Composes side-by-side stereo output: the two eye cameras sit IPD apart and render to their own
 * textures, while this head camera culls every layer and draws each eye's textured quad into one
 * half of its view, then discards the eye textures.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Manager;

public class VRPCamera : MonoBehaviour {
	public VRPEye m_leftEye;
	public VRPEye m_rightEye;
	
	public int m_nFOV = 90;
	public float m_fIPD = 0.065f;
    private Material m_material;
	
	public void Start() {
		gameObject.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
		gameObject.GetComponent<Camera>().backgroundColor = Color.black;
		gameObject.GetComponent<Camera>().cullingMask = 0;
		gameObject.GetComponent<Camera>().fieldOfView = m_nFOV;
		// Depth 1 against the eyes' depth 0 makes this camera render last, after each eye has
		// built its mesh and material.
		gameObject.GetComponent<Camera>().depth = 1f;
		gameObject.GetComponent<Camera>().orthographic = true;
		SetEye(m_leftEye);
		SetEye(m_rightEye);
	}
	
	private void SetEye(VRPEye eye) {
		eye.transform.localPosition = new Vector3(eye.m_bIsLeft ? -m_fIPD/2f : m_fIPD/2f, 0, 0);
		eye.m_headCamera = gameObject.GetComponent<Camera>();

		Camera c = eye.GetComponent<Camera>();
		c.fieldOfView = m_nFOV;
		c.aspect = 1f;
		c.depth = 0f;
		c.rect = new Rect(0, 0, 1, 1);
	}

	private void OnPostRender() {
		// graphics stereo
		float width = gameObject.GetComponent<Camera>().orthographicSize * gameObject.GetComponent<Camera>().aspect / 2f;
		
		// E.g. size 5 and aspect 2 give width 5, so the quads sit at x -5 and +5, the centers of
		// the two halves.
		Vector3 posL = transform.position + transform.forward * 1 + transform.right * (-width);
		Vector3 posR = transform.position + transform.forward * 1 + transform.right * (width);
		m_leftEye.m_material.SetPass(0);
		Graphics.DrawMeshNow(m_leftEye.m_mesh, posL, transform.rotation);
		
		m_rightEye.m_material.SetPass(0);
		Graphics.DrawMeshNow(m_rightEye.m_mesh, posR, transform.rotation);
		
		m_leftEye.DiscardContent();
		m_rightEye.DiscardContent();

	}
}
