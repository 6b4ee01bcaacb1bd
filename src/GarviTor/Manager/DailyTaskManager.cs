/*
 * Keeps the daily task records the server sends and tracks which names have completed each task.
 * Init subscribes to two MessageProcessor events: a full task-list reply replaces the list and
 * raises EvnAskAllDailyTaskRtAgain, and each successful completion reply appends a name to the
 * matching task. A task counts as finished once its name list holds at least nCount entries;
 * reaching that count opens the mission-complete UI, and every append raises
 * EvnUpdateDailyTaskProcess and refreshes the greeting UI on the Player-tagged object.
 */
using UnityEngine;
using GarviTor.Net;
using System.Collections.Generic;
using GarviTor.UI;

namespace GarviTor.Manager
{
	/// <summary>
	/// 每日任务管理器
	/// </summary>
	public class DailyTaskManager
	{
		// 任务状态是否初始化过
		public bool m_bTaskInit = false;
		public delegate void Delegate_AskAllDailyTaskRtAgain ();
		public event Delegate_AskAllDailyTaskRtAgain EvnAskAllDailyTaskRtAgain;

		public delegate void Delegate_UpdateDailyTaskProcess ();
		public event Delegate_UpdateDailyTaskProcess EvnUpdateDailyTaskProcess;

		// 每日任务列表
		public List<SDailyTaskInfoBase> m_vDailyTask = new List<SDailyTaskInfoBase> ();

		public List<SDailyTaskInfoBase> DailyTaskData {
			get {
				return m_vDailyTask;
			}
		}

		public void Init ()
		{
			m_bTaskInit = false;
			Game.Instance ().MessageProcessor.EvnOnAskAllDailyTaskRt += HandleOnAskAllDailyTaskRt;
			Game.Instance ().MessageProcessor.EvnOnReceiveDoDailtTask += HandleEvnOnReceiveDoDailtTask;
		}

		/// <summary>
		/// Only a positive nResult counts as a completion; zero or negative results change nothing.
		/// </summary>
		public void HandleEvnOnReceiveDoDailtTask (int taskID, int nResult, string strName)
		{
			if (nResult > 0) {
				Game.Instance ().DailyTaskManager.AddFinishDailyTask ((uint)taskID, strName);
			}
		}

		public void HandleOnAskAllDailyTaskRt (NetPkt_SDailyTaskInfo pkt)
		{
			m_bTaskInit = true;
			m_vDailyTask.Clear ();
			// The old list is cleared and then replaced by a new copy, so a reference taken
			// earlier from DailyTaskData ends up empty rather than showing the new tasks.
			m_vDailyTask = new List<SDailyTaskInfoBase> (pkt.m_vDailyTask.ToArray ());

			if (EvnAskAllDailyTaskRtAgain != null) {
				EvnAskAllDailyTaskRtAgain ();
			}
		}

		public bool IsFinishDailyTaskByName (uint nTaskID, string strName)
		{
			int index = m_vDailyTask.FindIndex (s => s.nDailyTaskID == nTaskID);
			if ((index != -1) && (index < m_vDailyTask.Count)) {
				if (m_vDailyTask [index].m_vDailyTaskName.Contains (strName)) {
					return true;
				}
			}
			return false;
		}

		public bool IsFinishDailyTask (uint nTaskID)
		{
			int index = m_vDailyTask.FindIndex (s => s.nDailyTaskID == nTaskID);
			if ((index != -1) && (index < m_vDailyTask.Count)) {
				// Example: nCount 3 is finished at 3 names, and nCount 0 is finished even with no
				// names; an unknown task ID answers false.
				return (m_vDailyTask [index].m_vDailyTaskName.Count >= (int)m_vDailyTask [index].nCount) ? true : false;
			}
			return false;
		}

		public void AddFinishDailyTask (uint nTaskId, string strName)
		{
			int index = m_vDailyTask.FindIndex (s => s.nDailyTaskID == nTaskId);
			if ((index != -1) && (index < m_vDailyTask.Count)) {
				// Insert at Count appends, so a repeated name is added again and counts toward
				// nCount.
				m_vDailyTask [index].m_vDailyTaskName.Insert (m_vDailyTask [index].m_vDailyTaskName.Count, strName);
				// The popup opens on every append at or past nCount: with nCount 2 the second name
				// opens it and a third opens it again.
				if (m_vDailyTask [index].m_vDailyTaskName.Count >= m_vDailyTask [index].nCount) {
					UI_MissionComplete_Parameter param = new UI_MissionComplete_Parameter ();
					param.m_nMissionGetMoney = (int)m_vDailyTask [index].nTotalGold;
					param.m_strMissionName = m_vDailyTask [index].strTaskName;
					if (Game.Instance().UIManager.Controller != null) {
						Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_MissionComplete, param);
					}

				}
				if (EvnUpdateDailyTaskProcess != null) {
					EvnUpdateDailyTaskProcess ();
				}

				if(GameObject.FindGameObjectWithTag("Player") != null)
				{
					GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAppendage>().UpdataGreetUI();
				}

			}
		}
	}
}
