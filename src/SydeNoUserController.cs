/*
 * Handles the local player's input, menus and actions. InputManager key presses reach DownBn and
 * then the matching DownKey method. That method fires a scene-level UnityEvent, or the events of
 * IsControlNode while a menu holds focus. OnBnOk, usually wired to the OK event, shoots as a
 * Character or pins and releases the prop as a prop type. Shots, model choices and pins are
 * reported through SydeNoNetManage, and camera and sync settings change to match.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using GarviTor.Manager;
using GarviTor.Net;

public class SydeNoUserController : MonoBehaviour
{
    public static SydeNoUserController UserNode;
    public enum UIType { PropSelect = 0 }
    public Transform UiRootTran; //UI的挂点
    /// <summary>
    /// The order must match UIType, because ShowUI indexes this list by the enum value, and
    /// ShowUI(int[]) opens entry 0.
    /// </summary>
    public List<MnUIProperty> UINodeList;

    public SydeNoCharacterProperty UserCharacterNode; //自己的属性
    /// <summary>
    /// When set, arrow, OK, Back and Menu presses go to this node's events instead of the DownBn
    /// events below.
    /// </summary>
    public SydeNoControlProperty IsControlNode;
    /// <summary>
    /// True while the local prop is pinned; OnBnOk switches between LockPos and ReleasePos using
    /// it.
    /// </summary>
    public bool IsLock = false; //是否锁住位置

    //玩家输入
    public UnityEvent DownBnOk;
    public UnityEvent DownBnMenu;
    public UnityEvent DownBnBack;
    public UnityEvent DownBnU;
    public UnityEvent DownBnD;
    public UnityEvent DownBnL;
    public UnityEvent DownBnR;

    private void Awake()
    {
        UserNode = this;
    }

    public void InitialiseUI()
    {
        // Each menu starts hidden under UiRootTran with a zero local pose, so showing it later
        // only needs SetActive.
        foreach (MnUIProperty fUI in UINodeList)
        {
            fUI.gameObject.SetActive(false);
            fUI.transform.SetParent(UiRootTran);
            fUI.transform.localPosition = Vector3.zero;
            fUI.transform.localRotation = Quaternion.identity;
        }
    }

    //显示UI菜单
    public void ShowUI(UIType fType)
    {
        MnUIProperty UI = UINodeList[(int)fType];
        UI.gameObject.SetActive(true);
    }
    public void ShowUI(int[] fArray)
    {
        MnUIProperty UI = UINodeList[0];
        // Resets the selection to the first button, takes over key input and freezes movement
        // until LockCameraMove(false) is called.
        UI.SetSeleBnN(0);
        IsControlNode = UI.GetComponent<SydeNoControlProperty>();
        UI.gameObject.SetActive(true);
        LockCameraMove(true);
    }
    //隐藏UI菜单
    public void HideUI(UIType fType)
    {
        MnUIProperty UI = UINodeList[(int)fType];
        UI.gameObject.SetActive(false);
    }

    //按键控制事件
    public void InitialiseUserControl()
    {
        // OnDestroy removes both handlers.
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyPressed += DownBn;
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease += UpBn;
    }

    public void RemoveIsControlNode()
    {
        IsControlNode = null;
    }
    //禁用/启用头部旋转控制 当菜单时
    public void LockCameraDir(bool fB)
    {
        // Needs a direct child named Neck that has a CardboardHead component.
        transform.Find("Neck").GetComponent<CardboardHead>().lockCamera = fB;
    }
    //禁用/启用移动控制 当菜单时
    public void LockCameraMove(bool fB)
    {
        // Passing true disables ChiefRoleController, which stops movement; false turns it back on.
        GetComponent<ChiefRoleController>().enabled = !fB;
    }



    public void Attack()
    {
        string TargetID = string.Empty; //目标
        string InID = GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName; //自己

        Vector3 HitPoint = SydeNoEyeRaycast.EyeRaycastNode.TargetHit.point;//HitPoint
        // Only a collider tagged AttackColl that has a SydeNoAttackCollProperty gives a target.
        // Its LinkTran, set in SetChangeModel, names the hit player. A miss sends an empty
        // TargetID.
        if ((SydeNoEyeRaycast.EyeRaycastNode.TargetHit.collider != null) && (SydeNoEyeRaycast.EyeRaycastNode.TargetHit.collider.tag == "AttackColl"))
        {
            SydeNoAttackCollProperty InAttackColl = SydeNoEyeRaycast.EyeRaycastNode.TargetHit.collider.GetComponent<SydeNoAttackCollProperty>();
            if (InAttackColl != null)
            {
                TargetID = InAttackColl.LinkTran.name;
            }
        }
        // The shot goes to the server and is also logged locally at once.
        SydeNoNetManage.NetNode.ClientAttack(TargetID);
        SydeNoSceneManage.SceneNode.CreateAttack(InID, TargetID);
        print("正在开枪");
    }

    //点击发射键
    public void OnBnOk()
    {
        // The action follows the player's current type: Character shoots, Observer does nothing,
        // and any prop type switches the pin state.
        if (UserCharacterNode.State != null)
        {
            if (UserCharacterNode.State.Type == SydeNoCharacterProperty.CharacterType.Character)
            {
                Attack();
            }
            else if (UserCharacterNode.State.Type == SydeNoCharacterProperty.CharacterType.Observer)
            {
                //FPS
            }
            else
            {
                if (IsLock)
                {
                    ReleasePos();
                }
                else
                {
                    LockPos();
                }
            }
        }
    }

    //菜单选择
    public void SeleChangeN(int N)
    {
        // N is cast to CharacterType, so menu buttons must use the enum's numbering.
        SydeNoNetManage.NetNode.ClientChangeModelSeleN((SydeNoCharacterProperty.CharacterType)N);
    }

    //固定位置
    public void LockPos()
    {
        IsLock = true;
        SydeNoNetManage.NetNode.ClientSendLockPos(1);
        // Unparenting leaves the prop where it stands while the player object moves on in
        // first-person view with position sync off.
        if (UserCharacterNode.CharacterPropNode != null)
        {
            UserCharacterNode.CharacterPropNode.transform.parent = null;
        }
        GetComponent<ChiefRoleController>().SendSyncMessage = false;
        SydeNoCameraProperty.CameraNode.SetCameraType(SydeNoCameraProperty.CameraType.FPS, true); //FPS
    }

    //释放位置
    public void ReleasePos()
    {
        IsLock = false;
        SydeNoNetManage.NetNode.ClientSendLockPos(0);
        if (UserCharacterNode.CharacterPropNode != null)
        {
            // The player moves onto the prop first. Assigning parent keeps the prop's world
            // position, so it reattaches without a jump.
            transform.position = UserCharacterNode.CharacterPropNode.transform.position;
            UserCharacterNode.CharacterPropNode.transform.parent = transform;

        }
        GetComponent<ChiefRoleController>().SendSyncMessage = true;

        SydeNoCameraProperty.CameraNode.SetCameraType(SydeNoCameraProperty.CameraType.TPS, true); //TPS
    }


    //接受
    void DownBn(InputManager.GameKey fKey)
    {
        // Unknown and unlisted keys are ignored.
        switch (fKey)
        {
            case InputManager.GameKey.GK_ArrowUp:
                DownKeyUp();
                break;
            case InputManager.GameKey.GK_ArrowDown:
                DownKeyDown();
                break;
            case InputManager.GameKey.GK_ArrowRight:
                DownKeyRight();
                break;
            case InputManager.GameKey.GK_ArrowLeft:
                DownKeyLeft();
                break;
            case InputManager.GameKey.GK_Ok:
                DownKeyOk();
                break;
            case InputManager.GameKey.GK_Back:
                DownKeyBack();
                break;
            case InputManager.GameKey.GK_Menu:
                DownKeyMenu();
                break;
            case InputManager.GameKey.Unknown:
                break;
        }
    }
    void UpBn(InputManager.GameKey fKey)
    {
        switch (fKey)
        {
            case InputManager.GameKey.GK_ArrowUp:

                break;
            case InputManager.GameKey.GK_ArrowDown:

                break;
            case InputManager.GameKey.GK_ArrowRight:

                break;
            case InputManager.GameKey.GK_ArrowLeft:

                break;
            case InputManager.GameKey.GK_Ok:

                break;
            case InputManager.GameKey.GK_Back:

                break;
            case InputManager.GameKey.GK_Menu:

                break;
        }
    }

    /// <summary>
    /// Each DownKey method follows the same rule: with no control node the matching scene
    /// UnityEvent fires, and otherwise the node's event fires.
    /// </summary>
    public void DownKeyOk()
    {
        if (IsControlNode == null)
        {
            DownBnOk.Invoke();
        }
        else
        {
            IsControlNode.OkEvent.Invoke();
        }
    }
    public void DownKeyMenu()
    {
        if (IsControlNode == null)
        {
            DownBnMenu.Invoke();
        }
        else
        {
            IsControlNode.MenuEvent.Invoke();
        }
    }
    public void DownKeyBack()
    {
        if (IsControlNode == null)
        {
            DownBnBack.Invoke();
        }
        else
        {
            IsControlNode.BackEvent.Invoke();
        }
    }
    public void DownKeyUp()
    {
        if (IsControlNode == null)
        {
            DownBnU.Invoke();
        }
        else
        {
            IsControlNode.UEvent.Invoke();
        }
    }
    public void DownKeyDown()
    {
        if (IsControlNode == null)
        {
            DownBnD.Invoke();
        }
        else
        {
            IsControlNode.DEvent.Invoke();
        }
    }
    public void DownKeyRight()
    {
        if (IsControlNode == null)
        {
            DownBnR.Invoke();
        }
        else
        {
            IsControlNode.REvent.Invoke();
        }
    }
    public void DownKeyLeft()
    {
        if (IsControlNode == null)
        {
            DownBnL.Invoke();
        }
        else
        {
            IsControlNode.LEvent.Invoke();
        }
    }

    void OnDestroy()
    {
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyPressed -= DownBn;
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease -= UpBn;
    }

    void Update()
    {

    }
}
