/*
 * Acts as a map marker that reacts to ray hits through the RayRecrive base. On hover it takes
 * hoverColor and becomes the shared hover target. Releasing the OK key while it is active gives it
 * selectColor, resets the previous selection, opens its UI at uiPos and hides the controller's
 * show object. While the player is inside the holo-map trigger, each frame turns the marker's
 * parent about the vertical axis toward the player.
 */
using UnityEngine;

public class HoloMapSenceV2 : RayRecrive {
	public Transform player;

	public int index;

	public Color hoverColor = Color.yellow;
	public Color selectColor = Color.red;
	/// <summary>
	/// Together with index, sets the turn rate: speed minus index-based steps of deltaSpeed.
	/// </summary>
	private float deltaSpeed = 0.3f;
	private float speed = 5;

    public bool thisEnable = true;

	private Vector3 newForward;
	private Color oColor;

    public GarviTor.UI.UIType uitype;
    public Transform uiPos;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		// Original colour, restored by Reset and when hover ends.
		oColor = transform.gameObject.GetComponent<Renderer>().material.color;
	}
	
	protected override void Update () {
		base.Update();
		
		if(HoloMapControllerV2.enterHM) {
			newForward = new Vector3(player.position.x - transform.parent.position.x, 0, player.position.z - transform.parent.position.z).normalized;

			// Stops turning once the parent's forward and the target direction are nearly
			// parallel.
			if(Vector3.Dot(transform.parent.forward, newForward) < 0.999999) {
				// The sign of the cross product of the XZ directions picks the turn side, and each
				// side uses a different rate; for example, index 1 gives 5-3*0.3=4.1 one way and
				// 5-0.3=4.7 the other.
				if(Vector3.Cross(new Vector3(transform.parent.forward.x, transform.parent.forward.z, 0), 
				                 new Vector3(newForward.x, newForward.z, 0)).z > 0) {
					transform.parent.forward = Vector3.Slerp(transform.parent.forward, newForward, Time.deltaTime * (speed - (4-index) * deltaSpeed));
				}else {
					transform.parent.forward = Vector3.Slerp(transform.parent.forward, newForward, Time.deltaTime * (speed - index * deltaSpeed));
				}

				// Keeps only yaw, so the parent stays upright after Slerp.
				transform.parent.eulerAngles = new Vector3(0, transform.parent.eulerAngles.y, 0);
			}
		}
	}

	public override void OnKeyOkKeyRelease ()
	{
		base.OnKeyOkKeyRelease ();

        if (isActivity && thisEnable) {
            transform.gameObject.GetComponent<Renderer>().material.color = selectColor;

            if (HoloMapControllerV2.selectHoverTarget != null)
            {
                HoloMapControllerV2.selectHoverTarget.Reset();
            }

            HoloMapControllerV2.selectHoverTarget = this;

            GarviTor.Game.Instance().UIManager.Controller.OpenUI(uitype, null, uiPos);

            HoloMapControllerV2.HideObj();
        }
	}

	protected override void EnableEvent(Transform sender) {
		if(!HoloMapControllerV2.enterHM || !thisEnable) {
			return;
		}
		// Returns early when isActivity is already set, so the base state and hover colour are
		// applied only once.
		if (isActivity) {
			return;
		}

		base.EnableEvent(sender);
		
		HoloMapControllerV2.hoverTarget = this;
		transform.gameObject.GetComponent<Renderer>().material.color = hoverColor;
	}
	
	protected override void DisableEvent() {
		if (!isActivity) {
			return;
		}

		base.DisableEvent();

		HoloMapControllerV2.hoverTarget = null;
		// The selected marker keeps its select colour after the hover ends.
		if(HoloMapControllerV2.selectHoverTarget != this) {
			transform.gameObject.GetComponent<Renderer>().material.color = oColor;
		}
	}

	public void Reset() {
		transform.gameObject.GetComponent<Renderer>().material.color = oColor;
	}
}
