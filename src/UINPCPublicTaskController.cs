/*
 * Shows spiteForPublicTask while the ray activates this NPC and hides it on deactivation.
 */
using UnityEngine;

public class UINPCPublicTaskController : RayRecrive 
{
	public GameObject spiteForPublicTask;

	public GameObject UI;


	protected override void EnableEvent (Transform sender)
	{
		if(isActivity)return;
		
		base.EnableEvent (sender);

		spiteForPublicTask.SetActive(true);
	}
	
	protected override void DisableEvent ()
	{
		if(!isActivity)return;
		
		base.DisableEvent ();

		spiteForPublicTask.SetActive(false);
	}
}
