using UnityEngine;

namespace GarviTor.UI
{
	/// <summary>
	/// Holds scene references for a medal display.
	/// </summary>
	public class MedalModelInfo : MonoBehaviour 
	{
		// Use this for initialization
		public GameObject uiDialg;
		public UILabel labMedalName;
		public GameObject objMedal;
		public UISprite picMedal;
		void Start () 
		{
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
