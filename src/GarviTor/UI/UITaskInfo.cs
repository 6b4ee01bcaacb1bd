/*
 * One task row. Start fills in defaults for contains and selectObj, SetIndex hands the row's
 * position to its page-turn components, Clear hides the row, and Activity shows description,
 * reward, progress and icon.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.UI.Event;

namespace GarviTor.UI
{
	/// <summary>
	/// 任务项
	/// </summary>
	public class UITaskInfo : MonoBehaviour
	{
		//收集物体
		public GameObject contains;
		//是否激活
		public bool isActivity;

		/// <summary>
		/// 翻页后会将这个对象置成高亮状态
		/// </summary>
		public GameObject selectObj;
		public UILabel taskDesc;
		public UILabel taskReward;
		public UILabel taskProgress;
		public UISprite taskIcon;

		protected void Start()
		{
			if (contains == null) {
				contains = transform.GetChild (0).gameObject;
			}

			if (selectObj == null) {
				//判断是否有碰撞器作为默认高亮对象
				if (contains.GetComponent<Collider> () != null) {
					// Without a Collider on contains, selectObj stays null and nothing is
					// highlighted after paging.
					selectObj = contains;
				}
			}
		}

		/// <summary>
		/// 设置索引，每个数据在集合的位置
		/// </summary>
		/// <param name="i">在物体的位置</param>
		public void SetIndex(int i)
		{
			// A UIChangePage on this object takes precedence; otherwise each one in the children
			// gets the same index.
			if (GetComponent<UIChangePage> () != null) {
				GetComponent<UIChangePage> ().index = i;
			} else if (GetComponentsInChildren<UIChangePage> () != null) {
				foreach (UIChangePage m in GetComponentsInChildren<UIChangePage>()) {
					m.index = i;
				}
			}
		}

		/// <summary>
		/// 清除方法
		/// </summary>
		public void Clear()
		{
			// Clear only acts while the row is active in the hierarchy; on an inactive row it
			// leaves everything as it was.
			if (gameObject.activeInHierarchy) {
				contains.SetActive (false);
				isActivity = false;
				taskDesc.text = string.Empty;
			}
		}

		public void Activity(string ID, string strReward, string strProgress, string icon)
		{
			// Without contains nothing happens; each label or icon left unassigned is skipped on
			// its own.
			if (contains != null) {
				contains.SetActive (true);
				isActivity = true;

				if (taskDesc != null) {
					taskDesc.text = ID;
				}
				if (taskReward != null) {
					taskReward.text = strReward;
				}
				if (taskProgress != null) {
					taskProgress.text = strProgress;
				}
				if (taskIcon != null) {
					taskIcon.spriteName = icon;
				}
			}
		}
	}

}
