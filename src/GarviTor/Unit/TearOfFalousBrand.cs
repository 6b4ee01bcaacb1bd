/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
using GarviTor.Net;
using GarviTor.UI;
using UnityEngine;
using GarviTor.Unit;
using GarviTor;

namespace GarviTor.Unit
{
	public delegate void Delegate_TOFBStart();
}
