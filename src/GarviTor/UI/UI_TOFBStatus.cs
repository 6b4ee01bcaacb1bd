/*
 * In-match status board for the TOFB game. UpdateState handles each game-state change. Prepare,
 * Waiting and Racing each reset every group through ResetStatus, then enable their own group: the
 * countdown with state 0, the waiting group, or the camp card with the countdown. Confirm and
 * Ending change a few sprites without a reset. Each frame, Update turns the limit and start time
 * stored by UpdateState into the countdown label, except during Waiting, where the Wait* methods
 * drive their own ShowTime coroutine. A three-slot rotating message feed and the BossLife-driven
 * boss icons complete the board.
 */
using UnityEngine;
using System.Collections;

namespace GarviTor.UI
{
    public class UI_TOFBStatus : UIBase
	{
		/// <summary>
		/// Sprite names swapped onto the camp card background and the red player-count icon. They
		/// must match sprite names that exist for those UISprites.
		/// </summary>
		public static readonly string STATUS_BOARD_BACKGROUND_BLUE = "UI_SiMingPai_ShengHuaRenDiBan";
		public static readonly string STATUS_BOARD_BACKGROUND_RED = "UI_SiMingPai_PuTongRenDiBan";

		public static readonly string STATUS_BOARD_PLAYER_ICON_RED = "UI_SiMingPai_LingDangRen";
		public static readonly string STATUS_BOARD_PLAYER_ICON_BOSS = "UI_SiMingPai_ShengHuaRen";
		

		// 组件
		public GameObject m_gNumAndTime;
        public UILabel m_labelTime;
        public UILabel m_labelRed;
        public UILabel m_labelRedSum;
        public UILabel m_labelBlue;
        public UILabel m_labelBlueSum;

        // state 0
        public GameObject m_gState0;

        // state 1
        public GameObject m_gState1;
        public UILabel m_labelS1WaitPlayer;
        public UILabel m_labelS1WaitNextGame;
        public UILabel m_labelS1WaitStart;
        public UILabel m_labelS1Num;
        public UILabel m_labelS1GameOver;

        // state 2 3
        public GameObject m_gState_234;
        public UISprite m_spriteS2BackGround;
        public UISprite m_spriteS2Red;
		/// <summary>
		/// Boss-life pips. ShowBossIcon lights _3 at life 1, adds _2 at life 2 and _1 at life 3.
		/// Each may be left unassigned, since every use of them checks for null.
		/// </summary>
		public UISprite m_spriteS2RedBoosMode_1;
		public UISprite m_spriteS2RedBoosMode_2;
		public UISprite m_spriteS2RedBoosMode_3;
        public UISprite m_spriteS2Bule;
        public UISprite m_spriteS3Medicine;
		/// <summary>
		/// Optional. OpenUI sets its sprite only when it is assigned.
		/// </summary>
		public UISprite m_spriteStatusPlayerCountRed;

        public UILabel m_labelS2PlayerName;
        public UISprite m_spriteS4X;

        /// <summary>
        /// Feed slots that AddMessage fills in rotation.
        /// </summary>
        public TOFBMessage m_oMessage0;
        public TOFBMessage m_oMessage1;
        public TOFBMessage m_oMessage2;

        public Color m_colorRed;
        public Color m_colorBlue;

        // 变量
        private int m_nMessageNum = 0;    // 消息列表与位置偏好

        // Time
        private float m_fTime;
        /// <summary>
        /// Countdown length in seconds, set by UpdateState for Prepare and Racing. Together with
        /// m_fTime, the real-time start, it gives the remaining time in UpdateTime.
        /// </summary>
        private float m_fLimitTime;
        /// <summary>
        /// Real seconds elapsed since m_fTime, recomputed each frame by UpdateTime.
        /// </summary>
        private float m_nMyTime;

        // 阵营
        private uint m_uCamp = 0;

        // 当前状态
        private uint m_uState;

        // Boss生命
        private int m_nBossLife = 0;
        /// <summary>
        /// Setting it refreshes the pips at once, but ShowBossIcon changes nothing outside boss
        /// mode.
        /// </summary>
        public int BossLife
        {
            get
            {
                return m_nBossLife;
            }
            set
            {
                m_nBossLife = value;
                ShowBossIcon();
            }
        }

        //=======================================================
        // 重载

        void Update()
        {
            // The number-and-time group is hidden in Waiting, so the countdown label is not
            // updated then.
            if (m_uState == (uint)LogicDefine.TOFBGameStatus.ETGS_Waiting)
            {
                return;
            }

            UpdateTime();
        }

        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="parameter"></param>
        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            // 重置状态
            ResetStatus();

