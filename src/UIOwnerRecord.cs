/*
 * Acts as a push-to-talk recording button: pressing starts a recording for strReciver, and it
 * stops when timeLimit expires or GK_Ok is released. While recording, the game state is switched
 * to Redording and restored afterwards, the stop hint is shown, and a microphone sprite cycles
 * through six frames. When stopped, the recording is uploaded if the recorder returns a file.
 */
using UnityEngine;
using System.Collections;

public class UIOwnerRecord : MonoBehaviour {
	public UISprite UIAnimation;
	public GameObject UIStartTiShi;
	public GameObject UIStopTiShi;
	public float timeLimit = 15;
	public float frameInterval = 0.9f;
	public string animationName = "a_Microphone_Animation_";
	public string strReciver;


	private GarviTor.Manager.GameState lastState;
	int imageIndex;
	bool recording;
	bool onceStop = false;
	
	void Start () 
	{
		recording = false;
		GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease  -= HandleEvnOnGameKeyRelease;
		GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease  += HandleEvnOnGameKeyRelease;
	}

	void OnDestroy()
	{
		GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease  -= HandleEvnOnGameKeyRelease;
		if(recording)
			GarviTor.Game.Instance ().StateManager.State = lastState;
	}

	void OnPress(bool isDown)
	{		
		if(!recording)
		{
			if(isDown)
			{
				if(string.IsNullOrEmpty(strReciver))
				{
					// An empty receiver falls back to the view board's Parameter when that is a
					// string; otherwise the as cast leaves it null.
					strReciver = GarviTor.Game.Instance().UnitManager.ViewBoardLogin.Parameter as string;
				}
				StartRecording();
			}
		}
	}

	void ChangeImage()
	{
		imageIndex ++;
		// After the increment and wrap, index 0 becomes 1 and shows frame 2, so frames run 2, 3,
		// 4, 5, 6, 1 and repeat.
		imageIndex %= 6;
		UIAnimation.spriteName = animationName + (imageIndex + 1).ToString ();
	}

	public void StartRecording()
	{
		recording = true;
		// lastState is saved before the switch so that FinishStopRecording and OnDestroy can
		// restore it.
		lastState = GarviTor.Game.Instance ().StateManager.State;
		GarviTor.Game.Instance ().StateManager.State = GarviTor.Manager.GameState.Redording;
		if(UIStopTiShi != null)
		{
			UIStopTiShi.SetActive(true);
		}
		if(UIStartTiShi != null)
		{
			UIStartTiShi.SetActive(false);
		}
		StartCoroutine (Recording ());
		imageIndex = 0;
		StartCoroutine (PlayAnimation ());
		// A recording addressed to the player's own character name uses "owner" mode with no
		// receiver; any other name records in "private" mode for that receiver.
		if(strReciver == GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName)
		{
			GarviTor.Game.Instance().UnitManager.Media.StartRecorder("owner",string.Empty,
			                                                  string.Empty,string.Empty);
		}
		else
		{
			GarviTor.Game.Instance().UnitManager.Media.StartRecorder("private",strReciver,
			                                                            string.Empty,string.Empty);
		}
		
	}
	
	IEnumerator Recording()
	{
		yield return new WaitForSeconds (timeLimit);
		StopRecording ();
	}
	
	IEnumerator PlayAnimation()
	{
		while (true) 
		{
			ChangeImage();
			yield return new WaitForSeconds (frameInterval);
		}
	}
	
	public void StopRecording()
	{
		// onceStop blocks a second stop until FinishStopRecording clears it 0.1 seconds later.
		if(!onceStop)
		{
			onceStop = true;
			// Stops the timer and the animation; FinishStopRecording is started afterwards so it
			// is not stopped with them.
			StopAllCoroutines ();
			if(UIStopTiShi != null)
			{
				UIStopTiShi.SetActive(false);
			}

			UIAnimation.spriteName = animationName + "1";
			StartCoroutine(FinishStopRecording());

			string strFileType = string.Empty;
			string strFileName = string.Empty;
			string strUploadUrl = string.Empty;
			string individual = string.Empty;
			string client = string.Empty;
			if(GarviTor.Game.Instance().UnitManager.Media.StopRecorder(ref strFileType,ref strFileName,
			                                                              ref strUploadUrl,ref individual,ref client))
			{
				GarviTor.Game.Instance().UnitManager.Media.DoUpload(strFileType,strFileName,strUploadUrl,individual,client);
			}
		}
		// Runs on every call, including calls that onceStop blocks.
		GarviTor.Game.Instance ().AudioController.BGM_Play ();
	}
	
	IEnumerator FinishStopRecording()
	{
		yield return new WaitForSeconds(0.1f);
		GarviTor.Game.Instance ().StateManager.State = lastState;
		recording = false;
		onceStop = false;
	}

	void HandleEvnOnGameKeyRelease (GarviTor.Manager.InputManager.GameKey key)
	{
		if(GarviTor.Game.Instance().StateManager.State == GarviTor.Manager.GameState.Redording 
		   && key == GarviTor.Manager.InputManager.GameKey.GK_Ok && recording)
		{
			StopRecording();
		}
	}
}
