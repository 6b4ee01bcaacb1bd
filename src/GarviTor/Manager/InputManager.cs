/*
 * Converts input from three sources into GameKey events on two public C# events: the VelneLor
 * stick manager's static press and release events, polled Android gamepad axes and buttons, and
 * polled desktop keyboard and mouse. Initialize must run once to hook the stick events, and
 * ProcessKeyPressed must be called each frame for the polled sources. VelneLorKeyStay is shared
 * between the stick handlers and the desktop path. lastPressedGameKey records the last key sent
 * through the pressed event, which lets the Android path send GK_AllKeyRelease once per idle
 * period instead of on every frame.
 */
using System;
using UnityEngine;


namespace GarviTor.Manager
{
    /// <summary>
    /// Turns VelneLor stick events, Android gamepad axes and buttons, and desktop keyboard and mouse
    /// input into GameKey press and release events. Subscribers should treat GK_AllKeyRelease
    /// arriving through the pressed event as "nothing held".
    /// </summary>
    public sealed class InputManager
    {
        /// <summary>
        /// Raised with the mapped key when a press is detected. Handlers are invoked directly after
        /// a null check, so a subscriber that throws stops the rest of that frame's or that event's
        /// processing.
        /// </summary>
        public event Delegate_OnGameKeyPressed EvnOnGameKeyPressed;
        /// <summary>
        /// Raised when a key goes up. Stick arrow and center releases arrive here as
        /// GK_AllKeyRelease rather than as the arrow key, while Menu, Ok and Back arrive as
        /// themselves; the Android path never raises it for arrows.
        /// </summary>
        public event Delegate_OnGameKeyRelease EvnOnGameKeyRelease;

        /// <summary>
        /// The first twelve members are key-down codes and the next twelve are the matching key-up
        /// codes in the same order, so BFK_KeyUp_Up is 12 and BFK_KeyUp_D is 23; Unknown is 24. The
        /// handlers pair them by explicit comparison, not by this offset.
        /// </summary>
        public enum VelneLorKey
        {
            BFK_Up = 0,
            BFK_Down,
            BFK_Left,
            BFK_Right,
            BFK_Center,
            BFK_Ok,
            BFK_Back,
            BFK_Menu,
            BFK_A,
            BFK_B,
            BFK_C,
            BFK_D,

            BFK_KeyUp_Up,
            BFK_KeyUp_Down,
            BFK_KeyUp_Left,
            BFK_KeyUp_Right,
            BFK_KeyUp_Center,
            BFK_KeyUp_Ok,
            BFK_KeyUp_Back,
            BFK_KeyUp_Menu,
            BFK_KeyUp_A,
            BFK_KeyUp_B,
            BFK_KeyUp_C,
            BFK_KeyUp_D,
            Unknown,
        }

        /// <summary>
        /// Every real key is one bit, from GK_ArrowUp = 1 to GK_AllKeyRelease = 256. Unknown is
        /// 257, which shares bits with GK_ArrowUp and GK_AllKeyRelease, so this class compares
        /// GameKey values only with == and never with flag tests.
        /// </summary>
        [System.FlagsAttribute]
        public enum GameKey
        {
            GK_ArrowUp = 1 << 0,
            GK_ArrowDown = 1 << 1,
            GK_ArrowLeft = 1 << 2,
            GK_ArrowRight = 1 << 3,
            GK_ArrowCenter = 1 << 4,
            GK_Menu = 1 << 5,
            GK_Ok = 1 << 6,
            GK_Back = 1 << 7,
            GK_AllKeyRelease = 1 << 8,
            Unknown = (1 << 8) + 1,
        };

        /// <summary>
        /// Arms the Android stick. While true, the next deflection past 0.5 sends one arrow, after
        /// which it stays false until both axes return inside ±0.3. The gap between 0.3 and 0.5
        /// keeps a stick hovering near the threshold from sending repeated arrows.
        /// </summary>
        private bool joystickPressEnable = true;
        /// <summary>
        /// Last key sent through the pressed event; button releases on Android also write it. The
        /// Android path checks it so GK_AllKeyRelease is sent only once after input stops. It
        /// starts as Unknown, so the first idle frame sends one.
        /// </summary>
        private GameKey lastPressedGameKey = GameKey.Unknown;