            // 重置消息
            m_oMessage0.Reset();
            m_oMessage1.Reset();
            m_oMessage2.Reset();
            m_nMessageNum = 0;

			if (m_spriteStatusPlayerCountRed != null)
			{
				// The red count icon depends on the activity mode. In any other mode it keeps
				// whatever sprite it had.
				if ( Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode ==(int)TOFBActivityMode.Mode_BossMode)
				{
					m_spriteStatusPlayerCountRed.spriteName = STATUS_BOARD_PLAYER_ICON_BOSS;
				}
				else if ( Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode ==(int)TOFBActivityMode.Mode_Normol)
				{
					m_spriteStatusPlayerCountRed.spriteName = STATUS_BOARD_PLAYER_ICON_RED;
				}
			}
        }

        //=======================================================
        // 功能

		/// <summary>
		/// 重置除了时间的状态
		/// </summary>
        private void ResetStatus()
        {
            // Resets visibility only. The countdown fields m_fTime and m_fLimitTime keep their
            // values.
            m_gNumAndTime.SetActive(false);

            m_gState0.SetActive(false);

            ResetState1();

            ResetState234();
        }

		/// <summary>
		/// 重置状态1
		/// </summary>
        private void ResetState1()
        {
            m_gState1.SetActive(false);
            
            m_labelS1WaitPlayer.gameObject.SetActive(false);
            m_labelS1WaitNextGame.gameObject.SetActive(false);
            m_labelS1WaitStart.gameObject.SetActive(false);
            m_labelS1GameOver.gameObject.SetActive(false);

            m_labelS1Num.text = string.Empty;
        }

		/// <summary>
		/// 重置状态234
		/// </summary>
        private void ResetState234()
        {
            m_gState_234.SetActive(false);

            m_spriteS2Red.gameObject.SetActive(false);
            m_spriteS2Bule.gameObject.SetActive(false);
            m_spriteS3Medicine.gameObject.SetActive(false);

            m_spriteS4X.gameObject.SetActive(false);

            HideBossIcon();
        }

		/// <summary>
		/// 更新时间
		/// </summary>
        private void UpdateTime()
        {
            // realtimeSinceStartup is not affected by timeScale, so the countdown keeps running
            // while the game is paused.
            m_nMyTime = Time.realtimeSinceStartup - m_fTime;
            if ((m_fLimitTime - m_nMyTime) > 0)
            {
                int time = (int)(m_fLimitTime - m_nMyTime);
                // Builds MM:SS digit by digit. For 125 s remaining: 125/600%10=0, 125/60%10=2,
                // 125/10%6=0, 125%10=5, giving "02:05". Once the remaining time is 0 or less, the
                // label keeps its last text.
                m_labelTime.text = string.Empty + (((time / 600) % 10)) + ( (time / 60) % 10) + ":" + ((time / 10) % 6) + (time % 10);
            }
        }

		/// <summary>
		/// 设置阵营
		/// </summary>
		/// <param name="uCamp"></param>
        public void SetCamp(uint uCamp)
        {
            // This only stores the camp. The card changes on the next UpdateState(Racing) or
            // UpdateCampStatusImage call.
            m_uCamp = uCamp;
        }

        /// <summary>
        /// 显示Boss小圣魂
        /// </summary>
        private void ShowBossIcon()
        {
			// Hides all pips, then lights as many as BossLife allows. For example, BossLife 2
			// shows _3 and _2. Values above 3 show all three, and 0 or less shows none.
			if ( Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode == (int)TOFBActivityMode.Mode_BossMode)
			{
				HideBossIcon();
				if(BossLife >= 1 && m_spriteS2RedBoosMode_3!=null)
				{
					m_spriteS2RedBoosMode_3.gameObject.SetActive(true);
				}
				if (BossLife >= 2 && m_spriteS2RedBoosMode_2 != null)
				{
					m_spriteS2RedBoosMode_2.gameObject.SetActive(true);
				}
				if (BossLife >= 3 && m_spriteS2RedBoosMode_1 !=null)
				{
					m_spriteS2RedBoosMode_1.gameObject.SetActive(true);
				}
			}
        }

        /// <summary>
        /// 隐藏Boss小圣魂
        /// </summary>
        private void HideBossIcon()
        {
			if (m_spriteS2RedBoosMode_1 !=null)
			{
				m_spriteS2RedBoosMode_1.gameObject.SetActive(false);
			}
			if (m_spriteS2RedBoosMode_2 != null)
			{
				m_spriteS2RedBoosMode_2.gameObject.SetActive(false);
			}
			if (m_spriteS2RedBoosMode_3 != null)
			{
				m_spriteS2RedBoosMode_3.gameObject.SetActive(false);
			}
        }

