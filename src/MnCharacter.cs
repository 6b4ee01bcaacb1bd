/// <summary>
/// Shared definitions of the maze characters.
/// </summary>
public class MnCharacter
{
    /// <summary>
    /// Value of the monster Animator's "AniState" int parameter.
    /// </summary>
    public enum MnCharacterAniState
    {
        Sleep = 0,
        Idel = 1,
        Move = 2,
        Attack = 3,
        Dead = 4,
    }
}
