/*
 * Gift chest with two modes. In the default mode, used by Maze, the first Player touch sends
 * MazeOpenChestRequest carrying the value given to SetMazeType, spawns Fx and starts the open
 * animation; openChestLastTime seconds later the chest destroys itself. Calling SetBoxPos switches
 * to active-box mode. In that mode a touch only animates, and after the delay ActiveBoxOpen is
 * sent with the slot, leaving destruction to whoever handles the reply. requestGift limits each
 * chest to a single request.
 */
using UnityEngine;

public class MazeGiftChest : MonoBehaviour {

    public Animator chestAnimator;
    /// <summary>
    /// Starts false, so a chest from Maze responds to its first touch without any setup.
    /// </summary>
    private bool requestGift = false;
    private int m_nMazeType = 0;
    private readonly string CHEST_ANIMATION_PARAMETER_NAME = "OpenChest";
    public float openChestLastTime = 2;//箱子开启动画时间
    float timer = 0;
    bool activebox = false;
    int m_nPos = 0;
    public GameObject Fx;
    public Transform FxPos;
    // Use this for initialization
    void Start () {
        if (chestAnimator == null)
        {
           chestAnimator = GetComponent<Animator>();
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if( timer > 0)
	    {
	        float fCurTime = Time.realtimeSinceStartup;
	        if (fCurTime - timer >= openChestLastTime)
	        {
	            timer = 0;

	            // In active-box mode the chest stays in place after reporting; only the default
	            // mode destroys itself here.
	            if (activebox)
	            {
                    GarviTor.Net.NetPacket_Int packet = new GarviTor.Net.NetPacket_Int((ushort)GarviTor.Net.NetPacketDef.ActiveBoxOpen);
                    packet.nValue = m_nPos;
                    GarviTor.Game.Instance().SendPacket(packet);
	            }
                else 
                    Destroy(gameObject);
	        }
	    }
	}

    public void SetMazeType(int nType)
    {
        m_nMazeType = nType;
    }

    public void SetBoxPos(int nPos)
    {
        activebox = true;
        requestGift = false;
        m_nPos = nPos;
    }

    private void OnTriggerEnter(Collider collider)
    {
        //只有当玩家触碰时候才表示玩家获取了
        if (collider.tag != "Player")
            return;
        
        //玩家触碰宝箱，向服务器发送玩家获取了宝箱
        if (activebox)
        {
            if (!requestGift)
            {
                requestGift = true;
                // In this mode no Fx is spawned, and with no animator neither the timer nor the
                // packet happens.
                if (chestAnimator != null)
                {
                    chestAnimator.SetBool(CHEST_ANIMATION_PARAMETER_NAME, true);
                    timer = Time.realtimeSinceStartup;
                }
            }
        }
        else
        {
            if (!requestGift)
            {
                // The request goes out even without an animator. In that case no timer starts and
                // the chest is never destroyed.
                GarviTor.Net.NetPacket_Int packet = new GarviTor.Net.NetPacket_Int((ushort)GarviTor.Net.NetPacketDef.MazeOpenChestRequest);
                packet.nValue = m_nMazeType;
                GarviTor.Game.Instance().SendPacket(packet);
                requestGift = true;
                if (chestAnimator != null)
                {
                    Instantiate(Fx,FxPos.position,FxPos.rotation);
                    chestAnimator.SetBool(CHEST_ANIMATION_PARAMETER_NAME, true);
                    timer = Time.realtimeSinceStartup;
                } 
            }
        }
    }
}
