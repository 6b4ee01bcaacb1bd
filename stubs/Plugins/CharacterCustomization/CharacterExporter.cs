// Stands in for `CharacterExporter` of the game's dress tool (the character database loader of the Character Customization example).
using System.Collections.Generic;

/// <summary>
/// Tells when the character database (CharacterGenerator's catalogue) has been loaded.
/// </summary>
public static partial class CharacterExporter
{
    public delegate void Delegate_CharacterDatabaseLoadedDone(List<string> availableCharacters);

    public static event Delegate_CharacterDatabaseLoadedDone EvnOnCharacterDatabaseLoadedDone;

    public static bool DatabaseLoadedDone { get; private set; }

    internal static void RaiseLoaded(List<string> availableCharacters)
    {
        DatabaseLoadedDone = true;
        Delegate_CharacterDatabaseLoadedDone handler = EvnOnCharacterDatabaseLoadedDone;
        if (handler != null)
        {
            handler(availableCharacters);
        }
    }
}
