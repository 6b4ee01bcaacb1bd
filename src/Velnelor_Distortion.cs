/*
 * Applies a lens-correction post effect to this camera's image. OnRenderImage copies the radial
 * coefficients, color offsets and scale factors into the material created from
 * LensCorrectionShader and blits the source through it, or passes the frame through unchanged when
 * the effect is unsupported. Setting the static isDistortion to false before a component wakes
 * disables that component.
 */
using System.Runtime.InteropServices;
using System;
using UnityEngine;

using GarviTor;
[AddComponentMenu("VelnelorDistortion/LensCorrection")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class Velnelor_Distortion : PostEffectsBase
{
	private float val;

    
	
    public Shader LensCorrectionShader;
    Material LensCorrectionMaterial = null;

    [DllImport("unitydistortion")]
    private static extern float GetDistortionScaleX(int screenWidthPixel, int screenHeightPixel, float dpi, int screenWidth, int screenHeight, float metersPerTanAngleAtCenter, float distortionFactor);

    [DllImport("unitydistortion")]
    private static extern float GetDistortionScaleY(int screenWidthPixel, int screenHeightPixel, float dpi, int screenWidth, int screenHeight, float metersPerTanAngleAtCenter, float distortionFactor);

    [Range(-10f, 10f)][HideInInspector]
    public float RedCyan = -0.0068f;
    [HideInInspector]
    [Range(-100f, 100f)]
    public float RedCyan1 = -0.006f;

    [HideInInspector]
    [Range(-10f, 10f)]
    public float BlueCyan = 0.0148f;

    [HideInInspector]
    [Range(-100f, 100f)]
    public float BlueCyan1 = 0.01f;

    [Range(2.5f, 4f)]  [HideInInspector]
    public float distortionFactor = 3.7f;

    [HideInInspector]
    public float metersPerTanAngleAtCenter = 0.03405f;

    /// <summary>
    /// Private and not serialized, so these can change only in code; OnRenderImage pushes each one
    /// to the shader property of the same name every frame.
    /// </summary>
    private float k2 = 0.19836f;
    private float k4 = -0.01005f;
    private float k6 = 0.13521f;
    private float rk0 = 0.99188f;
    private float rk2 = 0.19128f;
    private float rk4 = -0.00538f;
    private float rk6 = 0.12214f;
    private float bk0 = 1.01312f;
    private float bk2 = 0.21545f;
    private float bk4 = -0.02329f;
    private float bk6 = 0.17020f;

	/// <summary>
	/// Unlike the hidden fields above, these appear in the Inspector and reach the shader as scaleX
	/// and scaleY.
	/// </summary>
	public float scaleX = 1.9f;
	public float scaleY = 2.3f;
	/// <summary>
	/// Read only in Awake, so changing it later leaves components that are already awake as they
	/// are.
	/// </summary>
	public static bool isDistortion= true;
    void Awake() {
		if(isDistortion)
			return;
		this.enabled=false;

	}
    float GetScreenDpi()
    {
        return Screen.dpi;
    }

    /// <summary>
    /// These two return the full display resolution, while GetScreenWidth and GetScreenHeight
    /// return the rendering window size; each one also logs its value.
    /// </summary>
    int GetScreenHeightPixel()
    {
        print("总像素高度："+Screen.currentResolution.height);
        return Screen.currentResolution.height;
    }

    int GetScreenWidthPixel()
    {
        print("总像素宽度：" + Screen.currentResolution.width);
        return Screen.currentResolution.width;
    }
    int GetScreenWidth()
    {
        print("像素宽度：" + Screen.width);
        return Screen.width;
    }

    int GetScreenHeight()
    {
        print("像素高度：" + Screen.height);
        return Screen.height;
    }
	/// <summary>
	/// Turns the effect off for this component only; isDistortion is left unchanged.
	/// </summary>
	void DisableLensCorrection()
	{
		this.enabled = false;
	}

    /// <summary>
    /// Creates or reuses the material and reports support; when unsupported, ReportAutoDisable is
    /// called and false is returned.
    /// </summary>
    protected override bool  CheckResources () {
        base.CheckResources();

        CheckSupport(false);
        LensCorrectionMaterial = CheckShaderAndCreateMaterial(LensCorrectionShader, LensCorrectionMaterial);
        
        if (!isSupported)
            ReportAutoDisable ();
        return isSupported;
    }
   void OnRenderImage(RenderTexture source, RenderTexture destination)
  {
      if (CheckResources() == false)
      {
          // Unsupported hardware or a missing shader still gets an unaltered image rather than
          // nothing.
          Graphics.Blit(source, destination);
          return;
      }
      // Values are set every frame, so field edits made at runtime take effect on the next frame.
      LensCorrectionMaterial.SetFloat("k2", k2);
      LensCorrectionMaterial.SetFloat("k4", k4);
      LensCorrectionMaterial.SetFloat("k6", k6);
      LensCorrectionMaterial.SetFloat("rk0", rk0);
      LensCorrectionMaterial.SetFloat("rk2", rk2);
      LensCorrectionMaterial.SetFloat("rk4", rk4);
      LensCorrectionMaterial.SetFloat("rk6", rk6);
      LensCorrectionMaterial.SetFloat("bk0", bk0);
      LensCorrectionMaterial.SetFloat("bk2", bk2);
      LensCorrectionMaterial.SetFloat("bk4", bk4);
      LensCorrectionMaterial.SetFloat("bk6", bk6);
      LensCorrectionMaterial.SetFloat("_RedCyan", RedCyan);
      LensCorrectionMaterial.SetFloat("_RedCyan1", RedCyan1);
      LensCorrectionMaterial.SetFloat("_BlueCyan", BlueCyan);
      LensCorrectionMaterial.SetFloat("_BlueCyan1", BlueCyan1);
      LensCorrectionMaterial.SetFloat("scaleX", scaleX);
	  LensCorrectionMaterial.SetFloat("scaleY", scaleY);
      Graphics.Blit(source, destination, LensCorrectionMaterial);
   }
}
