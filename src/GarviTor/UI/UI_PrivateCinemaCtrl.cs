/*
 * Playback control panel for the private cinema scene, with buttons for play/pause, seeking 5 s,
 * volume steps, movie layout type, camera type, seat and local file selection, and exit. OpenUI
 * finds the PrivateCinemaController on the object tagged as the scene controller and caches it.
 * Envent and Update then drive its mediaController. Volume, movie type and camera type live in
 * PlayerSettingManager, so the panel reads them back on each opening. Update rebuilds the play
 * button, time labels and progress slider every frame from the player state. A coroutine started
 * by StartDisappear can force the panel closed after 3 s, and ResetUI or RevertUI cancel it.
 */
using System.Collections.Generic;
using UnityEngine;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.UI.Common;

namespace GarviTor.UI
{
    //影院播放控制界面类
    public class UI_PrivateCinemaCtrl_Parameter : UIParameterBase
    {
        //属性
        //缓存旋转体的位置信息
        public Transform m_transPos;

        /// <summary>
        /// Carries a transform to the panel through the UI controller's parameter channel.
        /// </summary>
        public UI_PrivateCinemaCtrl_Parameter(Transform transPos)
        {
            m_transPos = transPos;
        }
    }
    //界面类
    public class UI_PrivateCinemaCtrl : UIBase
    {
        //界面结构
        public UISprite m_spriteVolumeAdd;
        public UISprite m_spriteVolumeMin;
        public UIActivityOnHoving m_VolumeTip;
        public UISprite m_spriteMovieType;
        public UILabel m_labelMovieType;
        public UISprite m_spritePlay;
        public UILabel m_labelPlay;
        public UILabel m_labelCurrentSeek;
        public UILabel m_labelDuration;
        public UISlider m_sliderTime;
        public UISprite m_spriteCinemaType;
        public UILabel m_labelCinemaType;

        //3D类型精灵字符串
        static string S2D_SPRITE_NAME = "UI_DianYingYuan_TuBiao_016";
        static string S3DLR_SPRITE_NAME = "UI_DianYingYuan_TuBiao_015";
        static string S3DUD_SPRITE_NAME = "UI_DianYingYuan_TuBiao_014";
        /// <summary>
        /// Sprite names for the four LocalMovieType values, used by SetMovieType.
        /// </summary>
        static string S3DRB_SPRITE_NAME = "honglan";

        //属性
        bool m_bSetVolume;
        //缓存PrivateCinemaController的应用
        PrivateCinemaController controller;

        /// <summary>
        /// Last whole-second values written to the labels; Update rebuilds a label only when the
        /// value changes.
        /// </summary>
        int m_nCurrentTime = 0;
        int m_nDuration = 0;

        private void Start()
        {
            // Subscribed here and removed in OnDestroy, so the handler is attached once for the
            // object's lifetime.
            Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;

            // Only VelneLor2 and VelneLor3 update the camera label here; any other camera type keeps the
            // labels from the prefab.
            if (Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor2)
            {
                m_labelCinemaType.text = "摄像机类型(普通)";
                m_spriteCinemaType.spriteName = "UI_DianYingYuan_TuBiao_020";
            }
            else if (Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor3)
            {
                m_labelCinemaType.text = "摄像机类型(沉浸)";
                m_spriteCinemaType.spriteName = "UI_DianYingYuan_TuBiao_019";
            }
        }

        private void OnDestroy()
        {
            Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
        }

        //界面重置方法
        public override void ResetUI()
        {
            StopAllCoroutines();
            // Coroutines stop before the base reset, so a pending Disappear cannot close the panel
            // after it has been reset.
            base.ResetUI();
        }

        //界面打开方法
        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);


            //还原状态
            if (controller && controller.mediaController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                m_spritePlay.spriteName = "UI_DianYingYuan_TuBiao_009";
                m_labelPlay.text = "暂停";
            }
            else
            {
                m_spritePlay.spriteName = "UI_DianYingYuan_TuBiao_001";
                m_labelPlay.text = "播放";
            }


            // Needs an object with the scene controller tag; the cached controller is replaced on
            // every opening.
            controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<PrivateCinemaController>();

            if (controller)
            {
                //设置影片类型
                SetMovieType(Game.Instance().PlayerSettingManager.LocalMovieType);
            }

            m_bSetVolume = false;