		/// <summary>
		/// 更新阵营状态图片
		/// </summary>
		public void UpdateCampStatusImage()
		{
			// Same card setup as the Racing branch of UpdateState, but without resetting other
			// groups or the timer. A camp other than red or blue leaves the card untouched.
			if (m_uCamp == (uint)LogicDefine.TOFBCamp.ETC_Red)
			{
				m_spriteS2BackGround.spriteName = STATUS_BOARD_BACKGROUND_RED;
				m_spriteS2Bule.gameObject.SetActive(false);
				m_spriteS3Medicine.gameObject.SetActive(false);
				if ( Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode ==(int)TOFBActivityMode.Mode_Normol)
				{
					m_spriteS2Red.gameObject.SetActive(true);
				}
				else
				{
					ShowBossIcon();
				}
			}
			else if (m_uCamp == (uint)LogicDefine.TOFBCamp.ETC_Blue)
			{
				m_spriteS2BackGround.spriteName = STATUS_BOARD_BACKGROUND_BLUE;
				m_spriteS2Red.gameObject.SetActive(false);
				m_spriteS2Bule.gameObject.SetActive(true);
				m_spriteS3Medicine.gameObject.SetActive(false);
				HideBossIcon();
			}
		}


        /// <summary>
        /// 更改状态
        /// </summary>
        /// <param name="uState">状态</param>
        public void UpdateState(uint uState, int nTime = 0)
        {
            // The state is stored before the branches so that Update sees it. Any state not
            // matched below changes nothing else.
            m_uState = uState;

            if (uState == (int)LogicDefine.TOFBGameStatus.ETGS_Prepare)
            {
                ResetStatus();

                m_gNumAndTime.SetActive(true);

                m_nMyTime = 0;
                // nTime is taken as seconds, because it is compared with realtimeSinceStartup
                // differences. With the default 0, the countdown label is never rewritten.
                m_fLimitTime = nTime;
                m_fTime = Time.realtimeSinceStartup;
                m_gState0.SetActive(true);

            }
            else if (uState == (int)LogicDefine.TOFBGameStatus.ETGS_Waiting)
            {
                ResetStatus();
                m_gState1.SetActive(true);
            }
            else if (uState == (int)LogicDefine.TOFBGameStatus.ETGS_Racing)
            {
                ResetStatus();

                m_nMyTime = 0;
                m_fLimitTime = nTime;
                m_fTime = Time.realtimeSinceStartup;
                m_gNumAndTime.SetActive(true);

                m_gState_234.SetActive(true);

                // The card shows the local chief player's name.
                m_labelS2PlayerName.text = Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName;

                if (m_uCamp == (uint)LogicDefine.TOFBCamp.ETC_Red)
                {
                    m_spriteS2BackGround.spriteName = STATUS_BOARD_BACKGROUND_RED;
                    m_spriteS2Bule.gameObject.SetActive(false);
                    m_spriteS3Medicine.gameObject.SetActive(false);
					if ( Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode ==(int)TOFBActivityMode.Mode_Normol)
					{
						m_spriteS2Red.gameObject.SetActive(true);
					}
					else
					{
							ShowBossIcon();
					}
                }
                else if (m_uCamp == (uint)LogicDefine.TOFBCamp.ETC_Blue)
                {
                    m_spriteS2BackGround.spriteName = STATUS_BOARD_BACKGROUND_BLUE;
                    m_spriteS2Red.gameObject.SetActive(false);
                    m_spriteS2Bule.gameObject.SetActive(true);
                    m_spriteS3Medicine.gameObject.SetActive(false);
                    HideBossIcon();
                }
            }
            else if (uState == (int)LogicDefine.TOFBGameStatus.ETGS_Confirm)
            {
                // Only the blue camp reacts, swapping its card to the medicine sprite. The red
                // card stays as it was.
                if (m_uCamp == (uint)LogicDefine.TOFBCamp.ETC_Blue)
                {
                    m_spriteS2Red.gameObject.SetActive(false);
                    m_spriteS2Bule.gameObject.SetActive(false);
                    m_spriteS3Medicine.gameObject.SetActive(true);

                    HideBossIcon();
                }
            }
            else if (uState == (int)LogicDefine.TOFBGameStatus.ETGS_Ending)
            {
                // The X overlays the current card with no reset.
                m_spriteS4X.gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// 更新玩家数量
        /// </summary>
		/// <param name="nNum">玩家数量</param>
		/// <param name="nSumNum">胜利需要玩家</param>
		/// <param name="uCamp">阵营</param>
        public void UpdatePlayerNum( int nNum,   int nSumNum, int uCamp)
        {
            // Here the camp comes as an int. Camps other than red and blue are ignored.
            if (uCamp == (int)LogicDefine.TOFBCamp.ETC_Red)
            {
                m_labelRedSum.text = string.Empty + nSumNum;
                m_labelRed.text = string.Empty + nNum;
            }
            else if (uCamp == (int)LogicDefine.TOFBCamp.ETC_Blue)
            {
                m_labelBlueSum.text = string.Empty + nSumNum;
                m_labelBlue.text = string.Empty + nNum;
            }
        }

        /// <summary>
        /// 新增消息
        /// </summary>
		/// <param name="uCamp">阵营</param>
		/// <param name="strName1">攻击者</param>
		/// <param name="strName2">防御者</param>
        public void AddMessage(uint uCamp, string strName1, string strName2)
        {
            // Null names are dropped before any slot moves, so the rotation does not advance.
            if (strName1 == null || strName2 == null)
            {
                return;
            }

            // Every slot moves down first, then the chosen slot takes the new text.
            m_oMessage0.MoveDown();
            m_oMessage1.MoveDown();
            m_oMessage2.MoveDown();

            // The counter is incremented before the modulo. After OpenUI sets it to 0, messages go
            // to slot 1, then 2, then 0, then 1 again.
            m_nMessageNum++;
            switch (m_nMessageNum % 3)
            {
                case 0:
                    m_oMessage0.GetMessage(uCamp, strName1, strName2);
                    break;
                case 1:
                    m_oMessage1.GetMessage(uCamp, strName1, strName2);
                    break;
                case 2:
                    m_oMessage2.GetMessage(uCamp, strName1, strName2);
                    break;
            }
        }

        /// <summary>
        /// 等待下一局
        /// </summary>
        /// <param name="time">时间</param>
        public void WaitNextGame(int time)
        {

            // Stopping any earlier ShowTime keeps a single countdown writing m_labelS1Num. This
            // also stops every other coroutine on this component.
            StopAllCoroutines();
            m_labelS1Num.text = "0";

            m_labelS1WaitNextGame.gameObject.SetActive(true);
            m_labelS1WaitPlayer.gameObject.SetActive(false);
            m_labelS1WaitStart.gameObject.SetActive(false);
            m_labelS1GameOver.gameObject.SetActive(false);

            StartCoroutine(ShowTime(time));
        }

        /// <summary>
        /// 等待开始
        /// </summary>
        /// <param name="time">时间</param>
        public void WaitStart(int time)
        {
            StopAllCoroutines();
            m_labelS1Num.text = "0";
            m_labelS1WaitStart.gameObject.SetActive(true);
            m_labelS1WaitPlayer.gameObject.SetActive(false);
            m_labelS1WaitNextGame.gameObject.SetActive(false);
            m_labelS1GameOver.gameObject.SetActive(false);

            StartCoroutine(ShowTime(time));
        }

        /// <summary>
        /// 等待玩家
        /// </summary>
        /// <param name="nPlayerNum">玩家数量</param>
        public void WaitPlayer(int nPlayerNum)
        {
            StopAllCoroutines();
            m_labelS1Num.text = "0";

            m_labelS1WaitPlayer.gameObject.SetActive(true);
            m_labelS1WaitNextGame.gameObject.SetActive(false);
            m_labelS1WaitStart.gameObject.SetActive(false);
            m_labelS1GameOver.gameObject.SetActive(false);
            // No countdown here. The number label shows the player count instead.
            m_labelS1Num.text = string.Empty + nPlayerNum;
        }

        //==========================================================
        // 协同
        private IEnumerator ShowTime(int time)
        {

            float myTime = 0;
            float limitTime = time;
            float nTime = Time.realtimeSinceStartup;

            while ((limitTime - myTime) > 0)
            {
                // A zero-second wait resumes on a later frame, so the label updates about once per
                // frame.
                yield return new WaitForSeconds(0f);
                myTime = Time.realtimeSinceStartup - nTime;
                // Format "0" rounds to a whole number, so 2.6 s left shows "3".
                m_labelS1Num.text = string.Empty + (limitTime - myTime).ToString("0");
            }
        }


        /// <summary>
        /// 游戏结束
        /// </summary>
        public void GameOver()
        {

            // Stops any running ShowTime so it cannot overwrite the cleared number.
            StopAllCoroutines();
            m_labelS1WaitPlayer.gameObject.SetActive(false);
            m_labelS1WaitNextGame.gameObject.SetActive(false);
            m_labelS1WaitStart.gameObject.SetActive(false);
            m_labelS1GameOver.gameObject.SetActive(true);
            m_labelS1Num.text = string.Empty;
        }
    }
}
