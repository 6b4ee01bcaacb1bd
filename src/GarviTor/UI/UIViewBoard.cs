/*
 * Shows another player's view board. OpenUI unpacks a UI_ViewBoard_Parameter: it stores the target
 * through SetParameter, asks whether that target is the chief player's friend, sets the head icon
 * and voice URL, applies button visibility, and remembers the previous UI. A friend reply for the
 * same target hides or shows the add-friend button. Any visibility change sets updateButtons, and
 * the next Update spreads the visible buttons evenly across their parent widget. Clicks reach
 * OnBoardButtonClicked through UIViewBoardButton and are forwarded, together with the stored
 * target, to the static EvnOnViewBoardButtonClicked. The back and menu keys close the board,
 * returning to the previous UI when one is known.
 */
using GarviTor;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.Unit;

using System.IO;
using GarviTor.Net;

namespace GarviTor.UI
{
    public class UIViewBoard : UIBase
    {
        /// <summary>
        /// Indexed by ViewBoardButtonType values, and entries 0 to 3 are read directly, so at least
        /// four entries are needed.
        /// </summary>
        public UnityEngine.GameObject[] buttons;
        public bool AdjustHeadDirection = true;
        /// <summary>
        /// Starts true so the first Update lays the buttons out.
        /// </summary>
        private bool updateButtons = true;

        /// <summary>
        /// Holds the local file name from GetImageNameByUrl. DealDownHeadTexture compares download
        /// callbacks against it.
        /// </summary>
        private string strImage = string.Empty;


        public UITexture spriteHeadIcon;
        // 当进入留言版之前的界面类型
        private UIType typeLastUI = UIType.UIT_Unknown;

        /// <summary>
        /// The board's target, compared as a string with the name in friend replies.
        /// </summary>
        private object parameter;

        #region delegate and enum types

        /// <summary>
        /// Values match the indices in buttons and are what UIViewBoardButton sends.
        /// </summary>
        public enum ViewBoardButtonType
        {
            VBBT_LeaveAMessage = 0,
            VBBT_Visit = 1,
            VBBT_AddFriend = 2,
            VBBT_PlayMessage = 3,
            Unknown = 4,
        }

        public delegate void Delegate_OnViewBoardButtonClicked(ViewBoardButtonType type, object parameter);
 
        #endregion

        #region static delegates

        // 按钮点击
        public static Delegate_OnViewBoardButtonClicked EvnOnViewBoardButtonClicked = null;

        #endregion


        void Start()
        {
            Game.Instance().MessageProcessor.EvnOnGetIsChiefPlayerFriend += HandleEvnOnGetIsChiefPlayerFriend;
        }

        void OnDestroy()
        {
            Game.Instance().MessageProcessor.EvnOnGetIsChiefPlayerFriend -= HandleEvnOnGetIsChiefPlayerFriend;
        }

        void HandleEvnOnGetIsChiefPlayerFriend(bool isTrue, string strFriendname)
        {
            // Both sides are strings, so this compares text. Replies about other players are
            // ignored. A non-string parameter becomes null and matches only a null name.
            if (parameter as string != strFriendname)
                return;
            if (isTrue)
            {
                // Already friends, so the add-friend button is hidden.
                buttons[2].SetActive(false);

                // Switches to controller navigation and selects the first active button, in array
                // order, that has UIKeyNavigation.
                UICamera.currentScheme = UICamera.ControlScheme.Controller;
                foreach (UnityEngine.GameObject go in buttons)
                {
                    if (go != null && go.activeInHierarchy)
                    {
                        if (go.GetComponent<UIKeyNavigation>() != null)
                        {
                            UICamera.selectedObject = go;
                            break;
                        }
                    }
                }

            }
            else
                buttons[2].SetActive(true);

            // Visibility changed, so the next Update lays the buttons out again.
            updateButtons = true;
        }

        void OnEnable()
        {
            if (AdjustHeadDirection)
            {
                if (transform.parent != null && transform.parent.parent != null)
                {
                    // Turns the board's grandparent to the yaw of the main camera's parent. This
                    // needs the camera to have a parent.
                    if (UnityEngine.GameObject.FindGameObjectWithTag("MainCamera") != null)
                        transform.parent.parent.localEulerAngles = new UnityEngine.Vector3(0.0f, UnityEngine.GameObject.FindGameObjectWithTag("MainCamera").transform.parent.localEulerAngles.y, 0.0f);
                }
            }
        }

