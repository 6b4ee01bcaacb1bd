/*
 * Sets up and serves the player rig in a scene. It picks the headset glasses key from the camera
 * type, aligns the body yaw with the head after a short delay and then hides the loading UI.
 * Released game keys are routed to the UI or to the object under the ray. It also opens the
 * carnival UI on maze info, opens the login-task UI once per land-reward result, and shows
 * floating money gains one at a time. Subscriptions made in Start are removed in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarviTor;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.Net;
using GarviTor.UI;

public class PlayerAppendage : MonoBehaviour
{
    private bool showingMoney;
    public UnityEngine.Camera MainCamera;
    public UnityEngine.Camera LeftCamera;
    public Velnelor_Distortion LeftCameraSci;
    public UnityEngine.Camera RightCamera;
    public Velnelor_Distortion RightCameraSci;

    /// <summary>
    /// Raised by UpdataGreetUI, which does nothing when no listener is attached.
    /// </summary>
    public event Delegate_UpdateCompletedGreetInfo EventOnUpdateCompletedInfo;

    private void Awake()
    {
        // VelneLor3 scales the loading UI by a fixed factor and other camera types keep unit
        // scale; either way it stays visible until ResetCamera hides it.
        if (Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor3)
        {
            this.loadingUI.transform.localScale = Vector3.one * 1.827261f;
        }
        else
        {
            this.loadingUI.transform.localScale = Vector3.one;
        }
        this.loadingUI.SetActive(true);
    }

    /// <summary>
    /// Turns a glasses name into its key and writes the SDK only when the key changes; a name
    /// missing from the list yields an empty key, which is then written like any other.
    /// </summary>
    public void ChangeGlass(string glassName)
    {
        Debug.Log("glassName:----" + glassName);
        string glassKeyByName = GetGlassKeyByName(glassName);
        Debug.Log("-----" + glassKeyByName);
        if (MojingSDK.cur_GlassKey != glassKeyByName)
        {
            MojingSDK.cur_GlassKey = glassKeyByName;
            Mojing sdk = Mojing.SDK;
            sdk.GlassesKey = MojingSDK.cur_GlassKey;
            Debug.Log("----- MojingSDK.cur_GlassKey:" + MojingSDK.cur_GlassKey);
        }
    }

    /// <summary>
    /// glassesNameList and glassesKeyList are parallel, so the index of the first matching name
    /// picks the key.
    /// </summary>
    private static string GetGlassKeyByName(string glassName)
    {
        for (int i = 0; i < Mojing.glassesNameList.Count; i++)
        {
            if (Mojing.glassesNameList[i] == glassName)
            {
                return Mojing.glassesKeyList[i];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Only gains are shown, and a call made while one animation is showing is retried after 0.5 s
    /// instead of dropped. The floating number leaves out the friend share: old 100, new 150 and
    /// friend 20 show 30 with a friend note of 20. A true type picks the gold icon, false the money
    /// icon.
    /// </summary>
    public void GetMoney(int oldNum, int newNum, bool type, int friendNum)
    {
        if (newNum > oldNum)
        {
            if (!this.showingMoney)
            {
                this.showingMoney = true;
                if (base.gameObject.GetComponentInChildren<RayCast>() != null && realTime.SP.prefabFloatingText != null)
                {
                    // The text spawns at the first child of the RayCast object and gets the
                    // CardboardHead transform as its head when one exists.
                    GameObject gameObject = base.gameObject.GetComponentInChildren<RayCast>().transform.GetChild(0).gameObject;
                    GameObject gameObject2 = UnityEngine.Object.Instantiate(realTime.SP.prefabFloatingText) as GameObject;
                    FloatingText component = gameObject2.GetComponent<FloatingText>();
                    if (component != null)
                    {
                        if (base.gameObject.GetComponentInChildren<CardboardHead>() != null)
                        {
                            component.head = base.gameObject.GetComponentInChildren<CardboardHead>().gameObject.transform;
                        }
                        if (type)
                        {
                            component.SetIconImage(SpriteNameDefine.SPRITE_NAME_GOLD_ICON);
                        }
                        else
                        {
                            component.SetIconImage(SpriteNameDefine.SPRITE_NAME_MONEY_ICON);
                        }
                        component.targetValue = newNum - oldNum - friendNum;
                        if (friendNum > 0)
                        {
                            component.SetFriendText(friendNum);
                        }
                        component.StartAnimation();
                    }
                    gameObject2.transform.position = gameObject.transform.position;
                    // showingMoney clears 0.5 s later, which opens the display for the next gain.
                    base.StartCoroutine(this.StopShowGetMoney());
                }
            }
            else
            {
                base.StartCoroutine(this.WaitNextShowMoney(oldNum, newNum, type, friendNum));
            }
        }
    }

    /// <summary>
    /// Waits 0.1 s, then sets the body yaw to its current yaw minus the head's local yaw, with
    /// pitch and roll zeroed: body 90 and head 30 give body 60. The head's world angles are stored
    /// as rightDirection, the controller's rotation is reset, and the loading UI is hidden.
    /// </summary>
    private IEnumerator ResetCamera()
    {
        yield return new WaitForSeconds(0.1f);
        base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y + GameObject.FindGameObjectWithTag("Head").transform.localEulerAngles.y * -1f, 0f);
        Game.Instance().PlayerSettingManager.rightDirection = GameObject.FindGameObjectWithTag("Head").transform.eulerAngles;
        if (base.GetComponent<ChiefRoleController>() != null)
        {
            base.GetComponent<ChiefRoleController>().ResetRotation();
        }
        this.loadingUI.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Keys act only in the None or UIController states. Menu and Back go to UIManager, while Ok
    /// reaches the current ray target only in None and only when a target exists.
    /// </summary>
    private void HandelEvnOnGameKeyRelease(InputManager.GameKey key)
    {
        if (Game.Instance().StateManager.State == GameState.None || Game.Instance().StateManager.State == GameState.UIController)
        {
            if (key == InputManager.GameKey.GK_Menu)
            {
                Game.Instance().UIManager.OnKeyMenuFunc();
            }
            else if (key == InputManager.GameKey.GK_Back)
            {
                Game.Instance().UIManager.OnKeyBackFunc();
            }
            else if (key == InputManager.GameKey.GK_Ok && Game.Instance().StateManager.State == GameState.None && RayCast.currentRayRecrive != null)
            {
                RayCast.currentRayRecrive.OnKeyOkKeyRelease();
            }
        }
    }

    public void HandleEvnOnReceiveLandReward(uint nCount, uint nGetFlag)
    {
    }

    private void HandleOnReceiveMazeInfo(List<SMazeInfo> arrayInfo)
    {
        Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_Carnival, new UI_Canival_Parameter(arrayInfo), null);
    }

    public void OpenSocityUI(string NPCName, uint sex, string strIcon, string strImageUrl)
    {
        UI_ViewBoard_Parameter param = new UI_ViewBoard_Parameter(NPCName, strIcon, null, true, true, false, false, UIType.UIT_Unknown, strImageUrl);
        Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_ViewBoard, param, null);
    }

    /// <summary>
    /// VelneLor2 selects the first glasses entry and every other type the fourth, so
    /// glassesNameList needs at least four names.
    /// </summary>
    public void SetCameraType()
    {
        if (Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor2)
        {
            this.ChangeGlass(Mojing.glassesNameList[0]);
        }
        else
        {
            this.ChangeGlass(Mojing.glassesNameList[3]);
        }
    }

    private void Start()
    {
        this.SetCameraType();
        // Each handler is removed before it is added, so a repeated Start leaves one subscription,
        // not two.
        Game.Instance().InputManager.EvnOnGameKeyRelease -= new Delegate_OnGameKeyRelease(this.HandelEvnOnGameKeyRelease);
        Game.Instance().InputManager.EvnOnGameKeyRelease += new Delegate_OnGameKeyRelease(this.HandelEvnOnGameKeyRelease);
        Game.Instance().MessageProcessor.EvnOnReceiveMazeInfo -= new MessageProcessor.Delegate_OnReceiveMazeInfo(this.HandleOnReceiveMazeInfo);
        Game.Instance().MessageProcessor.EvnOnReceiveMazeInfo += new MessageProcessor.Delegate_OnReceiveMazeInfo(this.HandleOnReceiveMazeInfo);
        // The login-task UI opens at most once per result, guarded by Once, and only if today's
        // gift isn't taken, LandDays is below 0x18 and a UI controller exists. Without a result
        // yet, the land-reward response event is hooked instead.
        if (Game.Instance().UnitManager.LandRewardData.ReceiveLandRewardResult && !Game.Instance().UnitManager.LandRewardData.Once)
        {
            Game.Instance().UnitManager.LandRewardData.Once = true;
            if ((!Game.Instance().UnitManager.LandRewardData.GetGiftToday && (Game.Instance().UnitManager.LandRewardData.LandDays < 0x18)) && (Game.Instance().UIManager.Controller != null))
            {
                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_LoginTask, null, null);
            }
        }
        else
        {
            Game.Instance().MessageProcessor.EvnOnReceiveLandRewardResponse -= new MessageProcessor.Delegate_ReceiveLandRewardResponse(this.HandleEvnOnReceiveLandReward);
            Game.Instance().MessageProcessor.EvnOnReceiveLandRewardResponse += new MessageProcessor.Delegate_ReceiveLandRewardResponse(this.HandleEvnOnReceiveLandReward);
        }
        base.StartCoroutine(this.ResetCamera());
    }

    private IEnumerator StopShowGetMoney()
    {
        yield return new WaitForSeconds(0.5f);
        this.showingMoney = false;
        yield break;
    }

    public void UpdataGreetUI()
    {
        if (this.EventOnUpdateCompletedInfo != null)
        {
            this.EventOnUpdateCompletedInfo.Invoke();
        }
    }

    /// <summary>
    /// Clears the flag before replaying GetMoney, so the deferred gain always takes the display
    /// branch.
    /// </summary>
    private IEnumerator WaitNextShowMoney(int oldNum, int newNum, bool type, int friendNum)
    {
        yield return new WaitForSeconds(0.5f);
        this.showingMoney = false;
        this.GetMoney(oldNum, newNum, type, friendNum);
        yield break;
    }

    private void OnDestroy()
    {
        // Removes all three handlers; removing the land-reward one is harmless even when Start
        // never added it.
        Game.Instance().InputManager.EvnOnGameKeyRelease -= new Delegate_OnGameKeyRelease(this.HandelEvnOnGameKeyRelease);
        Game.Instance().MessageProcessor.EvnOnReceiveMazeInfo -= new MessageProcessor.Delegate_OnReceiveMazeInfo(this.HandleOnReceiveMazeInfo);
        Game.Instance().MessageProcessor.EvnOnReceiveLandRewardResponse -= new MessageProcessor.Delegate_ReceiveLandRewardResponse(this.HandleEvnOnReceiveLandReward);
    }

    private bool OkKeyPressed;

    private float PressedTime;

    public GameObject recording;

    /// <summary>
    /// Visible from Awake until ResetCamera finishes.
    /// </summary>
    public GameObject loadingUI;

    private bool over1Second;

    public UISprite recordingSprite1;

    public UISprite recordingSprite2;

    public GameObject m_gEnvironment;

    public delegate void Delegate_UpdateCompletedGreetInfo();
}
