/*
 * Spawns and removes chest objects for an activity in response to server broadcasts. Spawn points
 * are the children of GOChestPos, addressed by index, and live chests are kept in htblBufferChest
 * keyed by that index as UInt32. Start subscribes to three broadcasts, builds the spawn list,
 * opens the status UI and tells TearOfFamousBrandLogic the player entered. A destroy broadcast
 * replaces one chest with another and may grant a buffer, and a match-stop broadcast removes every
 * chest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using GarviTor;
using GarviTor.Common;
using GarviTor.UI;
using GarviTor.Unit;

public class TearOfFamousBrandBufferChestGenerator : MonoBehaviour
{
    public Transform GOChestPos;

    public GameObject prefabTOFBChest;

    private List<Transform> arrayChestBurnPos = new List<Transform>();

    private Hashtable htblBufferChest = new Hashtable();
    public int activityMode = 0;

    void Start()
    {
        // These handlers are unsubscribed in OnDestroy.
        Game.Instance().MessageProcessor.EvnOnReceiveTOFBACtivityBoardcastGeneratedChest += HandleOnReceiveTOFBActivityBoardcastGeneratedChest;
        Game.Instance().MessageProcessor.EvnOnReceiveTOFBActivityBoardcastDestroyChest += HandleOnReceiveTOFBActivityBoardcastDestroyChest;
        Game.Instance().MessageProcessor.EvnOnReceiveTOFBActivityBoardcastMatchStop += HandleOnReceiveTOFBActivityBoardcastMatchStop;

        InitChestBurnPos();

        Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_TOFBStatus);

        Game.Instance().UnitManager.TearOfFamousBrandLogic.OnStatusUIOpen();

        Game.Instance().UnitManager.TearOfFamousBrandLogic.OnPlayerEnterHouse(0, activityMode);
    }

    void OnDestroy()
    {
        Game.Instance().MessageProcessor.EvnOnReceiveTOFBACtivityBoardcastGeneratedChest -= HandleOnReceiveTOFBActivityBoardcastGeneratedChest;
        Game.Instance().MessageProcessor.EvnOnReceiveTOFBActivityBoardcastDestroyChest -= HandleOnReceiveTOFBActivityBoardcastDestroyChest;
        Game.Instance().MessageProcessor.EvnOnReceiveTOFBActivityBoardcastMatchStop -= HandleOnReceiveTOFBActivityBoardcastMatchStop;
    }

    void HandleOnReceiveTOFBActivityBoardcastMatchStop(System.Collections.Generic.List<TofbPlayerInfo> arrayPlayerInfo, int nWinnerFlag)
    {
        RemoveAllChest();
    }

    void HandleOnReceiveTOFBActivityBoardcastGeneratedChest(uint houseID, System.Collections.Generic.List<uint> arrayChestIndex)
    {
        foreach (uint nIndex in arrayChestIndex)
        {
            // Each index is cast to int and checked in GenerateTOFBChest, so out-of-range or
            // already occupied indices are ignored.
            GenerateTOFBChest( (int)nIndex);
        }
    }

    void HandleOnReceiveTOFBActivityBoardcastDestroyChest(int deleteIndex, int genIndex, int nGetBuffer, string strPlayerName)
    {
        // Destroying first frees the key, so genIndex may equal deleteIndex, and a new chest then
        // appears at the same spot.
        DestroyChest(deleteIndex);

        GenerateTOFBChest(genIndex);

        // Only when the name matches the chief player is the buffer UI opened; the logic calls
        // below run for any player name.
        if (Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName.CompareTo(strPlayerName) == 0)
        {
            if (nGetBuffer == 1)
            {
                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_TOFBGetBuffer);
            }
        }
        if (nGetBuffer == 1)
        {
            Game.Instance().UnitManager.TearOfFamousBrandLogic.OnGetBuffer(strPlayerName);
            Game.Instance().UnitManager.TearOfFamousBrandLogic.UpdateBufferPlayer(strPlayerName, TearOfFamousBrandLogic.TOFBState.TOFBState_Key);
        }
    }

    void GenerateTOFBChest(int index)
    {
        lock (htblBufferChest)
        {
            //Check
            if (index >= 0 && index < arrayChestBurnPos.Count
                && !htblBufferChest.ContainsKey((UInt32)index))
            {
                // Keys are boxed UInt32 values, and a boxed int never equals a boxed uint in a
                // Hashtable, so every lookup must use the same cast; for example, index 3 is
                // stored as 3u.
                GameObject goChest = GenerateChest(arrayChestBurnPos[index], (UInt32)index);
                if (goChest != null)
                {
                    htblBufferChest.Add((UInt32)index, goChest);
                }
            }
        }
    }

    void RemoveAllChest()
    {
        lock (htblBufferChest)
        {
            IDictionaryEnumerator it = htblBufferChest.GetEnumerator();
            while (it.MoveNext())
            {
                GameObject goChest = it.Value as GameObject;
                if (goChest != null)
                {
                    // Chests are destroyed directly here, without TOFBChest.DestroyChest, and the
                    // table is emptied afterwards.
                    UnityEngine.Object.Destroy(goChest);
                }
            }
            htblBufferChest.Clear();
        }
    }

    // Init -----------------------------------
    void InitChestBurnPos()
    {
        if (GOChestPos != null)
        {
            // GetComponentsInChildren includes GOChestPos itself and skips inactive children. The
            // parent is therefore removed, and index 0 is the first active child in hierarchy
            // order.
            arrayChestBurnPos = new List<Transform>(GOChestPos.GetComponentsInChildren<Transform>());
            //Remove father
            arrayChestBurnPos.Remove(GOChestPos);
        }
    }

    //Generator
    GameObject GenerateChest(Transform transBurnPos, uint index)
    {
        if (prefabTOFBChest != null)
        {
            GameObject goTmp = (GameObject)Instantiate(prefabTOFBChest);
            if (goTmp != null)
            {
                // The chest sits exactly on the spawn point and moves with it.
                goTmp.transform.parent = transBurnPos;
                goTmp.transform.localPosition = Vector3.zero;

                TOFBChest chest = goTmp.GetComponent<TOFBChest>();
                if (chest != null)
                {
                    chest.Index = index;
                }

                return goTmp;
            }
        }

        return null;
    }

    void DestroyChest(int index)
    {
        lock (htblBufferChest)
        {
            //check
            if (htblBufferChest.ContainsKey((UInt32)index))
            {
                //Destroy
                GameObject goTmp = htblBufferChest[(UInt32)index] as GameObject;
                if (goTmp != null)
                {
                    TOFBChest chest = goTmp.GetComponent<TOFBChest>();
                    if (chest != null)
                    {
                        chest.DestroyChest();
                    }
                }

                // A negative index becomes a large UInt32 and matches no key. The entry is removed
                // even when the object or its TOFBChest is gone.
                htblBufferChest.Remove((UInt32)index);
            }
        }
    }
}
