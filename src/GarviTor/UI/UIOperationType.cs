/*
 * Enumerates how a UI is operated and where it is placed.
 */
namespace GarviTor.UI
{

	public enum UIOperationType
	{
		UseController = 0,
		UseVRMode,
		Speciel,
		None,
		CanMove,
	}


	public enum UIPosType
	{
		Head = 0,
		Body,
		Specific,
		Unknown,
	}
}
