/*
 * Plays background music, one-shot and looping effect sounds, and ambient clips at random
 * intervals. PlayBGSound and PlayFGSound look clips up by string ID in dictionaries that must be
 * filled before they are called. Each effect gets its own GameObject with an AudioSource, removed
 * when its clip or given time ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class MnSoundManage : MonoBehaviour
{
	[Serializable]
	public class MonsterSound
	{
		public string ID;
		public AudioClip Sleep;
		public AudioClip Idel;
		public AudioClip Move;
		public AudioClip Attack;
		public AudioClip PAttack;
		public AudioClip Die;
	}
	public enum MonsterSoundType
	{
		Sleep,
		Idel,
		Move,
		Attack,
		PAttack,
		Die
	}
	public static MnSoundManage SoundManageNode;
	public AudioSource BGMNode;
	public AudioClip Attack;
	public AudioClip NoAmmo;
	public AudioClip ReloadFin ;
	public AudioClip ReloadStart ;
	public AudioClip Run ;

	public List<MonsterSound> MonsterSoundList;
	public Dictionary<string,MonsterSound> MonsterSoundDictionary;
	public List<AudioClip> BGSoundList;
	public Dictionary<string, AudioClip> BGSoundDictionary;
	public List<AudioClip> FGSoundList;
	public Dictionary<string, AudioClip> FGSoundDictionary;

	public List<AudioClip> BGRandomSoundList;
	private float Tick;
	public Vector2 RandomTime = new Vector2(10,20);
	private float TickMax = 10;
	void Awake()
	{
		MnSoundManage.SoundManageNode = this;
	}
	/// <summary>
	/// fTime 0 makes the sound loop and leaves the object alive until the caller destroys it; any
	/// other value destroys it after fTime seconds. The source follows fTran and uses the player's
	/// volume setting when a setting manager exists.
	/// </summary>
	public GameObject CreateSound(AudioClip fAudio, Transform fTran,float fTime)
	{
		GameObject ReNode = new GameObject();
		ReNode.transform.SetParent(fTran);
		ReNode.transform.localPosition = Vector3.zero;
		AudioSource NewAudio = ReNode.AddComponent<AudioSource>();
		NewAudio.clip = fAudio;
		if (GarviTor.Game.Instance().PlayerSettingManager != null)
		{
			NewAudio.volume = GarviTor.Game.Instance().PlayerSettingManager.SoundVolume;
		}
		if (fTime == 0)
		{
			NewAudio.loop = true;
		}
		else
		{
			Destroy(ReNode, fTime);
		}
		NewAudio.Play();
		return ReNode;
	}
	public void PlayBGSound(string fID)
	{
		if (BGSoundDictionary.ContainsKey(fID))
		{
			BGMNode.clip = BGSoundDictionary[fID];
			BGMNode.Play();
		}
	}
	public void PlayFGSound(string fID)
	{
		if (FGSoundDictionary.ContainsKey(fID))
		{
			GameObject ReNode = new GameObject();
			AudioSource NewAudio = ReNode.AddComponent<AudioSource>();
			NewAudio.clip = FGSoundDictionary[fID];
			NewAudio.Play();
			Destroy(ReNode, NewAudio.clip.length);
		}
	}
	/// <summary>
	/// Indices past the end of the list are ignored, which also covers an empty list.
	/// </summary>
	private void PlayBGRandomSound(int fN)
	{
		if (BGRandomSoundList.Count > fN)
		{
			GameObject ReNode = new GameObject();
			AudioSource NewAudio = ReNode.AddComponent<AudioSource>();
			NewAudio.clip = BGRandomSoundList[fN];
			NewAudio.Play();
			Destroy(ReNode, NewAudio.clip.length);
		}
	}
	void Start()
	{
		TickMax = UnityEngine.Random.Range(RandomTime.x, RandomTime.y);
	}
	/// <summary>
	/// After each TickMax seconds of unscaled time, plays one random ambient clip and draws a new
	/// interval between RandomTime.x and RandomTime.y. A non-positive bound disables this. The int
	/// Range excludes its upper bound, so the index stays below the count.
	/// </summary>
	void Update()
	{
		if (RandomTime.x > 0 && RandomTime.y > 0)
		{
			Tick += Time.unscaledDeltaTime;
			if (Tick > TickMax)
			{
				Tick = 0;
				TickMax = UnityEngine.Random.Range(RandomTime.x, RandomTime.y);
				PlayBGRandomSound(UnityEngine.Random.Range(0, BGRandomSoundList.Count));
			}
		}
	}
}
