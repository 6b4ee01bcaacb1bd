/*
 * Runs one timed maze level. Init runs once. It gathers spawn points from the children of burnPos,
 * finishPos, enemyPos and giftPos, then places gift chests or enemies according to mazeType. Each
 * frame, Update counts real time down from GameSceneManager.mazeTimeLimit and shows the remainder.
 * When time runs out it ends the maze as failed, and in pursue mode it sets nearby enemies chasing
 * the player. OnMazeDone acts only once: it raises the complete or failed event and reports mazeID
 * and the result to the server. The server's maze-done message freezes the player and stops the
 * enemies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Maze : MonoBehaviour {

    public int levelSceneIndex;
    public Transform burnPos;
    public Transform finishPos;
    public Transform enemyPos;
    public Transform giftPos;
    public Transform player;

    public GameObject prefabEnemy;
    public GameObject prefabGift;

    public int enemyCount;
    public int giftCount;
    /// <summary>
    /// World-space distance within which an enemy starts chasing the player.
    /// </summary>
    public float pursueMinDistance = 40;
    public float pursueSpeedScale = 1;
    public int mazeID = 0;

    public bool gameStart = false;

    public enum MazeType
    {
        MT_Pursue = 0,
        MT_FindGift,
        Unknown
    };
    /// <summary>
    /// Chooses what InitMaze spawns. Unknown spawns nothing, and only MT_Pursue runs UpdatePursue.
    /// </summary>
    public MazeType mazeType = MazeType.Unknown;

    //private
    List<Transform> arrayBurnPos;
    List<Transform> arrayFinishPos;
    List<Transform> arrayEnemy;
    List<Transform> arrayGift;
    List<GameObject> enemyList = new List<GameObject>();

    private bool initMaze = false;

    public delegate void Delegate_MazeComplete(string strWinPlayerName);
    public event Delegate_MazeComplete EvnOnMazeComplete;

    public delegate void Delegate_MazeFailed(string strLosePlayerName);
    public event Delegate_MazeFailed EvnOnMazeFailed;

    /// <summary>
    /// Realtime values, so the countdown ignores Time.timeScale.
    /// </summary>
    private float startTime;
    private float myTime;
    private float timeLimit;
    /// <summary>
    /// Set by the first OnMazeDone call so that the result is reported only once.
    /// </summary>
    private bool once = false;

    // Use this for initialization
    void Start () {
        once = false;
        Init();
        startTime = Time.realtimeSinceStartup;
        myTime = 0;
        timeLimit = GarviTor.Game.Instance().GameSceneManager.mazeTimeLimit;

        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveMazeDone += HandleOnReceiveMazeDone;
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveMazeOpenChest += HandleOnReceiveMazeOpenChest;
        if(player ==null)
        {
           // Falls back to the object tagged Player when no player was assigned in the inspector.
           player = GameObject.FindGameObjectWithTag("Player").transform;
        }

        // Maze IDs 100 to 102 open the UIT_MazeGuid_2 panel, and 200 to 202 open UIT_MazeGuid_1.
        if (mazeID == 100 || mazeID == 101 || mazeID == 102)
        {
            GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MazeGuid_2, null, null);	//双飞翼小教程
        }
        else if (mazeID == 200 || mazeID == 201 || mazeID == 202)
        {
            GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MazeGuid_1, null, null);	//疯狂玩法小教程
        }
    }

    private void OnDestroy()
    {
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveMazeDone -= HandleOnReceiveMazeDone;
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveMazeOpenChest -= HandleOnReceiveMazeOpenChest;
    }

    // Update is called once per frame
    void Update () {
        // With timeLimit 120 and 30.5 seconds elapsed, 89.5 is shown; once elapsed time reaches
        // 120 the display stops updating.
        myTime = Time.realtimeSinceStartup - startTime;
        float f = timeLimit - myTime;
	    if (f >= 0)
	    {
            (GarviTor.Game.Instance().UIController.GetUI(GarviTor.UI.UIType.UIT_MazeTime) as GarviTor.UI.UI_MazeTime).ShowTime(f);
	    }
        // The once flag keeps the timeout from ending the maze again on every later frame, or
        // after a success was already reported.
        if (timeLimit - myTime <= 0 && !once)
        {
            OnMazeDone(false, string.Empty);
        }

        if (!gameStart)
        {
            // gameStart turns true after more than 2 seconds of real time.
            if (myTime > 2.0f)
            {
                gameStart = true;
            }
        }

        if (mazeType == MazeType.MT_Pursue)
        {
            UpdatePursue();
        }
	}

    void OnLevelWasLoaded(int level)
    {
        // Init is guarded, so loading a level does not spawn a second set of gifts or enemies.
        Init();
        
        if (GarviTor.Game.Instance().UIManager.Controller != null)
        {
            GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MazeTime, null, null);
        }

        if (mazeID == 100 || mazeID == 101 || mazeID == 102)
        {
            GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MazeGuid_2, null, null);	//双飞翼小教程
        }
        else if (mazeID == 200 || mazeID == 201 || mazeID == 202)
        {
            GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MazeGuid_1, null, null);	//疯狂玩法小教程
        }


        if (player != null)
        {
            if (arrayBurnPos.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so three spawn points
                // give an index of 0, 1 or 2. The player takes both the position and the facing of
                // that point.
                int randomindex = Random.Range(0, arrayBurnPos.Count);
                player.position = arrayBurnPos[randomindex].position;
                player.forward = arrayBurnPos[randomindex].forward;
            }
        }
    }

    void UpdatePursue()
    {
        foreach (GameObject enemy in enemyList)
        {
            float distance = Vector3.Distance(enemy.transform.position,player.transform.position);

            Debug.DrawLine(enemy.transform.position, player.transform.position);

            // Checked every frame against each enemy's current distance to the player.
            if (distance <= pursueMinDistance)
            {           
                PursueTarget pt = enemy.GetComponent<PursueTarget>();
                // findEnemy keeps Pursue from being called again for an enemy that is already
                // chasing.
                if (pt != null && !pt.findEnemy)
                {
                    pt.Pursue(player.transform);
                }
            }
        }
    }

    void HandleOnReceiveMazeDone(GarviTor.UI.UI_GameResult_Info sResult)
    {
        // Blocks player input once the server declares the maze finished.
        GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>().MoveEnable = false;
        StopEnemy();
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
            initMaze = true; 
        }
    }

    /// <summary>
    /// Each list drops its own root transform, which GetComponentsInChildren also returns.
    /// </summary>
    void InitPos()
    {
        if (burnPos != null)
        {
            arrayBurnPos = new List<Transform>(burnPos.GetComponentsInChildren<Transform>());
            arrayBurnPos.Remove(burnPos);
        }
        if (finishPos != null)
        {
            arrayFinishPos = new List<Transform>(finishPos.GetComponentsInChildren<Transform>());
            arrayFinishPos.Remove(finishPos);
        }
        if (enemyPos != null)
        {
            arrayEnemy = new List<Transform>(enemyPos.GetComponentsInChildren<Transform>());
            arrayEnemy.Remove(enemyPos);
        }

        if (giftPos != null)
        {
            arrayGift = new List<Transform>(giftPos.GetComponentsInChildren<Transform>());
            arrayGift.Remove(giftPos);
        }
    }

    //当迷宫完成，需要GameSceneEvent告知此类
    public void OnMazeDone(bool successful, string playerName)
    {
        // Only the first call counts; later calls, such as a timeout after a win, do nothing.
        if (!once)
        {
            once = true;
            if (successful && EvnOnMazeComplete != null)
            {
                EvnOnMazeComplete(playerName);
            } 
            else if (!successful && EvnOnMazeFailed != null)
            {
                EvnOnMazeFailed(playerName);
            }

            GarviTor.Net.NetPacket_IntInt packet = new GarviTor.Net.NetPacket_IntInt((ushort)GarviTor.Net.NetPacketDef.MazeGameDoneRequest);
            packet.nFirst = mazeID;
            // The server receives 1 for success and 0 for failure.
            packet.nSecond = successful ? 1 : 0;
            GarviTor.Game.Instance().SendPacket(packet);
        }
    }

    /// <summary>
    /// Linear membership test, used to keep picked spawn indices distinct.
    /// </summary>
    private bool ArrayContainItem(List<int> array, int item)
    {
        foreach(int number in array)
        {
            if (number == item)
                return true;
        }
        return false;
    }

    void InitMaze()
    {
        switch (mazeType)
        {
            case MazeType.MT_FindGift:
                if (prefabGift != null)
                {
                    List<int> indexList = new List<int>();
                    // Re-rolls until the index is unused, so giftCount distinct slots are chosen.
                    // For example, five slots with giftCount 3 yield three different slots.
                    // giftCount must not exceed the number of slots, or the re-roll loop cannot
                    // find a free index.
                    for (int i = 0; i < giftCount; i++)
                    {
                        int index = Random.Range(0, arrayGift.Count);
                        while (ArrayContainItem(indexList, index))
                        {
                            index = Random.Range(0, arrayGift.Count);
                        }
                        indexList.Add(index);
                        Vector3 pos = arrayGift[index].position;
                        GameObject gift = Instantiate(prefabGift) as GameObject;
                        // The chest sends this mazeID in its MazeOpenChestRequest.
                        gift.GetComponent<MazeGiftChest>().SetMazeType(mazeID);

                        if (gift != null)
                        {
                            gift.transform.position = pos;
                            // The chest faces the way its slot transform faces.
                            gift.transform.forward = arrayGift[index].transform.forward;
                        }
                    }
                }
                break;
            case MazeType.MT_Pursue:
                if (prefabEnemy != null && arrayEnemy.Count > 0)
                {
                    List<int> indexList = new List<int>();
                    // Uses the same distinct-index draw as the gifts, so enemyCount must not
                    // exceed the number of enemy spawn points.
                    for (int i = 0; i < enemyCount; i++)
                    {
                        int index = Random.Range(0, arrayEnemy.Count);
                        while(ArrayContainItem(indexList, index))
                        {
                            index = Random.Range(0, arrayEnemy.Count);
                        }
                        indexList.Add(index);
                        Vector3 pos = arrayEnemy[index].position;
                        GameObject enemy = Instantiate(prefabEnemy, pos, Quaternion.identity) as GameObject;
                        enemyList.Add(enemy);

                        if (enemy != null)
                        {
                            enemy.transform.position = pos;
                            PursueTarget pt = enemy.GetComponent<PursueTarget>();
                            if (pt != null)
                            {
                                // Gives each enemy a link back to this maze.
                                pt.ParentMaze = this;
                            }
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    void StopEnemy()
    {
        foreach (GameObject enemy in enemyList)
        {
            // Halts each enemy's navigation.
            enemy.GetComponent<NavMeshAgent>().Stop();
        }
    }

    /// <summary>
    /// Waits 2 seconds and then loads the SquareCarnivalHall scene.
    /// </summary>
    IEnumerator GoHome()
    {
        yield return new WaitForSeconds(2);
        GarviTor.Game.Instance().GameSceneManager.EnterScene(GarviTor.Manager.GameSceneType.SquareCarnivalHall, false);
    }
}
