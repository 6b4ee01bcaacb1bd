/*
 * Tracks whether the player is inside this trigger volume and shares that, plus the hovered and
 * selected map markers, through static fields that HoloMapSenceV2 reads and writes. On entry it
 * turns defaultShowObj_1 off, turns defaultShowObj_2 on and shows the cursor. On exit it reverses
 * that swap, clears and resets the hover target, and hides the cursor. The static HideObj and
 * ShowObj act on the object stored by the instance that last ran Start.
 */
using UnityEngine;

public class HoloMapControllerV2 : MonoBehaviour {
	public GameObject defaultShowObj;
	public GameObject defaultShowObj_1;
	public GameObject defaultShowObj_2;

	private RaycastHit hit;
	
	private GameObject player;
	/// <summary>
	/// Static, so the last instance to run Start decides what HideObj and ShowObj toggle.
	/// </summary>
	private static GameObject showObj;

	public static bool enterHM;

	public static HoloMapSenceV2 hoverTarget;
	public static HoloMapSenceV2 selectHoverTarget;
	
	void Start() {
		showObj = defaultShowObj;
		
		if(showObj) {
			showObj.SetActive(true);
		}

		if(defaultShowObj_1 != null) {
			defaultShowObj_1.SetActive(true);
		}
		
		if(defaultShowObj_2 != null) {
			defaultShowObj_2.SetActive(false);
		}
	}

	void OnDestroy() {
		// Cleared here as well so markers stop turning toward the player if this controller goes
		// away while the player is inside.
		enterHM = false;
	}

	void OnTriggerEnter(Collider co) {
		if(co.tag == "Player") {
			enterHM = true;
			
			if(defaultShowObj_1 != null && defaultShowObj_2 != null) {
				defaultShowObj_1.SetActive(false);
				defaultShowObj_2.SetActive(true);
			}

			GarviTor.RayCast.ShowCursor();
		}
	}

	void OnTriggerExit(Collider co) {
		if (co.tag == "Player") {
			enterHM = false;
			// Kept before the shared field is nulled so that marker's colour can still be reset
			// below.
			HoloMapSenceV2 lastHoverTarget = hoverTarget;
			hoverTarget = null;

			if(defaultShowObj_1 != null && defaultShowObj_2 != null) {
				defaultShowObj_1.SetActive(true);
				defaultShowObj_2.SetActive(false);
			}

			if(lastHoverTarget != null) {
				lastHoverTarget.GetComponent<HoloMapSenceV2>().Reset();
			}

			GarviTor.RayCast.HideCursor();
		}
	}

	public static void HideObj() {
		showObj.SetActive(false);
	}

	public static void ShowObj() {
		showObj.SetActive(true);
	}
	
}
