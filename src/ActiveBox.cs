/*
 * Keeps chest objects in the scene matched to slots reported by the server. Init runs once: it
 * gathers the child transforms of giftPos as slots and sends an ActiveAskAllBox request. Replies
 * come in through EvnOnRefreshActiveBox. A result of 1 spawns prefabGift at slot nPos; any other
 * result removes the chest at that slot. boxList and boxIndexList are kept in step, so that entry
 * i of each describes the same chest.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveBox : MonoBehaviour {

    public int levelSceneIndex;
    public Transform giftPos;
    public GameObject prefabGift;

    public int giftCount;
    public int mazeID = 0;

    public bool gameStart = false;

    /// <summary>
    /// Slot transforms under giftPos, indexed directly by the server's slot number nPos.
    /// </summary>
    private List<Transform> arrayGift;
    /// <summary>
    /// Start and OnLevelWasLoaded both call Init, and this flag makes sure the slots are gathered
    /// and the request is sent only once per component.
    /// </summary>
    private bool initMaze = false;

    List<GameObject> boxList = new List<GameObject>();
    /// <summary>
    /// Slot number of each spawned chest, at the same index as that chest in boxList.
    /// </summary>
    List<int> boxIndexList = new List<int>();

    // Use this for initialization
    void Start()
    {
        Init();

        // Unsubscribed in OnDestroy so the game-wide processor does not keep calling into a
        // destroyed component.
        GarviTor.Game.Instance().MessageProcessor.EvnOnRefreshActiveBox += OnRefreshActiveBox;
    }

    private void OnDestroy()
    {
        GarviTor.Game.Instance().MessageProcessor.EvnOnRefreshActiveBox -= OnRefreshActiveBox;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnLevelWasLoaded(int level)
    {
        Init();
    }

    void UpdatePursue()
    {
    }

    /// <summary>
    /// Linear search for the first entry holding slot nPos; with boxIndexList [3, 7] and nPos 7 it
    /// returns 1, and it returns -1 when the slot is absent.
    /// </summary>
    int GetBoxListIndex(int nPos)
    {
        for (int i = 0; i < boxIndexList.Count; i++)
        {
            if (boxIndexList[i] == nPos)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Removes only the first entry that matches nPos.
    /// </summary>
    void DelBoxListIndex(int nPos)
    {
        for (int i = 0; i < boxIndexList.Count; i++)
        {
            if (boxIndexList[i] == nPos)
            {
                boxIndexList.RemoveAt(i);
                break;
            }
        }
    }

    void OnRefreshActiveBox(int nResult, int nPos)
    {
        // A slot number beyond the known slots is ignored.
        if (nPos >= arrayGift.Count)
        {
            return;
        }

        if (nResult == 1)
        {
            Vector3 pos = arrayGift[nPos].position;
            GameObject gift = Instantiate(prefabGift) as GameObject;
            if (gift != null)
            {
                gift.transform.position = pos;
                boxList.Add(gift);
                boxIndexList.Add(nPos);

                // Tells the new chest its slot so that it can report that slot when it is opened.
                if((GetBoxListIndex(nPos) != -1)
                    && (boxList[GetBoxListIndex(nPos)] != null))
                    boxList[GetBoxListIndex(nPos)].GetComponent<ActiveBoxGift>().SetBoxPos(nPos);
            }
        }

        else
        {
            // The index is read before DelBoxListIndex runs, because removing the entry shifts
            // later entries down. RemoveAt then drops the same position from boxList, so the two
            // lists stay parallel.
            int nIndex = GetBoxListIndex(nPos);

            if (nIndex != -1 && nIndex < boxList.Count)
            {
                DelBoxListIndex(nPos);
                boxList[nIndex].GetComponent<ActiveBoxGift>().Remove();
                boxList.RemoveAt(nIndex);
            }
        }
    }

    void HandleOnReceiveMazeOpenChest(int nRewardMoney)
    {
    }
    
    public void Init()
    {
        if (!initMaze)
        {
            InitPos();
            InitMaze();

            //请求服务器发送Active Box 的位置信息
            GarviTor.Net.NetPacket_Null packet = new GarviTor.Net.NetPacket_Null((ushort)GarviTor.Net.NetPacketDef.ActiveAskAllBox);
            GarviTor.Game.Instance().SendPacket(packet);
            initMaze = true;
        }
    }

    void InitPos()
    {
        if (giftPos != null)
        {
            // GetComponentsInChildren also returns giftPos itself, so it is removed and only child
            // slots remain.
            arrayGift = new List<Transform>(giftPos.GetComponentsInChildren<Transform>());
            arrayGift.Remove(giftPos);
        }
    }
    
    //当迷宫完成，需要GameSceneEvent告知此类
    public void OnMazeDone(bool successful, string playerName)
    {

    }

    private bool ArrayContainItem(List<int> array, int item)
    {
        foreach (int number in array)
        {
            if (number == item)
                return true;
        }
        return false;
    }

    void InitMaze()
    {
    }

    void StopEnemy()
    {
    }
}
