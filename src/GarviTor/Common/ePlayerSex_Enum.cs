namespace GarviTor.Common
{
    /// <summary>
    /// Sex id as the server sends it in character, friend and chat-target records (1 female,
    /// 2 male).
    /// </summary>
    public enum ePlayerSex_Enum
    {
        Sex_Woman = 1,
        Sex_Man = 2,
    }
}
