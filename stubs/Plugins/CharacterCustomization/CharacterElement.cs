// Stands in for `CharacterElement` of Unity's Character Customization example (one wearable part of a character).
public partial class CharacterElement
{
    public string name;

    /// <summary>
    /// The category the element belongs to ("toufa", "shangyi", ...).
    /// </summary>
    public string category;

    public CharacterElement(string name, string category)
    {
        this.name = name;
        this.category = category;
    }
}
