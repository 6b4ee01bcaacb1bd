/*
 * Base class for objects that react to RayCast. OnRayReceive records the hit and turns the object
 * on or off by comparing the distance with range, and while hit, Update re-checks RayCast.lengh
 * each frame so moving closer or farther toggles it. EnableEvent and DisableEvent do nothing when
 * already in that state, and they set or clear the static currentRayRecrive. Awake puts the object
 * on layer 11.
 */
using UnityEngine;
using GarviTor;

public class RayRecrive : MonoBehaviour
{
	//进入范围点亮
	public float range;
	
	protected bool isHit = false;
	
	[HideInInspector]
	public bool isActivity = false;
	
	protected bool outOfRange = true;

	protected virtual void Awake()
	{
		gameObject.layer = 11;
	}
	// Update is called once per frame
	protected virtual void Update () 
	{
		if(isHit)
		{
			if(RayCast.lengh < range && outOfRange)
			{
				outOfRange = false;
				if(!isActivity)
				{
					EnableEvent(null);
				}
			}
			else if(RayCast.lengh >= range && !outOfRange)
			{
				outOfRange = true;
				if(isActivity)
				{
					DisableEvent();
				}
			}
		}
	}
	
	public void OnRayReceive(float lengh, Transform sender)
	{
		isHit = true;
		if(lengh < range)
		{
			//进入范围
			if(!isActivity)
			{				
				EnableEvent(sender);
			}
			outOfRange = false;
		}
		else
		{
			//超出范围
			if(isActivity)
			{
				DisableEvent();
			}
			outOfRange = true;
		}
	}
	
	public void OnRayLeave()
	{
		isHit = false;
		
		// Only disables if the object was in range when the ray left.
		if(!outOfRange)
		{
			DisableEvent();
		}
	}
	
	protected virtual void EnableEvent(Transform sender)
	{
		if(isActivity)return;
		
		isActivity = true;
        GarviTor.RayCast.currentRayRecrive = this;
	}
	
	protected virtual void DisableEvent()
	{
        if (!isActivity) return;

		isActivity = false;

        GarviTor.RayCast.currentRayRecrive = null;
    }
    
    public virtual void OnKeyOkKeyRelease()
    {
    }
}
