/*
 * Shows and hides an attached UI for this ray-focused object: activation turns on the UI object's
 * position and scale tweens and makes the label opaque, deactivation turns them off and hides the
 * label. While active, releasing the OK key opens the chat room player selection UI.
 */
using UnityEngine;

public class ActivityChair : RayRecrive {

	public GameObject UI;

	private UITweener Scale;

	private UITweener Trans;

    public UILabel m_labelText;

	// Use this for initialization
	void Start(){
		// Scale holds the TweenPosition and Trans the TweenScale. Both start disabled, so nothing
		// animates until EnableEvent runs.
		Scale = UI.GetComponent<TweenPosition>();
		Trans = UI.GetComponent<TweenScale>();

        Scale.enabled = false;
        Trans.enabled = false;
	}
	
	protected override void EnableEvent(Transform sender){
		// Returns early when already active, so a repeated enable neither re-runs the base handler
		// nor restarts the tweens.
		if (isActivity) {
            return;
        }
		
		base.EnableEvent(sender);
		
		Scale.enabled = true;
		Trans.enabled = true;
        m_labelText.alpha = 1.0f;

	}

	protected override void DisableEvent(){
		if (!isActivity) {
			return;
		}

		base.DisableEvent();
		Scale.enabled = false;
		Trans.enabled = false;
        m_labelText.alpha = 0.0f;
	}

	public override void OnKeyOkKeyRelease() 
    {
        if (isActivity){
            GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_ChatRoom_SelectPlayer);
        }

	}
}
