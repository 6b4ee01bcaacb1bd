/*
 * Builds and manages the seated character in a chat room scene. Start registers a back-key
 * handler, asks the chat room unit for player suit info and subscribes to character-removal and
 * voice events, and OnDestroy undoes each of these. AddPlayer takes the player list, starts one
 * AddPlayerFucn coroutine per entry, and hides the chair and UI while someone is seated. The
 * coroutines fill htblPlayers and set playerName and playerAnimator. The removal and voice
 * handlers compare against these to restore the chair or play the speak animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.UI;
using GarviTor.Manager;
using GarviTor.Common;

public class ChatRoomController : MonoBehaviour
{
    public Transform PlayerPos;
    public GameObject m_gActivityChair;
    public GameObject m_gUI;
    public GameObject statusBar;

    // 聊天室角色信息
    public Hashtable htblPlayers = new Hashtable();
    /// <summary>
    /// Name of the seated character, set in AddPlayerFucn before its first yield. With several
    /// entries it therefore ends up as the name of the last entry processed.
    /// </summary>
    private string playerName = string.Empty;

    /// <summary>
    /// Animator of the most recently generated character; the voice handler toggles its Speak flag.
    /// </summary>
    private Animator playerAnimator;

    void Start()
    {
        GarviTor.Game.Instance().UIManager.SetKeyBackFunc(DaultBackFunc);
        GarviTor.Game.Instance().UnitManager.ChatRoom.RequestChatRoomPlayerSuitInfo();
        GarviTor.Game.Instance().MessageProcessor.EvnOnDeleteNPC += HandleOnDeleteNPC;
        GarviTor.Game.Instance().MessageProcessor.EvnOnChatroomReceiveVoice += HandleEvnOnChatroomReceiveVoice;
        htblPlayers.Clear();
    }

    void OnDestroy()
    {
        GarviTor.Game.Instance().UIManager.SetKeyBackFunc(null);
        GarviTor.Game.Instance().MessageProcessor.EvnOnDeleteNPC -= HandleOnDeleteNPC;
        GarviTor.Game.Instance().MessageProcessor.EvnOnChatroomReceiveVoice -= HandleEvnOnChatroomReceiveVoice;
        htblPlayers.Clear();
    }

    void DaultBackFunc()
    {
        GarviTor.Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_ChatRoomPause, null, null);
    }

    /// <summary>
    /// Only the removal of the seated character counts here. It makes the chair clickable and the
    /// UI visible again, then destroys and forgets the generated object if htblPlayers still holds
    /// it.
    /// </summary>
    void HandleOnDeleteNPC(string strCharacterName)
    {
        // 有玩家离开聊天室
        if (playerName == strCharacterName)
        {
            m_gActivityChair.GetComponent<Collider>().enabled = true;
            m_gUI.SetActive(true);
            if (htblPlayers[strCharacterName] != null)
            {
                Destroy(htblPlayers[strCharacterName] as GameObject);
                htblPlayers.Remove(strCharacterName);
            }
        }
    }

    void HandleEvnOnChatroomReceiveVoice(string strSenderName)
    {
        if (strSenderName == playerName)
        {
            // Each voice message sets Speak and starts its own reset, which clears the flag 0.1 s
            // later in StopSpeakAnimator.
            if(playerAnimator != null)
            {
                playerAnimator.SetBool("Speak", true);
                StartCoroutine(StopSpeakAnimator());
            }
        }
    }

    IEnumerator StopSpeakAnimator()
    {
        yield return new WaitForSeconds(0.1f);
        playerAnimator.SetBool("Speak", false);
    }

    /// <summary>
    /// An empty list means nobody is seated, so the chair collider and UI are enabled. Otherwise
    /// one generation coroutine starts per entry, and the chair, UI and any open select-player
    /// window are closed at once, before the characters have finished generating.
    /// </summary>
    public void AddPlayer(List<GarviTor.Common.CharacterInfo> arrayPlayerSuitInfo)
    {
        if (arrayPlayerSuitInfo.Count <= 0)
        {
            m_gActivityChair.GetComponent<Collider>().enabled = true;
            m_gUI.SetActive(true);
        }
        else
        {
            // 创建木偶
            foreach (GarviTor.Common.CharacterInfo info in arrayPlayerSuitInfo)
            {
                StartCoroutine(AddPlayerFucn(info));
            }
            
            m_gActivityChair.GetComponent<Collider>().enabled = false;
            m_gUI.SetActive(false);
            if (GarviTor.Game.Instance().UIManager.Controller.UIIsOpened(UIType.UIT_ChatRoom_SelectPlayer))
            {
                GarviTor.Game.Instance().UIManager.Controller.ForcedCloseUI(UIType.UIT_ChatRoom_SelectPlayer);
            }
        }
    }

    /// <summary>
    /// A null info or a null generator ends the coroutine without creating anything. Otherwise it
    /// yields frame by frame until the generator's config is ready.
    /// </summary>
    IEnumerator AddPlayerFucn(GarviTor.Common.CharacterInfo info)
    {
        if (info != null)
        {
            playerName = info.strCharacterName;
            // 创建木偶
            string strDressConfigString = GarviTor.Game.Instance().CharacterManager.GetDressConfigString(info);
            CharacterGenerator generator = CharacterGenerator.CreateWithConfig(strDressConfigString);
            if (generator != null)
            {
                while (!generator.ConfigReady)
                    yield return null;
                GameObject player = generator.Generate();
                player.name = info.strCharacterName;
                player.layer = 10;
                player.transform.position = PlayerPos.position;
                player.transform.rotation = PlayerPos.rotation;

                // 创建状态条
                GameObject sBar = null;
                if (statusBar != null)
                {
                    sBar = (GameObject)GameObject.Instantiate(statusBar);
                }
                // The status bar is parented to the character, filled with its id, name, sex,
                // icon, image URL and title, and lifted 1.5 units above the character's origin.
                if (sBar != null)
                {
                    sBar.transform.SetParent(player.transform);
                    sBar.GetComponent<NPCProcessor>().GetCharacterInfo(info.nCharacterID,
                                                                       info.strCharacterName, info.nSexTypeID, 
                                                                       info.strIcon, info.strImageUrl, string.Empty, info.strTitle);
                    sBar.transform.localPosition = new Vector3(0, 1.5f, 0);
                }

                // 角色动画
                Animator anim = player.GetComponent<Animator>();
                // An Animator is added when the generated model lacks one. Sex type 1 gets the
                // female sit controller and any other value gets the male one.
                if (anim == null)
                {
                    anim = player.AddComponent<Animator>();
                }
                if (anim != null)
                {
                    playerAnimator = anim;
                    if (info.nSexTypeID == 1)
                    {
                        anim.runtimeAnimatorController = GarviTor.Game.Instance().AnimatorController.ChatRoom_Sit_F;
                    }
                    else
                    {
                        anim.runtimeAnimatorController = GarviTor.Game.Instance().AnimatorController.ChatRoom_Sit_M;
                    }
                }
                GarviTor.Manager.CharacterManager.ChangeCharacterShader(player, info, false);

                // Keyed by character name, so a second character with the same name replaces the
                // stored reference without destroying the earlier object.
                if (!htblPlayers.ContainsKey(player.name))
                {
                    htblPlayers.Add(player.name, player);
                }
                else
                {
                    htblPlayers[player.name] = player;
                }
            }
        }
    }

}
