namespace GarviTor.Net
{
    /// <summary>
    /// SAchievementInfo.m_eAchieveType: 0 counted, 1 timed (shown as a clock), 2 level.
    /// </summary>
    public enum GarviTorAchievementType
    {
        GarviTorAchievementType_Count = 0,
        GarviTorAchievementType_Time = 1,
        GarviTorAchievementType_Level = 2,
    }
}
