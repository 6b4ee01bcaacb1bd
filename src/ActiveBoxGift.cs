/*
 * Chest spawned by ActiveBox. It ignores touches until SetBoxPos assigns its slot. The first
 * Player touch then spawns Fx, starts the open animation and records the time. openChestLastTime
 * seconds later, Update sends ActiveBoxOpen with the slot once, and the server's reply leads
 * ActiveBox to call Remove.
 */
using UnityEngine;

public class ActiveBoxGift : MonoBehaviour {

    public Animator chestAnimator;
    /// <summary>
    /// Starts true, so a touch before SetBoxPos sends nothing.
    /// </summary>
    private bool requestGift = true;
    private readonly string CHEST_ANIMATION_PARAMETER_NAME = "OpenChest";
    public float openChestLastTime = 2;//箱子开启动画时间
    int m_nPos = 0;
    float timer = 0;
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
            // With timer 10.0 and openChestLastTime 2, the packet goes out on the first frame at
            // or after 12.0. Resetting timer to 0 stops it from being sent again.
            if (fCurTime - timer >= openChestLastTime)
            {
                timer = 0;

                GarviTor.Net.NetPacket_Int packet = new GarviTor.Net.NetPacket_Int((ushort)GarviTor.Net.NetPacketDef.ActiveBoxOpen);
                packet.nValue = m_nPos;
                GarviTor.Game.Instance().SendPacket(packet);
            }
        }
    }

    public void SetBoxPos(int nPos)
    {
        requestGift = false;
        m_nPos = nPos;
    }

    public void Remove()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider collider)
    {
        //只有当玩家触碰时候才表示玩家获取了
        if (collider.tag != "Player")
            return;

        //玩家触碰宝箱，向服务器发送玩家获取了宝箱
        if (!requestGift)
        {
            requestGift = true;
            // Without an animator no timer starts, so no ActiveBoxOpen packet is ever sent.
            if (chestAnimator != null)
            {
                Instantiate(Fx, FxPos.position, FxPos.rotation);
                chestAnimator.SetBool(CHEST_ANIMATION_PARAMETER_NAME, true);
                timer = Time.realtimeSinceStartup;
            }
        }
    }
}
