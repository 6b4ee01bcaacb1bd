/*
 * Fires inspector-configured enter and exit events for colliders whose tag equals an event's Name,
 * but only while the game state is Play. A non-empty TaskID also reports this trigger to the game
 * manager on every enter, whatever the tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class MnTriggerProperty : MonoBehaviour {

	public string TaskID;

	[System.Serializable]
	public class TriggerEvent{
		public string Name;
		public UnityEngine.Events.UnityEvent EnterAction;
		public UnityEngine.Events.UnityEvent ExitAction;
	}

	public List<TriggerEvent> TriggerEventList;
	public bool TriggerOn;

	public Transform EnterTran;

	public Transform ExitTran;

	void OnTriggerEnter(Collider Trigger){
		if(MnGameManager.GameNode.State == MnGameManager.MnGameState.Play){
			foreach(TriggerEvent IsTE in TriggerEventList){
				if(Trigger.gameObject.tag == IsTE.Name){
					// EnterTran is set only for the length of the invoke, so a handler must read
					// it during its own call; afterwards it is null.
					EnterTran = Trigger.transform;
					IsTE.EnterAction.Invoke();
					EnterTran = null;
				}
			}

			if(TaskID != string.Empty && TaskID != null){
				MnGameManager.GameNode.AddTaskCount(transform);
			}
		}
	}

	void OnTriggerExit(Collider Trigger){
		if(MnGameManager.GameNode.State == MnGameManager.MnGameState.Play){
			foreach(TriggerEvent IsTE in TriggerEventList){
				if(Trigger.gameObject.tag == IsTE.Name){
					IsTE.ExitAction.Invoke();
				}
			}
		}
	}

	public void CloseTrigger(){
		gameObject.collider.enabled = false;
	}
}
