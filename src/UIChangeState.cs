/*
 * On click, sets the game's state manager to the chosen state.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Manager;

public class UIChangeState : MonoBehaviour {

	public GameState state;
	
	void OnClick() {
		Game.Instance().StateManager.State = state;
	}
}
