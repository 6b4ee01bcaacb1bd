/*
 * Runs the character-creation scene. It waits for CharacterGenerator to be ready, asks the server
 * for the list of creatable dresses, and builds a generator config from that list. Arrow-key
 * presses switch the role, the dress element or the head icon, and an Ok release starts a random
 * outfit, a photo upload or the create request, chosen by UICreatCharacter.currentOprationType.
 * Dress changes only clear usingLatestConfig; Update rebuilds the preview model once
 * generator.ConfigReady is true. After the create request, the server's EnterLastScene and
 * house-sync messages move the player out of the scene, and all handlers attached in Start are
 * removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.UI;
using GarviTor.Manager;
using GarviTor.Net;
using GarviTor;

public class CreateRole : MonoBehaviour
{
    /// <summary>
    /// Role indices run from 1 to MAX_ROLE_COUNT - 1, so a value of 3 gives exactly two roles, 1
    /// and 2. Index minus one is the character index used to match nCharacterIndex in the dress
    /// data.
    /// </summary>
    private const int MAX_ROLE_COUNT = 3;

#region 人物款式横向读条

    /// <summary>
    /// Static, so UI code can listen without holding this component. It is raised with the dress
    /// part and its icon name each time a shown dress changes, whether by initial selection,
    /// stepping or randomising.
    /// </summary>
    public static Delegate_OnCreateRoleChangeDressPart EvnOnCreateRoleChangeDressPart = null;

#endregion

    /// <summary>
    /// The sex icon is picked from createRoleIndex: 1 uses the female name and any other value uses
    /// the male name.
    /// </summary>
    private const string SEX_ICON_NAME_MALE = "UISceneUICreateRole_Nan_01";
    private const string SEX_ICON_NAME_FEMALE = "UISceneUICreateRole_Nv_01";

    /// <summary>
    /// Update turns viewerHead toward lookTargetPos every frame, but only after the level with
    /// build index sceneIndex has finished loading.
    /// </summary>
    public Transform lookTargetPos;
    public Transform viewerHead;
    public Transform focusObject;
    public int sceneIndex;
    public UITexture picUpPhoto;
    public int bCreatePhoto;
    /// <summary>
    /// Passed to SelectObject in Start so that controller navigation begins on this object.
    /// </summary>
    public GameObject startSelectObject;
    /// <summary>
    /// Created by SelectDress from a config string. It stays null until the dress list arrives from
    /// the server, and Update does nothing while it is null.
    /// </summary>
    CharacterGenerator generator;
    GameObject character;
    public string currentCatagoryName = string.Empty;
    /// <summary>
    /// False means a change has been sent to generator but the preview model has not been rebuilt
    /// yet. Update sets it back to true once generator.ConfigReady.
    /// </summary>
    bool usingLatestConfig = true;
    /// <summary>
    /// True only until the first model is generated; after that Update rebuilds the existing object
    /// in place instead of creating a new one.
    /// </summary>
    bool newCharacterRequested = true;
    /// <summary>
    /// Blocks a new random outfit while the previous one is still pending. Update sets it to true
    /// when it applies a config.
    /// </summary>
    bool randomDone = true;
    /// <summary>
    /// Set when the create request is started, so repeated Ok releases do not send it again.
    /// HandleEvnOnReceiveError clears it so the player can retry.
    /// </summary>
    bool enterRoom = false;
    /// <summary>
    /// Deferred create: while relateCreate is set, Update adds frame time to fRelateTime and sends
    /// the request after 10 seconds.
    /// </summary>
    bool relateCreate = false;
    float fRelateTime = 0f;
    /// <summary>
    /// Holds the creatable dresses for each part, the current choice for each part, and which parts
    /// are locked by bound dresses.
    /// </summary>
    private GarviTor.Common.RoleDress roleDress = new GarviTor.Common.RoleDress();
    /// <summary>
    /// Always 1 or 2. It starts at 1, which AnimatorController and the sex icon both treat as
    /// female.
    /// </summary>
    private int createRoleIndex = 1;

    bool sceneLoadedDone = false;

    /// <summary>
    /// Position in CharacterManager.arrayCharacterHeadIcon. currentSelectedHeadIcon stays empty
    /// until the player steps through the icons, and that value is what CreateRoleSend sends as
    /// strIcon.
    /// </summary>
    private int currentSelectedHeadIconIndex;
    private string currentSelectedHeadIcon = string.Empty;

    /// <summary>
    /// Read whenever Update builds or rebuilds the model, so a role switch also switches the
    /// animation controller on the next rebuild.
    /// </summary>
    private UnityEngine.RuntimeAnimatorController AnimatorController
    {
        get
        {
            if (createRoleIndex == 1)
            {
                return GarviTor.Game.Instance().AnimatorController.CreatRole_Female;
            }
            else
            {
                return GarviTor.Game.Instance().AnimatorController.CreatRole_Male;
            }
        }
    }
    /// <summary>
    /// Sets the game state in Awake, so it is already CreateRole before the Start coroutine begins
    /// waiting.
    /// </summary>
    void Awake()
    {
        GarviTor.Game.Instance().StateManager.State = GarviTor.Manager.GameState.CreateRole;
    }

    /// <summary>
    /// Polls once per frame until CharacterGenerator reports ready. Handlers are attached and the
    /// dress list is requested only after that, so the dress reply always finds a usable generator
    /// class.
    /// </summary>
    IEnumerator Start()
    {
        while (!CharacterGenerator.ReadyToUse)
        {
            yield return 0;
        }
        // Each subscription here has a matching removal in OnDestroy; keep the two lists in step
        // when adding a handler.
        GarviTor.Game.Instance().MessageProcessor.EvnOnCharacterCreateDone += new MessageProcessor.Delegate_CharacterCreateDone(HandleEvnOnCreateNewCharacter);
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveError += new GarviTor.MessageProcessor.Delegate_Error(HandleEvnOnReceiveError);
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyPressed += new GarviTor.Manager.Delegate_OnGameKeyPressed(HandleEvnOnGameKeyPressed);
        GarviTor.Game.Instance().MessageProcessor.EvnOnEnterLastScene += new MessageProcessor.Delegate_EnterLastScene(HandleEvnOnEnterLastScene);
        GarviTor.Game.Instance().MessageProcessor.EvnOnGetCheateRoleDressInfo += new GarviTor.MessageProcessor.Delegate_GetCreateRoleDressInfo(HandleEvnOnGetCreateRoleDressInfo);
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveSyncHouseInfo += new MessageProcessor.Delegate_OnReceiveSyncHouseInfo(HandleEvnOnReceiveSyncHouseInfo);
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease += new GarviTor.Manager.Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
        // The reply arrives through HandleEvnOnGetCreateRoleDressInfo, which builds the first
        // generator.
        RequestCreateRoleDressInfo();

        // Runs in parallel with the rest of the scene setup, without blocking Start.
        StartCoroutine(SelectObject(startSelectObject));
    }

    /// <summary>
    /// Reassigns the selection and forces the controller scheme on every fixed update until
    /// UICamera keeps the object selected. A null object ends the loop at once.
    /// </summary>
    protected IEnumerator SelectObject(GameObject Obj)
    {
        while (Obj != null && UICamera.selectedObject != Obj)
        {
            UICamera.currentScheme = UICamera.ControlScheme.Controller;
            UICamera.selectedObject = Obj;
            yield return new WaitForFixedUpdate();
        }
    }

    void OnDestroy()
    {
        Debug.Log("-----------EnterLastScene---CreateRoleDestroy-----------");
        // Removal works with fresh delegate instances because delegates compare equal when they
        // share the same target and method.
        GarviTor.Game.Instance().MessageProcessor.EvnOnCharacterCreateDone -= new MessageProcessor.Delegate_CharacterCreateDone(HandleEvnOnCreateNewCharacter);
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveError -= new GarviTor.MessageProcessor.Delegate_Error(HandleEvnOnReceiveError);
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyPressed -= new GarviTor.Manager.Delegate_OnGameKeyPressed(HandleEvnOnGameKeyPressed);
        GarviTor.Game.Instance().MessageProcessor.EvnOnEnterLastScene -= new MessageProcessor.Delegate_EnterLastScene(HandleEvnOnEnterLastScene);
        GarviTor.Game.Instance().MessageProcessor.EvnOnGetCheateRoleDressInfo -= new GarviTor.MessageProcessor.Delegate_GetCreateRoleDressInfo(HandleEvnOnGetCreateRoleDressInfo);
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveSyncHouseInfo -= new MessageProcessor.Delegate_OnReceiveSyncHouseInfo(HandleEvnOnReceiveSyncHouseInfo);
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease -= new GarviTor.Manager.Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
    }

    /// <summary>
    /// Worked wrap: stepping next from 2 gives 3, which reaches MAX_ROLE_COUNT and becomes 1;
    /// stepping back from 1 gives 0, which becomes 2. SelectDress then applies the new role's
    /// default dresses.
    /// </summary>
    private void ChangeRole(bool next)
    {
        if (next)
        {
            createRoleIndex++;
            if (createRoleIndex >= MAX_ROLE_COUNT)
            {
                createRoleIndex = 1;
            }
        }
        else
        {
            createRoleIndex--;
            if (createRoleIndex < 1)
            {
                createRoleIndex = MAX_ROLE_COUNT - 1;
            }
        }
        SelectDress(createRoleIndex - 1);
    }

    /// <summary>
    /// Builds a config string that starts with the character name of the first hair entry for
    /// nIndex, then appends "|category|element" for each part in this order: hair, head, lower
    /// body, upper body, shoes, base body, eyes. For example, "Name|C1|E1|C2|E2" results when only
    /// two parts match. A new generator is made from the string and usingLatestConfig is cleared,
    /// so Update rebuilds the model.
    /// </summary>
    private void SelectDress(int nIndex)
    {
        string strConfig = string.Empty;

        // If no hair entry matches nIndex, the string starts directly with the first "|" segment.
        foreach (CharacterDressInfo info in roleDress.Hair.DressInfo)
        {
            if (info.nCharacterIndex == nIndex)
            {
                strConfig = info.strCharacterName;
                break;
            }
        }

        strConfig += GetDressName(roleDress.Hair, nIndex);
        strConfig += GetDressName(roleDress.Head, nIndex);
        strConfig += GetDressName(roleDress.LowerBody, nIndex);
        strConfig += GetDressName(roleDress.UpperBody, nIndex);
        strConfig += GetDressName(roleDress.Shoes, nIndex);
        strConfig += GetDressName(roleDress.BaseBody, nIndex);
        strConfig += GetDressName(roleDress.Eyes, nIndex);

        if (generator == null)
        {
            generator = CharacterGenerator.CreateWithConfig(strConfig);
            usingLatestConfig = false;
        }
        else
        {
            generator = CharacterGenerator.CreateWithConfig(strConfig);
            usingLatestConfig = false;
        }
    }

    /// <summary>
    /// Uses only the first dress in component whose nCharacterIndex equals nIndex. As side effects,
    /// it stores that dress's position in component.Index, raises EvnOnCreateRoleChangeDressPart,
    /// and selects the dress on the component when its part matches. Returns an empty string for a
    /// null component or when nothing matches.
    /// </summary>
    private string GetDressName(RoleDressComponent component, int nIndex)
    {
        string strConfig = string.Empty;

        if (component == null)
        {
            return strConfig;
        }

        // nR counts every entry scanned, so Index is the position in DressInfo, including entries
        // for other characters.
        int nR = 0;
        foreach (CharacterDressInfo info in component.DressInfo)
        {
            if (info.nCharacterIndex == nIndex)
            {
                strConfig += '|';
                strConfig += info.strCategoryName;
                strConfig += '|';
                strConfig += info.strElementName;

                component.Index = nR;

                if (EvnOnCreateRoleChangeDressPart != null)
                {
                    EvnOnCreateRoleChangeDressPart((GarviTor.Common.RoleDressPart)(int)info.nPartID, info.strIcon);
                }

                if (component.DressPart == ((GarviTor.Common.RoleDressPart)(int)info.nPartID))
                {
                    component.SelectDress(info.strCategoryName, info.strElementName);
                }
                break;
            }
            nR++;
        }

        return strConfig;
    }

    /// <summary>
    /// The packet carries only its command ID. Nothing here waits for the reply; it is handled by
    /// the dress-info event.
    /// </summary>
    private void RequestCreateRoleDressInfo()
    {
        NetPacket_CreateRoleDress packet = new NetPacket_CreateRoleDress((ushort)NetPacketDef.GetCreateRoleDressInfo);
        GarviTor.Game.Instance().SendPacket(packet);
    }

    /// <summary>
    /// Handles the house sync that follows creation. The new character ID becomes the scene owner,
    /// its properties are requested, and the house ID is stored before the level change.
    /// </summary>
    void HandleEvnOnReceiveSyncHouseInfo(string strCharacterID, HouseInfo houseInfo)
    {
        GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strScenePossession = strCharacterID;

        NetPacket_RoleProperty_Request packetRoleProperty = new NetPacket_RoleProperty_Request((ushort)NetPacketDef.RolePropertyRequest);
        GarviTor.Game.Instance().SendPacket(packetRoleProperty);

        GarviTor.Game.Instance().GameSceneManager.NewRoleHouseID = houseInfo.nHouseID;
        // The intro level (JingTouQieHuan) plays first and then loads the house NewRoleHouseID names.
        Application.LoadLevel("JingTouQieHuan");
        GarviTor.Game.Instance().StateManager.State = GameState.None;
    }
    /// <summary>
    /// Encodes str as UTF-16 little-endian bytes and writes each byte in lowercase hex without
    /// padding, so bytes below 0x10 give a single digit. For example, "A" is the bytes 0x41 0x00
    /// and yields "410".
    /// </summary>
    private string ChangeStrToHex(string str)
    {
        byte[] b = System.Text.Encoding.Unicode.GetBytes(str);
        string hexStr = string.Empty;
        for (int i = 0; i < b.Length; i++)
        {
            hexStr += b[i].ToString("x");
        }
        return hexStr;
    }
    /// <summary>
    /// Server message that takes the player into the game. The media and image player IDs come from
    /// the hex form of the character name, and the character becomes the chief player. The handler
    /// then either enters the chief's house or loads the scene numbered by nSceneID, and finally
    /// sends the enter-game packets.
    /// </summary>
    void HandleEvnOnEnterLastScene(GarviTor.Common.CharacterInfo info)
    {
        Debug.Log("-----------EnterLastScene--CreateRole-----------");
        string hexName = ChangeStrToHex(info.strCharacterName);
        GarviTor.Game.Instance().UnitManager.Media.SetPlayerID(hexName);
        GarviTor.Game.Instance().UnitManager.Image.SetPlayerID(hexName);
        PlayerPrefs.SetString("LastAccount", GarviTor.Game.Instance().CharacterManager.PlayerInfo.AccountName);
        PlayerPrefs.SetString("LastPassword", GarviTor.Game.Instance().CharacterManager.PlayerInfo.AccountPassword);
        GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo = info;

        if (GarviTor.Manager.GameSceneManager.IsHouseScene(info.nSceneID))
        {
            GarviTor.Game.Instance().GameSceneManager.EnterChiefHouse();
        }
        else
        {
            GarviTor.Game.Instance().GameSceneManager.LoadLevelAsync((GarviTor.Manager.GameSceneType)(int)info.nSceneID, false);
        }

        GarviTor.Game.Instance().SendNetPktOnEnterGame();
    }

    /// <summary>
    /// Resets both roleDress and CharacterManager's dress data. Every non-null dress is stored in
    /// CharacterManager, but only those with a nonzero uCreateVisible go into roleDress, sorted by
    /// nPartID 0 to 6 into hair, head, upper body, lower body, shoes, base body and eyes. Part IDs
    /// outside 0 to 6 are kept only in CharacterManager.
    /// </summary>
    void HandleEvnOnGetCreateRoleDressInfo(List<CharacterDressInfo> array, List<CharacterHeadIcon> arrayHead)
    {
        roleDress.Clear();
        GarviTor.Game.Instance().CharacterManager.ClearDressData();
        foreach (CharacterDressInfo dress in array)
        {
            if (dress != null)
            {
                // Storing hidden dresses too lets GetDressData find bound elements that are not
                // offered for direct selection.
                GarviTor.Game.Instance().CharacterManager.AddDressData(dress);
                if (dress.nPartID == 0 && dress.uCreateVisible != 0)
                {
                    roleDress.Hair.AddDress(dress);
                }
                else if (dress.nPartID == 1 && dress.uCreateVisible != 0)
                {
                    roleDress.Head.AddDress(dress);
                }
                else if (dress.nPartID == 2 && dress.uCreateVisible != 0)
                {
                    roleDress.UpperBody.AddDress(dress);
                }
                else if (dress.nPartID == 3 && dress.uCreateVisible != 0)
                {
                    roleDress.LowerBody.AddDress(dress);
                }
                else if (dress.nPartID == 4 && dress.uCreateVisible != 0)
                {
                    roleDress.Shoes.AddDress(dress);
                }
                else if (dress.nPartID == 5 && dress.uCreateVisible != 0)
                {
                    roleDress.BaseBody.AddDress(dress);
                }
                else if (dress.nPartID == 6 && dress.uCreateVisible != 0)
                {
                    roleDress.Eyes.AddDress(dress);
                }
            }
        }


        // Head icons are appended to CharacterManager's list; the arrow keys in head-icon mode
        // cycle through this list.
        foreach (CharacterHeadIcon headIcon in arrayHead)
        {
            if (headIcon != null)
            {
                GarviTor.Game.Instance().CharacterManager.arrayCharacterHeadIcon.Add(headIcon);
            }
        }

        // Builds the generator for the current role from the fresh list, and Update then draws the
        // first model.
        SelectDress(createRoleIndex - 1);
    }

    /// <summary>
    /// Callback of the upload-photo confirm box. While an upload is still in progress, it shows a
    /// notice instead of opening the photo picker.
    /// </summary>
    void OpenPhoto(int param1, int param2)
    {
        if (GarviTor.Game.Instance().UnitManager.Image.IsUploadPhoto())
        {
            string str = "图片正在上传中请稍后再试";
            GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MessageBoxCtrl3D_3, new GarviTor.UI.Common.UI_MessageBos_Parameter(str, "ok", null, null, 0, 0, false), null);
            return;
        }

        GarviTor.Game.Instance().UnitManager.Image.OpenPhoto();
    }

    /// <summary>
    /// Copies each part's current dress ID into the create packet: shoes go into
    /// nLowerClothesImageID and base body into nSkinColorID. The name falls back to the account
    /// name when there is no nickname. nSexTypeID is createRoleIndex, so it is 1 or 2.
    /// </summary>
    void CreateRoleSend()
    {
        //发送创建角色
        NetPacket_CharacterInfo packetRoleCreate = new NetPacket_CharacterInfo((ushort)NetPacketDef.CreateNewCharacter);
        packetRoleCreate.characterInfo.nHairModelID = roleDress.Hair.CurrentDressID;
        packetRoleCreate.characterInfo.nFaceModelID = roleDress.Head.CurrentDressID;
        packetRoleCreate.characterInfo.nUpperBodyModelID = roleDress.UpperBody.CurrentDressID;
        packetRoleCreate.characterInfo.nLowerBodyModelID = roleDress.LowerBody.CurrentDressID;
        packetRoleCreate.characterInfo.nLowerClothesImageID = roleDress.Shoes.CurrentDressID;
        packetRoleCreate.characterInfo.nSkinColorID = roleDress.BaseBody.CurrentDressID;
        packetRoleCreate.characterInfo.strIcon = currentSelectedHeadIcon;
        packetRoleCreate.characterInfo.strImageUrl = GarviTor.Game.Instance().UnitManager.Image.strSelfImageUrl;
        if (string.IsNullOrEmpty(GarviTor.Game.Instance().CharacterManager.PlayerInfo.NickName))
        {
            packetRoleCreate.characterInfo.strCharacterName = GarviTor.Game.Instance().CharacterManager.PlayerInfo.AccountName;
        }
        else
        {
            packetRoleCreate.characterInfo.strCharacterName = GarviTor.Game.Instance().CharacterManager.PlayerInfo.NickName;
        }
        packetRoleCreate.characterInfo.nSexTypeID = (uint)createRoleIndex;

        // A send exception is caught, logged and not rethrown.
        try
        {
            GarviTor.Game.Instance().SendPacket(packetRoleCreate);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Acts only on the release of Ok, and what it does depends on
    /// UICreatCharacter.currentOprationType.
    /// </summary>
    void HandleEvnOnGameKeyRelease(InputManager.GameKey key)
    {
        if (key == InputManager.GameKey.GK_Ok)
        {
            // randomDone prevents a second random outfit from being queued before Update has
            // applied the first one.
            if (randomDone && UICreatCharacter.currentOprationType == CreateRoleOprationType.CROT_ChangeRandom)
            {
                List<ChangeElementInfo> arrayInfo = new List<ChangeElementInfo>();
                arrayInfo = GetRandomDressInfo(createRoleIndex - 1);
                generator.ChangeElement(arrayInfo);
                usingLatestConfig = false;
                randomDone = false;
            }
            else if (UICreatCharacter.currentOprationType == CreateRoleOprationType.CROT_UpLoadPhoto)
            {
                string str = "请摘下眼镜，拍照或选择想要上传的头像";
                // Opens a confirm box whose OK button calls OpenPhoto.
                GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MessageBoxCtrl3D_3, new GarviTor.UI.Common.UI_MessageBos_Parameter(str, "okcancel", OpenPhoto, null, 0, 0, false), null);
            }
            else if (UICreatCharacter.currentOprationType == CreateRoleOprationType.CROT_ChangeHeadIcon)
            {

            }
            else if (!enterRoom && UICreatCharacter.currentOprationType == CreateRoleOprationType.CROT_EnterGame)
            {
                // Unity's int overload of Random.Range excludes the upper bound, so the numeric
                // suffix runs from 1000 to 9998.
                if (VelneLorZeemoteManager.m_bIsVelneLorUser && string.IsNullOrEmpty(GarviTor.Game.Instance().CharacterManager.PlayerInfo.NickName))
                {
                    GarviTor.Game.Instance().CharacterManager.PlayerInfo.NickName = "王国公民" + Random.Range(1000, 9999);
                }
                enterRoom = true;
                // While a photo is uploading, the request is postponed. Update sends it once ten
                // seconds have passed, whether or not the upload has finished.
                if (GarviTor.Game.Instance().UnitManager.Image.IsUploadPhoto())
                {
                    relateCreate = true;
                    fRelateTime = 0f;
                }
                else
                {
                    CreateRoleSend();
                }
            }
        }
    }

    /// <summary>
    /// Left and right arrows step dresses, roles or head icons depending on the operation type. In
    /// change-dress mode nothing happens while the selected part is Unknown.
    /// </summary>
    void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
    {
        switch (key)
        {
            case InputManager.GameKey.GK_ArrowLeft:
                if (UICreatCharacter.currentOprationType == CreateRoleOprationType.CROT_ChangeDress && UICreatCharacter.currentDressPart != GarviTor.Common.RoleDressPart.Unknown)
                {
                    // Left steps the part forward (next = true) and right steps it backward.
                    ChangeElement(UICreatCharacter.currentDressPart, true);
                }
                else if (UICreatCharacter.currentOprationType == CreateRoleOprationType.CROT_ChangeRole)
                {
                    // With only two roles, both directions land on the other role. The sex icon
                    // texture is then refreshed, and downloaded when UpdateManager reports that it
                    // is needed.
                    ChangeRole(true);
                    if (UICreatCharacter.currentIcon != null)
                    {
                        string sexIconName = createRoleIndex == 1 ? SEX_ICON_NAME_FEMALE : SEX_ICON_NAME_MALE;
                        GarviTor.Game.Instance().UpdateManager.UpdateTexture(sexIconName, UICreatCharacter.currentClothesIcon);
                        if (GarviTor.Game.Instance().UpdateManager.IsNeedDownload(GarviTor.Manager.UpdateManager.ConvertTextureExt(sexIconName)))
                        {
                            GarviTor.Game.Instance().UpdateManager.DownloadTexture(sexIconName, UICreatCharacter.currentClothesIcon);
                        }
                    }
                }
                else if (UICreatCharacter.currentOprationType == CreateRoleOprationType.CROT_ChangeHeadIcon)
                {
                    // Left moves back through the icon list and wraps to the last icon; for
                    // example, with four icons, index 0 becomes 3. The chosen icon is shown in
                    // picUpPhoto.
                    currentSelectedHeadIconIndex--;
                    if (currentSelectedHeadIconIndex < 0)
                    {
                        currentSelectedHeadIconIndex = GarviTor.Game.Instance().CharacterManager.arrayCharacterHeadIcon.Count - 1;
                    }
                    currentSelectedHeadIcon = GarviTor.Game.Instance().CharacterManager.arrayCharacterHeadIcon[currentSelectedHeadIconIndex].strHeadIcon;
                    picUpPhoto.mainTexture = GarviTor.Game.Instance().GetCharacterHeadPic(currentSelectedHeadIcon);
                }

                break;

            case InputManager.GameKey.GK_ArrowRight:
                if (UICreatCharacter.currentOprationType == CreateRoleOprationType.CROT_ChangeDress && UICreatCharacter.currentDressPart != GarviTor.Common.RoleDressPart.Unknown)
                {
                    ChangeElement(UICreatCharacter.currentDressPart, false);
                }
                else if (UICreatCharacter.currentOprationType == CreateRoleOprationType.CROT_ChangeRole)
                {
                    ChangeRole(false);
                    if (UICreatCharacter.currentIcon != null)
                    {
                        string sexIconName = createRoleIndex == 1 ? SEX_ICON_NAME_FEMALE : SEX_ICON_NAME_MALE;
                        GarviTor.Game.Instance().UpdateManager.UpdateTexture(sexIconName, UICreatCharacter.currentClothesIcon);
                        if (GarviTor.Game.Instance().UpdateManager.IsNeedDownload(GarviTor.Manager.UpdateManager.ConvertTextureExt(sexIconName)))
                        {
                            GarviTor.Game.Instance().UpdateManager.DownloadTexture(sexIconName, UICreatCharacter.currentClothesIcon);
                        }
                    }
                }
                else if (UICreatCharacter.currentOprationType == CreateRoleOprationType.CROT_ChangeHeadIcon)
                {
                    // Right moves forward and wraps to 0 past the end; for example, with four
                    // icons, index 3 becomes 0.
                    currentSelectedHeadIconIndex++;
                    if (currentSelectedHeadIconIndex >= GarviTor.Game.Instance().CharacterManager.arrayCharacterHeadIcon.Count)
                    {
                        currentSelectedHeadIconIndex = 0;
                    }
                    currentSelectedHeadIcon = GarviTor.Game.Instance().CharacterManager.arrayCharacterHeadIcon[currentSelectedHeadIconIndex].strHeadIcon;
                    picUpPhoto.mainTexture = GarviTor.Game.Instance().GetCharacterHeadPic(currentSelectedHeadIcon);
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the server's error text in a message box when the UI is available, then clears
    /// enterRoom so that Ok can start the create request again.
    /// </summary>
    void HandleEvnOnReceiveError(string strError)
    {
        if ((GarviTor.Game.Instance().UIManager == null)||(GarviTor.Game.Instance().UIManager.Controller == null))
        {
            return;
        }
        GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MessageBoxCtrl3D_3, new GarviTor.UI.Common.UI_MessageBos_Parameter(strError, "ok", null, null, 0, 0, false), null);
        enterRoom = false;
    }

    /// <summary>
    /// Category-name variant. It looks up the part from the name and ignores the step while that
    /// part is locked by a bound dress; otherwise generator steps within the category itself.
    /// </summary>
    void ChangeElement(string catagory, bool next)
    {
        if (roleDress.IsDressPartLock(GarviTor.Common.RoleDress.GetDressPartByName(catagory)))
        {
            return;
        }
        generator.ChangeElement(catagory, next);
        usingLatestConfig = false;
    }

    /// <summary>
    /// Splits strContent at the first cFilterFlag, so "3|1021" gives partID 3 and elementID 1021.
    /// It returns false only for null or empty input. A separator at index 0, or none at all,
    /// leaves both IDs unchanged and still returns true. Text that fails to convert, such as
    /// "3|4|5", sets both IDs to -1.
    /// </summary>
    bool GetBindPartID(string strContent, char cFilterFlag, ref int partID, ref int elementID)
    {
        if (string.IsNullOrEmpty(strContent))
        {
            return false;
        }
        if (strContent.IndexOf(cFilterFlag) > 0)
        {
            try
            {
                partID = System.Convert.ToInt32(strContent.Substring(0, strContent.IndexOf(cFilterFlag)));
                elementID = System.Convert.ToInt32(strContent.Substring(strContent.IndexOf(cFilterFlag) + 1));
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
                partID = -1;
                elementID = -1;
            }
        }

        return true;
    }
    /// <summary>
    /// Builds one random outfit for character index nCharacterIdx. It picks a random upper body
    /// first, then its bound parts or a default body, then hair, head, lower body and shoes. Each
    /// chosen piece raises EvnOnCreateRoleChangeDressPart, and the list is passed to generator in
    /// one call.
    /// </summary>
    private List<ChangeElementInfo> GetRandomDressInfo(int nCharacterIdx)
    {
        List<ChangeElementInfo> arrayReturn = new List<ChangeElementInfo>();
        CharacterDressInfo info = roleDress.UpperBody.GetRandomDressInfo(nCharacterIdx);
        if (info != null)
        {
            arrayReturn.Add(new ChangeElementInfo(info.strCategoryName, info.strElementName));

            if (EvnOnCreateRoleChangeDressPart != null)
            {
                EvnOnCreateRoleChangeDressPart(GarviTor.Common.RoleDressPart.RDP_UpperBody, info.strIcon);
            }
        }

        //根据衣服的绑定部件ID创建所有的衣服部件
        if (info != null && !string.IsNullOrEmpty(info.strBindPart))
        {
            // strBindPart is a comma list of entries such as "3|1021,4|2005". Each resolved
            // element is added to the outfit, and its own dress part is locked to the upper body's
            // part.
            string[] bindArray = info.strBindPart.Split(new char[] { ',' });
            foreach (string content in bindArray)
            {
                int partID = -1;
                int elementID = -1;

                if (GetBindPartID(content, '|', ref partID, ref elementID))
                {
                    if (partID == -1 || elementID == -1)
                    {
                        GetBindPartID(content, '~', ref partID, ref elementID);
                    }
                    else
                    {
                        CharacterDressInfo dressInfo = GarviTor.Game.Instance().CharacterManager.GetDressData((uint)elementID);
                        if (dressInfo != null)
                        {
                            // Locking happens before the hair, head, lower body and shoes steps
                            // below, so a part covered by a bound element keeps that element
                            // instead of being randomised.
                            this.roleDress.LockDressPart((GarviTor.Common.RoleDressPart)dressInfo.nPartID, (GarviTor.Common.RoleDressPart)info.nPartID);

                            if (EvnOnCreateRoleChangeDressPart != null)
                            {
                                EvnOnCreateRoleChangeDressPart(GarviTor.Common.RoleDressPart.RDP_UpperBody, dressInfo.strIcon);
                            }

                            arrayReturn.Add(new ChangeElementInfo(dressInfo.strCategoryName, dressInfo.strElementName));
                        }
                    }
                }
            }
        }
        else
        {
            // Without an upper body or bound parts, the body part is set to the default element:
            // one for character index 0 and another for any other index.
            if (nCharacterIdx == 0)//特殊处理
            {
                arrayReturn.Add(new ChangeElementInfo(RoleDress.DRESS_PART_NAME_BODY, RoleDress.FEMALE_DEFAULT_BODY_ELEMENT_NAME));
                if (EvnOnCreateRoleChangeDressPart != null)
                {
                    EvnOnCreateRoleChangeDressPart(GarviTor.Common.RoleDressPart.RDP_BaseBody, RoleDress.FEMALE_DEFAULT_BODY_ICON_NAME);
                }
            }
            else
            {
                arrayReturn.Add(new ChangeElementInfo(RoleDress.DRESS_PART_NAME_BODY, RoleDress.MALE_DEFAULT_BODY_ELEMENT_NAME));
                if (EvnOnCreateRoleChangeDressPart != null)
                {
                    EvnOnCreateRoleChangeDressPart(GarviTor.Common.RoleDressPart.RDP_BaseBody, RoleDress.FEMALE_DEFAULT_BODY_ICON_NAME);
                }
            }

        }

        //随机长发
        if (!roleDress.IsDressPartLock(GarviTor.Common.RoleDressPart.RDP_Hair))
        {
            // Each remaining part is randomised only when it is not locked. A null result from the
            // component leaves that part out of the list.
            CharacterDressInfo hairInfo = GetRandomChangeElementInfo(GarviTor.Common.RoleDressPart.RDP_Hair, nCharacterIdx);
            if (hairInfo != null)
            {
                arrayReturn.Add(new ChangeElementInfo(hairInfo.strCategoryName, hairInfo.strElementName));
                if (EvnOnCreateRoleChangeDressPart != null)
                {
                    EvnOnCreateRoleChangeDressPart(GarviTor.Common.RoleDressPart.RDP_Hair, hairInfo.strIcon);
                }
            }
        }

        if (!roleDress.IsDressPartLock(GarviTor.Common.RoleDressPart.RDP_Head))
        {
            CharacterDressInfo headInfo = GetRandomChangeElementInfo(GarviTor.Common.RoleDressPart.RDP_Head, nCharacterIdx);
            if (headInfo != null)
            {
                arrayReturn.Add(new ChangeElementInfo(headInfo.strCategoryName, headInfo.strElementName));
                if (EvnOnCreateRoleChangeDressPart != null)
                {
                    EvnOnCreateRoleChangeDressPart(GarviTor.Common.RoleDressPart.RDP_Head, headInfo.strIcon);
                }
            }
        }

        if (!roleDress.IsDressPartLock(GarviTor.Common.RoleDressPart.RDP_LowerBody))
        {
            CharacterDressInfo lowerBodyInfo = GetRandomChangeElementInfo(GarviTor.Common.RoleDressPart.RDP_LowerBody, nCharacterIdx);
            if (lowerBodyInfo != null)
            {
                arrayReturn.Add(new ChangeElementInfo(lowerBodyInfo.strCategoryName, lowerBodyInfo.strElementName));
                if (EvnOnCreateRoleChangeDressPart != null)
                {
                    EvnOnCreateRoleChangeDressPart(GarviTor.Common.RoleDressPart.RDP_LowerBody, lowerBodyInfo.strIcon);
                }
            }
        }

        if (!roleDress.IsDressPartLock(GarviTor.Common.RoleDressPart.RDP_Shoes))
        {
            CharacterDressInfo shoesInfo = GetRandomChangeElementInfo(GarviTor.Common.RoleDressPart.RDP_Shoes, nCharacterIdx);
            if (shoesInfo != null)
            {
                arrayReturn.Add(new ChangeElementInfo(shoesInfo.strCategoryName, shoesInfo.strElementName));
                if (EvnOnCreateRoleChangeDressPart != null)
                {
                    EvnOnCreateRoleChangeDressPart(GarviTor.Common.RoleDressPart.RDP_Shoes, shoesInfo.strIcon);
                }
            }
        }

        return arrayReturn;
    }

    /// <summary>
    /// Maps part to its component and asks that component for a random dress for the character.
    /// Returns null when the part is locked.
    /// </summary>
    private CharacterDressInfo GetRandomChangeElementInfo(GarviTor.Common.RoleDressPart part, int nCharacterIdx)
    {
        CharacterDressInfo changeElementInfo = null;
        if (!roleDress.IsDressPartLock(part))
        {
            RoleDressComponent component = null;
            switch (part)
            {
                case GarviTor.Common.RoleDressPart.RDP_Hair:
                    component = roleDress.Hair;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_Head:
                    component = roleDress.Head;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_UpperBody:
                    component = roleDress.UpperBody;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_LowerBody:
                    component = roleDress.LowerBody;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_Shoes:
                    component = roleDress.Shoes;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_BaseBody:
                    component = roleDress.BaseBody;
                    break;
                default:
                    break;
            }
            changeElementInfo = component.GetRandomDressInfo(nCharacterIdx);
        }
        return changeElementInfo;
    }

    /// <summary>
    /// Steps one part forward or back for the current role. The chosen dress and its bound elements
    /// are applied as one batch, so generator receives them together. Locked parts are left
    /// unchanged.
    /// </summary>
    void ChangeElement(GarviTor.Common.RoleDressPart part, bool next)
    {
        if (roleDress.IsDressPartLock(part))
        {
            return;
        }
        // Called for the stepped part before its new dress is chosen and before any bound parts
        // are locked to it.
        roleDress.RefreshLockDressPart(part);
        if (generator != null)
        {
            RoleDressComponent component = null;
            switch (part)
            {
                case GarviTor.Common.RoleDressPart.RDP_Hair:
                    component = roleDress.Hair;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_Head:
                    component = roleDress.Head;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_UpperBody:
                    component = roleDress.UpperBody;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_LowerBody:
                    component = roleDress.LowerBody;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_Shoes:
                    component = roleDress.Shoes;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_BaseBody:
                    component = roleDress.BaseBody;
                    break;
                case GarviTor.Common.RoleDressPart.RDP_Eye:
                    component = roleDress.Eyes;
                    break;
                default:
                    break;
            }
            // Unknown or unmapped parts give a null component, and nothing changes.
            if (component != null && generator != null)
            {
                CharacterDressInfo rdDressInfo = null;
                if (next)
                {
                    rdDressInfo = component.GetNextDressInfo(createRoleIndex - 1);
                }
                else
                {
                    rdDressInfo = component.GetPrevDressInfo(createRoleIndex - 1);
                }

                if (rdDressInfo != null)
                {
                    if (EvnOnCreateRoleChangeDressPart != null)
                    {
                        EvnOnCreateRoleChangeDressPart(((GarviTor.Common.RoleDressPart)(int)rdDressInfo.nPartID), rdDressInfo.strIcon);
                    }
                    List<ChangeElementInfo> arrayData = new List<ChangeElementInfo>();
                    arrayData.Add(new ChangeElementInfo(rdDressInfo.strCategoryName, rdDressInfo.strElementName));
                    //根据衣服的绑定部件ID创建所有的衣服部件
                    if (!string.IsNullOrEmpty(rdDressInfo.strBindPart))
                    {
                        // Same bound-part parsing as GetRandomDressInfo. Each bound element's own
                        // part is locked to the stepped part, and the element joins arrayData.
                        string[] bindArray = rdDressInfo.strBindPart.Split(new char[] { ',' });
                        foreach (string content in bindArray)
                        {
                            int partID = -1;
                            int elementID = -1;

                            if (GetBindPartID(content, '|', ref partID, ref elementID))
                            {
                                if (partID == -1 || elementID == -1)
                                {
                                    GetBindPartID(content, '~', ref partID, ref elementID);
                                }
                                else
                                {
                                    CharacterDressInfo dressInfo = GarviTor.Game.Instance().CharacterManager.GetDressData((uint)elementID);
                                    if (dressInfo != null)
                                    {
                                        this.roleDress.LockDressPart((GarviTor.Common.RoleDressPart)dressInfo.nPartID, (GarviTor.Common.RoleDressPart)rdDressInfo.nPartID);

                                        arrayData.Add(new ChangeElementInfo(dressInfo.strCategoryName, dressInfo.strElementName));
                                    }
                                }
                            }
                        }
                    }

                    // Only queues the change; Update rebuilds the model once
                    // generator.ConfigReady.
                    generator.ChangeElement(arrayData);

                    usingLatestConfig = false;
                }
            }
        }
    }

    void HandleEvnOnCreateNewCharacter()
    {
        // The character exists now; the server's EnterLastScene that follows takes the player to the house.
        Debug.Log("-----------CreateNewCharacter--CreateRole-----------");
    }

    /// <summary>
    /// Unity callback that enables the head look-at only for the level with build index sceneIndex.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (level == sceneIndex)
        {
            sceneLoadedDone = true;
        }
    }

    /// <summary>
    /// Each frame, Update aims the head, runs the deferred create timer, and then applies a pending
    /// dress change once generator has its config ready.
    /// </summary>
    void Update()
    {
        if (sceneLoadedDone && lookTargetPos != null && viewerHead != null)
        {
            viewerHead.LookAt(lookTargetPos);
        }

        if (relateCreate)
        {
            // Example: at 60 frames per second, the request goes out after about 600 frames.
            fRelateTime += Time.deltaTime;
            if (fRelateTime >= 10f)
            {
                relateCreate = false;
                CreateRoleSend();
            }
        }

        if (generator == null)
        {
            return;
        }
        if (usingLatestConfig)
        {
            return;
        }
        if (!generator.ConfigReady)
        {
            return;
        }
        // randomDone and usingLatestConfig are reset before the rebuild, so input can queue the
        // next change.
        randomDone = true;
        usingLatestConfig = true;
        // First build: any old object is destroyed and a new one is made. It is parented under
        // focusObject and given scale 1, a 31-degree turn about Y, world position (0, 0.09, 0) and
        // layer 10.
        if (newCharacterRequested)
        {
            Destroy(character);
            character = generator.Generate();
            newCharacterRequested = false;
            character.transform.parent = focusObject;
            character.transform.localScale = new Vector3(1, 1, 1);
            character.transform.localRotation = Quaternion.Euler(new Vector3(0, 31, 0));
            character.transform.position = new Vector3(0, 0.09f, 0);
            character.layer = 10;
            // The animator controller is chosen from createRoleIndex, and an Animator is added
            // when the generated object lacks one.
            Animator animator = character.GetComponent<Animator>();
            if (animator == null)
            {
                animator = character.AddComponent<Animator>();
                if (animator != null)
                {
                    animator.runtimeAnimatorController = AnimatorController;
                }
            }
            else
            {
                animator.runtimeAnimatorController = AnimatorController;
            }
        }
        else
        {
            // Later builds pass the existing object to Generate so it is rebuilt in place. The
            // controller is set again each time, so a role switch takes effect.
            character = generator.Generate(character, true);
            Animator animator = character.GetComponent<Animator>();
            if (animator == null)
            {
                animator = character.AddComponent<Animator>();
                if (animator != null)
                {
                    animator.runtimeAnimatorController = AnimatorController;
                }
            }
            else
            {
                animator.runtimeAnimatorController = AnimatorController;
            }
        }
    }
    /// <summary>
    /// Read from UICreatCharacter.currentOprationType; it decides what the Ok release and the arrow
    /// keys do in the handlers above.
    /// </summary>
    public enum CreateRoleOprationType
    {
        CROT_ChangeDress,
        CROT_ChangeRole,
        CROT_ChangeRandom,
        CROT_EnterGame,
        CROT_ChangeHeadIcon,
        CROT_UpLoadPhoto,
        CROT_Unknown,
    }

    /// <summary>
    /// Signature for EvnOnCreateRoleChangeDressPart listeners: the part that changed and the icon
    /// name to show for it.
    /// </summary>
    public delegate void Delegate_OnCreateRoleChangeDressPart(GarviTor.Common.RoleDressPart ePartID, string strIconName);
}
