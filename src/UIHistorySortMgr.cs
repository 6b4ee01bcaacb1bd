/*
 * Runs a ranking board that appears when an object tagged Player enters the trigger and cycles
 * through rankings while the player stays. On entry it shows uiRoot at its starting rotation, sets
 * the first face to sort 1 with type 2 and requests that history list. While shown, Update calls
 * DealRoteDialog after 10 seconds, which advances to the next ranking. It records that ranking on
 * the face not showing the previous one, requests its data and turns uiRoot over 5 seconds, after
 * which the 10-second count restarts. Leaving the trigger hides the board and stops the cycle.
 */
using UnityEngine;
using GarviTor;
using GarviTor.UI;
using GarviTor.Net;
using GarviTor.Common;

public class UIHistorySortMgr : MonoBehaviour
{
    public GameObject uiRoot;
    public HistorySortList uiRoot1;
    public HistorySortList uiRoot2;
    public int nSortID;         //当前显示的排行榜类型
    public int nType;           //当前显示的排行榜类型的属性
    private float fTime;
    private bool bShow;
    private bool bRote;
    private float fRoteTime;
    public float speed = 1f;
    private Quaternion qStartRotation;

	// Use this for initialization
	void Start () 
    {
        // The starting rotation is kept so every entry can undo the turns made during the last
        // visit.
        qStartRotation = uiRoot.transform.localRotation;
	}
	
	void OnEnable()
    {
    }

	// Update is called once per frame
	void Update () 
    {
        if (bShow)
        {
            // While a turn runs, fRoteTime counts its 5 seconds, and only afterwards does fTime
            // count the 10 seconds to the next turn.
            if (bRote)
            {
                fRoteTime += Time.deltaTime;
                if (fRoteTime >= 5)
                {
                    bRote = false;
                    fTime = 0;
                }
            }
            else
            {
                fTime += Time.deltaTime;
                if (fTime >= 10)
                {
                    DealRoteDialog();
                }
            }
        }
	}

    void DealRoteDialog()
    {
        bRote = true;
        int nSortID1 = nSortID;
        int nType1 = nType;

        // The cycle runs (1,2), (2,2), (3,0), (3,1), (4,0), (5,1) and back to (1,2); sort 3 is
        // shown twice, with type 0 and then type 1.
        if (nSortID == 3 && nType == 0)
        {
            nType = 1;
        }
        else
        {
            nSortID++;
            if (nSortID > 5)
            {
                nSortID = 1;
            }
            if (nSortID == 5)
            {
                nType = 1;
            }
            else if (nSortID == 1 || nSortID == 2)
            {
                nType = 2;
            }
            else
            {
                nType = 0;
            }
        }

        //维护旋转过后的Dialog数据
        if (uiRoot1.nSortID != uiRoot2.nSortID)
        {
            if (uiRoot2.nSortID == nSortID1)
            {
                uiRoot1.nSortID = nSortID;
                uiRoot1.nChildType = nType;
            }
            else
            {
                uiRoot2.nSortID = nSortID;
                uiRoot2.nChildType = nType;
            }
        }
        else
        {
            if (uiRoot2.nChildType == nType1)
            {
                uiRoot1.nSortID = nSortID;
                uiRoot1.nChildType = nType;
            }
            else
            {
                uiRoot2.nSortID = nSortID;
                uiRoot2.nChildType = nType;
            }
        }

        // Asks the server for the history list of the new sort ID and type.
        NetPacket_IntInt temp = new NetPacket_IntInt((ushort)NetPacketDef.SortHistoryList);
        temp.nFirst = nSortID;
        temp.nSecond = nType;
        Game.Instance().SendPacket(temp);

        fRoteTime = 0;
        // iTween amounts are in full turns, so 0.5 on Y turns the board half a turn over the same
        // 5 seconds that bRote waits.
        iTween.RotateBy(uiRoot, new Vector3(0, 0.5f, 0), 5f);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            nSortID = 1;
            nType = 2;
            uiRoot.SetActive(true);
            // Any running turn is stopped before the rotation is restored, otherwise the tween
            // would keep rotating the board.
            iTween.Stop(uiRoot);
            uiRoot.transform.localRotation = qStartRotation;
            uiRoot1.nSortID = nSortID;
            uiRoot1.nChildType = 2;
            // uiRoot2 gets sort 0, which no ranking in the cycle uses, so the first turn always
            // writes to it.
            uiRoot2.nSortID = 0;
            uiRoot2.nChildType = 0;
            NetPacket_IntInt temp = new NetPacket_IntInt((ushort)NetPacketDef.SortHistoryList);
            temp.nFirst = nSortID;
            temp.nSecond = nType;
            Game.Instance().SendPacket(temp);
            fTime = 0;
            bShow = true;
            bRote = false;
        }
    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.tag == "Player")
        {

        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            TowardTarget(collider, false);
            uiRoot.SetActive(false);
            // bShow going false freezes both timers until the next entry resets them.
            bShow = false;
        }
    }

    void TowardTarget(Collider collider, bool value)
    {
        
    }
}
