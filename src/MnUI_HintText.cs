/*
 * Queues hint strings and shows them one at a time through a small state machine that advances
 * each frame. Each hint fades in over about 0.2 s, holds for a time based on its length, and fades
 * out over 0.5 s. The head of the list is the current text, and it is removed only when its
 * fade-out ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class MnUI_HintText : MonoBehaviour {

	float AniCD;

	List<string> OutTextList=new List<string>();

	public UILabel UIText;

	float PlayTime=1f;

	enum AniState{
		None=0,
		Start=1,
		Play=2,
		End=3,
	}

	AniState State;

	void Start () {
		OutTextList = new List<string>();
		State = AniState.None;
	}

	public void AddText(string fText){
		OutTextList.Add(fText);
	}

	void SetColorA(float fA){
		Color IsC = UIText.color;
		IsC.a = fA;
		UIText.color = IsC;
	}

	void PlayNextText(){
		if(OutTextList.Count > 0){
			UIText.gameObject.SetActive(true);
			SetColorA(0f);
			UIText.animation.Play("UI_AniText");
			State = AniState.Start;
			UIText.text = OutTextList[0];
			// Hold time grows by 0.05 s per character, so a 20-character hint holds for 2 s.
			PlayTime = 1 + OutTextList[0].Length * 0.05f;
			AniCD = 0;
		}
	}

	void IsStart(){
		if(AniCD < 0.2f){
			AniCD += Time.unscaledDeltaTime;
			if(UIText.color.a < 1){
				// At 5 per second, alpha reaches about 1 within the 0.2 s window.
				SetColorA(UIText.color.a + Time.unscaledDeltaTime * 5f);
			}
		}else{
			AniCD = 0;
			State = AniState.Play;
		}
	}

	void IsPlay(){
		if(AniCD < PlayTime){
			AniCD += Time.unscaledDeltaTime;
		}else{
			AniCD = 0;
			State = AniState.End;
		}
	}

	void IsEnd(){
		if(AniCD < 0.5f){
			AniCD += Time.unscaledDeltaTime;
			if(UIText.color.a > 0){
				// Fading at 1 per second, alpha that starts at 1 is near 0.5 when the 0.5 s window
				// closes and the label is deactivated.
				SetColorA(UIText.color.a - Time.unscaledDeltaTime * 1f);
			}
		}else{
			UIText.gameObject.SetActive(false);
			AniCD = 0;
			OutTextList.RemoveAt(0);
			State = AniState.None;
		}
	}

	void ShowText(){
		if(OutTextList.Count > 0){
			// From None, the next text starts in the same frame before the switch, so its first
			// fade-in step runs at once.
			if(State == AniState.None){
				PlayNextText();
			}
			
			switch(State){
			case AniState.Start:
				IsStart();
				break;
			case AniState.Play:
				IsPlay();
				break;
			case AniState.End:
				IsEnd();
				break;
			}
		}
	}
	
	void Update () {
		ShowText();
	}
}
