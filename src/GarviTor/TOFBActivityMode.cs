namespace GarviTor
{
    /// <summary>
    /// Kind of name-tag tearing match: the normal one, or the boss mode where the red side is
    /// the boss with three lives.
    /// </summary>
    public enum TOFBActivityMode
    {
        Mode_Normol = 0,
        Mode_BossMode = 1,
    }
}