            // Both volume sprites show the same stored level as their fill amount.
            m_spriteVolumeAdd.fillAmount = Game.Instance().PlayerSettingManager.CinemaVolume;
            m_spriteVolumeMin.fillAmount = Game.Instance().PlayerSettingManager.CinemaVolume;
        }

        //响应退出键事件
        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();


            //关闭界面
            Game.Instance().UIController.CloseUI(UIType);
        }

        //响应菜单键时间
        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();

            Game.Instance().UIController.CloseUI(UIType);
        }

        //响应按钮事件
        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);
            //退出事件
            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {

                // The quit dialog replaces this panel; Game.OnQuit runs only on OK, and cancel has
                // no handler.
                Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_MessageBoxCtrl3D_3,
                    new UI_MessageBos_Parameter("现在退出游戏么？", "okcancel", new CtrlMessageBox3D.OnMessageBoxOK(Game.Instance().OnQuit), null));
            }
            //音量加
            else if (idx == UIEventIndex.UIEI_ButtonClicked_2)
            {
                // Steps by 0.1 per press; the player is given the value read back from the
                // setting, not a locally computed one.
                Game.Instance().PlayerSettingManager.CinemaVolume += 0.1f;

                m_spriteVolumeAdd.fillAmount = Game.Instance().PlayerSettingManager.CinemaVolume;
                m_spriteVolumeMin.fillAmount = Game.Instance().PlayerSettingManager.CinemaVolume;

                // Fetches MediaPlayerCtrl from the tagged object again instead of going through
                // the cached controller.
                GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<MediaPlayerCtrl>().SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);
            }
            //快进5秒
            else if (idx == UIEventIndex.UIEI_ButtonClicked_3)
            {

                // This and the other controller branches use controller without a null check, so
                // they rely on OpenUI having found it.
                controller.mediaController.NextPlay5s();
            }
            //选择座位
            else if (idx == UIEventIndex.UIEI_ButtonClicked_4)
            {
                // The next panel is placed at the controller's UI transform, like the other panels
                // opened from here.
                Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_PrivateCinemaSelectSite, null, controller.m_transUIPos);
            }
            //选择本地的影片
            else if (idx == UIEventIndex.UIEI_ButtonClicked_5)
            {

                // Gathers local movie information before the selection panel opens.
                Game.Instance().UnitManager.Image.GetLocalMovieInfo();
                Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_SelectLocalMovie, null, controller.m_transUIPos);
            }
            //播放按钮
            else if (idx == UIEventIndex.UIEI_ButtonClicked_6)
            {

                //如果在播放则暂停
                if (controller && controller.mediaController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
                {
                    controller.mediaController.Pause();
                }
                //如果播放完毕，则继续播放
                else if (controller && controller.mediaController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
                {
                    controller.mediaController.Load(controller.mediaController.m_strFileName);
                    controller.mediaController.SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);

                }
                //如果没有播放则开始播放
                else
                {
                    controller.mediaController.Play();
                }
            }
            //快退5秒
            else if (idx == UIEventIndex.UIEI_ButtonClicked_7)
            {

                controller.mediaController.PrivousPlay5s();
            }
            //选择影片类型
            else if (idx == UIEventIndex.UIEI_ButtonClicked_8)
            {

                Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_SelectMovieType, null, controller.m_transUIPos);
            }
            //同事切换摄像机类型
            else if (idx == UIEventIndex.UIEI_ButtonClicked_9)
            {

                // Immersive switches to VelneLor2 labelled "normal", and VelneLor2 switches to
                // immersive, so the button toggles between the two; any other type matches neither branch
                // and stays unchanged.
                if (Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor3)
                {
                    Game.Instance().PlayerSettingManager.CameraType = GarviTor.Common.CameraType.VelneLor2;
                    m_spriteCinemaType.spriteName = "UI_DianYingYuan_TuBiao_020";
                    m_labelCinemaType.text = "摄像机类型(普通)";

                }
                else if (Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor2)
                {
                    Game.Instance().PlayerSettingManager.CameraType = GarviTor.Common.CameraType.VelneLor3;
                    m_spriteCinemaType.spriteName = "UI_DianYingYuan_TuBiao_019";
                    m_labelCinemaType.text = "摄像机类型(沉浸)";
                }

                // Called after every press, even when the type matched neither branch.
                controller.SetScreen();
            }
            //音量减
            else if (idx == UIEventIndex.UIEI_ButtonClicked_10)
            {

                // Same flow as the volume-up button, stepping by -0.1.
                Game.Instance().PlayerSettingManager.CinemaVolume -= 0.1f;

                m_spriteVolumeAdd.fillAmount = Game.Instance().PlayerSettingManager.CinemaVolume;
                m_spriteVolumeMin.fillAmount = Game.Instance().PlayerSettingManager.CinemaVolume;

                GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<MediaPlayerCtrl>().SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);
            }
            //关闭按钮
            else if (idx == UIEventIndex.UIEI_ButtonClicked_11)
            {
                Game.Instance().UIController.CloseUI(UIType);
            }
        }

        //响应键盘时间
        void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
        {
            if (usingThis && m_bSetVolume)
            {
            }
        }

        //开始界面隐藏计时器
        public void StartDisappear()
        {
            // Used by callers to hide the panel after a pause; RevertUI cancels it.
            StartCoroutine(Disappear());
        }

        //界面隐藏计时器，计数3s
        private System.Collections.IEnumerator Disappear()
        {
            yield return new WaitForSeconds(3.0f);
            // Uses ForcedCloseUI rather than the CloseUI used by the buttons.
            Game.Instance().UIController.ForcedCloseUI(UIType);
        }

        //还原方法
        public void RevertUI()
        {
            StopAllCoroutines();
        }

        //设置影片类型 按钮表现
        void SetMovieType(LocalMovieType type)
        {
            // Looks up the controller itself if SetMovieType runs before OpenUI has cached one.
            if (controller == null)
            {
                controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<PrivateCinemaController>();
            }

            //按按钮展示方式切换
            if (type == LocalMovieType.is3DLR)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is3DLR;
                m_spriteMovieType.spriteName = S3DLR_SPRITE_NAME;

                //设置类型
                controller.mediaController.SetPlayType(true, true);

                m_labelMovieType.text = "影片类型(3D左右)";
            }
            else if (type == LocalMovieType.is3DUD)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is3DUD;
                m_spriteMovieType.spriteName = S3DUD_SPRITE_NAME;

                //设置类型
                controller.mediaController.SetPlayType(true, false);
                m_labelMovieType.text = "影片类型(3D上下)";
            }
            else if (type == LocalMovieType.is2D)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is2D;
                m_spriteMovieType.spriteName = S2D_SPRITE_NAME;

                //设置类型
                controller.mediaController.SetPlayType(false, false);
                m_labelMovieType.text = "影片类型(2D模式)";
            }
            else if (type == LocalMovieType.is3DRB)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is3DRB;
                m_spriteMovieType.spriteName = S3DRB_SPRITE_NAME;

                //设置类型
                controller.mediaController.SetPlayType(false, true);
                m_labelMovieType.text = "影片类型(3D红蓝)";
            }
        }

        //每帧刷新画面
        private void Update()
        {
            //与最新的状态切换播放暂停按钮状态
            if (controller && controller.mediaController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                m_spritePlay.spriteName = "UI_DianYingYuan_TuBiao_009";
                m_labelPlay.text = "暂停";
            }
            else
            {
                m_spritePlay.spriteName = "UI_DianYingYuan_TuBiao_001";
                m_labelPlay.text = "播放";
            }

            //刷新视频长度
            int nDuration = (controller.mediaController.GetDuration()) / 1000;
            if (nDuration >= 0)
            {
                if (nDuration != m_nDuration)
                {
                    int hour = (nDuration / 60 / 60);
                    string shour = hour > 0 ? (hour >= 10 ? (string.Empty + hour + ":") : ("0" + hour + ":")) : string.Empty;

                    int min = (nDuration / 60 % 60);
                    string smin = min >= 10 ? (string.Empty + min) : ("0" + min);

                    int sec = (nDuration % 60);
                    string ssec = sec >= 10 ? (string.Empty + sec) : ("0" + sec);

                    m_labelDuration.text = shour + smin + ":" + ssec;

                    m_nDuration = nDuration;
                }
            }
            else
            {
                // A negative duration shows "00:00".
                m_labelDuration.text = "00:00";
            }

            //刷新当前播放长度
            int nCurrentTime = (controller.mediaController.GetSeekPosition()) / 1000;

            if (nCurrentTime >= 0)
            {
                if (nCurrentTime != m_nCurrentTime)
                {
                    int hour = (nCurrentTime / 60 / 60);
                    string shour = hour > 0 ? (hour >= 10 ? (string.Empty + hour + ":") : ("0" + hour + ":")) : string.Empty;

                    int min = (nCurrentTime / 60 % 60);
                    string smin = min >= 10 ? (string.Empty + min) : ("0" + min);

                    int sec = (nCurrentTime % 60);
                    string ssec = sec >= 10 ? (string.Empty + sec) : ("0" + sec);

                    m_labelCurrentSeek.text = shour + smin + ":" + ssec;

                    m_nCurrentTime = nCurrentTime;
                }
            }
            else
            {
                m_labelCurrentSeek.text = "00:00";
            }

            //刷新进度条
            if (nDuration != 0)
            {
                m_sliderTime.value = (float)(nCurrentTime / (float)nDuration);
            }
            else
            {
                m_sliderTime.value = 0.0f;
            }
        }


    }


}
