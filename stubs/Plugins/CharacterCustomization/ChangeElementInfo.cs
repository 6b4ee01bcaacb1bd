// Stands in for `ChangeElementInfo`, the game's addition to the Character Customization example (one category/element change for CharacterGenerator.ChangeElement).
public partial class ChangeElementInfo
{
    public string strCategoryName;
    public string strElementName;

    public ChangeElementInfo(string strCategoryName, string strElementName)
    {
        this.strCategoryName = strCategoryName;
        this.strElementName = strElementName;
    }
}
