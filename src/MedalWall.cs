/*
 * Shows the player's medals on a paged wall of 12 slots. Start subscribes to AchievementManager
 * events and asks the server for the medal list of the territory set on the "EnterPos" object.
 * When the list arrives, UpdataShow redraws page zero, and page events step through pages.
 * UpdataMedalPage places the current page's medals into the matching posObj slots, wires each
 * slot's MedalAchieve, and recomputes the page count and arrow buttons.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Manager;
using GarviTor.Net;

public class MedalWall : MonoBehaviour 
{
	/// <summary>
	/// Live medal instances by slot; entries stay null until a slot is first drawn, and posObj is
	/// indexed the same way up to 12.
	/// </summary>
	GameObject[] medalInfo = new GameObject[12];
	public GameObject[] posObj;
	public GameObject objUp;
	public GameObject objDown;
	public GameObject objempty;
	int m_nCurrentPage = 0;
	/// <summary>
	/// Starting at 1 lets page 0 be drawn before any count exists; each full redraw recomputes it.
	/// </summary>
	int m_nTotalPage = 1;
	int m_nPageCount = 12;

	void Start () 
	{
		Game.Instance ().AchievementManager.EvnAskAllAchievementRtAgain += UpdataShow;
		Game.Instance ().AchievementManager.EvnAskPreMedalPage += OnPreMedalPage;
		Game.Instance ().AchievementManager.EvnAskNextMedalPage += OnNextMedalPage;
		Game.Instance ().AchievementManager.EvnUpdateMedalWallShow += UpdateShowMedalWall;

		NetPacket_IntString packet = new NetPacket_IntString ((ushort)NetPacketDef.AskMedalList);
		packet.strValue = GameObject.FindGameObjectWithTag ("EnterPos").GetComponent<GarviTor.Scene.NormalScene> ().territory;
		Game.Instance ().SendPacket(packet);
	}
	
	void OnDestroy()
	{
		Game.Instance ().AchievementManager.EvnUpdateMedalWallShow -= UpdateShowMedalWall;
		Game.Instance ().AchievementManager.EvnAskAllAchievementRtAgain -= UpdataShow;
		Game.Instance ().AchievementManager.EvnAskPreMedalPage -= OnPreMedalPage;
		Game.Instance ().AchievementManager.EvnAskNextMedalPage -= OnNextMedalPage;
	}

	void OnPreMedalPage()
	{
		m_nCurrentPage--;
		if (m_nCurrentPage < 0) {
			m_nCurrentPage = 0;
		}
		UpdataMedalPage (m_nCurrentPage);
	}
	void OnNextMedalPage()
	{
		m_nCurrentPage++;
		// This keeps the index at the last page, e.g. with 3 pages stepping goes 0 to 1, 1 to 2,
		// then stays at 2.
		if (m_nCurrentPage + 1 >= m_nTotalPage) {
			m_nCurrentPage = m_nTotalPage-1;
		}
		UpdataMedalPage (m_nCurrentPage);
	}

	void OnEnable()
	{
		// Enabling hides all medals and both arrows and resets to page 0; nothing is redrawn until
		// an update event arrives.
		for (int i = 0; i < m_nPageCount; i++) {
			if(medalInfo[i] == null){
				continue;
			}
			medalInfo[i].SetActive (false);
		}
		m_nCurrentPage = 0;
		objUp.SetActive (false);
		objDown.SetActive (false);
	}

	void UpdataShow()
	{
		for (int i = 0; i < m_nPageCount; i++) {
			if(medalInfo[i] == null){
				continue;
			}
			medalInfo[i].SetActive (false);
		}
		m_nCurrentPage = 0;
		UpdataMedalPage (m_nCurrentPage);
	}

	public void UpdateShowMedalWall()
	{
		// The list is requested again only when the wall's territory equals the chief player's
		// character name.
		if (GameObject.FindGameObjectWithTag ("EnterPos").GetComponent<GarviTor.Scene.NormalScene> ().territory == Game.Instance ().CharacterManager.ChiefPlayerInfo.strCharacterName) {
			NetPacket_IntString packet = new NetPacket_IntString ((ushort)NetPacketDef.AskMedalList);
			packet.strValue = GameObject.FindGameObjectWithTag ("EnterPos").GetComponent<GarviTor.Scene.NormalScene> ().territory;
			Game.Instance ().SendPacket(packet);
		}
	}

	void UpdataMedalPage(int nPage)
	{
		// An out-of-range page returns before anything is hidden, so the current page stays on
		// screen.
		if (nPage < 0 || nPage >= m_nTotalPage) {
			return;
		}
		for (int i = 0; i < m_nPageCount; i++) {
			if(medalInfo[i] == null){
				continue;
			}
			medalInfo[i].SetActive (false);
		}
		m_nCurrentPage = nPage;
		int nPageBegin = m_nPageCount * m_nCurrentPage;
		int nPageEnd = m_nPageCount * (m_nCurrentPage + 1);

		int nTotalNum = Game.Instance ().AchievementManager.m_vMedallist.Count;
		int nCount = 0;
		// With an empty list all slots stay hidden, and the page count and arrows keep their
		// previous state.
		if (nTotalNum == 0) { 
			return;
		}
		// nCount counts only medals with a nonzero model type, so the 14th such medal (nCount 13)
		// lands on page 1, slot 1.
		for (int i = 0; i < nTotalNum; i++) {
			if(Game.Instance().AchievementManager.m_vMedallist[i].m_yModelType == 0){
				continue;
			}
			if(nCount >= nPageBegin && nCount < nPageEnd){
				// When no prefab is found for the name, the medal still counts toward paging but
				// its slot stays empty.
				string modelStr = "Medal_00" + Game.Instance().AchievementManager.m_vMedallist[i].m_yModelType;
				GameObject prefab = Game.Instance().UIController.GetMedalPrefab(modelStr);
				if(prefab == null)continue;
				int arrayIndex = 0;
				arrayIndex = nCount%m_nPageCount;
				// A new instance is created for each shown medal on every redraw; the old one is
				// destroyed first.
				if(medalInfo[arrayIndex] != null){
					Destroy(medalInfo[arrayIndex]);
				}
				medalInfo[arrayIndex] = Instantiate(prefab, posObj[arrayIndex].transform.position, new Quaternion(0,0,0,0)) as GameObject;
				medalInfo[arrayIndex].transform.SetParent(objempty.transform);
				medalInfo[arrayIndex].transform.localEulerAngles = Vector3.zero;

				posObj[arrayIndex].transform.parent.GetComponent<GarviTor.UI.MedalAchieve>().m_dwAchieveID = Game.Instance().AchievementManager.m_vMedallist[i].m_dwAchieveID;
				posObj[arrayIndex].transform.parent.GetComponent<GarviTor.UI.MedalAchieve>().objMedal = medalInfo[arrayIndex];
				posObj[arrayIndex].transform.parent.GetComponent<GarviTor.UI.MedalAchieve>().uiDialog = medalInfo[arrayIndex].GetComponent<GarviTor.UI.MedalModelInfo>().uiDialg;
				posObj[arrayIndex].transform.parent.GetComponent<GarviTor.UI.MedalAchieve>().objSelMedal = medalInfo[arrayIndex].GetComponent<GarviTor.UI.MedalModelInfo>().objMedal;

				medalInfo[arrayIndex].GetComponent<GarviTor.UI.MedalModelInfo>().labMedalName.text = Game.Instance().AchievementManager.m_vMedallist[i].m_strName;
				medalInfo[arrayIndex].GetComponent<GarviTor.UI.MedalModelInfo>().picMedal.spriteName = Game.Instance().AchievementManager.m_vMedallist[i].m_strIcon;

				posObj[arrayIndex].transform.parent.GetComponent<GarviTor.UI.MedalAchieve>().ReSetPos();
				medalInfo[arrayIndex].SetActive(true);
			}
			nCount++;
		}
	
		// Ceiling division: 25 shown medals give 25 / 12 = 2, plus 1 for the remainder, so 3
		// pages.
		m_nTotalPage = nCount/m_nPageCount;
		if (nCount % m_nPageCount != 0) {
			m_nTotalPage++;
		}

		objUp.SetActive (false);
		objDown.SetActive (false);
		// The down arrow shows on the first page; the up arrow shows on any later page, with down
		// as well when another page follows.
		if (m_nTotalPage > 1) {
			if(m_nCurrentPage == 0){
				objDown.SetActive (true);
			}
			else{
				objUp.SetActive (true);
				if(m_nCurrentPage + 1 < m_nTotalPage){
					objDown.SetActive (true);
				}
			}
		}
	}
}
