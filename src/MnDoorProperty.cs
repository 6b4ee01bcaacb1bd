/*
 * Opens and closes a door by setting the Animator bool IsOpen and mirrors that value in the public
 * IsOpen field.
 */
using UnityEngine;

public class MnDoorProperty : MonoBehaviour {

    public Animator DoorAnimator;

    // Use this for initialization
    void Start() {
	
	}

    public bool IsOpen;

    public void DoorOpen(){

        IsOpen = true;

        UnityEngine.MonoBehaviour.print("dddddddddddddddddddddddddddddddddddddd");

        DoorAnimator.SetBool("IsOpen", true);

    }
    public void DoorClose()
    {
        IsOpen = false;

        DoorAnimator.SetBool("IsOpen", false);

    }
}
