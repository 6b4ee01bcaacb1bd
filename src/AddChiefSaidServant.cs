/*
 * Builds the SaidServant character model under this object once both its CharacterInfo and the
 * client's dress data are present. On the first scene load it uses cached SaidServantInfo at once,
 * or, if only the chief player is known, asks the server for the SaidServant dress info by the
 * chief's lower-case name. The reply handler stores that info and, when no dress data is held,
 * first requests the create-role dress list; the handler for that list loads it into
 * CharacterManager and then builds. Start must subscribe before these replies arrive, and
 * OnDestroy removes the same two handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarviTor;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.Net;
using CharacterInfo = GarviTor.Common.CharacterInfo;

public class AddChiefSaidServant : MonoBehaviour {
    public  int                         levelID;
    /// <summary>
    /// Set on the first OnLevelWasLoaded, so later scene loads neither request nor build again.
    /// </summary>
    private bool                        saidServantLoadDone;
    /// <summary>
    /// Fixed local pose of the generated model, applied after it is parented under this object.
    /// </summary>
    private readonly Vector3            saidServantLocalPos     = new Vector3(0.135f, -0.069f, -0.616f);
    private readonly Quaternion         saidServantLocalRotate  = Quaternion.Euler(new Vector3(2.028729f, 89.88399f, 88.88961f));

    // Use this for initialization
    void Start () {
        Game.Instance().MessageProcessor.EvnOnReceiveSaidServantDressInfo += OnReceiveSaidServantDressInfo;
        Game.Instance().MessageProcessor.EvnOnGetCheateRoleDressInfo += OnReceiveRoleDressInfo;
    }

    void OnDestroy()
    {
        Game.Instance().MessageProcessor.EvnOnReceiveSaidServantDressInfo -= OnReceiveSaidServantDressInfo;
        Game.Instance().MessageProcessor.EvnOnGetCheateRoleDressInfo -= OnReceiveRoleDressInfo;
    }

    void OnLevelWasLoaded(int level)
    {
        if (saidServantLoadDone) return;
        saidServantLoadDone = true;
        if (Game.Instance().CharacterManager.SaidServantInfo != null)  //管家数据拥有
        {
            CharacterInfo info = Game.Instance().CharacterManager.SaidServantInfo;
            // The model's GameObject takes this name in AddSaidServantFucn, so it is set before
            // the build starts.
            info.strCharacterName = CharacterManager.SAIDSERVANT_NAME;
            new Task(AddSaidServantFucn(info), true);
        }
        else if (Game.Instance().CharacterManager.ChiefPlayerInfo != null)            //若没有收到管家信息则由 总管 求取管家信息`
        {
            NetPacket_String packet         = new NetPacket_String((ushort)NetPacketDef.SaidServantGetDressInfoRequest);
            // The request carries only the chief's name in lower case; the answer comes back
            // through OnReceiveSaidServantDressInfo.
            packet.strValue                 = Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName.ToLower();       //游戏总管
            Game.Instance().SendPacket(packet);                                                                                     //向服务发送请求管家信息请求
        }
        else
        {
            Debug.LogError("ERROR! AddChiefSaidServant->add saidservant error,the chiefPlayerInfo is empty!!!");
        }
    }

    //收到可穿戴服饰 数据
    void OnReceiveRoleDressInfo(List<CharacterDressInfo> arrayDressInfo, List<CharacterHeadIcon> arrayHead)
    {
        // Loads the dress list before building; OnReceiveSaidServantDressInfo holds the build back
        // while no dress data is present.
        Game.Instance().CharacterManager.OnGetCreateRoleDressInfo(arrayDressInfo, arrayHead);
        CharacterInfo info = Game.Instance().CharacterManager.SaidServantInfo;
        // Builds only when SaidServantInfo is already set, and each call with it set starts
        // another build.
        if (info != null)
        {
            info.strCharacterName = CharacterManager.SAIDSERVANT_NAME;
            new Task(AddSaidServantFucn(info), true);
        }
    }

    //收到管家数据
    void OnReceiveSaidServantDressInfo(CharacterInfo info)
    {
        // Stored first, so OnReceiveRoleDressInfo can build from it once the dress list arrives.
        Game.Instance().CharacterManager.SaidServantInfo        = info;

        // A size of zero or less means the list is missing; the build then waits for the
        // dress-list reply instead of running here.
        if (Game.Instance().CharacterManager.GetDressDataSize() <= 0)                      //如果客户端物品数据丢失 重新请求
        {
            NetPacket_CreateRoleDress pack                      = new NetPacket_CreateRoleDress((ushort)NetPacketDef.GetCreateRoleDressInfo);
            Game.Instance().SendPacket(pack);
        }
        else
        {
            info.strCharacterName                               = CharacterManager.SAIDSERVANT_NAME;
            new Task(AddSaidServantFucn(info), true);
        }
    }

    //初始化NPC
    IEnumerator AddSaidServantFucn(CharacterInfo info)
    {
        if (info != null)
        {
            string strDressConfigString             = Game.Instance().CharacterManager.GetDressConfigString(info);
            CharacterGenerator generator            = CharacterGenerator.CreateWithConfig(strDressConfigString);
            // A null generator or null info ends the coroutine with no model created.
            if (generator != null)
            {
                // Checked once per frame, so the model appears on the first frame after the config
                // is ready.
                while (!generator.ConfigReady)
                {
                    yield return null;
                }

                GameObject goSaidServant            = null;
                goSaidServant                       = generator.Generate();
                Vector3 vScale                      = Vector3.one;
                goSaidServant.transform.localScale  = vScale;
                goSaidServant.name                  = info.strCharacterName;
                // Parented before the local position and rotation are set, so those values are
                // taken relative to this object.
                goSaidServant.transform.parent      = transform;
                goSaidServant.transform.localPosition = saidServantLocalPos;
                goSaidServant.transform.localRotation = saidServantLocalRotate;
                CharacterManager.ChangeCharacterShader(goSaidServant, info, false);
                Animator anim                       = goSaidServant.GetComponent<Animator>();
                // Adds an Animator when the model has none, so the sitting controller below has a
                // component to go on.
                if (anim == null)
                {
                    anim = goSaidServant.AddComponent<Animator>();
                }
                
                if (anim != null)
                {
                    anim.runtimeAnimatorController  = Game.Instance().AnimatorController.Sway_Female_Maid_Sit;
                }
            }
        }
    }
}
