/*
 * Enumerates generic button-click event slots shared by UI panels, plus an unknown marker.
 */
namespace GarviTor.UI
{
	/// <summary>
	/// UIEvent
	/// 各个UI的特殊的Event
	/// 其他UI自己定义自己的event, 并且按顺序编号..
	/// string与预设的名字一致，定义在VROperationUser里面.
	/// </summary>
	public enum UIEventIndex
	{
		/// <summary>
		/// Values start at 0, so each member's value is one less than the number in its name:
		/// UIEI_ButtonClicked_22 is 21.
		/// </summary>
		UIEI_ButtonClicked_1 = 0,
		UIEI_ButtonClicked_2,
		UIEI_ButtonClicked_3,
		UIEI_ButtonClicked_4,
		UIEI_ButtonClicked_5,
		UIEI_ButtonClicked_6,
		UIEI_ButtonClicked_7,
		UIEI_ButtonClicked_8,
		UIEI_ButtonClicked_9,
		UIEI_ButtonClicked_10,
		UIEI_ButtonClicked_11,
		UIEI_ButtonClicked_12,
		UIEI_ButtonClicked_13,
		UIEI_ButtonClicked_14,
		UIEI_ButtonClicked_15,
		UIEI_ButtonClicked_16,
		UIEI_ButtonClicked_17,
		UIEI_ButtonClicked_18,
		UIEI_ButtonClicked_19,
		UIEI_ButtonClicked_20,
		UIEI_ButtonClicked_21,
		UIEI_ButtonClicked_22,

		/// <summary>
		/// UIEI_Unknown follows the last button, so its value is 22, the count of button members.
		/// </summary>
		UIEI_Unknown,
	}
}
