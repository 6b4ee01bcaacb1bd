/*
 * Three enums for a play direction and for enable and disable conditions; Direction and
 * DisableCondition both use the signs -1, 0 and 1.
 */
namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }

	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, }

	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
}
