/*
 * Opens the shop-room UI once this character's dress data is available. It runs either as soon as
 * the level loads or, if the data is missing, after a request packet is answered and the
 * dress-info-done event fires. The mode is shop or dressing room depending on ShopUnit.ShopMode.
 * The update manager's background-download flag is cleared for the lifetime of this object and its
 * old value restored on destroy.
 */
using UnityEngine;
using GarviTor.Manager;

using GarviTor;
using GarviTor.Net;
using GarviTor.UI;

public class DressingRoom : MonoBehaviour
{
    public int SceneID;
    public Transform transformRoomUI = null;

    private bool genCharacterDone = false;

    //控制生成的角色在换装界面存在　20140112
    private bool downloadBackend = false;

    void Awake()
    {
        downloadBackend = GarviTor.Game.Instance().UpdateManager.DownloadBackend;
        if (downloadBackend)
            GarviTor.Game.Instance().UpdateManager.DownloadBackend = false;

        GarviTor.Game.Instance().CharacterManager.EvnOnGetDressInfoDone += HandleGetDressInfoDone;
    }

    void OnDestroy()
    {
        GarviTor.Game.Instance().CharacterManager.EvnOnGetDressInfoDone -= HandleGetDressInfoDone;
        GarviTor.Game.Instance().UpdateManager.DownloadBackend = downloadBackend;
    }

    void HandleGetDressInfoDone()
    {
        //店里的换装界面不需要监看角色信息　20140114
        if (!genCharacterDone && Game.Instance().CharacterManager.GetDressDataSize() > 0)
        {
            UI_Shop_Room_Parameter uishopParameter = new UI_Shop_Room_Parameter(Game.Instance().UnitManager.ShopUnit.ShopMode ? UI_Shop_Room.UIRoomType.RT_Shop : UI_Shop_Room.UIRoomType.RT_DressingRoom);
            // Unlike the load path, this parents the UI to this object rather than
            // transformRoomUI.
            Game.Instance().UIController.OpenUI(UIType.UIT_ShopRoom, uishopParameter, this.transform);
            genCharacterDone = true;
        }
    }

    void OnLevelWasLoaded(int level)
    {
        OnDressingRoomLoadedDone();
    }

    void OnDressingRoomLoadedDone()
    {
        // With no dress data yet, a request is sent and the UI waits for HandleGetDressInfoDone.
        if (Game.Instance().CharacterManager.GetDressDataSize() <= 0)
        {
            NetPacket_CreateRoleDress packetCreateRoleDress = new NetPacket_CreateRoleDress((ushort)NetPacketDef.GetCreateRoleDressInfo);
            Game.Instance().SendPacket(packetCreateRoleDress);
        }

        if (Game.Instance().CharacterManager.GetDressDataSize() > 0) //有角色形象信息
        {
            UI_Shop_Room_Parameter uishopParameter = new UI_Shop_Room_Parameter(Game.Instance().UnitManager.ShopUnit.ShopMode ? UI_Shop_Room.UIRoomType.RT_Shop : UI_Shop_Room.UIRoomType.RT_DressingRoom);
            Game.Instance().UIController.OpenUI(UIType.UIT_ShopRoom, uishopParameter, transformRoomUI);
            genCharacterDone = true;
        }
    }
}