        private VelneLorKey currentVelneLorKeyStatus = VelneLorKey.Unknown;
        

        /// <summary>
        /// Holds the VelneLor key currently held, or Unknown. Only one stick key is tracked at a
        /// time. The desktop path stays silent while this is set, so the two devices do not
        /// double-fire.
        /// </summary>
        public VelneLorKey VelneLorKeyStay = VelneLorKey.Unknown;

        public VelneLorKey VelneLorKeyStatus
        {
            get { return currentVelneLorKeyStatus; }
            set { this.currentVelneLorKeyStatus = value; }
        }

        /// <summary>
        /// Each handler is removed before it is added. Removing a delegate that is not subscribed
        /// does nothing, so calling Initialize again keeps a single subscription from this instance
        /// instead of doubling every callback.
        /// </summary>
        public void Initialize()
        {
            VelneLorZeemoteManager.EvnVelneLorStickButtonPressed -= new Delegate_VelneLorStick_ButtonPressed(this.HandleEvnVelneLorStickButtonPressed);
            VelneLorZeemoteManager.EvnVelneLorStickButtonPressed += new Delegate_VelneLorStick_ButtonPressed(this.HandleEvnVelneLorStickButtonPressed);

            VelneLorZeemoteManager.EvnVelneLorStickButtonRelease -= new Delegate_VelneLorStick_ButtonRelease(this.HandleEvnVelneLorStickButtonRelease);
            VelneLorZeemoteManager.EvnVelneLorStickButtonRelease += new Delegate_VelneLorStick_ButtonRelease(this.HandleEvnVelneLorStickButtonRelease);
        }