        public void SetVisibleButton(bool bShowLeaveAMessage, bool bShowVisit, bool bShowAddFriend, bool bShowPlayMessage)
        {
            // Null entries are skipped. Index order is leave message, visit, add friend, play.
            if (buttons[0] != null)
                buttons[0].SetActive(bShowLeaveAMessage);
            if (buttons[1] != null)
                buttons[1].SetActive(bShowVisit);
            if (buttons[2] != null)
                buttons[2].SetActive(bShowAddFriend);
            if (buttons[3] != null)
                buttons[3].SetActive(bShowPlayMessage);

            updateButtons = true;
        }

        void Update()
        {
            if (updateButtons)
            {
                // Cleared first, so the layout runs once per request.
                updateButtons = false;

                if (buttons[0] != null)
                {
                    UnityEngine.Transform parentObj = buttons[0].transform.parent;
                    if (parentObj != null)
                    {
                        // Counts activeSelf, the button's own flag, regardless of its parents.
                        int nButtonVisibleNum = 0;
                        foreach (UnityEngine.GameObject obj in buttons)
                        {
                            if (obj != null && obj.activeSelf)
                                ++nButtonVisibleNum;
                        }

                        UIWidget parentWidget = parentObj.GetComponent<UIWidget>();
                        if (parentWidget != null)
                        {
                            UnityEngine.Vector2 parentWidgetSize = parentWidget.localSize;
                            UnityEngine.Vector2 buttonWidgetSize = UnityEngine.Vector2.zero;
                            // The first button's sprite width is used for every button. If that
                            // sprite is missing, the width is 0.
                            UISprite buttonWidget = buttons[0].GetComponent<UISprite>();
                            if (buttonWidget != null)
                            {
                                buttonWidgetSize = buttonWidget.localSize;
                            }

                            // Splits the spare width into equal gaps around the buttons. For a
                            // parent of width 800, buttons of width 160 and 3 visible, the gap is
                            // (800-480)/4 = 80, giving centres at -240, 0 and 240.
                            float fGap = (parentWidgetSize.x - buttonWidgetSize.x * nButtonVisibleNum) / (nButtonVisibleNum + 1);
                            int nIndex = 0;
                            float fLeft = parentWidgetSize.x / 2 * -1;
                            foreach (UnityEngine.GameObject obj in buttons)
                            {
                                if (obj != null && obj.activeSelf)
                                {
                                    obj.transform.localPosition = new UnityEngine.Vector3(fLeft + fGap * (nIndex + 1) + buttonWidgetSize.x / 2 + nIndex * buttonWidgetSize.x, 0, 0);
                                    // Switching the object off and on runs its components'
                                    // OnDisable and OnEnable again after the move.
                                    obj.SetActive(false);
                                    obj.SetActive(true);
                                    ++nIndex;
                                }
                            }
                        }

                    }
                }
            }
        }

        #region events

        public void OnBoardButtonClicked(ViewBoardButtonType type)
        {
            // Sends the stored target along with the button type.
            if (EvnOnViewBoardButtonClicked != null)
                EvnOnViewBoardButtonClicked(type, parameter);
        }

        #endregion

        public void SetParameter(object value)
        {
            parameter = value;
            // Also stores the target on ViewBoardLogin.
            Game.Instance().UnitManager.ViewBoardLogin.Parameter = value;
            // The add-friend button asks this player to be friends; the play button asks for their message.
            foreach (GarviTor.UI.Event.UIMakeFriend makeFriend in GetComponentsInChildren<GarviTor.UI.Event.UIMakeFriend>(true))
                makeFriend.FriendName = value as string;
            // The true argument includes inactive children, so hidden buttons also get the name.
            foreach (UIEvent_ReceiveRecording receive in GetComponentsInChildren<UIEvent_ReceiveRecording>(true))
                receive.hostName = value as string;
        }

        public void DealDownHeadTexture(UnityEngine.Texture2D  texHead, string strImageUrl, string strType)
        {
            // Ignores downloads for other images. On a match it unsubscribes, so later downloads
            // cannot replace the icon.
            if (strImageUrl != strImage)
                return;
            Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
            spriteHeadIcon.mainTexture = texHead;
        }

