/*
 * Shows how many daily tasks remain on a main menu badge. It refreshes on enable and whenever the
 * daily task manager reports progress, and hides the badge's parent when nothing is left.
 */
using GarviTor;
using GarviTor.Manager;
using GarviTor.Unit;
using System.Collections.Generic;
using GarviTor.Net;

public class UIMainMenuUpdater : UnityEngine.MonoBehaviour
{
    public UILabel labelDailyTaskCount;

    void Start()
    {
        Game.Instance().DailyTaskManager.EvnUpdateDailyTaskProcess += HandleUpdateDailyTaskProgress;
    }

    void OnDestroy()
    {
        Game.Instance().DailyTaskManager.EvnUpdateDailyTaskProcess -= HandleUpdateDailyTaskProgress;
    }

    void HandleUpdateDailyTaskProgress()
    {
        Refresh();
    }

    void Refresh()
    {
        if (labelDailyTaskCount == null)
            return;

        // Each task's nCount adds to the total, and its number of names adds to the finished
        // count. Tasks of (3, 1 name) and (2, 2 names) give 5 and 3, so the badge shows 2.
        List<SDailyTaskInfoBase> dailyTasks     = Game.Instance().DailyTaskManager.DailyTaskData;
        uint nTotalCount                        = 0;
        uint nFinishedCount                     = 0;
        foreach (SDailyTaskInfoBase sTask in dailyTasks)
        {
            if (sTask != null)
            {
                nTotalCount                     += sTask.nCount;
                nFinishedCount                  += (uint)sTask.m_vDailyTaskName.Count;
            }
        }

        // show new tag
        if (nTotalCount > nFinishedCount)
        {
            labelDailyTaskCount.transform.parent.gameObject.SetActive(true);
            labelDailyTaskCount.text = System.Convert.ToString(nTotalCount - nFinishedCount);
        }
        else
        {
            labelDailyTaskCount.transform.parent.gameObject.SetActive(false);
            labelDailyTaskCount.text = string.Empty;
        }

    }

    protected void OnEnable()
    {
        Refresh();
    }

}
