/*
 * Carousel of scene "squares" built from the children of grid. OpenUI picks which children become
 * squares, based on where the player is: another player's house, the carnival hall, a normal scene
 * (skipping the current one) or the player's own territory (skipping the first child). It shows
 * the first square and then fills every square's labels. Arrow key presses move the centred
 * selection with slide animations and panel depths. Releasing OK on a scene that is open or can be
 * opened calls ChangeSquare on it. Unlock rules come from the string table entry for each scene's
 * level name and from the player's items, money and gold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarviTor.UI.HoloMap;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.Scene;
using GarviTor.Unit;
using GarviTor.Common;
using GarviTor.Net;
using GarviTor;

namespace GarviTor.UI.HoloMap
{
    public class CtrlSquare : UIBase
    {
        /// <summary>
        /// Each child of grid is a candidate square and is expected to carry a HoloMapEvent, an
        /// Animation and a UIPanel.
        /// </summary>
        public GameObject grid;
        [HideInInspector]
        public GameObject[] squares;
        [HideInInspector]
        public int selectIndex;
        /// <summary>
        /// False for 0.1 s after the component is enabled, and key handlers ignore input until it
        /// is true again.
        /// </summary>
        bool canControll = true;

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);
            // Both handlers are removed before being added, so calling OpenUI again does not
            // register them twice.
            Game.Instance().InputManager.EvnOnGameKeyRelease -= new Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
            Game.Instance().InputManager.EvnOnGameKeyRelease += new Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
            Game.Instance().InputManager.EvnOnGameKeyPressed -= new Delegate_OnGameKeyPressed(HandleEvnOnGameKeyPressed);
            Game.Instance().InputManager.EvnOnGameKeyPressed += new Delegate_OnGameKeyPressed(HandleEvnOnGameKeyPressed);
            // Read cursor over grid's children, used only by the branches that skip a child.
            int j = 0;

            // Branch order matters: being in another player's house (territory differs from the
            // chief player's name) is tested before the carnival hall check, and every child is
            // used. Each test expects an object tagged EnterPos that has a NormalScene.
            if (GameObject.FindGameObjectWithTag("EnterPos").GetComponent<NormalScene>().isPlayerHouse && GameObject.FindGameObjectWithTag("EnterPos").GetComponent<NormalScene>().territory != Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName)
            {
                Debug.Log(0);
                squares = new GameObject[grid.transform.childCount];
                for (int i = 0; i < grid.transform.childCount; i++)
                {
                    squares[i] = grid.transform.GetChild(i).gameObject;
                }
            }
            else if (Game.Instance().GameSceneManager.CurrentGameScene == GameSceneType.SquareCarnivalHall)
            {
                // In the carnival hall every child becomes a square and none is skipped.
                squares = new GameObject[grid.transform.childCount];
                for (int i = 0; i < grid.transform.childCount ; i++)
                {
                    squares[i] = grid.transform.GetChild(i).gameObject;
                }

            }
            else if (!GameObject.FindGameObjectWithTag("EnterPos").GetComponent<NormalScene>().isPlayerHouse)
            {
                // Outside a house, the child whose HoloMapEvent type equals the current scene is
                // skipped. Example: children typed A,B,C,D with current scene B gives 3 squares;
                // i=0 takes A (j becomes 1), i=1 skips B and takes C, and i=2 takes D. If no child
                // matches, the last child is left out.
                squares = new GameObject[grid.transform.childCount - 1];
                for (int i = 0; i < grid.transform.childCount - 1; i++)
                {
                    while (Game.Instance().GameSceneManager.CurrentGameScene == grid.transform.GetChild(j).GetComponent<HoloMapEvent>().type)
                    {
                        j++;
                    }

                    squares[i] = grid.transform.GetChild(j).gameObject;
                    j++;
                }
            }
            else if (GameObject.FindGameObjectWithTag("EnterPos").GetComponent<NormalScene>().territory == Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName)
            {
                // In the player's own territory, the j++ before the loop skips child 0. With 4
                // children, squares are children 1, 2 and 3.
                squares = new GameObject[grid.transform.childCount - 1];
                j++;
                for (int i = 0; i < grid.transform.childCount - 1; i++)
                {
                    squares[i] = grid.transform.GetChild(j).gameObject;
                    j++;
                }
            }
            // Every square starts hidden, and only the first two are turned back on below.
            for (int i = 0; i < squares.Length; i++)
            {
                squares[i].SetActive(false);
            }
            // The code indexes squares[1], so at least two squares must result from the branches
            // above.
            squares[0].SetActive(true);
            // Square 0 starts at the right-side position and cross-fades to the centre. Square 1
            // waits at that same right-side position as the visible right neighbour.
            squares[0].transform.localPosition = new Vector3(140, 6, -105);
            squares[0].GetComponent<Animation>().CrossFade("UISquare_RightToCenter");
            squares[1].SetActive(true);
            squares[1].transform.localPosition = new Vector3(140, 6, -105);

            selectIndex = 0;

            // Labels for all squares are filled now, and each call may also send an item info
            // request for its scene.
            for (int i = 0; i < squares.Length; i++)
            {
                DisplayLevelInfo(i);
            }
        }
        void OnEnable()
        {
            canControll = false;
            StartCoroutine(CanControll());
        }

        IEnumerator CanControll()
        {
            yield return new WaitForSeconds(.1f);
            canControll = true;
        }

        void OnDestroy()
        {
            Game.Instance().InputManager.EvnOnGameKeyRelease -= new Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
            Game.Instance().InputManager.EvnOnGameKeyPressed -= new Delegate_OnGameKeyPressed(HandleEvnOnGameKeyPressed);
        }
        /// <summary>
        /// Scene entry happens on key release, while navigation below happens on key press.
        /// </summary>
        void HandleEvnOnGameKeyRelease(InputManager.GameKey key)
        {
            if (usingThis && canControll)
            {

                switch (key)
                {
                    case InputManager.GameKey.GK_Ok:
                        if (squares[selectIndex].GetComponent<HoloMapEvent>())
                        {
                            // IsSceneCanOpen is evaluated only when the scene is not already open,
                            // because || short-circuits.
                            bool isSceneCanOpenOrOpen = IsSceneOpen(selectIndex);
                            if (isSceneCanOpenOrOpen || IsSceneCanOpen(selectIndex))
                            {
                                squares[selectIndex].GetComponent<HoloMapEvent>().ChangeSquare();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Info for the selection is refreshed even when ToLeft or ToRight did not move, for
        /// example at either end.
        /// </summary>
        void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
        {
            if (usingThis && canControll)
            {
                switch (key)
                {
                    case InputManager.GameKey.GK_ArrowLeft:
                        ToLeft();
                        DisplayLevelInfo(selectIndex);
                        break;
                    case InputManager.GameKey.GK_ArrowRight:
                        ToRight();
                        DisplayLevelInfo(selectIndex);
                        break;
                    default:
                        break;
                }
            }
        }





        /// <summary>
        /// Moves the selection one step left. It returns false when it cannot move or when it has
        /// reached index 0, so the result means "more squares remain to the left". Example: index 2
        /// to 1 returns true, and index 1 to 0 returns false.
        /// </summary>
        public bool ToLeft()
        {
            if (selectIndex == 0)
            {
                return false;
            }
            if (selectIndex > 0)
            {
                selectIndex--;

                //当新被选中的场景选中之后，对应depth进行改变
                squares[selectIndex].GetComponent<Animation>().Play("UISquare_LeftToCenter");
                // Depth 8 puts the new centre in front, neighbours use 7, and the square leaving
                // the view uses 6.
                squares[selectIndex].GetComponent<UIPanel>().depth = 8;

                //左边的相邻物体设置为右
                squares[selectIndex + 1].GetComponent<Animation>().Play("UISquare_CenterToRight");
                squares[selectIndex + 1].GetComponent<UIPanel>().depth = 7;

                // The square two to the right of the new centre leaves the view. If one of its
                // clips is still playing, its transform is first set to the pose the code pairs
                // with that clip: the centre (0,0,-120) at scale 1 for the ...ToCenter clips, or
                // the side (±140,6,-105) at scale 0.618 for the side clips. Then it is
                // deactivated, so at most three squares around the selection stay active.
                if (selectIndex + 2 <= squares.Length - 1)
                {
                    squares[selectIndex + 2].GetComponent<UIPanel>().depth = 6;
                    if (squares[selectIndex + 2].GetComponent<Animation>().isPlaying)
                    {
                        if (squares[selectIndex + 2].GetComponent<Animation>().IsPlaying("UISquare_LeftToCenter"))
                        {
                            squares[selectIndex + 2].transform.localPosition = new Vector3(0, 0, -120);
                            squares[selectIndex + 2].transform.localScale = new Vector3(1, 1, 1);
                        }
                        if (squares[selectIndex + 2].GetComponent<Animation>().IsPlaying("UISquare_RightToCenter"))
                        {
                            squares[selectIndex + 2].transform.localPosition = new Vector3(0, 0, -120);
                            squares[selectIndex + 2].transform.localScale = new Vector3(1, 1, 1);
                        }
                        if (squares[selectIndex + 2].GetComponent<Animation>().IsPlaying("UISquare_CenterToRight"))
                        {
                            squares[selectIndex + 2].transform.localPosition = new Vector3(140, 6, -105);
                            squares[selectIndex + 2].transform.localScale = new Vector3(0.618f, 0.618f, 0.618f);
                        }
                        if (squares[selectIndex + 2].GetComponent<Animation>().IsPlaying("UISquare_CenterToLeft"))
                        {
                            squares[selectIndex + 2].transform.localPosition = new Vector3(-140, 6, -105);
                            squares[selectIndex + 2].transform.localScale = new Vector3(0.618f, 0.618f, 0.618f);
                        }
                    }
                    squares[selectIndex + 2].SetActive(false);
                }
                // The new left neighbour is activated with no animation played, so it appears in
                // whatever pose it had when it was hidden.
                if (selectIndex - 1 >= 0)
                {
                    squares[selectIndex - 1].SetActive(true);
                    squares[selectIndex - 1].GetComponent<UIPanel>().depth = 7;
                }
            }
            if (selectIndex == 0)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Mirror of ToLeft. It returns false when already at the last index or when the move
        /// reaches it. Example: with 4 squares, index 2 to 3 returns false.
        /// </summary>
        public bool ToRight()
        {
            if (selectIndex == squares.Length - 1)
            {
                return false;
            }
            if (selectIndex < squares.Length - 1)
            {
                selectIndex++;

                //当新被选中的场景选中之后，对应depth进行改变
                squares[selectIndex].GetComponent<Animation>().Play("UISquare_RightToCenter");
                squares[selectIndex].GetComponent<UIPanel>().depth = 8;

                //右边的相邻物体设置位左边
                squares[selectIndex - 1].GetComponent<Animation>().Play("UISquare_CenterToLeft");
                squares[selectIndex - 1].GetComponent<UIPanel>().depth = 7;

                // The square two to the left of the new centre is set to its clip's end pose if
                // still animating, then hidden.
                if (selectIndex - 2 >= 0)
                {
                    squares[selectIndex - 2].GetComponent<UIPanel>().depth = 6;
                    if (squares[selectIndex - 2].GetComponent<Animation>().isPlaying)
                    {
                        if (squares[selectIndex - 2].GetComponent<Animation>().IsPlaying("UISquare_LeftToCenter"))
                        {
                            squares[selectIndex - 2].transform.localPosition = new Vector3(0, 0, -120);
                            squares[selectIndex - 2].transform.localScale = new Vector3(1, 1, 1);
                        }
                        if (squares[selectIndex - 2].GetComponent<Animation>().IsPlaying("UISquare_RightToCenter"))
                        {
                            squares[selectIndex - 2].transform.localPosition = new Vector3(0, 0, -120);
                            squares[selectIndex - 2].transform.localScale = new Vector3(1, 1, 1);
                        }
                        if (squares[selectIndex - 2].GetComponent<Animation>().IsPlaying("UISquare_CenterToRight"))
                        {
                            squares[selectIndex - 2].transform.localPosition = new Vector3(140, 6, -105);
                            squares[selectIndex - 2].transform.localScale = new Vector3(0.618f, 0.618f, 0.618f);
                        }
                        if (squares[selectIndex - 2].GetComponent<Animation>().IsPlaying("UISquare_CenterToLeft"))
                        {
                            squares[selectIndex - 2].transform.localPosition = new Vector3(-140, 6, -105);
                            squares[selectIndex - 2].transform.localScale = new Vector3(0.618f, 0.618f, 0.618f);
                        }
                    }
                    squares[selectIndex - 2].SetActive(false);
                }
                // The new right neighbour is shown unanimated with neighbour depth 7.
                if (selectIndex + 1 <= squares.Length - 1)
                {
                    squares[selectIndex + 1].SetActive(true);
                    squares[selectIndex + 1].GetComponent<UIPanel>().depth = 7;
                }
            }
            if (selectIndex == squares.Length - 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills one square's lock sprite and labels from the string table entry for its scene's
        /// level name. It returns early, leaving the square unchanged, when the square is null or
        /// the scene has no entry.
        /// </summary>
        public void DisplayLevelInfo(int nSelectIndex)
        {
            GameObject go = squares[nSelectIndex];
            if (go == null)
            {
                return;
            }
            GameSceneType scenetype = squares[nSelectIndex].GetComponent<HoloMapEvent>().type;
            string strlevelname = Game.Instance().GameSceneManager.GetSceneLevelName((uint)scenetype);
            StringTable.ItemInfo itemInfo = Game.Instance().TableManager._Table.GetItemInfo(strlevelname);
            if (itemInfo == null)
            {
                return;
            }
            // When the entry requires an item (non-empty GUID and a count above zero), an
            // ItemInfoRequest packet carrying that GUID is sent. A request goes out on every call
            // for such a scene.
            if (itemInfo != null && itemInfo.itemStrGuid.Length > 0 && itemInfo.itemNum > 0)
            {
                NetPacket_String itemget = new NetPacket_String((ushort)NetPacketDef.ItemInfoRequest);
                itemget.strValue = itemInfo.itemStrGuid;
                Game.Instance().SendPacket(itemget);
            }
            bool isSceneOpen = IsSceneOpen(nSelectIndex);
            bool isSceneCanOpen = IsSceneCanOpen(nSelectIndex);

            UISprite[] uisprite = go.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite u in uisprite)
            {
                if (u.name == "Sprite_Lock")
                {
                    // The lock is only ever hidden here, never shown again, so it stays hidden
                    // once the scene is open or can be opened.
                    if (isSceneOpen || isSceneCanOpen)
                    {
                        u.gameObject.SetActive(false);
                    }
                }
                // The label sprite is enabled only for scenes already open and is never disabled
                // by this method.
                if (u.name == "Sprite_Label" && isSceneOpen)
                    u.enabled = true;
            }

            UILabel[] labels = go.GetComponentsInChildren<UILabel>(true);
            foreach (UILabel u in labels)
            {
                if (u.name == "Label_Name")
                {
                    u.text = itemInfo.name;
                }
                if (u.name == "Label_Description")
                {
                    u.text = itemInfo.desc;
                }
                if (u.name == "Label_UnlockCondition")
                {
                    u.text = itemInfo.unlockCondition;
                }
                // State text is empty for open scenes. Otherwise it is green text saying the
                // unlock condition is met and OK opens the scene, or text saying the condition is
                // not met.
                if (u.name == "Label_State")
                {
                    u.text = string.Empty;
                    if (!isSceneOpen)
                    {
                        if (isSceneCanOpen)
                        {
                            u.color = new Color(0, 1, 0);
                            u.text = "开启条件已达成,按OK键开启并进入场景";
                        }
                        else
                            u.text = "开启条件未达成";
                    }
                }
            }
        }

        /// <summary>
        /// Checks unlock requirements for a square's scene. It returns false when the unit manager
        /// has no SceneOpen data and true when the scene has no table entry. Otherwise each
        /// requirement must pass: the required item held (through SceneOpen.IsHaveItem), money of
        /// at least moneyNum and gold of at least goldNum. A requirement of zero skips its check.
        /// Example: moneyNum 100 with nMoney 80 gives false.
        /// </summary>
        public bool IsSceneCanOpen(int nSelectIndex)
        {
            if (Game.Instance().UnitManager.SceneOpen != null)
            {
                GameSceneType scenetype = squares[nSelectIndex].GetComponent<HoloMapEvent>().type;
                string strlevelname = Game.Instance().GameSceneManager.GetSceneLevelName((uint)scenetype);
                StringTable.ItemInfo itemInfo = Game.Instance().TableManager._Table.GetItemInfo(strlevelname);
                if (itemInfo == null)
                {
                    return true;
                }
                if (itemInfo != null && itemInfo.itemStrGuid.Length > 0 && itemInfo.itemNum > 0)
                {
                    // If the SceneOpen object is not of type SceneOpen, an item requirement counts
                    // as unmet.
                    SceneOpen scene = Game.Instance().UnitManager.SceneOpen as SceneOpen;
                    if (scene == null)
                    {
                        return false;
                    }
                    ItemInfo ii = new ItemInfo();
                    ii.strItemGuid = itemInfo.itemStrGuid;
                    ii.nItemNum = (int)itemInfo.itemNum;
                    if (!scene.IsHaveItem(ii))
                        return false;
                }
                if (itemInfo.moneyNum > 0 && Game.Instance().CharacterManager.ChiefPlayerProperty.nMoney < itemInfo.moneyNum)
                {
                    return false;
                }
                if (itemInfo.goldNum > 0 && Game.Instance().CharacterManager.ChiefPlayerProperty.nGold < itemInfo.goldNum)
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// A scene counts as open only when SceneOpen data of type SceneOpen lists its level name.
        /// In every other case the result is false.
        /// </summary>
        public bool IsSceneOpen(int nSelectIndex)
        {
            if (Game.Instance().UnitManager.SceneOpen != null)
            {
                GameSceneType scenetype = squares[nSelectIndex].GetComponent<HoloMapEvent>().type;
                string strlevelname = Game.Instance().GameSceneManager.GetSceneLevelName((uint)scenetype);
                SceneOpen scene = Game.Instance().UnitManager.SceneOpen as SceneOpen;
                if (scene != null)
                {
                    return scene.IsExist(strlevelname);
                }
            }

            return false;
        }
        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseUI(this.UIType);

            // The hover target is reset before its static reference is cleared, and then the holo
            // map objects are shown again.
            HoloMapControllerV2.selectHoverTarget.Reset();
            HoloMapControllerV2.selectHoverTarget = null;
            HoloMapControllerV2.ShowObj();
        }
        public override void ResetUI()
        {
            base.ResetUI();
            // Destroying the object triggers OnDestroy, which unregisters both key handlers.
            Destroy(this.gameObject);
        }

    }
}
