/*
 * Runs a clothing screen that works as either a shop or a dressing room. It shows the chief player
 * or the maid as a generated 3D preview, pages through goods by category and sends purchase and
 * equip requests to the server. Start hooks handlers to network, input, wallet and generator
 * events, and OnDestroy removes the same set. Opening the screen or switching targets builds a
 * CharacterGenerator from the target's dress config and requests a goods page; the reply fills
 * arraySGA and the five slots, and Update polls the generator to build or patch the preview model.
 * Clicks first record previews on snapshot CharacterInfo copies, and ChangeCharacterClothes copies
 * a snapshot into the live info and sends it when a change is committed, with comma-separated
 * "part|id" dependency strings on dress data pulling linked garments along.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.UI.Common;
using GarviTor.Common;
using GarviTor.Net;
using CharacterInfo = GarviTor.Common.CharacterInfo;

namespace GarviTor.UI
{
    /// <summary>
    /// One component serves both room types. RoomType, set in OpenUI, decides whether slots show
    /// prices and a buy step (shop) or descriptions and equip marks with immediate saving (dressing
    /// room).
    /// </summary>
    public class UI_Shop_Room : UIBase
    {
        /// <summary>
        /// Page size sent with every goods request and the cap on how many slots a refresh fills.
        /// It matches the five slot click handlers, so arrayGoodsItems is expected to hold this
        /// many entries.
        /// </summary>
        public readonly static uint SHOP_GOODS_COUNT_PER_PAGE = 5;
        /// <summary>
        /// The text "5|", searched for inside dependency strings. Its presence in the current lower
        /// garment's dependencies is what IsCategoryCanChange and OnFixBodyClothes test before
        /// locking or overriding the base-body category.
        /// </summary>
        public readonly static string BASE_BODY_CLOTHES_PART_ID_IDENTIFYER = "5"+"|";

        /// <summary>
        /// Parent for the generated preview model; Update places the model at this node's local
        /// origin with unit scale.
        /// </summary>
        public GameObject GOPreviewNode;

        /// <summary>
        /// Three-button category carousel. UpdateCategoryPageButton writes the previous, current
        /// and next category into these sprites and labels, wrapping over the ten entries, and
        /// UpdateCurrentCategoryIndex reads the labels back to find the chosen category.
        /// </summary>
        public UISprite spriteCategoryIcon_Left;
        public UISprite spriteCategoryIcon_Middle;
        public UISprite spriteCategoryIcon_Right;

        public UILabel labelCategoryName_Left;
        public UILabel labelCategoryName_Middle;
        public UILabel labelCategoryName_Right;

        /// <summary>
        /// Shows "page/total" with a one-based page number; it is written by the
        /// StoreGoodsAttribute overload of RefreshClothes.
        /// </summary>
        public UILabel labelPageInfo;

        /// <summary>
        /// Filled from the first group of the server string in HandleOnGetShopCharacterAnimation.
        /// It must already hold an instance, because that handler calls Init on it directly.
        /// </summary>
        public ShopCharacterAnimation MaleShopCharacterAnimation { get; set;}
        public ShopCharacterAnimation FemaleShopCharacterAnimation { get; set;}

        /// <summary>
        /// Holds one parsed set of animation names. Init takes an 11-element array: element 0 is
        /// the gender flag and elements 1 to 10 fill the string properties in declaration order.
        /// </summary>
        public class ShopCharacterAnimation
        {
            // 动作信息的定义
            // 第一个参数表示动作来源于哪种性别
            // 0:男  1:女
            // 之后一共10个动作数据
            // 第1位：待机动作
            // 第2位：换头发的时候
            // 第3位：换脸型的时候
            // 第4位：换上衣的时候
            // 第5位：换裤子的时候
            // 第6位：换鞋子的时候
            // 第7位：换身体的时候
            // 第8位：换肤色的时候
            // 第9位：换头发的颜色的时候
            // 第10位：换眼睛的颜色的时候
            public bool MaleAnimation { get; set;}
            public string IdleAnimation { get; set;}
            public string ChangeHairAnimation { get; set;}
            public string ChangeHeadAnimation { get; set;}
            public string ChangeUpperAnimation { get; set;}
            public string ChangeLowerAnimation { get; set;}
            public string ChangeShoesAnimation { get; set;}
            public string ChangeBodyAnimation { get; set;}
            public string ChangeSkinColorAnimation { get; set;}
            public string ChangeHairColorAnimation { get; set;}
            public string ChangeEyeColorAnimation { get; set;}

            /// <summary>
            /// Elements 1 to 10 are copied without checks, so an array shorter than 11 throws
            /// IndexOutOfRangeException here. The handler in the outer class checks the length
            /// before calling.
            /// </summary>
            public void Init(string[] arrayAnimations)
            {
                // Only the gender parse is guarded. A non-numeric or overflowing element 0 is
                // logged and the set is treated as female; for example "0" gives MaleAnimation
                // true and "1" gives false.
                try
                {
                    int gender = Convert.ToInt32(arrayAnimations[0]);
                    MaleAnimation = ((gender == 0) ? true : false);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.Message);
                    MaleAnimation = false;
                }

                IdleAnimation = arrayAnimations[1];
                ChangeHairAnimation = arrayAnimations[2];
                ChangeHeadAnimation = arrayAnimations[3];
                ChangeUpperAnimation = arrayAnimations[4];
                ChangeLowerAnimation = arrayAnimations[5];
                ChangeShoesAnimation = arrayAnimations[6];
                ChangeBodyAnimation = arrayAnimations[7];
                ChangeSkinColorAnimation = arrayAnimations[8];
                ChangeHairColorAnimation = arrayAnimations[9];
                ChangeEyeColorAnimation = arrayAnimations[10];
            }
        }

        /// <summary>
        /// Selected preview target: 0 is the chief player and 1 the maid. Other values are stored
        /// but leave both target buttons alone.
        /// </summary>
        public uint CurrentSelectedCharacterIndex
        {
            get
            {
                return uCurrentCharacterIndex;
            }

            set
            {
                // Setting the index puts the matching button into Hover. Update then forces that
                // button into Pressed on every frame, so the chosen target stays highlighted.
                uCurrentCharacterIndex = value;
                if (uCurrentCharacterIndex == 0)
                {
                    if (buttonSelf != null)
                    {
                        buttonSelf.SetState(UIButtonColor.State.Hover, true);
                    }
                }
                else if (uCurrentCharacterIndex == 1)
                {
                    if (buttonMaid != null)
                    {
                        buttonMaid.SetState(UIButtonColor.State.Hover, true);
                    }
                }
            }
        }

        /// <summary>
        /// Set from the open parameter in OpenUI, falling back to RT_Shop, and sent to the server
        /// as a number with every goods request.
        /// </summary>
        public UIRoomType RoomType { get; set; }

        #region ui children node
        public UILabel labelMoneyCrystal;
        public UILabel labelMoneyGold;
        public GameObject GOMoneyInfo;
        #endregion

        #region member/function of uibase
        /// <summary>
        /// Built anew by SwitchCharacter for each target. Update polls it until its config is
        /// ready, and the preview and fix-up methods push element changes into it.
        /// </summary>
        private CharacterGenerator generator;
        /// <summary>
        /// False until Update has built a fresh preview model from the current generator;
        /// SwitchCharacter clears it to force a rebuild.
        /// </summary>
        private bool generated = false;
        private GameObject GOPreviewCharacter;

        /// <summary>
        /// Goods of the last server page, in slot order. Click handling, BuyGoods and wallet
        /// updates all index it by slot number.
        /// </summary>
        private StoreGoodsAttribute[] arraySGA = null;
        /// <summary>
        /// Set when the maid's dress info had to be requested from the server, so that only a reply
        /// to that request switches the preview to the maid.
        /// </summary>
        private bool waitForGenerateMaid = false;

        /// <summary>
        /// Subscribes to all nine events this screen reacts to, and OnDestroy removes the same
        /// nine. Removing with a new delegate instance works because delegates compare equal by
        /// target and method.
        /// </summary>
        void Start()
        {
            Game.Instance().MessageProcessor.EvnOnGetShopGoodsClothesInfoResponse +=
                new MessageProcessor.Delegate_OnGetShopGoodsClothesInfoResponse(HandleOnGetShopGoodsClothesInfoResponse);
            Game.Instance().InputManager.EvnOnGameKeyPressed +=
                new Delegate_OnGameKeyPressed(HandleEvnOnGameKeyPressed);
            // Both the common and the gold wallet report item updates to the same handler.
            Game.Instance().BackPackManager.m_sWallet[(int)ECurrencyType.CURRENCY_COMMON].EvnOnUpdateAllItems +=
                new ZSWallet.Delegate_UpdateAllItems(HandleEvnOnUpdateAllItems);
            Game.Instance().BackPackManager.m_sWallet[(int)ECurrencyType.CURRENCY_GOLD].EvnOnUpdateAllItems +=
                new ZSWallet.Delegate_UpdateAllItems(HandleEvnOnUpdateAllItems);
            Game.Instance().MessageProcessor.EvnOnReceiveRoleProperty +=
                new MessageProcessor.Delegate_OnReceiveRoleProperty(HandleOnReceiveRoleProperty);
            Game.Instance().MessageProcessor.EvnOnReceiveSaidServantDressInfo +=
                new MessageProcessor.Delegate_OnReceiveSaidServantDressInfo(HandleReceiveSaidServantDressInfo);
            Game.Instance().MessageProcessor.EvnOnBuyShopGoodsRt +=
                new MessageProcessor.Delegate_OnBuyShopStoreGoodsRt(HandleOnBuyStoreGoods);
            Game.Instance().MessageProcessor.EvnOnGetShopCharacterAnimation+=
                new MessageProcessor.Delegate_OnGetShopCharacterAnimation(HandleOnGetShopCharacterAnimation);
            // This is a static event, so completions from any generator reach this handler while
            // the screen exists.
            CharacterGenerator.EvnOnGenerateCharacterDone += HandleOnGenerateCharacterDone;
        }

        void OnDestroy()
        {
            Game.Instance().MessageProcessor.EvnOnGetShopGoodsClothesInfoResponse -=
                new MessageProcessor.Delegate_OnGetShopGoodsClothesInfoResponse(HandleOnGetShopGoodsClothesInfoResponse);
            Game.Instance().InputManager.EvnOnGameKeyPressed -=
                new Delegate_OnGameKeyPressed(HandleEvnOnGameKeyPressed);
            Game.Instance().BackPackManager.m_sWallet[(int)ECurrencyType.CURRENCY_COMMON].EvnOnUpdateAllItems -=
                new ZSWallet.Delegate_UpdateAllItems(HandleEvnOnUpdateAllItems);
            Game.Instance().BackPackManager.m_sWallet[(int)ECurrencyType.CURRENCY_GOLD].EvnOnUpdateAllItems -=
                new ZSWallet.Delegate_UpdateAllItems(HandleEvnOnUpdateAllItems);
            Game.Instance().MessageProcessor.EvnOnReceiveRoleProperty -=
                new MessageProcessor.Delegate_OnReceiveRoleProperty(HandleOnReceiveRoleProperty);
            Game.Instance().MessageProcessor.EvnOnReceiveSaidServantDressInfo -=
                new MessageProcessor.Delegate_OnReceiveSaidServantDressInfo(HandleReceiveSaidServantDressInfo);
            Game.Instance().MessageProcessor.EvnOnBuyShopGoodsRt -=
                new MessageProcessor.Delegate_OnBuyShopStoreGoodsRt(HandleOnBuyStoreGoods);
            Game.Instance().MessageProcessor.EvnOnGetShopCharacterAnimation -=
                new MessageProcessor.Delegate_OnGetShopCharacterAnimation(HandleOnGetShopCharacterAnimation);
            CharacterGenerator.EvnOnGenerateCharacterDone -= HandleOnGenerateCharacterDone;
        }

        /// <summary>
        /// Expects two '|'-separated groups, male first and female second, each with 11
        /// comma-separated fields. Any other group count is ignored entirely, and a group with the
        /// wrong field count leaves its set unchanged. For example "0,a,...|1,b,..." fills both
        /// sets.
        /// </summary>
        private void HandleOnGetShopCharacterAnimation(string strParameter)
        {
            if(!string.IsNullOrEmpty(strParameter))
            {
                // 解析
                string[] arrayElements = strParameter.Split(new char[] { '|' });
                if(2 == arrayElements.Length)
                {
                    ShopCharacterAnimation mainPlayerSCA = null;
                    for(int i = 0; i < 2; i ++)
                    {
                        if(i == 0)
                        {
                            mainPlayerSCA = MaleShopCharacterAnimation;
                        }
                        else
                        {
                            mainPlayerSCA = FemaleShopCharacterAnimation;
                        }
                        // 遍历的时候，再拆分

                        string[] arrayAnimations = arrayElements[i].Split(new char[] { ',' });
                        if(11 == arrayAnimations.Length)
                        {
                            mainPlayerSCA.Init(arrayAnimations);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores both arguments and hides the loading overlay, which also gives input back to the
        /// category, goods and target buttons.
        /// </summary>
        private void HandleOnGenerateCharacterDone(GameObject g, bool b)
        {
            SetLoadingFormVisible(false);
        }

        /// <summary>
        /// Every result ends in a one-button message box. Only success also changes clothes, and
        /// only when a valid clothes ID is pending and its dress data exists.
        /// </summary>
        private void HandleOnBuyStoreGoods(NetPacket_StoreBuy pkt)
        {
            String strPrompt = string.Empty;

            switch (pkt.nStoreBuyState)
            {
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_Succ:
                    {
                        strPrompt = "购买成功！";
                       
                        // currentBuyRequestClothesID is set by OnClothesItemClicked before the
                        // purchase dialog opens. Resetting it to 0 after use makes
                        // IsValidClothesID reject it, so a later success reply puts no clothes on.
                        if (IsValidClothesID(currentBuyRequestClothesID))
                        {
                            CharacterDressInfo cdi = Game.Instance().CharacterManager.GetDressData(currentBuyRequestClothesID);
                            if (cdi != null)
                            {
                                // Sends the equip requests and copies the snapshot into the live
                                // info; this must happen before the null-lower fix-ups, which read
                                // that live info.
                                ChangeCharacterClothes(currentBuyRequestClothesID);
                                currentBuyRequestClothesID = 0;

                                // The fix-ups run with updateVisible false and updateClothes true,
                                // so any substituted default garment is sent to the server rather
                                // than drawn through the generator.
                                if (0 == CurrentSelectedCharacterIndex)
                                {
                                    OnFixNullClothes(Game.Instance().CharacterManager.ChiefPlayerInfo,
                                        false, true);
                                    OnFixNullClothes_Lower(Game.Instance().CharacterManager.ChiefPlayerInfo,
                                        false, true);
                                }
                                else if (1 == CurrentSelectedCharacterIndex)
                                {
                                    OnFixNullClothes(Game.Instance().CharacterManager.SaidServantInfo,
                                        false, true, true);
                                    OnFixNullClothes_Lower(Game.Instance().CharacterManager.SaidServantInfo,
                                        false, true);
                                }
                            }
                        }
                    }
                    break;
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughMoney:
                    {
                        strPrompt = "你的钱不够了！";
                    }
                    break;
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_InvalidLevel:
                    {
                        strPrompt = "等级未达标！";
                    }
                    break;
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_InvalidVipLevel:
                    {
                        strPrompt = "VIP等级未达标！";
                    }
                    break;
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_InvalidDateTime:
                    {
                        strPrompt = "商品已过期！";
                    }
                    break;
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughCountToday:
                    strPrompt = "购买次数用完！";
                    break;
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_NoGoods:
                    strPrompt = "商品已下架！";
                    break;
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_PayError:
                    strPrompt = "付钱失败！";
                    break;
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughMoney_BD:
                    strPrompt = "你的钱不够了！";
                    break;
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_BagFull:
                    strPrompt = "背包满！";
                    break;
                case (int)NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughCount:
                    strPrompt = "没有购买次数！";
                    break;
                default:
                    strPrompt = "未知错误！";
                    break;
            }
            // The prompt is shown for success and for every failure alike, with only an OK button.
            Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_MessageBoxCtrl3D_3, new UI_MessageBos_Parameter(strPrompt, "ok", null), null);
        }

        /// <summary>
        /// Button callback that selects the chief player, releases a pressed maid button and
        /// rebuilds the preview. The rebuild also requests page 0 of the current category again.
        /// </summary>
        public void OnChangeTargetCharacterToChiefPlayer()
        {
            CurrentSelectedCharacterIndex = 0;
            if(buttonMaid != null)
            {
                if (buttonMaid.state == UIButtonColor.State.Pressed)
                {
                    buttonMaid.SetState(UIButtonColor.State.Normal, true);                    
                }
            }
            SwitchCharacter(true);
        }

        /// <summary>
        /// Mirror of the chief-player callback for the maid. If the maid's info is not loaded yet,
        /// SwitchCharacter requests it and the preview appears when the reply arrives.
        /// </summary>
        public void OnChangeTargetCharacterToMaid()
        {
            CurrentSelectedCharacterIndex = 1;
            if(buttonSelf != null)
            {
                if (buttonSelf.state == UIButtonColor.State.Pressed)
                {
                    buttonSelf.SetState(UIButtonColor.State.Normal, true);
                }
            }
            SwitchCharacter(false);
        }

        /// <summary>
        /// Acts only on a reply this screen asked for. The stored info lets the repeated
        /// SwitchCharacter call build the maid preview, and the flag is cleared afterwards.
        /// </summary>
        private void HandleReceiveSaidServantDressInfo(CharacterInfo info)
        {
            if (waitForGenerateMaid && info != null)
            {
                Game.Instance().CharacterManager.SaidServantInfo = info;
                SwitchCharacter(false);
                waitForGenerateMaid = false;
            }
        }

        /// <summary>
        /// Passes the server's gold value as the crystal amount and its money value as the coin
        /// amount, in the same order OpenUI uses. The friend values are not shown.
        /// </summary>
        private void HandleOnReceiveRoleProperty(int nMoney, int nGold, int nFriendMoney, int nFriendGold)
        {
            UpdateMoney(nGold, nMoney);
        }

        /// <summary>
        /// Confirmation callback from the back-key dialog; both integers are ignored. A room type
        /// other than the two listed leaves the scene unchanged.
        /// </summary>
        private void LeaveRoom(int p1, int p2)
        {
            if(RoomType == UIRoomType.RT_DressingRoom)
            {
                Game.Instance().GameSceneManager.EnterChiefHouse();
            }
            else if(RoomType == UIRoomType.RT_Shop)
            {
                Game.Instance().GameSceneManager.EnterScene(GameSceneType.SquareMainCity, false);
            }
        }

        /// <summary>
        /// Asks before leaving, with a prompt that depends on RoomType; LeaveRoom runs only when OK
        /// is chosen.
        /// </summary>
        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            string strMessage = (RoomType == UIRoomType.RT_DressingRoom) ? "确定要离开换衣间么？" : "确定要离开商城么?";
            Game.Instance().UIController.OpenUI(UIType.UIT_MessageBoxCtrl3D_3,
                new UI_MessageBos_Parameter(strMessage, "okcancel", new CtrlMessageBox3D.OnMessageBoxOK(LeaveRoom)), null);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_MainMenuCtrl, null, null);
        }

        /// <summary>
        /// Marks shop entries owned after a wallet refresh. An entry counts as owned when any
        /// wallet goods' prototype nRequireLevel equals its nGameObjectParameter. This handler only
        /// sets the flag and never clears it, and it does nothing outside the shop or before the
        /// first goods page arrives.
        /// </summary>
        private void HandleEvnOnUpdateAllItems(List<ZSGoods> list, int curPage, uint totalNum)
        {
            if (RoomType == UIRoomType.RT_Shop)
            {
                if (arraySGA == null)
                {
                    return;
                }
                for (int i = 0; i < arraySGA.Length; i++)
                {
                    StoreGoodsAttribute sga = arraySGA[i];
                    if (sga != null)
                    {
                        foreach (ZSGoods g in list)
                        {
                            if (g != null)
                            {
                                if (g.m_sPrototype.nRequireLevel == sga.nGameObjectParameter)
                                {
                                    sga.isOwn = true;
                                    if (arrayGoodsItems[i] != null)
                                    {
                                        arrayGoodsItems[i].OwnGoods(true);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// On the down arrow, points the first goods slot's up-navigation at whichever carousel
        /// button now shows the selected category, so pressing up from the goods returns to that
        /// category. If no button shows it, onUp becomes null.
        /// </summary>
        void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
        {
            switch (key)
            {
                case InputManager.GameKey.GK_ArrowDown:
                    string strCategoryName = string.Empty;
                    // Guards the index before reading CategoryName; an out-of-range index leaves
                    // the name empty and skips the navigation update.
                    if (currentCategoryIndex >= 0 && currentCategoryIndex < CategoryName.Length)
                    {
                        strCategoryName = CategoryName[currentCategoryIndex];
                    }
                    if (!string.IsNullOrEmpty(strCategoryName))
                    {
                        GameObject goHoverCategory = null;
                        if (labelCategoryName_Left != null && labelCategoryName_Left.text.CompareTo(strCategoryName) == 0)
                        {
                            goHoverCategory = buttonCategoryLeft.gameObject;
                        }
                        else if (labelCategoryName_Middle != null && labelCategoryName_Middle.text.CompareTo(strCategoryName) == 0)
                        {
                            goHoverCategory = buttonCategoryMiddle.gameObject;
                        }
                        else if (labelCategoryName_Right != null && labelCategoryName_Right.text.CompareTo(strCategoryName) == 0)
                        {
                            goHoverCategory = buttonCategoryRight.gameObject;
                        }
                        if (arrayGoodsItems[0] != null && arrayGoodsItems[0].gameObject != null)
                        {
                            UIKeyNavigation kn = arrayGoodsItems[0].gameObject.GetComponent<UIKeyNavigation>();
                            if (kn != null)
                            {
                                kn.onUp = goHoverCategory;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Server reply to RequestGoods_Clothes. The selected goods and category IDs are -1 when no
        /// preselection is wanted; otherwise the carousel moves to the reported category and the
        /// matching slot gets controller focus.
        /// </summary>
        private void HandleOnGetShopGoodsClothesInfoResponse(uint uPageIndex, uint uTotalCount, int nSelectedGoodsID, int nSelectedCategoryID, List<StoreGoodsAttribute> arrayShopGoodsInfo)
        {
            if(nSelectedCategoryID != -1 && nSelectedGoodsID != -1)
            {
                // Compares the current category, as a RoleDressPart value, with the server's. On a
                // mismatch the carousel is recentred, and currentCategoryIndex is then read back
                // from whichever carousel button is in Hover state rather than set from the reply.
                int nCurrentSelectedCategory = ConvertClothesCategoryIndexNor(currentCategoryIndex);
                if(nCurrentSelectedCategory != nSelectedCategoryID)
                {
                    currentMiddleIndex = ConvertClothesCategoryIndexInv(nSelectedCategoryID);
                    UpdateCategoryPageButton();
                    UpdateCurrentCategoryIndex();
                }
            }
            // Stored before RefreshClothes so that later clicks and wallet updates index the same
            // entries the slots show.
            arraySGA = arrayShopGoodsInfo.ToArray();
            RefreshClothes(uPageIndex, uTotalCount, arrayShopGoodsInfo);

            // 更新选中对象
            if (nSelectedGoodsID != -1 && nSelectedCategoryID != -1)
            {
                // Counts only non-null entries before the match, because RefreshClothes also skips
                // nulls when filling slots, so the count equals the slot index. For example,
                // entries [A, null, B] with B selected give index 1.
                int nSelectedIndex = 0;
                foreach (StoreGoodsAttribute sga in arrayShopGoodsInfo)
                {
                    if (sga != null)
                    {
                        if (sga.nGoodsID == nSelectedGoodsID)
                        {
                            break;
                        }
                        nSelectedIndex++;
                    }
                }
                if (nSelectedIndex >= 0 && nSelectedIndex < arrayGoodsItems.Length)
                {
                    if (arrayGoodsItems[nSelectedIndex] != null && arrayGoodsItems[nSelectedIndex].gameObject != null)
                    {
                        UICamera.currentScheme = UICamera.ControlScheme.Controller;
                        UICamera.selectedObject = arrayGoodsItems[nSelectedIndex].gameObject;
                    }
                }
            }

            // Only the base-body category can lock the slots. When the target's snapshot has a
            // lower garment whose dependencies contain "5|", every slot is disabled; every other
            // category re-enables them.
            RoleDressPart current_part = ConvertClothesCategoryIndex(currentCategoryIndex);
            // Adopts the page the server actually returned, so the paging arrows continue from
            // there.
            currentClothesPageIndex = (int)uPageIndex;
            if (current_part == RoleDressPart.RDP_BaseBody)
            {
                CharacterInfo info = (CurrentSelectedCharacterIndex == 0) ? characterInfoShot_ChiefPlayer : characterInfoShot_Maid;
                if (info != null)
                {
                    if (!IsCategoryCanChange(RoleDressPart.RDP_BaseBody, info))
                    {
                        EnableAllItems(false);
                    }
                    else
                    {
                        EnableAllItems(true);
                    }
                }
            }
            else
            {
                EnableAllItems(true);
            }
        }

        /// <summary>
        /// Turns each slot's UIButton on or off. With bUpdateState false only input is toggled and
        /// the visual state stays, which is how SetLoadingFormVisible uses it; slots without a
        /// UIButton are skipped.
        /// </summary>
        private void EnableAllItems(bool bEnable, bool bUpdateState = true)
        {
            foreach (UI_ShopRoomGoodsItemInfo ufi in arrayGoodsItems)
            {
                if (ufi != null)
                {
                    if (ufi.gameObject != null)
                    {
                        UIButton uiButton = ufi.gameObject.GetComponent<UIButton>();
                        if (uiButton != null)
                        {
                            if (bEnable)
                            {
                                uiButton.enabled = true;
                                if(bUpdateState)
                                    uiButton.SetState(UIButtonColor.State.Normal, true);
                            }
                            else
                            {
                                uiButton.enabled = false;
                                if(bUpdateState)
                                    uiButton.SetState(UIButtonColor.State.Disabled, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for the three carousel buttons; missing buttons are skipped.
        /// </summary>
        private void EnableAllCategory(bool bEnable, bool bUpdateState = true)
        {
            if (buttonCategoryLeft != null)
            {
                buttonCategoryLeft.enabled = bEnable;
                if(bUpdateState)
                    buttonCategoryLeft.SetState(bEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            }
            if (buttonCategoryMiddle != null)
            {
                buttonCategoryMiddle.enabled = bEnable;
                if(bUpdateState)
                    buttonCategoryMiddle.SetState(bEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            }
            if (buttonCategoryRight != null)
            {
                buttonCategoryRight.enabled = bEnable;
                if(bUpdateState)
                    buttonCategoryRight.SetState(bEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            }
        }

        /// <summary>
        /// Same pattern for the two target buttons.
        /// </summary>
        private void EnableAllTarget(bool bEnable, bool bUpdateState = true)
        {
            if (buttonSelf != null)
            {
                buttonSelf.enabled = bEnable;
                if(bUpdateState)
                    buttonSelf.SetState(bEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            }
            if (buttonMaid != null)
            {
                buttonMaid.enabled = bEnable;
                if(bUpdateState)
                    buttonMaid.SetState(bEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            }
        }

        /// <summary>
        /// Position in this enum is the index into CategoryName and CategoryIconName and the value
        /// held in currentCategoryIndex. The ten real entries are why the carousel wraps between 0
        /// and 9.
        /// </summary>
        public enum ShopCategoryType
        {
            SCT_Head = 0,
            SCT_Eye,
            SCT_Body,
            SCT_Upper,
            SCT_Lower,
            SCT_Shoe,
            SCT_HairColor,
            SCT_SkinColor,
            SCT_EyeColor,
            SCT_Hair,
            Unknown
        }

        /// <summary>
        /// RT_Shop shows prices and a buy step; RT_DressingRoom shows descriptions and saves each
        /// choice immediately.
        /// </summary>
        public enum UIRoomType
        {
            RT_Shop = 0,
            RT_DressingRoom,
            Unknown
        }
    
        /// <summary>
        /// Maps a ShopCategoryType index to a RoleDressPart and gives Unknown for anything outside
        /// the listed values. In this class the result is only compared with RDP_BaseBody to decide
        /// whether the slots are locked.
        /// </summary>
        public RoleDressPart ConvertClothesCategoryIndex(int typeID)
        {
            RoleDressPart rdp = RoleDressPart.Unknown;
            switch (typeID)
            {
                case (int)ShopCategoryType.SCT_Head:
                    rdp = RoleDressPart.RDP_Head;
                    break;
                case (int)ShopCategoryType.SCT_Eye:
                    rdp = RoleDressPart.RDP_Eye;
                    break;
                case (int)ShopCategoryType.SCT_Body:
                    rdp = RoleDressPart.RDP_BaseBody;
                    break;
                case (int)ShopCategoryType.SCT_Upper:
                    rdp = RoleDressPart.RDP_UpperBody;
                    break;
                case (int)ShopCategoryType.SCT_Lower:
                    rdp = RoleDressPart.RDP_LowerBody;
                    break;
                case (int)ShopCategoryType.SCT_Shoe:
                    rdp = RoleDressPart.RDP_Shoes;
                    break;
                case (int)ShopCategoryType.SCT_HairColor:
                    rdp = RoleDressPart.RDP_Eye;
                    break;
                case (int)ShopCategoryType.SCT_SkinColor:
                    rdp = RoleDressPart.RDP_HairColor;
                    break;
                case (int)ShopCategoryType.SCT_EyeColor:
                    rdp = RoleDressPart.RDP_SkinColor;
                    break;
                case (int)ShopCategoryType.SCT_Hair:
                    rdp = RoleDressPart.RDP_EyeColor;
                    break;
                default:
                    break;
            }
            return rdp;
        }

        /// <summary>
        /// Maps a RoleDressPart value back to a ShopCategoryType index, or -1 when the part is none
        /// of the ten. It is used to recentre the carousel on the category the server reports.
        /// </summary>
        public int ConvertClothesCategoryIndexInv(int nCategoryID)
        {
            int nCategoryIndex = -1;
            switch (nCategoryID)
            {
                case (int)RoleDressPart.RDP_Head:
                    nCategoryIndex = (int)ShopCategoryType.SCT_Head;
                    break;
                case (int)RoleDressPart.RDP_Eye:
                    nCategoryIndex = (int)ShopCategoryType.SCT_Eye;
                    break;
                case (int)RoleDressPart.RDP_BaseBody:
                    nCategoryIndex = (int)ShopCategoryType.SCT_Body;
                    break;
                case (int)RoleDressPart.RDP_UpperBody:
                    nCategoryIndex = (int)ShopCategoryType.SCT_Upper;
                    break;
                case (int)RoleDressPart.RDP_LowerBody:
                    nCategoryIndex = (int)ShopCategoryType.SCT_Lower;
                    break;
                case (int)RoleDressPart.RDP_Shoes:
                    nCategoryIndex = (int)ShopCategoryType.SCT_Shoe;
                    break;
                case (int)RoleDressPart.RDP_HairColor:
                    nCategoryIndex = (int)ShopCategoryType.SCT_HairColor;
                    break;
                case (int)RoleDressPart.RDP_SkinColor:
                    nCategoryIndex = (int)ShopCategoryType.SCT_SkinColor;
                    break;
                case (int)RoleDressPart.RDP_EyeColor:
                    nCategoryIndex = (int)ShopCategoryType.SCT_EyeColor;
                    break;
                case (int)RoleDressPart.RDP_Hair:
                    nCategoryIndex = (int)ShopCategoryType.SCT_Hair;
                    break;
                default:
                    break;
            }
            return nCategoryIndex;
        }

        /// <summary>
        /// Maps a ShopCategoryType index to the integer of its RoleDressPart, or -1 for other
        /// indices. For the ten listed values it is the inverse of ConvertClothesCategoryIndexInv.
        /// It supplies the category ID for goods requests and the part for colour changes.
        /// </summary>
        public int ConvertClothesCategoryIndexNor(int typeID)
        {
            int nCategoryID = -1;
            switch (typeID)
            {
                case (int)ShopCategoryType.SCT_Head:
                    nCategoryID = (int)RoleDressPart.RDP_Head;
                    break;
                case (int)ShopCategoryType.SCT_Eye:
                    nCategoryID = (int)RoleDressPart.RDP_Eye;
                    break;
                case (int)ShopCategoryType.SCT_Body:
                    nCategoryID = (int)RoleDressPart.RDP_BaseBody;
                    break;
                case (int)ShopCategoryType.SCT_Upper:
                    nCategoryID = (int)RoleDressPart.RDP_UpperBody;
                    break;
                case (int)ShopCategoryType.SCT_Lower:
                    nCategoryID = (int)RoleDressPart.RDP_LowerBody;
                    break;
                case (int)ShopCategoryType.SCT_Shoe:
                    nCategoryID = (int)RoleDressPart.RDP_Shoes;
                    break;
                case (int)ShopCategoryType.SCT_HairColor:
                    nCategoryID = (int)RoleDressPart.RDP_HairColor;
                    break;
                case (int)ShopCategoryType.SCT_SkinColor:
                    nCategoryID = (int)RoleDressPart.RDP_SkinColor;
                    break;
                case (int)ShopCategoryType.SCT_EyeColor:
                    nCategoryID = (int)RoleDressPart.RDP_EyeColor;
                    break;
                case (int)ShopCategoryType.SCT_Hair:
                    nCategoryID = (int)RoleDressPart.RDP_Hair;
                    break;
                default:
                    break;
            }
            return nCategoryID;
        }

        /// <summary>
        /// Entry point when the screen is shown. The room type must be read before UpdateMoney
        /// decides whether to show money, and SwitchCharacter starts both the preview build and the
        /// first goods request.
        /// </summary>
        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);
            Game.Instance().UnitManager.ShopUnit.ShopMode = false;
            

            // Every slot starts hidden; RefreshClothes shows the filled ones once the goods reply
            // arrives.
            foreach (UI_ShopRoomGoodsItemInfo ufi in arrayGoodsItems)
            {
                if (ufi != null)
                {
                    ufi.gameObject.SetActive(false);
                }
            }
            UI_Shop_Room_Parameter up = null;
            // A parameter that is not a UI_Shop_Room_Parameter makes "as" return null, so reading
            // its type throws. The catch logs the error and falls back to RT_Shop.
            try
            {
                up = parameter as UI_Shop_Room_Parameter;
                RoomType = up.type;
            } catch(Exception e)
            {
                Debug.Log(e.Message);
                RoomType = UIRoomType.RT_Shop;
            }
            UpdateMoney(Game.Instance().CharacterManager.ChiefPlayerProperty.nGold,
                Game.Instance().CharacterManager.ChiefPlayerProperty.nMoney);

            SwitchCharacter(true);
            CurrentSelectedCharacterIndex = 0;
            // Refreshes both working snapshots from the live character infos, so previews start
            // from what each character actually wears.
            UpdateCharacterShot();
        }

        /// <summary>
        /// Each snapshot is copied only when both it and its live source exist. The snapshots
        /// collect preview changes, and ChangeCharacterClothes copies them back into the live infos
        /// when a change is committed.
        /// </summary>
        private void UpdateCharacterShot()
        {
            if (characterInfoShot_ChiefPlayer != null && Game.Instance().CharacterManager.ChiefPlayerInfo != null)
            {
                Game.Instance().CharacterManager.ChiefPlayerInfo.CopyTo(characterInfoShot_ChiefPlayer);
            }
            if (characterInfoShot_Maid != null && Game.Instance().CharacterManager.SaidServantInfo != null)
            {
                Game.Instance().CharacterManager.SaidServantInfo.CopyTo(characterInfoShot_Maid);
            }
        }

        /// <summary>
        /// Builds a new generator from the target's dress config and clears generated so Update
        /// rebuilds the model; it also resets to page 0 and requests goods again. If the maid's
        /// info is missing, it instead sends a request keyed by the chief player's lower-cased
        /// name, which HandleReceiveSaidServantDressInfo completes. A missing chief-player info
        /// does nothing.
        /// </summary>
        private void SwitchCharacter(bool bChiefPlayer)
        {
            string strConfig = string.Empty;
            CharacterInfo info = (bChiefPlayer) ?
                Game.Instance().CharacterManager.ChiefPlayerInfo : Game.Instance().CharacterManager.SaidServantInfo;
            if (info != null)
            {
                strConfig = Game.Instance().CharacterManager.GetDressConfigString(info);
                generator = CharacterGenerator.CreateWithConfig(strConfig);
                generated = false;
                OnCategoryIndexChanged();
            }
            else
            {
                if (bChiefPlayer == false && Game.Instance().CharacterManager.SaidServantInfo == null)
                {
                    // 主角通知女仆的服装情况
                    NetPacket_String pkt = new NetPacket_String((ushort)NetPacketDef.SaidServantGetDressInfoRequest);
                    pkt.strValue = Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName.ToLower();
                    Game.Instance().SendPacket(pkt);
                    waitForGenerateMaid = true;
                }
            }
        }

        /// <summary>
        /// The gender byte is 1 only when the player is male and the chief player is the target;
        /// otherwise it is 0, so a male player's maid gets female goods. For example, a male player
        /// with index 1 sends 0.
        /// </summary>
        private void RequestGoods_Clothes()
        {
            byte bGender = (Game.Instance().CharacterManager.IsMalePlayer()) ? (byte)1 : (byte)0;
            if (bGender == 1)
            {
                if (CurrentSelectedCharacterIndex == 1)
                {
                    bGender = 0;
                }
            }
            // Sends the page index, page size, category ID, room type, target index and a one-shot
            // preselected goods ID.
            Game.Instance().UnitManager.ShopUnit.RequestShopGoods_Clothes(bGender,
                (uint)currentClothesPageIndex, SHOP_GOODS_COUNT_PER_PAGE, (uint)ConvertClothesCategoryIndexNor(currentCategoryIndex),
                (uint)RoomType, CurrentSelectedCharacterIndex, Game.Instance().UnitManager.ShopUnit.DefaultSelectedGoodsID);
            // Cleared after each request, so a preselection affects only the first request after
            // it was set.
            Game.Instance().UnitManager.ShopUnit.DefaultSelectedGoodsID = -1;   // backup用，用于同步选择的项
        }

        /// <summary>
        /// Runs every frame. It keeps the selected target button Pressed, then drives the generator
        /// in one of two modes. A pending element change is patched onto the existing model once
        /// the config is ready; otherwise the first ready frame after SwitchCharacter replaces the
        /// model with a fresh one.
        /// </summary>
        void Update()
        {
            if (uCurrentCharacterIndex == 0)
            {
                if (buttonSelf != null)
                    buttonSelf.SetState(UIButtonColor.State.Pressed, true);
            } else if (uCurrentCharacterIndex == 1)
            {
                if(buttonMaid != null)
                    buttonMaid.SetState(UIButtonColor.State.Pressed, true);
            }
            if (generator == null)
            {
                return;
            }
            CharacterInfo info = (CurrentSelectedCharacterIndex == 0) ?
                Game.Instance().CharacterManager.ChiefPlayerInfo : Game.Instance().CharacterManager.SaidServantInfo;
            // Patch mode: once the generator is ready, element changes are regenerated onto the
            // current model and its shader is reapplied. Until then, progress is logged every
            // frame.
            if (elementNotChanged == false)
            {
                if (generator.ConfigReady)
                {
                    elementNotChanged = true;
                    GOPreviewCharacter = generator.Generate(GOPreviewCharacter, false);
                    CharacterManager.ChangeCharacterShader(GOPreviewCharacter, info, false);
                }
                Debug.Log("Generate percent: " + generator.CurrentConfigProgress);
            }
            // A full build happens only once per generator and never while a patch is pending.
            if (generated || elementNotChanged == false)
            {
                return;
            }
            if (generator.ConfigReady == false)
            {
                return;
            }
            generated = true;
            // Destroys the previous model before generating, then parents the new one under
            // GOPreviewNode and resets its local transform.
            GameObject.Destroy(GOPreviewCharacter);
            GOPreviewCharacter = generator.Generate();
            GOPreviewCharacter.transform.parent = GOPreviewNode.transform;
            GOPreviewCharacter.transform.localPosition = Vector3.zero;
            GOPreviewCharacter.transform.localRotation = new Quaternion(0.0f, 180.0f, 0.0f, 1.0f);
            GOPreviewCharacter.transform.localScale = new Vector3(1, 1, 1);

            if (info != null)
            {
                CharacterManager.ChangeCharacterShader(GOPreviewCharacter, info, false);
            }

            // Chooses the animator controller from the player's gender and the target. A male
            // player gets the male controller for himself and the maid controller for the maid; a
            // female player uses the female controller for both.
            Animator animator = GOPreviewCharacter.GetComponentInChildren<Animator>();
            if (animator != null)
            {
                // 这里在女仆的情况下 有一个default值 需要动态修改
                if (Game.Instance().CharacterManager.IsMalePlayer())
                {
                    if (CurrentSelectedCharacterIndex == 0)
                    {
                        animator.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Male;
                    }
                    else if (CurrentSelectedCharacterIndex == 1)
                    {
                        animator.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Female_Maid;
                    }
                }
                else
                {
                    if (CurrentSelectedCharacterIndex == 0)
                    {
                        animator.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Female;
                    }
                    else if (CurrentSelectedCharacterIndex == 1)
                    {
                        animator.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Female;
                    }
                }                
            }
        }

        /// <summary>
        /// Gives every material of the first SkinnedMeshRenderer under the object the
        /// "Custom/PreviewCharacter" shader. Reading materials in Unity yields per-renderer
        /// instances, so shared materials are not modified.
        /// </summary>
        void ProcessModelRender(GameObject goRenderObject)
        {
            SkinnedMeshRenderer smr = goRenderObject.GetComponentInChildren<SkinnedMeshRenderer>();

            if (smr != null)
            {
                Material[] materials = smr.materials;
                if (materials != null)
                {
                    foreach (Material material in materials)
                    {
                        if (material != null)
                        {
                            material.shader = Shader.Find("Custom/PreviewCharacter");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows both balances only in the shop. The dressing room hides the money panel and leaves
        /// the labels as they were.
        /// </summary>
        private void UpdateMoney(int nCrystal, int nCoin)
        {
            if (RoomType == UIRoomType.RT_Shop)
            {
                if (GOMoneyInfo != null)
                {
                    GOMoneyInfo.SetActive(true);
                }
                if (labelMoneyCrystal != null)
                {
                    labelMoneyCrystal.text = System.Convert.ToString(nCrystal);
                }
                if (labelMoneyGold != null)
                {
                    labelMoneyGold.text = System.Convert.ToString(nCoin);
                }
            }
            else if (RoomType == UIRoomType.RT_DressingRoom)
            {
                if (GOMoneyInfo != null)
                {
                    GOMoneyInfo.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Destroys the whole screen object, which runs OnDestroy and removes the event handlers.
        /// </summary>
        public override void ResetUI()
        {
            base.ResetUI();
            Destroy(this.gameObject);
        }
        #endregion

        #region children node and operation
        /// <summary>
        /// Loading overlay shown while the generator applies a preview change; see
        /// SetLoadingFormVisible.
        /// </summary>
        public GameObject GOLoading;

        /// <summary>
        /// Five goods slots in display order, where slot i shows entry i of the current page.
        /// ResetGoodsItems and RefreshClothes assume every entry is assigned.
        /// </summary>
        public UI_ShopRoomGoodsItemInfo[] arrayGoodsItems;
        public UIButton buttonSelf;
        public UIButton buttonMaid;
        public UIButton buttonCategoryLeft;
        public UIButton buttonCategoryMiddle;
        public UIButton buttonCategoryRight;

        public UISprite spriteArrowGoodsLeft;
        public UISprite spriteArrowGoodsRight;

        /// <summary>
        /// ShopCategoryType index of the listed category. It changes only through
        /// UpdateCurrentCategoryIndex, which reads it from the hovered carousel button.
        /// </summary>
        private int currentCategoryIndex = 0;   // 当前的选中项
        /// <summary>
        /// Category index shown on the middle carousel button, kept between 0 and 9.
        /// </summary>
        private int currentMiddleIndex = 0; // 当前中间的cateogry_page
        /// <summary>
        /// Zero-based page of the goods list. It is reset to 0 on a category change and overwritten
        /// by each reply.
        /// </summary>
        private int currentClothesPageIndex = 0;
        /// <summary>
        /// Page count from the last reply, used to stop the right paging arrow at the last page.
        /// </summary>
        private int currentClothesTotalPage = 0;

        /// <summary>
        /// False while the generator holds element changes not yet applied to the preview model;
        /// Update sets it back to true when it applies them.
        /// </summary>
        private bool elementNotChanged = true;
        /// <summary>
        /// Set by the paging arrows so the next goods refresh moves focus to the first slot;
        /// RefreshClothes clears it.
        /// </summary>
        private bool pageChanged = false;

        private uint uCurrentCharacterIndex = 0;

        /// <summary>
        /// Slot of the last clicked goods item. BuyGoods and the dressing-room equip marks read it.
        /// </summary>
        private int currentSelectedGoodsIndex = 0;

        /// <summary>
        /// nGameObjectParameter of the goods awaiting a purchase reply, or 0 when none is pending.
        /// </summary>
        private uint currentBuyRequestClothesID = 0;

        /// <summary>
        /// Working copies of the two characters' infos. Previews are recorded here first and reach
        /// the live infos only through ChangeCharacterClothes.
        /// </summary>
        private CharacterInfo characterInfoShot_ChiefPlayer = new CharacterInfo();
        private CharacterInfo characterInfoShot_Maid = new CharacterInfo();

        /// <summary>
        /// Hides every slot before a refresh, so slots beyond the new page's item count stay
        /// hidden.
        /// </summary>
        private void ResetGoodsItems()
        {
            for (int i = 0; i < arrayGoodsItems.Length; i ++)
            {
                arrayGoodsItems[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Fills slots from wallet goods with icon and name only, hiding the buy button and the
        /// owned mark. It skips null entries without using a slot and stops after
        /// SHOP_GOODS_COUNT_PER_PAGE items.
        /// </summary>
        private void RefreshClothes(int nPageIndex, int nTotalCount, List<ZSGoods> arrayGoodsAttribute)
        {
            ResetGoodsItems();

            int nArrayIndex = 0;
            foreach (ZSGoods goods_attribute in arrayGoodsAttribute)
            {
                if (goods_attribute != null)
                {
                    arrayGoodsItems[nArrayIndex].SetGoodsImage(goods_attribute.m_sPrototype.strIconPath);
                    arrayGoodsItems[nArrayIndex].SetGoodsName(goods_attribute.m_sPrototype.strName);


                    arrayGoodsItems[nArrayIndex].ShowBuyButton(false);
                    arrayGoodsItems[nArrayIndex].OwnGoods(false);

                    arrayGoodsItems[nArrayIndex].gameObject.SetActive(true);

                    nArrayIndex++;
                    if (nArrayIndex >= SHOP_GOODS_COUNT_PER_PAGE)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the carousel whenever the object is enabled, so the labels are set before any
        /// category is read from them.
        /// </summary>
        void OnEnable()
        {
            UpdateCategoryPageButton();
        }

        /// <summary>
        /// Fills up to five slots from a server page, skipping null entries, then updates the page
        /// label and arrows. Shop slots show price, currency and owned state; dressing-room slots
        /// show a description and use isOwn as the equipped mark.
        /// </summary>
        private void RefreshClothes(uint uPageIndex, uint uTotalCount, List<StoreGoodsAttribute> arrayGoodsAttribute)
        {
            int nArrayIndex = 0;
            ResetGoodsItems();
            foreach (StoreGoodsAttribute goods_attribute in arrayGoodsAttribute)
            {
                if (goods_attribute != null)
                {
                    arrayGoodsItems[nArrayIndex].SetGoodsImage(goods_attribute.strIconPath);
                    // The slot's name text comes from strguid.
                    arrayGoodsItems[nArrayIndex].SetGoodsName(goods_attribute.strguid);

                    if (RoomType == UIRoomType.RT_Shop)
                    {
                        arrayGoodsItems[nArrayIndex].SetDescriptionNodeVisible(false);

                        arrayGoodsItems[nArrayIndex].SetPriceNodeVisible(true);
                        arrayGoodsItems[nArrayIndex].SetPrice((int)goods_attribute.nGoodsOldPrice);
                        arrayGoodsItems[nArrayIndex].SetPriceType((goods_attribute.yMoneyType == 0) ? true : false);

                        arrayGoodsItems[nArrayIndex].ShowBuyButton(false);
                        arrayGoodsItems[nArrayIndex].OwnGoods(goods_attribute.isOwn);
                        arrayGoodsItems[nArrayIndex].EquipGoods(false);
                    }
                    else if (RoomType == UIRoomType.RT_DressingRoom)
                    {
                        arrayGoodsItems[nArrayIndex].SetDescriptionNodeVisible(true);
                        arrayGoodsItems[nArrayIndex].SetPriceNodeVisible(false);

                        arrayGoodsItems[nArrayIndex].ShowBuyButton(false);
                        arrayGoodsItems[nArrayIndex].OwnGoods(false);
                        arrayGoodsItems[nArrayIndex].SetDescription(goods_attribute.strDescription);
                        arrayGoodsItems[nArrayIndex].EquipGoods(goods_attribute.isOwn);
                    }

                    arrayGoodsItems[nArrayIndex].gameObject.SetActive(true);

                    nArrayIndex ++;
                    if (nArrayIndex >= SHOP_GOODS_COUNT_PER_PAGE)
                    {
                        break;
                    }
                }
            }

            // 处理label页面信息
            if (labelPageInfo != null)
            {
                // 分页
                int nTotalPage = (int)((float)uTotalCount / SHOP_GOODS_COUNT_PER_PAGE);
                // Rounds the page count up. For example, 12 items give 2.4, truncated to 2, plus 1
                // for the remainder, so 3 pages and "1/3" on page 0. 10 items give exactly 2, and
                // 0 items give 0 pages and "1/0".
                nTotalPage += (((int)uTotalCount % SHOP_GOODS_COUNT_PER_PAGE) > 0) ? 1 : 0;
                labelPageInfo.text = string.Format("{0}/{1}", uPageIndex + 1, nTotalPage);
                currentClothesTotalPage = nTotalPage;

                // Arrow alpha shows whether paging is possible: the left arrow is bright past page
                // 0 and the right arrow while a later page exists, using the alpha values defined
                // on UI_Shop_FrontPage.
                if (spriteArrowGoodsLeft != null)
                {
                    if (uPageIndex > 0)
                    {
                        Color active_color = spriteArrowGoodsLeft.color;
                        active_color.a = UI_Shop_FrontPage.ARROWCOLOR_VALID_ALPHA;
                        spriteArrowGoodsLeft.color = active_color;
                    }
                    else
                    {
                        Color disactive_color = spriteArrowGoodsLeft.color;
                        disactive_color.a = UI_Shop_FrontPage.ARROWCOLOR_INVALID_ALPHA;
                        spriteArrowGoodsLeft.color = disactive_color;
                    }
                }
                if (spriteArrowGoodsRight != null)
                {
                    if (uPageIndex + 1 < nTotalPage)
                    {
                        Color active_color = spriteArrowGoodsRight.color;
                        active_color.a = UI_Shop_FrontPage.ARROWCOLOR_VALID_ALPHA;
                        spriteArrowGoodsRight.color = active_color;
                    }
                    else
                    {
                        Color disactive_color = spriteArrowGoodsRight.color;
                        disactive_color.a = UI_Shop_FrontPage.ARROWCOLOR_INVALID_ALPHA;
                        spriteArrowGoodsRight.color = disactive_color;
                    }
                }
            }

            // 设置当前选中
            if (pageChanged && arrayGoodsItems[0] != null && arrayGoodsItems[0].gameObject != null)
            {
                 UICamera.currentScheme = UICamera.ControlScheme.Controller;
                 UICamera.selectedObject = arrayGoodsItems[0].gameObject;
            }
            // Cleared on every refresh, so only the refresh right after paging moves the focus.
            pageChanged = false;
        }
        #endregion

        #region Delegate
        /// <summary>
        /// The hovered carousel button's label decides the category, and then page 0 of that
        /// category is requested.
        /// </summary>
        public void OnArrowClicked_CategorySelected_Left()
        {
            UpdateCurrentCategoryIndex();
            OnCategoryIndexChanged();
        }

        /// <summary>
        /// Turns the carousel one step back, wrapping 0 to 9, then re-reads the category from the
        /// hovered button after relabelling. For example, middle 0 becomes 9, so the buttons show
        /// categories 8, 9 and 0.
        /// </summary>
        public void OnArrowClicked_CategoryPage_Left()
        {
            UpdateCurrentCategoryIndex();

            currentMiddleIndex--;
            if (currentMiddleIndex < 0)
            {
                currentMiddleIndex = 9;
            }
            UpdateCategoryPageButton();
            UpdateCurrentCategoryIndex();
            OnCategoryIndexChanged();
        }

        /// <summary>
        /// Turns the carousel one step forward, wrapping 9 to 0. The hovered button's new label
        /// becomes the current category, and its first page is requested.
        /// </summary>
        public void OnArrowClicked_CategoryPage_Right()
        {
            currentMiddleIndex ++;
            if (currentMiddleIndex > 9)
            {
                currentMiddleIndex = 0;
            }
            UpdateCategoryPageButton();
            UpdateCurrentCategoryIndex();
            OnCategoryIndexChanged();
        }

        public void OnArrowClicked_CategorySelected_Right()
        {
            UpdateCurrentCategoryIndex();
            OnCategoryIndexChanged();
        }

        /// <summary>
        /// Requests the previous goods page when not on page 0, and flags the change so the reply
        /// focuses the first slot.
        /// </summary>
        public void OnArrowClicked_CloseSelected_Left()
        {
            if (currentClothesPageIndex > 0)
            {
                currentClothesPageIndex--;
                if (currentClothesPageIndex < 0)
                {
                    currentClothesPageIndex = 0;
                }
                RequestGoods_Clothes();
                pageChanged = true;
            }
        }

        /// <summary>
        /// Requests the next page only while the current page comes before the last one reported by
        /// the previous reply.
        /// </summary>
        public void OnArrowClicked_CloseSelected_Right()
        {
            if (currentClothesPageIndex < currentClothesTotalPage - 1)
            {
                currentClothesPageIndex++;
                RequestGoods_Clothes();
                pageChanged = true;
            }
        }

        private void OnCategoryPageChanged()
        {
        }

        /// <summary>
        /// Accepts IDs strictly between 99999 and 999999, that is 100000 to 999998. 0, the reset
        /// value of currentBuyRequestClothesID, fails.
        /// </summary>
        public static bool IsValidClothesID(uint uClothesID)
        {
            if (uClothesID > 99999 && uClothesID < 999999)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Confirmation callback; both integers are ignored. It buys one unit of the goods in the
        /// last clicked slot, but only while a valid clothes ID is pending.
        /// </summary>
        private void BuyGoods(int parameter1, int parameter2)
        {         
            if (IsValidClothesID(currentBuyRequestClothesID))
            {
                NetPacket_StoreBuy pkt = new NetPacket_StoreBuy((ushort)NetPacketDef.StoreBuy);
                pkt.nGoodsID = arraySGA[currentSelectedGoodsIndex].nGoodsID;
                pkt.nBuyNum = 1;
                Game.Instance().SendPacket(pkt);
            }
        }

        /// <summary>
        /// Keeps the upper garment consistent with the lower one, with gender chosen as in
        /// RequestGoods_Clothes. When the upper garment's dependency text contains that gender's
        /// invisible-lower ID but a different lower garment is worn, that gender's default upper
        /// garment replaces the upper.
        /// </summary>
        private void OnFixNullClothes_Lower(CharacterInfo characterInfo, bool updateVisible = true, bool updateClothes = false)
        {
            if(characterInfo != null)
            {
                byte bGender = (Game.Instance().CharacterManager.IsMalePlayer()) ? (byte)1 : (byte)0;
                if (bGender == 1)
                {
                    if (CurrentSelectedCharacterIndex == 1)
                    {
                        bGender = 0;
                    }
                }
                // 根据上装来判断 是否有空下装的可能
                CharacterDressInfo cdi = Game.Instance().CharacterManager.GetDressData(characterInfo.nUpperBodyModelID);
                if(cdi != null)
                {
                    if (!string.IsNullOrEmpty(cdi.strDependtCondition))
                    {
                        uint uInvisibleLowerClothesID = 
                            (bGender == 0) ? CharacterManager.INVISIBLE_LOWER_CLOTHES_ID_FEMALE
                            : CharacterManager.INVISIBLE_LOWER_CLOTHES_ID_MALE;

                        // This is a plain substring test on the dependency text, not a parse of
                        // its entries.
                        if (cdi.strDependtCondition.Contains(System.Convert.ToString(uInvisibleLowerClothesID)))
                        {
                            // 变成上装默认值
                            if (uInvisibleLowerClothesID != characterInfo.nLowerBodyModelID)
                            {
                                uInvisibleLowerClothesID = (bGender == 0) ? CharacterManager.DEFAULT_CLOTHES_ID_FEMALE_UPPER
                                    : CharacterManager.DEFAULT_CLOTHES_ID_MALE_UPPER;
                                // updateVisible sends the change to the generator for the preview,
                                // and updateClothes commits it through ChangeCharacterClothes.
                                // Callers in this class set exactly one of the two.
                                if (updateVisible)
                                {
                                    CharacterDressInfo defaultCloth = Game.Instance().CharacterManager.GetDressData(uInvisibleLowerClothesID);
                                    if (defaultCloth != null)
                                    {
                                        generator.ChangeElement(defaultCloth.strCategoryName, defaultCloth.strElementName);
                                        elementNotChanged = false;
                                    }
                                }
                                if (updateClothes)
                                {
                                    ChangeCharacterClothes(uInvisibleLowerClothesID);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The reverse check runs only when the lower garment is the gender's invisible item. If
        /// the upper garment's dependency text lists that item, nothing changes; otherwise the
        /// gender's default lower garment is put on, in the preview, committed, or both as the
        /// flags choose.
        /// </summary>
        private void OnFixNullClothes(CharacterInfo characterInfo, bool updateVisible = true, bool updateClothes = false, bool bMaid = false)
        {
            if(characterInfo != null)
            {
                byte bGender = (Game.Instance().CharacterManager.IsMalePlayer()) ? (byte)1 : (byte)0;
                if (CurrentSelectedCharacterIndex == 1)
                {
                    if (bGender == 1)
                    {
                        bGender = 0;
                    }
                }
                // 空的下装
                uint uInvisibleLowerClothesID = (bGender == 0) ? CharacterManager.INVISIBLE_LOWER_CLOTHES_ID_FEMALE
                    : CharacterManager.INVISIBLE_LOWER_CLOTHES_ID_MALE;
                // Any visible lower garment leaves the outfit unchanged here.
                if(characterInfo.nLowerBodyModelID == uInvisibleLowerClothesID)
                {
                    CharacterDressInfo cdi = Game.Instance().CharacterManager.GetDressData(characterInfo.nUpperBodyModelID);
                    if(cdi != null)
                    {
                        if(!string.IsNullOrEmpty(cdi.strDependtCondition) && 
                            (cdi.strDependtCondition.Contains(System.Convert.ToString(characterInfo.nLowerBodyModelID))))
                        {
                            // 上装穿了空的下装 不变
                            return;
                        }

                        // 上装换了 但没换下装 所以要变下装
                        uint uDefaultClothesID = (bGender == 0) ? CharacterManager.DEFAULT_CLOTHES_ID_FEMALE_LOWER
                            : CharacterManager.DEFAULT_CLOTHES_ID_MALE_LOWER;
                        if (updateVisible)
                        {
                            CharacterDressInfo defaultCloth = Game.Instance().CharacterManager.GetDressData(uDefaultClothesID);
                            if (defaultCloth != null)
                            {
                                generator.ChangeElement(defaultCloth.strCategoryName, defaultCloth.strElementName);
                                elementNotChanged = false;
                            }
                        }
                        if (updateClothes)
                        {
                            ChangeCharacterClothes(uDefaultClothesID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the lower garment's dependency text contains "5|", parses its comma-separated
        /// "part|id" entries and applies the first one whose part is RDP_BaseBody, then stops.
        /// </summary>
        private void OnFixBodyClothes(CharacterInfo characterInfo, bool updateVisible = true, bool updateClothes = false, bool bMaid = false)
        {
            if(characterInfo != null)
            {
                byte bGender = (Game.Instance().CharacterManager.IsMalePlayer()) ? (byte)1 : (byte)0;
                if (CurrentSelectedCharacterIndex == 1)
                {
                    if (bGender == 1)
                    {
                        bGender = 0;
                    }
                }
                CharacterDressInfo cdi = Game.Instance().CharacterManager.GetDressData(characterInfo.nLowerBodyModelID);
                if(cdi != null)
                {
                    if(!string.IsNullOrEmpty(cdi.strDependtCondition))
                    {
                        if(cdi.strDependtCondition.Contains(BASE_BODY_CLOTHES_PART_ID_IDENTIFYER))
                        {
                            string[] arrayDependentClothesInfo = cdi.strDependtCondition.Split(new char[]{','});
                            foreach(string dependent_clothes_info in arrayDependentClothesInfo)
                            {
                                if(dependent_clothes_info.IndexOf('|') != -1)
                                {
                                    int nPart = -1;
                                    int nClothesID = -1;
                                    // An entry is used only when both numbers parse; a failed
                                    // parse is logged and leaves -1, which skips the entry. For
                                    // example, "7|123456" gives part 7 and ID 123456.
                                    try
                                    {
                                         nPart = System.Convert.ToInt32(dependent_clothes_info.
                                            Substring(0, dependent_clothes_info.IndexOf('|')));
                                         nClothesID = System.Convert.ToInt32(
                                             dependent_clothes_info.Substring(dependent_clothes_info.IndexOf('|') + 1));
                                    }
                                    catch(System.Exception e)
                                    {
                                        Debug.Log(e.Message);
                                    }
                                    if(nPart != -1 && nClothesID != -1)
                                    {
                                        if(nPart == (int)RoleDressPart.RDP_BaseBody)
                                        {
                                            if (updateVisible)
                                            {
                                                CharacterDressInfo defaultCloth = Game.Instance().CharacterManager.GetDressData((uint)nClothesID);
                                                if (defaultCloth != null)
                                                {
                                                    generator.ChangeElement(defaultCloth.strCategoryName, defaultCloth.strElementName);
                                                    elementNotChanged = false;
                                                }
                                            }
                                            if (updateClothes)
                                            {
                                                ChangeCharacterClothes((uint)nClothesID);
                                            }
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only for the base-body category when the character's lower garment has
        /// dependency text containing "5|". A null info, an unknown part, missing dress data or any
        /// other category gives true.
        /// </summary>
        private bool IsCategoryCanChange(RoleDressPart part, CharacterInfo characterInfo)
        {
            if (characterInfo != null)
            {
                if (part != RoleDressPart.Unknown)
                {
                    switch(part)
                    {
                        case RoleDressPart.RDP_BaseBody:
                            {
                                CharacterDressInfo cdi = Game.Instance().CharacterManager.GetDressData(characterInfo.nLowerBodyModelID);
                                if (cdi != null)
                                {
                                    if (!string.IsNullOrEmpty(cdi.strDependtCondition))
                                    {
                                        if(cdi.strDependtCondition.Contains(BASE_BODY_CLOTHES_PART_ID_IDENTIFYER))
                                        {
                                            return false;
                                        }
                                    }
                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Commits a garment for the selected target. Each "part|id" dependency, then the garment
        /// itself, is written into the snapshot and sent as a ChangeCharacterClothesRequest holding
        /// the target flag (0 chief, 1 maid), the clothes ID and the part. The snapshot is then
        /// copied over the live info, so earlier preview changes held in it are committed too.
        /// </summary>
        private void ChangeCharacterClothes(uint uClothesID)
        {
            bool bMaid = (CurrentSelectedCharacterIndex == 0) ? false : true;
            CharacterInfo info = (bMaid == false) ? Game.Instance().CharacterManager.ChiefPlayerInfo : Game.Instance().CharacterManager.SaidServantInfo;
            if (info != null)
            {
                CharacterDressInfo cdi = Game.Instance().CharacterManager.GetDressData(uClothesID);
                if (cdi != null)
                {
                    // 根据上装改变下装
                    if (!string.IsNullOrEmpty(cdi.strDependtCondition))
                    {
                        // Dependency packets go out before the main garment's packet; entries that
                        // fail to parse are logged and skipped.
                        string[] dependent_clothes_info = cdi.strDependtCondition.Split(new char[] { ',' });
                        foreach (string info_element_cell in dependent_clothes_info)
                        {
                            if (info_element_cell.IndexOf('|') != -1)
                            {
                                int nPart = -1;
                                int nDependClothesID = -1;
                                try
                                {
                                    nPart = System.Convert.ToInt32(info_element_cell.
                                        Substring(0, info_element_cell.IndexOf('|')));
                                    nDependClothesID = System.Convert.ToInt32(info_element_cell.Substring(info_element_cell.IndexOf('|') + 1));
                                }
                                catch (System.Exception e)
                                {
                                    Debug.Log(e.Message);
                                }
                                if (nPart != -1 && nDependClothesID != -1)
                                {
                                    if (CurrentSelectedCharacterIndex == 0)
                                    {
                                        characterInfoShot_ChiefPlayer.UpdateClothes((uint)nPart, (uint)nDependClothesID);
                                    }
                                    else if(CurrentSelectedCharacterIndex == 1)
                                    {
                                        characterInfoShot_Maid.UpdateClothes((uint)nPart, (uint)nDependClothesID);
                                    }

                                    // 发包
                                    NetPacket_IntIntInt pkt = new NetPacket_IntIntInt((ushort)NetPacketDef.ChangeCharacterClothesRequest);
                                    if (pkt != null)
                                    {
                                        pkt.nFirst = (bMaid == false) ? 0 : 1;
                                        pkt.nSecond = nDependClothesID;
                                        pkt.nThird = nPart;
                                        Game.Instance().SendPacket(pkt);
                                    }
                                }
                            }
                        }
                    }
                    // 指导模拟器上的呈现
                    NetPacket_IntIntInt pkt2 = new NetPacket_IntIntInt((ushort)NetPacketDef.ChangeCharacterClothesRequest);
                    if (pkt2 != null)
                    {
                        if (CurrentSelectedCharacterIndex == 0)
                        {
                            characterInfoShot_ChiefPlayer.UpdateClothes(cdi.nPartID, uClothesID);
                            // The live info is overwritten only after the main part is recorded,
                            // so fix-ups that follow read the committed state.
                            characterInfoShot_ChiefPlayer.CopyTo(Game.Instance().CharacterManager.ChiefPlayerInfo);
                        }
                        else if(CurrentSelectedCharacterIndex == 1)
                        {
                            characterInfoShot_Maid.UpdateClothes(cdi.nPartID, uClothesID);
                            characterInfoShot_Maid.CopyTo(Game.Instance().CharacterManager.SaidServantInfo);
                        }
                        // 发包装备信息到服务器
                        if (RoomType == UIRoomType.RT_DressingRoom)
                        {
                            // In the dressing room, only the last clicked slot keeps the equipped
                            // mark.
                            for (int i = 0; i < arraySGA.Length; i ++)
                            {
                                if (arrayGoodsItems[i] != null)
                                {
                                    if (i != currentSelectedGoodsIndex)
                                    {
                                        arrayGoodsItems[i].EquipGoods(false);
                                    }
                                    else
                                    {
                                        arrayGoodsItems[i].EquipGoods(true);
                                    }
                                }
                            }
                        }

                        pkt2.nFirst = (bMaid == false) ? 0 : 1;
                        pkt2.nSecond = (int)uClothesID;
                        pkt2.nThird = (int)cdi.nPartID;
                        Game.Instance().SendPacket(pkt2);
                    }
                }
            }
        }

        /// <summary>
        /// Slot button callbacks: button n maps to slot n-1.
        /// </summary>
        public void OnClothesItemClicked_1()
        {
            OnClothesItemClicked(0);
        }

        public void OnClothesItemClicked_2()
        {
            OnClothesItemClicked(1);
        }

        public void OnClothesItemClicked_3()
        {
            OnClothesItemClicked(2);
        }

        public void OnClothesItemClicked_4()
        {
            OnClothesItemClicked(3);
        }

        public void OnClothesItemClicked_5()
        {
            OnClothesItemClicked(4);
        }

        
        /// <summary>
        /// Preview only. It writes the garment and its dependencies into the snapshot and the
        /// generator, shows the loading overlay until generation finishes, and flags Update to
        /// patch the model. The two null-clothes fix-ups then run on the snapshot with their
        /// default flags, so they too change only the preview.
        /// </summary>
        private void ChangeCharacterElement(uint uClothesID)
        {
            CharacterDressInfo cdi = Game.Instance().CharacterManager.GetDressData(uClothesID);
            CharacterInfo info = (CurrentSelectedCharacterIndex == 0) ? characterInfoShot_ChiefPlayer : characterInfoShot_Maid;
            if (cdi != null && generator != null && info != null)
            {
                // 根据上装改变下装
                if(!string.IsNullOrEmpty(cdi.strDependtCondition))
                {
                    string[] dependent_clothes_info = cdi.strDependtCondition.Split(new char[]{','});
                    foreach(string info_element_cell in dependent_clothes_info)
                    {
                        if(info_element_cell.IndexOf('|') != -1)
                        {
                            int nPart = -1;
                            int nDependClothesID = -1;
                            try
                            {
                                nPart = System.Convert.ToInt32(info_element_cell.
                                    Substring(0, info_element_cell.IndexOf('|')));
                                nDependClothesID = System.Convert.ToInt32(info_element_cell.Substring(info_element_cell.IndexOf('|') + 1));
                            }
                            catch(System.Exception e)
                            {
                                Debug.Log(e.Message);
                            }
                            if(nPart != -1 && nDependClothesID != -1)
                            {
                                // A dependency is applied here only when its dress data exists,
                                // whereas ChangeCharacterClothes sends dependencies without that
                                // lookup.
                                CharacterDressInfo cdi_depend = Game.Instance().CharacterManager.GetDressData((uint)nDependClothesID);
                                if (cdi_depend != null)
                                {
                                    info.UpdateClothes((uint)nPart, (uint)nDependClothesID);
                                    generator.ChangeElement(cdi_depend.strCategoryName, cdi_depend.strElementName);
                                }
                            }
                        }
                    }
                }
                info.UpdateClothes(cdi.nPartID, uClothesID);
                generator.ChangeElement(cdi.strCategoryName, cdi.strElementName);
                SetLoadingFormVisible(true);
                elementNotChanged = false;

                OnFixNullClothes(info);
                OnFixNullClothes_Lower(info);
            }
        }
        #endregion

        #region update property
        /// <summary>
        /// Every category change restarts at page 0 and requests that page.
        /// </summary>
        private void OnCategoryIndexChanged()
        {
            Debug.Log("current category index: " + currentCategoryIndex);

            currentClothesPageIndex = 0;
            
            RequestGoods_Clothes();
        }

        /// <summary>
        /// Writes the middle category and its wrapping neighbours into the carousel; middle 0 shows
        /// 9 on the left and 1 on the right. It does nothing if any of the six widgets is missing
        /// or the middle index is outside 0 to 9.
        /// </summary>
        private void UpdateCategoryPageButton()
        {
            if (spriteCategoryIcon_Left == null ||
                spriteCategoryIcon_Middle == null ||
                spriteCategoryIcon_Right == null ||
                labelCategoryName_Left == null ||
                labelCategoryName_Middle == null ||
                labelCategoryName_Right == null)
            {
                return;
            }
            if (currentMiddleIndex < 0 || currentMiddleIndex > 9)
            {
                return;
            }

            spriteCategoryIcon_Middle.spriteName = CategoryIconName[currentMiddleIndex];
            labelCategoryName_Middle.text = CategoryName[currentMiddleIndex];

            int nPrePage = currentMiddleIndex - 1;
            if (nPrePage < 0)
            {
                nPrePage = 9;
            }

            spriteCategoryIcon_Left.spriteName = CategoryIconName[nPrePage];
            labelCategoryName_Left.text = CategoryName[nPrePage];

            int nNextPage = currentMiddleIndex + 1;
            if (nNextPage > 9)
            {
                nNextPage = 0;
            }

            spriteCategoryIcon_Right.spriteName = CategoryIconName[nNextPage];
            labelCategoryName_Right.text = CategoryName[nNextPage];
        }

        /// <summary>
        /// Takes the first carousel button in Hover state, checked left, middle, then right, and
        /// matches its label against CategoryName. With no hovered button or no match, the index
        /// stays as it was.
        /// </summary>
        private void UpdateCurrentCategoryIndex()
        {
            string strSelectedIndexName = string.Empty;
            if (buttonCategoryLeft != null && buttonCategoryLeft.state == UIButtonColor.State.Hover && labelCategoryName_Left != null)
            {
                strSelectedIndexName = labelCategoryName_Left.text;
            }
            else if (buttonCategoryMiddle != null && buttonCategoryMiddle.state == UIButtonColor.State.Hover && labelCategoryName_Middle != null)
            {
                strSelectedIndexName = labelCategoryName_Middle.text;
            }
            else if (buttonCategoryRight != null && buttonCategoryRight.state == UIButtonColor.State.Hover && labelCategoryName_Right != null)
            {
                strSelectedIndexName = labelCategoryName_Right.text;
            }

            if (!string.IsNullOrEmpty(strSelectedIndexName))
            {
                for (int i = 0; i < CategoryName.Length; i++)
                {
                    if (CategoryName[i].CompareTo(strSelectedIndexName) == 0)
                    {
                        currentCategoryIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sprite names in ShopCategoryType order, parallel to CategoryName.
        /// </summary>
        public readonly string[] CategoryIconName = { "UI_ShangCheng_TuBiao_001", 
                                                "UI_ShangCheng_TuBiao_007",
                                                "UI_ShangCheng_TuBiao_011", 
                                                "UI_ShangCheng_TuBiao_003", 
                                                "UI_ShangCheng_TuBiao_005",  
                                                "UI_ShangCheng_TuBiao_006", 
                                                "UI_ShangCheng_TuBiao_008"
                                                , "UI_ShangCheng_TuBiao_010", 
                                                "UI_ShangCheng_TuBiao_009",
                                                "UI_ShangCheng_TuBiao_002" };

        /// <summary>
        /// Display names in ShopCategoryType order. Labels are mapped back to indices by exact text
        /// match, so the names must stay unique.
        /// </summary>
        public readonly string[] CategoryName = { "脸型", "眼球", "饰品", "上衣", "下衣", "鞋子", "发色", "肤色", "瞳色", "头发" };
        #endregion

        #region Loading form
        /// <summary>
        /// Shows or hides the loading overlay and toggles input on categories, goods and targets
        /// the opposite way, leaving their visual states untouched. Without GOLoading, nothing
        /// changes.
        /// </summary>
        public void SetLoadingFormVisible(bool bVisible)
        {
            if(GOLoading != null)
            {
                GOLoading.SetActive(bVisible);
                EnableAllCategory(!bVisible, false);
                EnableAllItems(!bVisible, false);
                EnableAllTarget(!bVisible, false);
            }
        }
        #endregion

        /// <summary>
        /// Two-step click. When the slot's buy button is hidden, the goods are previewed in the
        /// shop or worn at once in the dressing room. The buy button is shown only in the shop
        /// after a preview, and clicking then starts a purchase or reports that the goods are
        /// already owned. Indices beyond the current page or the slot count are ignored.
        /// </summary>
        private void OnClothesItemClicked(int nIndex)
        {
            if (arraySGA != null)
            {
                if (arraySGA.Length > nIndex && arrayGoodsItems.Length > nIndex)
                {
                    currentSelectedGoodsIndex = nIndex;
                    if (arrayGoodsItems[nIndex].GetBuyButtonVisible())
                    {
                        if (arraySGA[currentSelectedGoodsIndex].isOwn)
                        {
                            // 提示已经拥有，不能再买的对话框
                            Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_MessageBoxCtrl3D_3,
                                new UI_MessageBos_Parameter("你已拥有该物品，不需要再买！", "ok", null), null);
                        }
                        else
                        {
                            // Remembered so the purchase reply can put the bought clothes on;
                            // BuyGoods itself sends the slot's nGoodsID.
                            currentBuyRequestClothesID = arraySGA[currentSelectedGoodsIndex].nGameObjectParameter;
                            Game.Instance().UIController.OpenUI(UIType.UIT_MessageBoxCtrl3D_3, new UI_MessageBos_Parameter("确定要购买物品么？",
                            "okcancel", new CtrlMessageBox3D.OnMessageBoxOK(BuyGoods), null, 0, 0, true), null);
                        }
                    }
                    else
                    {
                        // Colour categories change material colours from strParameter instead of
                        // swapping a model element, and record the change in the snapshot under
                        // the category's part.
                        if (currentCategoryIndex == (int)ShopCategoryType.SCT_HairColor
                            || currentCategoryIndex == (int)ShopCategoryType.SCT_SkinColor
                            || currentCategoryIndex == (int)ShopCategoryType.SCT_EyeColor)
                        {
                            CharacterManager.ChangeCharacterElementColor(GOPreviewCharacter,
                                (RoleDressPart)ConvertClothesCategoryIndexNor(currentCategoryIndex), arraySGA[nIndex].strParameter);
                            CharacterInfo info = (CurrentSelectedCharacterIndex == 0) ? characterInfoShot_ChiefPlayer : characterInfoShot_Maid;
                            if (info != null)
                            {
                                info.UpdateClothes((uint)ConvertClothesCategoryIndexNor(currentCategoryIndex),
                                    arraySGA[nIndex].nGameObjectParameter);
                            }

                            if (RoomType == UIRoomType.RT_Shop)
                            {
                                arrayGoodsItems[nIndex].ShowBuyButton(true);
                            }
                            if (RoomType == UIRoomType.RT_DressingRoom)
                            {
                                ChangeCharacterClothes(arraySGA[nIndex].nGameObjectParameter);
                            }
                        }
                        else
                        {
                            ChangeCharacterElement(arraySGA[nIndex].nGameObjectParameter);

                            if (RoomType == UIRoomType.RT_Shop)
                            {
                                arrayGoodsItems[nIndex].ShowBuyButton(true);
                            }
                            // In the dressing room the choice is committed at once, and the
                            // invisible-lower fix-ups run on the live info, sending any
                            // substituted default to the server.
                            if (RoomType == UIRoomType.RT_DressingRoom)
                            {
                                ChangeCharacterClothes(arraySGA[nIndex].nGameObjectParameter);

                                if (0 == CurrentSelectedCharacterIndex)
                                {
                                    OnFixNullClothes(Game.Instance().CharacterManager.ChiefPlayerInfo,
                                        false, true);
                                    OnFixNullClothes_Lower(Game.Instance().CharacterManager.ChiefPlayerInfo,
                                        false, true);
                                }
                                else if (1 == CurrentSelectedCharacterIndex)
                                {
                                    OnFixNullClothes(Game.Instance().CharacterManager.SaidServantInfo,
                                        false, true, true);
                                    OnFixNullClothes_Lower(Game.Instance().CharacterManager.SaidServantInfo,
                                        false, true);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
