/*
 * Shows the shop's front page: two three-slot carousels of hot and discounted goods for the
 * player's sex, plus a 3D preview of the player's dressed character. OpenUI starts the character
 * generator and sends the goods request. The reply arrives through HandleOnGetShopGoodsInfo, which
 * splits the goods into the two lists and calls UpdateFrontPageGoodsData to fill the visible
 * windows and refresh the arrow dimming. Update builds the preview once the generator's config is
 * ready. EnterShopRoom passes the hovered item's ID to the shop unit and switches to the
 * dressing-room scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Manager;

namespace GarviTor.UI
{
    public class UI_Shop_FrontPage : UIBase
    {
        public GameObject GOPreviewNode;
        /// <summary>
        /// Item controls for the three hot slots, filled in order; GOHotGoods holds the matching
        /// slot objects that are shown and later searched for hover.
        /// </summary>
        public UI_GoodsItemInfo[] arrayCtrlGoodsInfoHot;
        public UI_GoodsItemInfo[] arrayCtrlGoodsInfoSale;
        public UISprite spriteLeftArrow_Hot;
        public UISprite spriteRightArrow_Hot;
        public UISprite spriteLeftArrow_Sale;
        public UISprite spriteRightArrow_Sale;

        /// <summary>
        /// Slot objects hidden in Start and shown only once a full window of three goods is
        /// available; Start indexes three entries in each array.
        /// </summary>
        public GameObject[] GOHotGoods;
        public GameObject[] GOSaleGoods;

        private CharacterGenerator generator;
        private GameObject GOPreviewCharacter;
        /// <summary>
        /// generated stops Update from building the preview twice; needGenerated stops later OpenUI
        /// calls from creating a new generator once a preview exists.
        /// </summary>
        private bool generated = false;
        private bool needGenerated = true;
        /// <summary>
        /// Index of the first hot item in the three-slot window; saleGoodsIndex plays the same role
        /// for discounted goods.
        /// </summary>
        private int hostGoodsIndex = 0;
        private int saleGoodsIndex = 0;

        private List<StoreGoodsAttribute> arrayHotGoods = new List<StoreGoodsAttribute>();
        private List<StoreGoodsAttribute> arraySaleGoods = new List<StoreGoodsAttribute>();
        /// <summary>
        /// Maps each shown goods' strguid, which is also the text put in the slot's name label, to
        /// its goods ID, so GetSelectedGoodsID can recover the ID from a label.
        /// </summary>
        private Hashtable htblGoodsDictionary = new Hashtable();

        public static readonly Color ARROWCOLOR_VALID = Color.white;
        public static readonly Color ARROWCOLOR_INVALID = Color.gray;
        public static readonly float ARROWCOLOR_VALID_ALPHA = 1.0f;
        public static readonly float ARROWCOLOR_INVALID_ALPHA = 0.5f;

        void Start()
        {
            // Both handlers are removed in OnDestroy; ResetUI destroys this object, which triggers
            // that.
            Game.Instance().MessageProcessor.EvnOnGetShopGoodsInfoResponse += HandleOnGetShopGoodsInfo;
            Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;

            for (int i = 0; i < 3;i++ )
            {
                GOHotGoods[i].SetActive(false);
                GOSaleGoods[i].SetActive(false);
            }
        }

        void OnDestroy()
        {
            Game.Instance().MessageProcessor.EvnOnGetShopGoodsInfoResponse -= HandleOnGetShopGoodsInfo;
            Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
        }

        private void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
        {
            // Arrow keys only re-apply the arrow dimming; the window indices are changed by the
            // click handlers below.
            if (InputManager.GameKey.GK_ArrowLeft == key || InputManager.GameKey.GK_ArrowRight == key)
            {
                UpdateArrowVisualEffect();
            }
        }

        public void HandleOnGetShopGoodsInfo(List<StoreGoodsAttribute> arrayShopGoodsInfo)
        {
            // Each reply replaces both lists wholesale, while the window indices keep their
            // values.
            arrayHotGoods.Clear();
            arraySaleGoods.Clear();

            // 1 for a male player and 0 otherwise, compared against each goods' nHostSexType.
            uint nSexType = Game.Instance().CharacterManager.IsMalePlayer() ? (uint)(1) : (uint)(0);

            foreach (StoreGoodsAttribute goods in arrayShopGoodsInfo)
            {
                if ((goods != null) && (nSexType == goods.nHostSexType))
                {
                    // Only goods types 0 and 1 qualify; an item that is both hot and discounted
                    // goes into both lists.
                    if (goods.nGoodsType == 0 || goods.nGoodsType == 1)
                    {
                        if (goods.isHot)
                        {
                            arrayHotGoods.Add(goods);
                        }
                        if (goods.nDiscountedPrice > 0)
                        {
                            arraySaleGoods.Add(goods);
                        }
                    }
                }
            }
            UpdateFrontPageGoodsData();
        }

        private void UpdateFrontPageGoodsData()
        {
            // Rebuilt from the visible goods on each refresh, so only shown items can be resolved
            // to an ID.
            htblGoodsDictionary.Clear();

            // Needs three items from the index: with 5 hot goods, index 2 shows items 2, 3 and 4.
            // With fewer than three, nothing is written and the slots stay hidden as Start left
            // them.
            if ((hostGoodsIndex >= 0) && (hostGoodsIndex <= arrayHotGoods.Count - 3))
            {
                int nGoodsItemIndex = 0;

                for (int i = hostGoodsIndex; i < hostGoodsIndex + 3; ++i )
                {
                    if (GOHotGoods[nGoodsItemIndex] != null)
                    {
                        GOHotGoods[nGoodsItemIndex].SetActive(true);
                    }
                    UI_GoodsItemInfo childItem = arrayCtrlGoodsInfoHot[nGoodsItemIndex++];
                    StoreGoodsAttribute goods = arrayHotGoods[i];
                    if (goods != null)
                    {
                        // The name label carries strguid, which is the key used in
                        // htblGoodsDictionary.
                        childItem.SetGoodsName(goods.strguid);
                        childItem.SetGoodsImage(goods.strIconPath);
                        childItem.IsHotGoods = true;
                        childItem.SetPriceType(goods.yMoneyType == 0);
                        // Hot slots show only the old price; sale slots below pass both the
                        // discounted and the old price.
                        childItem.SetPrice((int)goods.nGoodsOldPrice);
                        // A guid already added by the hot window keeps its first entry instead of
                        // throwing on a duplicate key.
                        if (!htblGoodsDictionary.ContainsKey(goods.strguid))
                        {
                            htblGoodsDictionary.Add(goods.strguid, goods.nGoodsID);
                        }
                    }
                }
            }

            if ((saleGoodsIndex >= 0) && (saleGoodsIndex <= arraySaleGoods.Count - 3))
            {
                int nGoodsItemIndex = 0;

                for (int i = saleGoodsIndex; i < saleGoodsIndex + 3; ++i)
                {
                    if (GOSaleGoods[nGoodsItemIndex] != null)
                    {
                        GOSaleGoods[nGoodsItemIndex].SetActive(true);
                    }
                    UI_GoodsItemInfo childItem = arrayCtrlGoodsInfoSale[nGoodsItemIndex++];
                    StoreGoodsAttribute goods = arraySaleGoods[i];
                    if (goods != null)
                    {
                        childItem.SetGoodsName(goods.strguid);
                        childItem.SetGoodsImage(goods.strIconPath);
                        childItem.IsHotGoods = false;
                        childItem.SetPriceType(goods.yMoneyType == 0);
                        childItem.SetPrice((int)goods.nDiscountedPrice, (int)goods.nGoodsOldPrice);
                        if (!htblGoodsDictionary.ContainsKey(goods.strguid))
                        {
                            htblGoodsDictionary.Add(goods.strguid, goods.nGoodsID);
                        }
                    }
                }
            }

            UpdateArrowVisualEffect();
        }

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);
            // The generator is built only when player info exists; once Update has made the
            // preview, needGenerated keeps later openings from rebuilding it.
            if (Game.Instance().CharacterManager.ChiefPlayerInfo != null && needGenerated)
            {
                string strPlayerParam =
                    Game.Instance().CharacterManager.GetDressConfigString(Game.Instance().CharacterManager.ChiefPlayerInfo);
                generator = CharacterGenerator.CreateWithConfig(strPlayerParam);
            }
            byte yUserSex = Game.Instance().CharacterManager.IsMalePlayer() ? (byte)(1) : (byte)(0);
            // Sends the player's sex byte with the request; the reply comes back through
            // HandleOnGetShopGoodsInfo.
            Game.Instance().UnitManager.ShopUnit.RequestShopGoodsInfo(yUserSex, 0xFF, 0, 0, 0, 0);
        }

        public override void ResetUI()
        {
            base.ResetUI();
            // Destroying the object also runs OnDestroy, which removes the event handlers.
            Destroy(gameObject);
        }

        // Update is called once per frame
        void Update()
        {
            // Polled each frame until a generator exists and its config is ready; the preview is
            // then built once.
            if (generator == null)
                return;
            if (generated)
                return;
            if (!generator.ConfigReady)
                return;
            generated = true;

            // Removes any earlier preview before placing the new one under GOPreviewNode with zero
            // local position and unit scale.
            Destroy(GOPreviewCharacter);
            GOPreviewCharacter = generator.Generate();
            GOPreviewCharacter.transform.parent = GOPreviewNode.transform;
            GOPreviewCharacter.transform.localPosition = Vector3.zero;
            GOPreviewCharacter.transform.localRotation = new Quaternion(0f,180f,0f,1f);
            GOPreviewCharacter.transform.localScale = new Vector3(1f, 1f, 1f);

            Animator goAnimator = GOPreviewCharacter.GetComponentInChildren<Animator>();
            if (goAnimator != null)
            {
                // The animator controller is picked by the player's sex.
                if (Game.Instance().CharacterManager.IsMalePlayer())
                {
                    goAnimator.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Male;
                }
                else
                {
                    goAnimator.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Female;
                }
            }

            Manager.CharacterManager.ChangeCharacterShader(GOPreviewCharacter, Game.Instance().CharacterManager.ChiefPlayerInfo, true);

            needGenerated = false;
        }

        private void ProcessModelRender(GameObject goRenderObject)
        {
            // Only the first SkinnedMeshRenderer found under the object gets its materials' shader
            // replaced.
            SkinnedMeshRenderer render = goRenderObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (render != null)
            {
                Material[] materials = render.materials;
                foreach(Material mat in materials)
                {
                    if (mat != null)
                    {
                        mat.shader = Shader.Find("Custom/PreviewCharacter");
                    }
                }
            }
        }

        /// <summary>
        /// Only alpha changes, not the color: 1.0 when that direction has more goods, 0.5
        /// otherwise.
        /// </summary>
        private void UpdateArrowVisualEffect()
        {
            // Hot goods arrow visual effect
            if (spriteRightArrow_Hot != null)
            {
                // Right stays live while items remain past the window: 6 hot goods at index 2
                // gives 2 < 3, live; at index 3 it dims.
                if (hostGoodsIndex < arrayHotGoods.Count - 3)
                {
                    Color color = spriteRightArrow_Hot.color;
                    color.a = ARROWCOLOR_VALID_ALPHA;
                    spriteRightArrow_Hot.color = color;
                }
                else
                {
                    Color color = spriteRightArrow_Hot.color;
                    color.a = ARROWCOLOR_INVALID_ALPHA;
                    spriteRightArrow_Hot.color = color;
                }
            }
            if (spriteLeftArrow_Hot != null)
            {
                // Left is live whenever the window does not start at the first item.
                if (hostGoodsIndex > 0)
                {
                    Color color = spriteLeftArrow_Hot.color;
                    color.a = ARROWCOLOR_VALID_ALPHA;
                    spriteLeftArrow_Hot.color = color;
                }
                else
                {
                    Color color = spriteLeftArrow_Hot.color;
                    color.a = ARROWCOLOR_INVALID_ALPHA;
                    spriteLeftArrow_Hot.color = color;
                }
            }
            // Sale goods arrow visual effect
            if (spriteRightArrow_Sale != null)
            {
                if (saleGoodsIndex < arraySaleGoods.Count - 3)
                {
                    Color color = spriteRightArrow_Sale.color;
                    color.a = ARROWCOLOR_VALID_ALPHA;
                    spriteRightArrow_Sale.color = color;
                }
                else
                {
                    Color color = spriteRightArrow_Sale.color;
                    color.a = ARROWCOLOR_INVALID_ALPHA;
                    spriteRightArrow_Sale.color = color;
                }
            }
            if (spriteLeftArrow_Sale != null)
            {
                if (saleGoodsIndex > 0)
                {
                    Color color = spriteLeftArrow_Sale.color;
                    color.a = ARROWCOLOR_VALID_ALPHA;
                    spriteLeftArrow_Sale.color = color;
                }
                else
                {
                    Color color = spriteLeftArrow_Sale.color;
                    color.a = ARROWCOLOR_INVALID_ALPHA;
                    spriteLeftArrow_Sale.color = color;
                }
            }
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIController.CloseUI(GarviTor.UI.UIType.UIT_ShopFrontPage);
        }

        public void OnHotItemArrowClickedLeft()
        {
            // Clamped at zero, so clicking at the start just redraws the same window.
            --hostGoodsIndex;

            if (hostGoodsIndex < 0)
            {
                hostGoodsIndex = 0;
            }

            UpdateFrontPageGoodsData();
        }

        public void OnHotItemArrowClickedRight()
        {
            ++hostGoodsIndex;

            // Clamps to the last full window, so 6 goods cap the index at 3. With fewer than three
            // goods the result is negative (2 goods give -1), which the window check in
            // UpdateFrontPageGoodsData then rejects.
            if (hostGoodsIndex >= arrayHotGoods.Count - 3)
            {
                hostGoodsIndex = arrayHotGoods.Count - 3;
            }

            UpdateFrontPageGoodsData();
        }

        public void OnSaleItemArrowClickedLeft()
        {
            --saleGoodsIndex;

            if (saleGoodsIndex < 0)
            {
                saleGoodsIndex = 0;
            }

            UpdateFrontPageGoodsData();
        }

        public void OnSaleItemArrowClickedRight()
        {
            ++saleGoodsIndex;

            if (saleGoodsIndex >= arraySaleGoods.Count - 3)
            {
                saleGoodsIndex = arraySaleGoods.Count - 3;
            }

            UpdateFrontPageGoodsData();
        }

        private int GetSelectedGoodsID(GameObject[] arrayGoods)
        {
            // -1 means no hovered slot resolved to a known goods ID.
            int nID = -1;
            foreach (GameObject goods in arrayGoods)
            {
                if (goods != null)
                {
                    // The item component is read from the slot object itself, so each slot object
                    // needs a UI_GoodsItemInfo for hover to be found.
                    UI_GoodsItemInfo itemInfo = goods.GetComponent<UI_GoodsItemInfo>();
                    if (itemInfo != null)
                    {
                        if (itemInfo.buttonSelect != null && itemInfo.buttonSelect.state == UIButtonColor.State.Hover)
                        {
                            if (itemInfo.labelGoodsName != null && htblGoodsDictionary.ContainsKey(itemInfo.labelGoodsName.text))
                            {
                                // The stored value is boxed, so this unboxing succeeds only if
                                // nGoodsID's type is uint.
                                uint id = (uint)htblGoodsDictionary[itemInfo.labelGoodsName.text];
                                nID = (int)id;
                                break;
                            }
                        }
                    }
                }
            }
            return nID;
        }
        public void EnterShopRoom()
        {
            // If hosted goods selected, prefered those...
            int nGoodsID = GetSelectedGoodsID(GOHotGoods);
            if (nGoodsID == -1)
            {
                nGoodsID = GetSelectedGoodsID(GOSaleGoods);
            }

            // -1 is passed on unchanged when neither carousel has a hovered item.
            Game.Instance().UnitManager.ShopUnit.DefaultSelectedGoodsID = nGoodsID;
            Game.Instance().UIManager.Controller.CloseUI(GarviTor.UI.UIType.UIT_ShopFrontPage);
            // ShopMode and the default ID are both set before the dressing-room scene is entered.
            Game.Instance().UnitManager.ShopUnit.ShopMode = true;
            Game.Instance().GameSceneManager.EnterScene(GarviTor.Manager.GameSceneType.GameDressingRoom, false);
        }
    }
}
