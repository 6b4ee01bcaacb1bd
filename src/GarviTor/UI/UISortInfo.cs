/*
 * One slot in the leaderboard category list. Start fills in defaults for contains and selectObj,
 * SetIndex hands the slot's position to its page-turn components, Clear hides the slot, and
 * Activity shows a category's title, passes its sort ID to the child dialog and picks an icon by
 * that ID.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.UI.Event;
using GarviTor.Manager;
using GarviTor.Common;

namespace GarviTor.UI
{
	/// <summary>
	/// 榜单项
	/// </summary>
	public class UISortInfo : MonoBehaviour
	{
		//收集物体
		public GameObject contains;
		//是否激活//默认是false//
		public bool isActivity;

		/// <summary>
		/// 第一个物体控制对象,翻页后会将这个对象置成unity高亮状态
		/// ，只有在这个对象没有按钮时或者有个2个或者2个以上按钮使用时需要指定，其他情况
		/// 没有参考价值
		/// </summary>
		public GameObject selectObj;
		public UILabel friendName;
		public UISprite headPhoto;
		public UIGoToSortChildDialg childDialg;


		protected void Start()
		{
			if (contains == null) {
				// Defaults to the first child, so a slot left unassigned must have at least one
				// child.
				contains = transform.GetChild (0).gameObject;
			}

			if (selectObj == null) {
				//判断first是否有碰撞器作为默认高亮对象
				if (contains.GetComponent<Collider> () != null) {
					// Without a Collider on contains, selectObj stays null and the list's
					// selection coroutine ends without selecting anything.
					selectObj = contains;
				}

			}
		}

		/// <summary>
		/// 设置索引(不是组件位置)，每个数据在集合的位置
		/// 方便消息处理知道是处理哪个数据
		/// </summary>
		/// <param name="i">在物体的位置</param>
		public void SetIndex(int i)
		{
			// A UIChangePage on this object takes precedence; otherwise each UIChangePage found in
			// the children receives the same index.
			if (GetComponent<UIChangePage> () != null) {
				//只有激活的物体才需要设置呢
				GetComponent<UIChangePage> ().index = i;
			} else if (GetComponentsInChildren<UIChangePage> () != null) {
				Debug.Log("1");
				foreach (UIChangePage m in GetComponentsInChildren<UIChangePage>()) {
					Debug.Log("2");
					m.index = i;
				}
			}
		}

		/// <summary>
		/// 清除方法
		/// </summary>
		public void Clear()
		{
			contains.SetActive (false);
			isActivity = false;
			friendName.text = string.Empty;
		}

		public void Activity(SortDataListDefine ID)
		{
			contains.SetActive(true);

			//将激活置成true表示被激活了
			isActivity = true;

			//获取名字
			friendName.text = ID.strSortTitle;

			//基础跳转的值设置
			friendName.text = ID.strSortTitle;

			// The dialog gets the sort ID so it knows which board the slot leads to.
			childDialg.sortID = ID.dwSortID;

			// IDs 0 to 5 each choose a fixed sprite; any other ID keeps whatever sprite headPhoto
			// already showed.
			if (ID.dwSortID == 0) {

				headPhoto.spriteName = "UI_RenWu_TuBiao_CaiFu";
			
			}
			else if (ID.dwSortID == 1)
			{
				headPhoto.spriteName = "UI_RenWu_TuBiao_TaoShengMiGong";

			}
			else if (ID.dwSortID == 2)
			{
				headPhoto.spriteName = "UI_RenWu_TuBiao_XunBaoMiGong";

			}
			else if (ID.dwSortID == 3)
			{
				headPhoto.spriteName = "UI_Common_TuBiao_SiMingPai";

			}
			else if (ID.dwSortID == 4)
			{
				headPhoto.spriteName = "UI_RenWu_TuBiao_PaoKu";

			}
			else if (ID.dwSortID == 5)
			{
				headPhoto.spriteName = "UI_RenWu_TuBiao_TongTianTa";

			}
		}

	}
		
}//命名空间结束
