/*
 * Connects network traffic to the local managers. The Server methods apply incoming data to the
 * game state, the scene registry or the user controller. The Client methods pass the local
 * player's actions to GarviTor's UnitManager.SydeNo. SydeNoSceneManage does the visual work for
 * deaths, model changes and attacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class SydeNoNetManage : MonoBehaviour
{
    public static SydeNoNetManage NetNode;

    private void Awake()
    {
        NetNode = this;
    }

    //服务器改变游戏状态
    public void ServerrChangeGameState(int State)
    {
        // The int is cast with no range check; SydeNoGameManage.Update reacts on its next frame.
        SydeNoGameManage.GameNode.State = (SydeNoGameManage.GameState)State;
    }
    //接收分组
    public void ServerSendSetGroup(GarviTor.Net.NetPacket_DmmCharacterNodeArray fPkt)
    {
        // The three lists are replaced rather than cleared, so each packet fully defines the
        // grouping. A GroupN other than 0, 1 or 2 goes into no list.
        SydeNoSceneManage.SceneNode.PlayGroup0List = new List<string>();
        SydeNoSceneManage.SceneNode.PlayGroup1List = new List<string>();
        SydeNoSceneManage.SceneNode.PlayGroup2List = new List<string>();
        foreach (SydeNoCharacterProperty.CharacterNode fNode in fPkt.arrayChestIndex)
        {
            //把分组分好
            if (fNode.GroupN == 0) //怪物
            {
                SydeNoSceneManage.SceneNode.PlayGroup0List.Add(fNode.Name);
            }
            else if (fNode.GroupN == 1)
            {
                // Group 1 members are forced to the Character type before their state is stored
                // below.
                fNode.Type = SydeNoCharacterProperty.CharacterType.Character;
                SydeNoSceneManage.SceneNode.PlayGroup1List.Add(fNode.Name);
            }
            else if (fNode.GroupN == 2)//观战
            {
                SydeNoSceneManage.SceneNode.PlayGroup2List.Add(fNode.Name);
            }

            //设置属性
            if (SydeNoSceneManage.SceneNode.PlayDictionary.ContainsKey(fNode.Name))
            {
                SydeNoSceneManage.SceneNode.PlayDictionary[fNode.Name].State = fNode;
            }
            else if (fNode.Name == GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName)
            {
                SydeNoUserController.UserNode.UserCharacterNode.State = fNode;
            }
            else if ((GarviTor.Game.Instance().CharacterManager.GetCharacter(fNode.Name) != null) && (GarviTor.Game.Instance().CharacterManager.GetCharacter(fNode.Name).GetComponent<SydeNoCharacterProperty>() != null))
            {
                // A generated character was listed under its name before NormalScene renamed it to the player's.
                SydeNoSceneManage.SceneNode.PlayDictionary[fNode.Name] = GarviTor.Game.Instance().CharacterManager.GetCharacter(fNode.Name).GetComponent<SydeNoCharacterProperty>();
                SydeNoSceneManage.SceneNode.PlayDictionary[fNode.Name].State = fNode;
            }
        }
    }
    public void ServerSendDie(string fTarget)
    {
        // Turning the target into an Observer hides its body, or gives the local player
        // first-person view.
        SydeNoSceneManage.SceneNode.SetChangeModel(fTarget, SydeNoCharacterProperty.CharacterType.Observer);
        SydeNoGameManage.GameNode.AddOutTexts(fTarget + " 出局");
    }
    //服务器传给客户端随机外表
    public void ServerSendSelectArray(int[] fArray)
    {
        // Opens the first menu and sends key input to its control node.
        SydeNoUserController.UserNode.ShowUI(fArray);
    }

    //客户端向服务的发送自己改变
    public void ClientChangeModelSeleN(SydeNoCharacterProperty.CharacterType fType)
    {
        // The enum is sent as its int value; ServerChangeModel casts it back.
        GarviTor.Game.Instance().UnitManager.SydeNo.ClientChangeModelSeleN((int)fType);
    }
    //服务端向客户端发送其他玩家改变
    public void ServerChangeModel(string InCharacterID, int ReceiveID)
    {
        SydeNoSceneManage.SceneNode.SetChangeModel(InCharacterID, (SydeNoCharacterProperty.CharacterType)ReceiveID);
        print("有人变身");
    }
    //客户端向服务的发送自己攻击
    public void ClientAttack(string TargetID)
    {
        GarviTor.Game.Instance().UnitManager.SydeNo.ClientAttack(TargetID);
    }
    //服务端向客户端发送其他玩家攻击
    public void ServerAttack(string InCharacterID, string TargetID)
    {
        // Writes a shot line and, if the target is found, a hit line to the log.
        SydeNoSceneManage.SceneNode.CreateAttack(InCharacterID, TargetID);
        print("有人攻击");
    }
    //服务端向客户端发送其他玩家攻击
    public void ServerPAttack(string InCharacterID, int NowHp)
    {
        // Replaces the local player's Hp with the server's figure.
        SydeNoSceneManage.SceneNode.CreatePAttack(InCharacterID, NowHp);
        print("有人攻击自己");
    }

    //客户端向服务的发送自己固定
    public void ClientSendLockPos(int fN)
    {
        GarviTor.Game.Instance().UnitManager.SydeNo.ClientSendLockPos(fN);
    }
    //服务端向客户端发送其他玩家固定
    public void ServerSendLockPos(string InCharacterID, int fN)
    {
        print("有人固定");
    }
    //服务端向客户端发送玩家人数
    public void ServerSendPlayerCount(string InCharacterID, int fCount)
    {
        SydeNoGameManage.GameNode.AddOutTexts("玩家人数 " + fCount);
    }
}
