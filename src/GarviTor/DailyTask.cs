/*
 * Scene object that shows a daily-task marker for the owner of the current scene and lets the
 * player claim the task. Claiming works by highlighting the marker with the ray input and pressing
 * OK. Start reads the owner name and decides whether the marker is visible. If the task list has
 * not loaded yet, Start waits for DailyTaskManager's reload event before deciding. A claim sends a
 * DoDailyTask packet, and the server's reply comes back through MessageProcessor's event to
 * HandleEvnOnReceiveDoDailtTask. Both event subscriptions are removed in OnDestroy.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.Manager;
using GarviTor.Net;

namespace GarviTor
{
    public class DailyTask : RayRecrive
    {
        /// <summary>
        /// 显示的UI
        /// </summary>
        public GameObject UI;

        public Material mMaterial;
        public Material mLastMaterial;

        public GameObject Fx;
        public Transform FxPos;

        /// <summary>
        /// dailyTaskID and host together identify the task. host is always lowercased before it is
        /// compared or sent.
        /// </summary>
        public int dailyTaskID = 1;
        public string host = string.Empty;
        /// <summary>
        /// True while the marker is shown and the task is still open. Only then does the OK key
        /// send a request.
        /// </summary>
        bool finishDailyTask = false;

        void Start()
        {
            Game.Instance().MessageProcessor.EvnOnReceiveDoDailtTask += new MessageProcessor.Delegate_ReceiveDoDailyTask(HandleEvnOnReceiveDoDailtTask);
            if (Game.Instance().CharacterManager.ChiefPlayerInfo != null)
            {
                // With no chief player info, host stays string.Empty, and every later check uses
                // "".
                host = Game.Instance().CharacterManager.ChiefPlayerInfo.strScenePossession;
            }
			if (Game.Instance().DailyTaskManager.m_bTaskInit)
			{
				// Start hides the marker if the task is finished either by name or by ID.
				// HandleAskAllDailyTaskRtAgain checks only the by-name record.
				if (!Game.Instance().DailyTaskManager.IsFinishDailyTaskByName((uint)dailyTaskID,host.ToLower()) &&
				    !Game.Instance().DailyTaskManager.IsFinishDailyTask((uint)dailyTaskID))
				{
					UI.SetActive(true);
					finishDailyTask = true;
				}
				else
				{
					UI.SetActive(false);
					finishDailyTask = false;
				}
			}
			else
			{
				// Removing the handler before adding it keeps it from being subscribed twice.
				Game.Instance().DailyTaskManager.EvnAskAllDailyTaskRtAgain -= new DailyTaskManager.Delegate_AskAllDailyTaskRtAgain(HandleAskAllDailyTaskRtAgain);
				Game.Instance().DailyTaskManager.EvnAskAllDailyTaskRtAgain += new DailyTaskManager.Delegate_AskAllDailyTaskRtAgain(HandleAskAllDailyTaskRtAgain);
			}
        }

        void OnDestroy()
        {
            // Removing a newly built delegate still works, because delegates compare equal when
            // their target and method match.
            Game.Instance().MessageProcessor.EvnOnReceiveDoDailtTask -= new MessageProcessor.Delegate_ReceiveDoDailyTask(HandleEvnOnReceiveDoDailtTask);
			Game.Instance().DailyTaskManager.EvnAskAllDailyTaskRtAgain -= new DailyTaskManager.Delegate_AskAllDailyTaskRtAgain(HandleAskAllDailyTaskRtAgain);
        }

        /// <summary>
        /// Runs once the task list has been fetched again, for an instance that started before
        /// initialisation. It sets visibility and the claim flag from the by-name record only.
        /// </summary>
        private void HandleAskAllDailyTaskRtAgain()
        {
            if (!Game.Instance().DailyTaskManager.IsFinishDailyTaskByName((uint)dailyTaskID, host.ToLower()))
            {
                UI.SetActive(true);
				finishDailyTask = true;
            }
            else
            {
                UI.SetActive(false);
				finishDailyTask = false;
            }
        }

        public override void OnKeyOkKeyRelease()
        {
            base.OnKeyOkKeyRelease();
            // isActivity comes from the RayRecrive base and is true while the marker is
            // highlighted. A press on an unhighlighted or already finished marker does nothing.
            if (isActivity && finishDailyTask)
            {
                DoDailyTask();
            }
        }

        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Sends nothing if the task is already recorded as finished for this host. The result
        /// arrives later through HandleEvnOnReceiveDoDailtTask rather than as a return value.
        /// </summary>
        public void DoDailyTask()
        {
            // 发协议
            if (!Game.Instance().DailyTaskManager.IsFinishDailyTaskByName((uint)dailyTaskID,host.ToLower()))
            {
                NetPacket_IntString packet = new NetPacket_IntString((ushort)NetPacketDef.DoDailyTask);
                packet.strValue = host.ToLower();
                packet.nValue = dailyTaskID;
                Game.Instance().SendPacket(packet);
            }
        }

        /// <summary>
        /// Every DailyTask in the scene receives every reply, so each one first discards replies
        /// for another host or another task ID. strName is compared with the lowercased host
        /// because that is the form sent in the packet.
        /// </summary>
        public void HandleEvnOnReceiveDoDailtTask(int taskID, int nResult, string strName)
        {
            // 不是这台服务器的任务
            if (strName != host.ToLower())
                return;

            // 不是这个任务
            if (taskID != dailyTaskID)
                return;

            // If the task is not yet recorded, a positive nResult records it and the marker stays
            // as it is. If it is already recorded, the marker is hidden and the effect is spawned.
            if (!Game.Instance().DailyTaskManager.IsFinishDailyTaskByName((uint)taskID, strName))
            {
                // 请求成功
                if (nResult > 0)
                {
                    Game.Instance().DailyTaskManager.AddFinishDailyTask((uint)taskID, strName);
                }
            }
            else
            {
                UI.SetActive(false);

                // The effect is created at FxPos's pose and is not parented to this object.
                GameObject.Instantiate(Fx, FxPos.position, FxPos.rotation);
            }
        }

        /// <summary>
        /// EnableEvent saves the current material before swapping in the highlight material, so
        /// DisableEvent can restore it. The isActivity guard stops a second highlight from saving
        /// the highlight material itself as mLastMaterial.
        /// </summary>
        protected override void EnableEvent(Transform sender)
        {
            if (isActivity)    // 已经是显示的了，就不继续高亮了
                return;

            base.EnableEvent(sender);
            mLastMaterial = UI.GetComponent<Renderer>().material;
            UI.GetComponent<Renderer>().material = mMaterial;
        }

        /// <summary>
        /// Acts only while highlighted. The original material is put back only if EnableEvent saved
        /// one.
        /// </summary>
        protected override void DisableEvent()
        {
            if (!isActivity)
                return;

            base.DisableEvent();

            if (mLastMaterial != null)
                UI.GetComponent<Renderer>().material = mLastMaterial;
        }
    }
}
