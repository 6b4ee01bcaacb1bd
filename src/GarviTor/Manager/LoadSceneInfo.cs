/*
 * Holds a scene name together with a flag named bActivation.
 */
using UnityEngine;
using GarviTor.UI;

namespace GarviTor.Manager
{
	public class LoadSceneInfo
	{
		public string sceneName;
		public bool bActivation;
	}
}