        public void SetIcon(string iconName, string strImageUrl)
        {
            if (spriteHeadIcon != null)
            {
                // An empty URL falls back to the built-in head picture named by iconName.
                if (strImageUrl == string.Empty)
                    spriteHeadIcon.mainTexture = Game.Instance().GetCharacterHeadPic(iconName);
                else
                {
                    strImage = Game.Instance().UnitManager.Image.GetImageNameByUrl(strImageUrl);
                    if (File.Exists(strImage))
                    {
                        byte[] byteTexture = File.ReadAllBytes(strImage);
                        if (byteTexture != null)
                        {
                            // LoadImage replaces the initial 255 by 255 size with the image's own
                            // dimensions.
                            UnityEngine.Texture2D texHead = new UnityEngine.Texture2D(255, 255);
                            texHead.LoadImage(byteTexture);
                            spriteHeadIcon.mainTexture = texHead;
                        }
                    }
                    else
                    {
                        Game.Instance().UnitManager.Image.DoDownload("viewboard", string.Empty, string.Empty, string.Empty, strImageUrl);
                        // Removing before adding leaves exactly one subscription, even if SetIcon
                        // runs several times.
                        Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
                        Game.Instance().UnitManager.Image.EvnDownLoadTexture += DealDownHeadTexture;
                    }
                }
            }
        }

        public void SetVoiceURL(string url)
        {
            Game.Instance().UnitManager.ViewBoardLogin.URL = url;
        }

        public override void OpenUI(UIParameterBase parameter)
        {
            // Expects a UI_ViewBoard_Parameter. Any other type gives null and fails at the next
            // line.
            UI_ViewBoard_Parameter paramter = parameter as UI_ViewBoard_Parameter;

            if (paramter.m_oValue != null)
            {
                SetParameter(paramter.m_oValue);
                // A reply raised on EvnOnGetIsChiefPlayerFriend is handled by
                // HandleEvnOnGetIsChiefPlayerFriend.
                Game.Instance().UnitManager.FriendUnit.GetIsChiefPlayerFriend(paramter.m_oValue as string);
            }
            if (paramter.m_strIconName != null && paramter.m_strIconName != string.Empty)
                SetIcon(paramter.m_strIconName, paramter.m_strImageUrl);
            if (paramter.m_strUrl != null && paramter.m_strUrl != string.Empty)
                SetVoiceURL(paramter.m_strUrl);
            // Visibility from the parameter is applied here. A later friend reply can still hide
            // the add-friend button.
            SetVisibleButton(paramter.m_bShowLeaveAMessage, paramter.m_bShowVisit, paramter.m_bShowAddFriend, paramter.m_bShowPlayMessage);

            // Read by the back and menu handlers to decide where to go.
            typeLastUI = paramter.m_typeLastUI;
            uiRoot.SetActive(true);
        }

        //返回键指向该UI
        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            // Returns to the remembered UI when there is one, otherwise just closes. In both cases
            // the memory is cleared.
            if (typeLastUI != UIType.UIT_Unknown)
                Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, typeLastUI, null, null);
            else
                Game.Instance().UIManager.Controller.CloseUI(UIType);
            typeLastUI = UIType.UIT_Unknown;
        }

        //菜单键指向该UI
        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            // The menu key closes the board only when it was opened from the message info screen.
            if (typeLastUI == UIType.UIT_MessageInfo)
            {
                Game.Instance().UIManager.Controller.CloseUI(UIType);
                typeLastUI = UIType.UIT_Unknown;
            }
        }
    }

    public class UI_ViewBoard_Parameter : UIParameterBase
    {
        public object m_oValue;
        public string m_strIconName;
        public string m_strUrl;
        public bool m_bShowLeaveAMessage;
        public bool m_bShowVisit;
        public bool m_bShowAddFriend;
        public bool m_bShowPlayMessage;
        public string m_strImageUrl;
        public UIType m_typeLastUI;

        /// <summary>
        /// Note the argument order: typeLastUI comes before strImageUrl, unlike the field order.
        /// </summary>
        public UI_ViewBoard_Parameter(object oValue, string strIconName, string strUrl, bool bShowLeaveAMessage,
            bool bShowVisit, bool bShowAddFriend, bool bShowPlayMessage, UIType typeLastUI, string strImageUrl)
        {
            m_oValue = oValue;
            m_strIconName = strIconName;
            m_strUrl = strUrl;
            m_bShowLeaveAMessage = bShowLeaveAMessage;
            m_bShowVisit = bShowVisit;
            m_bShowAddFriend = bShowAddFriend;
            m_bShowPlayMessage = bShowPlayMessage;
            m_typeLastUI = typeLastUI;
            m_strImageUrl = strImageUrl;
        }
    }
}
