/*
 * Chest identified to the server by Index. The first Player touch spawns Fx, starts the open
 * animation and marks the chest active. openChestLastTime seconds later, Update sends
 * TOFBActivityOpenChest with Index once. DestroyChest removes the chest.
 */
using UnityEngine;

public class TOFBChest : MonoBehaviour {
    public uint Index
    {
        set;
        get;
    }
    public Animator chestAnimator;
    /// <summary>
    /// Defaults to false, so the first Player touch is accepted.
    /// </summary>
    private bool requestGift;
    private readonly string CHEST_ANIMATION_PARAMETER_NAME = "OpenChest";
    public float openChestLastTime = 2;//箱子开启动画时间
    float timer = 0;
    bool activebox = false;
    public GameObject Fx;
    public Transform FxPos;
    // Use this for initialization
    void Start()
    {
        if (chestAnimator == null)
        {
            chestAnimator = GetComponent<Animator>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (timer > 0)
        {
            float fCurTime = Time.realtimeSinceStartup;
            // With timer 5.0 and openChestLastTime 2, the packet is sent on the first frame at or
            // after 7.0. Setting timer to 0 prevents a repeat.
            if (fCurTime - timer >= openChestLastTime)
            {
                timer = 0;

                if (activebox)
                {
                    GarviTor.Net.NetPacket_Int packet = new GarviTor.Net.NetPacket_Int((ushort)GarviTor.Net.NetPacketDef.TOFBActivityOpenChest);
                    // Index is an unsigned value cast to int for the packet.
                    packet.nValue = (int)Index;
                    GarviTor.Game.Instance().SendPacket(packet);
                }
            }
        }
    }

    public void DestroyChest()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider collider)
    {
        //只有当玩家触碰时候才表示玩家获取了
        if (collider.tag != "Player" )
            return;

        //玩家触碰宝箱，向服务器发送玩家获取了宝箱
        if (!requestGift)
        {
            requestGift = true;
            if (chestAnimator != null)
            {
                Instantiate(Fx, FxPos.position, FxPos.rotation);
                chestAnimator.SetBool(CHEST_ANIMATION_PARAMETER_NAME, true);
                timer = Time.realtimeSinceStartup;
            }
            // Set even without an animator, but in that case no timer is running, so no packet is
            // sent.
            activebox = true;
        }
    }
}
