namespace GarviTor
{
    /// <summary>
    /// Daily-task ids the client checks by name, as the server numbers them
    /// (SDailyTaskInfoBase.nDailyTaskID). 1 is the id DailyTask objects default to.
    /// </summary>
    public enum EDailyTask
    {
        TaskType_NpcGreet = 2,
    }
}