        /// <summary>
        /// Acts only when the released key is the key-up twin of the key in VelneLorKeyStay. Any
        /// other release is ignored and leaves VelneLorKeyStay untouched, including one that
        /// arrives after a newer press has already replaced the held key. A, B, C and D are never
        /// held here, so their releases always fall through.
        /// </summary>
        void HandleEvnVelneLorStickButtonRelease(VelneLorKey key)
        {
            if ((VelneLorKeyStay == VelneLorKey.BFK_Up && key == VelneLorKey.BFK_KeyUp_Up) ||
                (VelneLorKeyStay == VelneLorKey.BFK_Down && key == VelneLorKey.BFK_KeyUp_Down) ||
                (VelneLorKeyStay == VelneLorKey.BFK_Left && key == VelneLorKey.BFK_KeyUp_Left) ||
                (VelneLorKeyStay == VelneLorKey.BFK_Right && key == VelneLorKey.BFK_KeyUp_Right) ||
                (VelneLorKeyStay == VelneLorKey.BFK_Center && key == VelneLorKey.BFK_KeyUp_Center) ||
                (VelneLorKeyStay == VelneLorKey.BFK_Menu && key == VelneLorKey.BFK_KeyUp_Menu) ||
                (VelneLorKeyStay == VelneLorKey.BFK_Ok && key == VelneLorKey.BFK_KeyUp_Ok) ||
                (VelneLorKeyStay == VelneLorKey.BFK_Back && key == VelneLorKey.BFK_KeyUp_Back))
            {
                GameKey gameKey = GameKey.Unknown;

                switch (key)
                {
                    // Arrow and center releases report GK_AllKeyRelease twice: first through the
                    // pressed event, recorded in lastPressedGameKey, and then through the release
                    // event below. Example: with BFK_Left held, BFK_KeyUp_Left sends
                    // pressed(GK_AllKeyRelease), then release(GK_AllKeyRelease), then clears
                    // VelneLorKeyStay.
                    case VelneLorKey.BFK_KeyUp_Up:
                        gameKey = GameKey.GK_AllKeyRelease;

                        //添加 All Key Press 事件
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(gameKey);
                            lastPressedGameKey = gameKey;
                        }
                        break;
                    case VelneLorKey.BFK_KeyUp_Down:
                        gameKey = GameKey.GK_AllKeyRelease;
                        //添加 All Key Press 事件
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(gameKey);
                            lastPressedGameKey = gameKey;
                        }
                        break;
                    case VelneLorKey.BFK_KeyUp_Left:
                        gameKey = GameKey.GK_AllKeyRelease;
                        //添加 All Key Press 事件
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(gameKey);
                            lastPressedGameKey = gameKey;
                        }
                        break;
                    case VelneLorKey.BFK_KeyUp_Right:
                        gameKey = GameKey.GK_AllKeyRelease;
                        //添加 All Key Press 事件
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(gameKey);
                            lastPressedGameKey = gameKey;
                        }
                        break;
                    case VelneLorKey.BFK_KeyUp_Center:
                        gameKey = GameKey.GK_AllKeyRelease;
                        //添加 All Key Press 事件
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(gameKey);
                            lastPressedGameKey = gameKey;
                        }
                        break;
                    // Menu, Ok and Back release as their own key and send nothing through the
                    // pressed event.
                    case VelneLorKey.BFK_KeyUp_Menu:
                        gameKey = GameKey.GK_Menu;
                        break;
                    case VelneLorKey.BFK_KeyUp_Ok:
                        gameKey = GameKey.GK_Ok;
                        break;
                    case VelneLorKey.BFK_KeyUp_Back:
                        gameKey = GameKey.GK_Back;
                        break;
                    default: break;
                }
                //抬键事件触发
                if (gameKey != GameKey.Unknown)
                {
                    if (EvnOnGameKeyRelease != null)
                    {
                        EvnOnGameKeyRelease(gameKey);
                    }
                    Debug.Log("=====" + VelneLorKeyStay + " Up!");
                    VelneLorKeyStay = VelneLorKey.Unknown;
                }
            }
        }

        /// <summary>
        /// Tracks one held stick key. A repeat of the held key is dropped, while a different key
        /// first ends the held one exactly as the release handler would and then sends the new key.
        /// Example: with BFK_Up held, BFK_Right sends pressed(GK_AllKeyRelease),
        /// release(GK_AllKeyRelease), pressed(GK_ArrowRight) and leaves VelneLorKeyStay at
        /// BFK_Right.
        /// </summary>
        void HandleEvnVelneLorStickButtonPressed(VelneLorKey key)
        {
            // Drops a second press of the key already held, so subscribers see one press per hold.
            if (VelneLorKeyStay == key)
            {
                return;
            }
            else if (VelneLorKeyStay != VelneLorKey.Unknown)
            {
                // Any incoming key other than the held one ends the hold. This includes a key-up
                // code or A to D, which map to nothing below, so such an event leaves nothing
                // held.
                GameKey gameKey = InputManager.GameKey.Unknown;	//Key for a game

                switch (VelneLorKeyStay)
                {
                    case VelneLorKey.BFK_Up:
                        gameKey = InputManager.GameKey.GK_AllKeyRelease;

                        //添加 All Key Press 事件
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(gameKey);
                            lastPressedGameKey = gameKey;
                        }
                        break;
                    case VelneLorKey.BFK_Down:
                        gameKey = InputManager.GameKey.GK_AllKeyRelease;
                        //添加 All Key Press 事件
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(gameKey);
                            lastPressedGameKey = gameKey;
                        }
                        break;
                    case VelneLorKey.BFK_Left:
                        gameKey = InputManager.GameKey.GK_AllKeyRelease;
                        //添加 All Key Press 事件
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(gameKey);
                            lastPressedGameKey = gameKey;
                        }
                        break;
                    case VelneLorKey.BFK_Right:
                        gameKey = InputManager.GameKey.GK_AllKeyRelease;
                        //添加 All Key Press 事件
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(gameKey);
                            lastPressedGameKey = gameKey;
                        }
                        break;
                    case VelneLorKey.BFK_Center:
                        gameKey = InputManager.GameKey.GK_AllKeyRelease;
                        //添加 All Key Press 事件
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(gameKey);
                            lastPressedGameKey = gameKey;
                        }
                        break;
                    case VelneLorKey.BFK_Menu:
                        gameKey = InputManager.GameKey.GK_Menu;
                        break;
                    case VelneLorKey.BFK_Ok:
                        gameKey = InputManager.GameKey.GK_Ok;
                        break;
                    case VelneLorKey.BFK_Back:
                        gameKey = InputManager.GameKey.GK_Back;
                        break;
                    default: break;
                }

                if (gameKey != InputManager.GameKey.Unknown)
                {
                    //抬键事件触发
                    if (EvnOnGameKeyRelease != null)
                    {
                        EvnOnGameKeyRelease(gameKey);
                    }
                    Debug.Log("=====" + VelneLorKeyStay + " Up!");
                    VelneLorKeyStay = VelneLorKey.Unknown;
                }
            }

            // The local shares the enum's name. C# resolves GameKey.X to the enum members either
            // way, so the switch below assigns enum constants.
            GameKey GameKey = GameKey.Unknown;	//Key for a game

            switch (key)
            {
                case VelneLorKey.BFK_Up:
                    GameKey = GameKey.GK_ArrowUp;
                    break;
                case VelneLorKey.BFK_Down:
                    GameKey = GameKey.GK_ArrowDown;
                    break;
                case VelneLorKey.BFK_Left:
                    GameKey = GameKey.GK_ArrowLeft;
                    break;
                case VelneLorKey.BFK_Right:
                    GameKey = GameKey.GK_ArrowRight;
                    break;
                // Pressing center sends GK_AllKeyRelease as a press, the same signal its release
                // sends, while BFK_Center is still recorded as held.
                case VelneLorKey.BFK_Center:
                    GameKey = GameKey.GK_AllKeyRelease;
                    break;

                case VelneLorKey.BFK_Menu:
                    GameKey = GameKey.GK_Menu;
                    break;
                case VelneLorKey.BFK_Ok:
                    GameKey = GameKey.GK_Ok;
                    break;
                case VelneLorKey.BFK_Back:
                    GameKey = GameKey.GK_Back;
                    break;
                // Key-up codes and A to D map to Unknown, so no event is sent and VelneLorKeyStay
                // is not set.
                default: break;
            }

            if (GameKey != GameKey.Unknown)
            {
                //按键事件触发
                if (EvnOnGameKeyPressed != null)
                {
                    EvnOnGameKeyPressed(GameKey);
                    lastPressedGameKey = GameKey;
                }

                // Set even when no subscriber exists, so hold tracking and the desktop suppression
                // work regardless of listeners.
                VelneLorKeyStay = key;

                Debug.Log("========" + VelneLorKeyStay + " Down!");            
            }
        }

        /// <summary>
        /// Call this once per frame. Android polls the gamepad only while the VelneLor controller is
        /// off. iPhone has no polling here. All other platforms poll the keyboard and mouse.
        /// </summary>
        public void ProcessKeyPressed()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (!VelneLorZeemoteManager.velneLorControllerEnable)
                {
                    // Axis names come from the project's Unity input settings, and each value
                    // ranges from -1 to 1; positive vertical is treated as up.
                    float joystickHorizontal = Input.GetAxis("HorizontalCommon");
                    float joystickVertical = Input.GetAxis("VerticalCommon");

                    // Dead zone: both axes strictly inside ±0.3 re-arm the stick. If nothing is
                    // held and the last press sent was not GK_AllKeyRelease, one GK_AllKeyRelease
                    // is sent; the lastPressedGameKey check stops it from repeating on every idle
                    // frame. Example: after ArrowUp, centring the stick sends GK_AllKeyRelease
                    // once, and later idle frames send nothing.
                    if (joystickVertical > -0.3f && joystickVertical < 0.3f && joystickHorizontal > -0.3f && joystickHorizontal < 0.3f)
                    {
                        joystickPressEnable = true;

                        if (!Input.anyKey && EvnOnGameKeyPressed != null && lastPressedGameKey != GameKey.GK_AllKeyRelease)
                        {
                            EvnOnGameKeyPressed(GameKey.GK_AllKeyRelease);
                            lastPressedGameKey = GameKey.GK_AllKeyRelease;
                            
                        }
                    }

                    // Fire threshold, higher than the 0.3 re-arm bound. The checks run right,
                    // left, up, down, and each one clears the latch, so a frame sends at most one
                    // arrow. Example: h = 0.7 and v = 0.6 sends only GK_ArrowRight, and no further
                    // arrow follows until both axes fall back inside ±0.3. Arrows get no release
                    // event on this path.
                    float enable = 0.5f;

                    if (joystickPressEnable && joystickHorizontal > enable)
                    {
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(GameKey.GK_ArrowRight);
                            lastPressedGameKey = GameKey.GK_ArrowRight;
                        }

                        joystickPressEnable = false;
                    }
                    if (joystickPressEnable && joystickHorizontal < -enable)
                    {
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(GameKey.GK_ArrowLeft);
                            lastPressedGameKey = GameKey.GK_ArrowLeft;
                        }

                        joystickPressEnable = false;
                    }
                    if (joystickPressEnable && joystickVertical > enable)
                    {
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(GameKey.GK_ArrowUp);
                            lastPressedGameKey = GameKey.GK_ArrowUp;
                        }

                        joystickPressEnable = false;
                    }
                    if (joystickPressEnable && joystickVertical < -enable)
                    {
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(GameKey.GK_ArrowDown);
                            lastPressedGameKey = GameKey.GK_ArrowDown;
                        }

                        joystickPressEnable = false;
                    }

                    // Buttons map directly, with no latch: down sends a press and up sends a
                    // release for Menu, Ok and Back.
                    if (Input.GetButtonDown("MenuJoystick"))
                    {
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(GameKey.GK_Menu);
                            lastPressedGameKey = GameKey.GK_Menu;
                        }
                    }
                    if (Input.GetButtonUp("MenuJoystick"))
                    {
                        if (EvnOnGameKeyRelease != null)
                        {
                            EvnOnGameKeyRelease(GameKey.GK_Menu);
                            // Recording the released key moves lastPressedGameKey away from
                            // GK_AllKeyRelease, so the idle check at the end of this frame can
                            // send GK_AllKeyRelease once the button is up.
                            lastPressedGameKey = GameKey.GK_Menu;
                        }
                    }

                    if (Input.GetButtonDown("ConfirmJoystick"))
                    {
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(GameKey.GK_Ok);
                            lastPressedGameKey = GameKey.GK_Ok;
                        }
                    }
                    if (Input.GetButtonUp("ConfirmJoystick"))
                    {
                        if (EvnOnGameKeyRelease != null)
                        {
                            EvnOnGameKeyRelease(GameKey.GK_Ok);
                            lastPressedGameKey = GameKey.GK_Ok;
                        }
                    }

                    if (Input.GetButtonDown("BackJoystick"))
                    {
                        if (EvnOnGameKeyPressed != null)
                        {
                            EvnOnGameKeyPressed(GameKey.GK_Back);
                            lastPressedGameKey = GameKey.GK_Back;
                        }
                    }
                    if (Input.GetButtonUp("BackJoystick"))
                    {
                        if (EvnOnGameKeyRelease != null)
                        {
                            EvnOnGameKeyRelease(GameKey.GK_Back);
                            lastPressedGameKey = GameKey.GK_Back;
                        }
                    }

                    // Second idle check, run after the buttons. It catches a button released this
                    // frame, because the dead-zone check above ran before lastPressedGameKey
                    // changed. Example: with the stick centred, releasing Menu sends
                    // release(GK_Menu) and then pressed(GK_AllKeyRelease) in the same frame.
                    // Because the latch must also be armed, nothing is reported while the stick is
                    // still deflected after an arrow.
                    if (!Input.anyKey &&joystickPressEnable && lastPressedGameKey != GameKey.GK_AllKeyRelease && EvnOnGameKeyPressed != null)
                    {
                        EvnOnGameKeyPressed(GameKey.GK_AllKeyRelease);
                        lastPressedGameKey = GameKey.GK_AllKeyRelease;
                        
                    }
                }
            }
            else if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                // While a VelneLor key is held, all keyboard and mouse input is ignored for the
                // frame, including releases.
                if (VelneLorKeyStay != VelneLorKey.Unknown)
                {
                    return;
                }
                // W and the up arrow share one branch, so pressing both in the same frame sends a
                // single GK_ArrowUp.
                if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                {
                    if (EvnOnGameKeyPressed != null)
                    {
                        EvnOnGameKeyPressed(GameKey.GK_ArrowUp);
                        lastPressedGameKey = GameKey.GK_ArrowUp;
                    }
                        
                }
                if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
                {
                    if (EvnOnGameKeyPressed != null)
                    {
                        EvnOnGameKeyPressed(GameKey.GK_ArrowDown);
                        lastPressedGameKey = GameKey.GK_ArrowDown;
                    }
                }
                if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    if (EvnOnGameKeyPressed != null)
                    {
                        EvnOnGameKeyPressed(GameKey.GK_ArrowLeft);
                        lastPressedGameKey = GameKey.GK_ArrowLeft;
                    }
                        
                }
                if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
                {
                    if (EvnOnGameKeyPressed != null)
                    {
                        EvnOnGameKeyPressed(GameKey.GK_ArrowRight);
                        lastPressedGameKey = GameKey.GK_ArrowRight;
                    }
                }

                if (Input.GetKeyDown(KeyCode.J))
                {
                    if (EvnOnGameKeyPressed != null)
                    {
                        EvnOnGameKeyPressed(GameKey.GK_Menu);
                        lastPressedGameKey = GameKey.GK_Menu;
                    }
                }
                if (Input.GetKeyDown(KeyCode.K))
                {
                    if (EvnOnGameKeyPressed != null)
                    {
                        EvnOnGameKeyPressed(GameKey.GK_Ok);
                        lastPressedGameKey = GameKey.GK_Ok;
                    }
                }
                if ((Input.GetKeyDown(KeyCode.L)))
                {
                    if (EvnOnGameKeyPressed != null)
                    {
                        EvnOnGameKeyPressed(GameKey.GK_Back);
                        lastPressedGameKey = GameKey.GK_Back;
                    }
                }
                // Mouse buttons duplicate the keys: left matches K (Ok), right matches L (Back)
                // and middle matches J (Menu). They do not update lastPressedGameKey.
                if (Input.GetMouseButtonDown(0))
                {
                    if (EvnOnGameKeyPressed != null)
                        EvnOnGameKeyPressed(GameKey.GK_Ok);
                }
                if (Input.GetMouseButtonDown(1))
                {
                    if (EvnOnGameKeyPressed != null)
                        EvnOnGameKeyPressed(GameKey.GK_Back);
                }
                if (Input.GetMouseButtonDown(2))
                {
                    if (EvnOnGameKeyPressed != null)
                        EvnOnGameKeyPressed(GameKey.GK_Menu);
                }

                if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
                {
                    if (EvnOnGameKeyRelease != null)
                        EvnOnGameKeyRelease(GameKey.GK_ArrowUp);
                }
                if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
                {
                    if (EvnOnGameKeyRelease != null)
                        EvnOnGameKeyRelease(GameKey.GK_ArrowDown);
                }
                if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
                {
                    if (EvnOnGameKeyRelease != null)
                        EvnOnGameKeyRelease(GameKey.GK_ArrowLeft);
                }
                if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
                {
                    if (EvnOnGameKeyRelease != null)
                        EvnOnGameKeyRelease(GameKey.GK_ArrowRight);
                }
                // Unlike the Android path, there is no lastPressedGameKey check, so
                // GK_AllKeyRelease goes through the pressed event on every frame with nothing
                // held. It is sent before the J, K, L and mouse release checks, so releasing J
                // alone yields pressed(GK_AllKeyRelease) before release(GK_Menu) in that frame.
                if (!Input.anyKey)
                {
                    if (EvnOnGameKeyPressed != null)
                    {
                        EvnOnGameKeyPressed(GameKey.GK_AllKeyRelease);
                        lastPressedGameKey = GameKey.GK_AllKeyRelease;
                    }
                }

                if (Input.GetKeyUp(KeyCode.J))
                {
                    if (EvnOnGameKeyRelease != null)
                        EvnOnGameKeyRelease(GameKey.GK_Menu);
                }
                if (Input.GetKeyUp(KeyCode.K))
                {
                    if (EvnOnGameKeyRelease != null)
                        EvnOnGameKeyRelease(GameKey.GK_Ok);
                }
                if ((Input.GetKeyUp(KeyCode.L)))
                {
                    if (EvnOnGameKeyRelease != null)
                        EvnOnGameKeyRelease(GameKey.GK_Back);
                }
                if (Input.GetMouseButtonUp(0))
                {
                    if (EvnOnGameKeyRelease != null)
                        EvnOnGameKeyRelease(GameKey.GK_Ok);
                }
                if (Input.GetMouseButtonUp(1))
                {
                    if (EvnOnGameKeyRelease != null)
                        EvnOnGameKeyRelease(GameKey.GK_Back);
                }
                if (Input.GetMouseButtonUp(2))
                {
                    if (EvnOnGameKeyRelease != null)
                        EvnOnGameKeyRelease(GameKey.GK_Menu);}
            }
        }
    }
}
