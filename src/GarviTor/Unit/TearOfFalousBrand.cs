using GarviTor.Net;
using GarviTor.UI;
using GarviTor.App;
using UnityEngine;
using GarviTor.Unit;
using GarviTor.BehaviorSystem;
using GarviTor;
using GarviTor.Physic;
using GarviTor.Sound;
using GarviTor.Base;
using GarviTor.Net.Packet;

namespace GarviTor.Unit
{
	/// <summary>
	/// Takes no arguments and returns nothing. Invoking it while null throws.
	/// </summary>
	public delegate void Delegate_TOFBStart();
}
