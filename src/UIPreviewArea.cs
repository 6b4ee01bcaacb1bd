/*
 * Moves the preview node relative to the camera using two sliders, and toggles a background
 * sprite's top anchor between two fixed offsets. Both sliders start centred at 0.5, where the node
 * sits at the local position captured in Awake, and reset returns to that state. ZoomView records
 * a zoom request and Update applies it on a following frame.
 */
using UnityEngine;

public class UIPreviewArea : MonoBehaviour 
{		
	public GameObject GoSliderCameraFOV;
	public GameObject GoSliderPreviewPosHeightOffset;		
    public GameObject GoPreviewNode;
	public Camera targetCamera;
	
	public GameObject GoRefNode;
	public GameObject GoRefBackground;
	
	public float MinCameraFOV = 1.0f;
	public float MaxCameraFOV = 179.0f;
	public float AdjustDistanceScale = 6.0f;
	public float AdjustHeightScale = 3.0f;

	UISlider sliderCameraFOV = null;
	UISlider sliderPreviewPosHeightOffset = null;
	
	/// <summary>
	/// Captured once; every slider change offsets from this start position, so offsets never
	/// accumulate.
	/// </summary>
	Vector3 vPreviewNodePos = Vector3.zero;
		
	int MinZoomValue = -13;
	int MaxZoomValue = 190;
	
	bool MaxZoomView = false;
	int TargetZoomValue = 0;
	bool ZoomAnimationDone = true;
		
	//---------------------------------------
	void Awake () 
	{
		InitControl();		
	}
	
		
	//---------------------------------------
	void InitControl()
	{
		if( GoSliderCameraFOV != null )
		{
			sliderCameraFOV = GoSliderCameraFOV.GetComponent<UISlider>();
			sliderCameraFOV.value = 0.5f;
		}		
		if( GoSliderPreviewPosHeightOffset != null )
		{
			sliderPreviewPosHeightOffset = GoSliderPreviewPosHeightOffset.GetComponent<UISlider>();
			sliderPreviewPosHeightOffset.value = 0.5f;
		}
		
		if( GoPreviewNode != null )
		{
			vPreviewNodePos = GoPreviewNode.transform.localPosition;
		}
	}
	
	
	//---------------------------------------
	public void OnResetCharacterTransform()
	{
		ResetPreview();
	}
	
	
	//---------------------------------------
	public void OnCameraFOVChange()
	{
		UpdatePreviewNodePosition();
	}
	
	
	
	//---------------------------------------
	public void OnHeightOffsetChanged()
	{
		UpdatePreviewNodePosition();
	}
	
	
	//---------------------------------------
	void UpdatePreviewNodePosition()
	{
		if( sliderCameraFOV != null && 
			sliderPreviewPosHeightOffset != null &&
			GoPreviewNode != null &&
			targetCamera != null )
		{
			Vector3 vRelativeNodePos = vPreviewNodePos;
			// With a reference node, its world position sets the direction; otherwise the stored
			// local start position is used.
			if( GoRefNode != null )
			{
				vRelativeNodePos = GoRefNode.transform.position;
			}
						
			Vector3 vDirection = vRelativeNodePos - targetCamera.transform.position;
			
			// Despite its name, this slider moves the node along the camera-to-reference direction
			// and does not change the field of view. A value of 1 gives (1 - 0.5) * 6 = 3 units
			// away from the camera, and 0 gives 3 units toward it.
			vRelativeNodePos = vPreviewNodePos + vDirection.normalized * (sliderCameraFOV.value - 0.5f) * AdjustDistanceScale;
			
			// Height works the same way: a value of 1 raises the node by 0.5 * 3 = 1.5.
			vRelativeNodePos.y += (sliderPreviewPosHeightOffset.value - 0.5f) * AdjustHeightScale;
		
			GoPreviewNode.transform.localPosition = vRelativeNodePos;
		}
	}
		
	
	//---------------------------------------
	void ResetPreview()
	{	
		if( sliderCameraFOV != null && 
			sliderPreviewPosHeightOffset != null )
		{		
			sliderCameraFOV.value = 0.5f;
			sliderPreviewPosHeightOffset.value = 0.5f;			
			UpdatePreviewNodePosition();		
		}
	}
	
	
	//---------------------------------------
	public void ZoomView()
	{
		if( GoRefBackground != null )
		{	
			// Requests made while one is still pending are ignored; the target alternates between
			// MinZoomValue (-13) and MaxZoomValue (190).
			if( ZoomAnimationDone )
			{
				if( MaxZoomView )
				{
					TargetZoomValue = MinZoomValue;
				}
				else
				{
					TargetZoomValue = MaxZoomValue;
				}
				
				ZoomAnimationDone = false;
			}
		}
	}
	
	
	//---------------------------------------
	void Update()
	{
		if( !ZoomAnimationDone && GoRefBackground != null )
		{
			UISprite sprite = GoRefBackground.GetComponent<UISprite>();
			
			if( sprite != null )
			{				
				// The anchor jumps to the target in a single frame; if the sprite is missing, the
				// request stays pending.
				sprite.topAnchor.absolute = TargetZoomValue;

				ZoomAnimationDone = true;
				MaxZoomView = !MaxZoomView;
			}
		}
	}
}
