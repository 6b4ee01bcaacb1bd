/*
 * Paging directions and update kinds used when moving through UI lists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarviTor.UI
{
	public enum UpdateType
	{
		Up = 0,
		Down,
		Reset,
		Delete,
	}
	public enum PageDirection
	{
		Up = 0,
		Down,
		Left,
		Right,

		Unknown,
	}
}
