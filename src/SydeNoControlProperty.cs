/*
 * Routes button presses to inspector-assigned events for the component registered as the user
 * controller's current control node. SetCharacterControlNode replaces any node already registered.
 * RemoveCharacterControlNode clears the slot only while this instance still holds it, so a newer
 * registration survives. Each Down method only invokes its event.
 */
using UnityEngine;

public class SydeNoControlProperty : MonoBehaviour {
	
	public void SetCharacterControlNode(){
		SydeNoUserController.UserNode.IsControlNode = this;
	}
	
	public void RemoveCharacterControlNode(){
		if(SydeNoUserController.UserNode.IsControlNode == this){
			SydeNoUserController.UserNode.IsControlNode = null;
		}
	}

	public UnityEngine.Events.UnityEvent OkEvent;
	
	public UnityEngine.Events.UnityEvent BackEvent;

	public UnityEngine.Events.UnityEvent MenuEvent;

	public void DownOk(){
		OkEvent.Invoke();
	}

	public void DownBack(){
		BackEvent.Invoke();
	}

	public UnityEngine.Events.UnityEvent UEvent;
	public UnityEngine.Events.UnityEvent DEvent;
	public UnityEngine.Events.UnityEvent LEvent;
	public UnityEngine.Events.UnityEvent REvent;
	
	public void DownU(){
		UEvent.Invoke ();
	}

	public void DownD(){
		DEvent.Invoke ();
	}

	public void DownL(){
		LEvent.Invoke ();
	}

	public void DownR(){
		REvent.Invoke ();
	}
}
