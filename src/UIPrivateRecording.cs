/*
 * Acts as a push-to-talk recorder that records a private message for strReciever: pressing starts
 * it, and it ends after timeLimit seconds or when GK_Ok is released. While it runs, the game state
 * is held at Redording, the stop hint is visible, and a six-frame microphone sprite advances every
 * frameInterval seconds. Stopping uploads the file if the recorder returns one.
 */
using UnityEngine;
using System.Collections;

public class UIPrivateRecording : MonoBehaviour {
	public UISprite UIAnimation;
	public GameObject UIStartTiShi;
	public GameObject UIStopTiShi;
	public float timeLimit = 15;
	public float frameInterval = 0.9f;
	public string animationName = "a_Microphone_Animation_";
	public string strReciever;
	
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
		// If destroyed mid-recording, returns the game to the state saved at start.
		if(recording)
			GarviTor.Game.Instance ().StateManager.State = lastState;
	}
	
	void OnPress(bool isDown)
	{	
		// A press while recording is ignored, and so is the release of the press; stopping is left
		// to the timer and the key event.
		if(!recording)
		{
			if(isDown)
			{
				StartRecording();
			}
		}
	}
	
	void ChangeImage()
	{
		imageIndex ++;
		// Wraps the index to 0..5 and adds one, so starting from 0 the first frame shown is 2, and
		// frame 1 follows frame 6.
		imageIndex %= 6;
		UIAnimation.spriteName = animationName + (imageIndex + 1).ToString ();
	}
	
	public void StartRecording()
	{
		recording = true;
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
		GarviTor.Game.Instance().UnitManager.Media.StartRecorder("private",strReciever,
		                                                            string.Empty,string.Empty);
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
		if(!onceStop)
		{
			onceStop = true;
			StopAllCoroutines ();
			if(UIStopTiShi != null)
			{
				UIStopTiShi.SetActive(false);
			}

			UIAnimation.spriteName = animationName + "1";
			// Started after StopAllCoroutines so the 0.1-second restore of lastState and the flags
			// is not cancelled.
			StartCoroutine(FinishStopRecording());

			string strFileType = string.Empty;
			string strFileName = string.Empty;
			string strUploadUrl = string.Empty;
			string individual = string.Empty;
			string client = string.Empty;
			// StopRecorder fills the five values by reference, and the upload runs only when it
			// returns true.
			if(GarviTor.Game.Instance().UnitManager.Media.StopRecorder(ref strFileType,ref strFileName,
			                                                              ref strUploadUrl,ref individual,ref client))
			{
				GarviTor.Game.Instance().UnitManager.Media.DoUpload(strFileType,strFileName,strUploadUrl,individual,client);
			}
		}
		GarviTor.Game.Instance ().AudioController.BGM_Play ();
	}
	
	IEnumerator FinishStopRecording()
	{
		yield return new WaitForSeconds(0.1f);
		GarviTor.Game.Instance ().StateManager.State = lastState;
		onceStop = false;
		recording = false;
	}
	
	void HandleEvnOnGameKeyRelease (GarviTor.Manager.InputManager.GameKey key)
	{
		// The stop key only counts while the game is still in the recording state.
		if(GarviTor.Game.Instance().StateManager.State == GarviTor.Manager.GameState.Redording 
		   && key == GarviTor.Manager.InputManager.GameKey.GK_Ok && recording)
		{
			StopRecording();
		}
	}
}
