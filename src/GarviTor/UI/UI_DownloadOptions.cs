/*
 * Shows the download state of each resource type and lets the player start or pause the scene and
 * model downloads. Start reads the refresh interval from row 1 of the buildall download table and
 * draws the panel. After that, Update redraws it every interval by polling UpdateManager. A button
 * click turns the type's PlayerSettingManager flag into its opposite through OnClick. On Android
 * over a non-WiFi connection, OnClick first asks the player to confirm in a message box, whose OK
 * callback is OnOK. OnOK writes the flag and redraws. RefreshUI walks every type, and
 * ShowDisplayInfo switches that type's State1, State2 and State3 children between the paused,
 * downloading and complete views.
 */
using UnityEngine;
using GarviTor.Manager;
using GarviTor.UI.Common;

namespace GarviTor.UI
{
    public class UI_DownloadOptions : UIBase
    {
        /// <summary>
        /// fLastTime is the Time.time of the last redraw and fWaitSeconds is the redraw interval;
        /// the default of 3 is replaced in Start by the table's waitSecond.
        /// </summary>
        private float fLastTime = 0.0f;
        private float fWaitSeconds = 3.0f;

        void Start()
        {
            BuildAllTable.DownloadInfo info = GarviTor.Game.Instance().TableManager.getBuildAllTable.GetDownloadInfo(1);
            // Without download row 1 the panel throws here, so Start stops before it ever draws or
            // sets the interval.
            if (null == info)
                throw new System.Exception("check buildall.xml for valid");
            fWaitSeconds = info.waitSecond;
            fLastTime = Time.time;
            RefreshUI();
        }

        void Update()
        {
            float fCurTime = Time.time;
            // With fLastTime 10 and fWaitSeconds 3, frames before time 13 return early, and the
            // first frame at or after 13 redraws and resets the clock.
            if (fCurTime < fLastTime + fWaitSeconds)
                return;
            fLastTime = Time.time;
            RefreshUI();
        }

        public override void Envent(UIEventIndex idx)
        {
            // This override checks usingThis before calling base.Envent, so the base handler does
            // not run while the UI is not in use.
            if (!usingThis)
                return;
            base.Envent(idx);

            if (idx == UIEventIndex.UIEI_ButtonClicked_1)//场景包
            {
                // A type that has finished downloading ignores its button.
                if (GarviTor.Game.Instance().UpdateManager.IsDownloadComplete(EDownloadFileType.DownloadFileType_Scene))
                {
                    return;
                }

                // The request is the opposite of the current setting: if the scene download is on,
                // the click asks for a pause (false), and if it is off, the click asks to start
                // (true).
                bool bNewDownload = (!GarviTor.Game.Instance().PlayerSettingManager.DownloadScene);

                OnClick(EDownloadFileType.DownloadFileType_Scene, bNewDownload);
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_2)
            {
                if (GarviTor.Game.Instance().UpdateManager.IsDownloadComplete(EDownloadFileType.DownloadFileType_Model))
                {
                    return;
                }
                bool bNewDownload = (!GarviTor.Game.Instance().PlayerSettingManager.DownloadJsZj);
                OnClick(EDownloadFileType.DownloadFileType_Model, bNewDownload);
            }
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIController.CloseThisOpenNextUI(UIType, GarviTor.UI.UIType.UIT_Options);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            Game.Instance().UIController.CloseUI(UIType);
        }

        /// <summary>
        /// Only a start request goes through the platform check. A pause is applied at once on
        /// every platform, while a start is applied only on Android or on WindowsPlayer.
        /// </summary>
        public void OnClick(GarviTor.Manager.EDownloadFileType eType, bool bDownload)
        {
            if (bDownload)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (!Game.Instance().UnitManager.Image.IsNetworkWIFI())
                    {
                        string strText = "当前不是Wi-Fi网络,下载游戏资源将产生流量费用,确认下载?";
                        // The type and the flag ride along as the message box's two int
                        // parameters, and OnOK receives them back as nParam1 and nParam2 once the
                        // player confirms.
                        Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MessageBoxCtrl3D_3, new GarviTor.UI.Common.UI_MessageBos_Parameter(
                            strText,
                            "okcancel",
                            new CtrlMessageBox3D.OnMessageBoxOK(OnOK),
                            null,
                            (int)eType,
                            bDownload ? 1 : 0
                            ));
                    }
                    else
                    {
                        OnOK((int)eType, bDownload ? 1 : 0);
                    }
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    OnOK((int)eType, bDownload ? 1 : 0);
                }
            }
            else
            {
                OnOK((int)eType, bDownload ? 1 : 0);
            }
        }

        /// <summary>
        /// Decodes nParam1 back into the download type and treats nParam2 == 1 as on; any other
        /// type only triggers the redraw.
        /// </summary>
        private void OnOK(int nParam1, int nParam2)
        {
            EDownloadFileType type = (EDownloadFileType)nParam1;
            switch (type)
            {
                case EDownloadFileType.DownloadFileType_Scene:
                    {
                        GarviTor.Game.Instance().PlayerSettingManager.DownloadScene = (nParam2 == 1);
                        break;
                    }
                case EDownloadFileType.DownloadFileType_Model:
                    {
                        GarviTor.Game.Instance().PlayerSettingManager.DownloadJsZj = (nParam2 == 1);
                        break;
                    }
                default:
                    break;
            }
            RefreshUI();
        }

        private void RefreshUI()
        {
            // Enum values 0 through DownloadFileType_Num - 1 are taken as the types to draw, so
            // each type must fall in that range.
            int nCountAll = (int)GarviTor.Manager.EDownloadFileType.DownloadFileType_Num;
            for (int idx = 0; idx < nCountAll; idx++)
            {
                {
                    EDownloadFileType eType = (EDownloadFileType)idx;
                    ShowDisplayInfo(eType);
                }
            }
        }

        /// <summary>
        /// Each state helper is called for every component under a type's sprite; only the ones
        /// named State1, State2 and State3 react, so the complete view activates State3 and hides
        /// the other two.
        /// </summary>
        private void DownloadComplete(Component component)
        {
            if (component.name == "State1")
            {
                component.active = false;
            }
            if (component.name == "State2")
            {
                component.active = false;
            }
            if (component.name == "State3")
            {
                component.active = true;
            }
        }

        private void Downloading(Component component, int nDownloaded, int nNeedDownload)
        {
            if (component.name == "State1")
            {
                component.active = false;
            }
            if (component.name == "State2")
            {
                component.active = true;
                UILabel[] labels = component.GetComponentsInChildren<UILabel>(true);
                for (int i = 0; i < labels.Length; i++)
                {
                    if (labels[i].name == "LabelProgress")
                    {
                        // Truncated integer percent: 512 KB downloaded of 2048 KB, that is 524288
                        // of 2097152 bytes, gives 25%.
                        int nPercent = (int)((float)nDownloaded / (float)nNeedDownload * 100.0f);
                        labels[i].text = nPercent.ToString() + "%";
                    }
                    if (labels[i].name == "LabelInfo")
                    {
                        // Byte counts are shown in megabytes, downloaded with two decimals and
                        // total rounded: 1572864 of 10485760 gives "1.50M/10M".
                        float fNeedDownload = (float)nNeedDownload / (1024.0f * 1024.0f);
                        float fDownloaded = (float)nDownloaded / (1024.0f * 1024.0f);
                        string strInfo = string.Format("{0:F2}M/{1:F0}M", fDownloaded, fNeedDownload);
                        labels[i].text = strInfo;
                    }
                }
                UISprite[] sprites = component.GetComponentsInChildren<UISprite>(true);
                for (int i = 0; i < sprites.Length; i++)
                {
                    if (sprites[i].name == "SpriteProgress")
                    {
                        // The progress bar uses the same ratio as the percentage, from 0 to 1.
                        sprites[i].fillAmount = (float)nDownloaded / (float)nNeedDownload;
                    }
                }
            }
            if (component.name == "State3")
            {
                component.active = false;
            }
        }

        private void DownloadPause(Component component, int nNeedDownload)
        {
            if (component.name == "State1")
            {
                component.active = true;
                // Only the first UILabel found under State1 receives the total size, rounded to
                // whole megabytes, so 11100000 bytes show as "11M".
                UILabel label = component.GetComponentInChildren<UILabel>();
                float fNeedDownload = (float)nNeedDownload / (1024.0f * 1024.0f);
                string strNeedDownload = string.Format("{0:F0}M", fNeedDownload);
                if (label)
                {
                    label.text = strNeedDownload;
                }
            }
            else if (component.name == "State2")
            {
                component.active = false;
            }
            else if (component.name == "State3")
            {
                component.active = false;
            }
        }

        /// <summary>
        /// Sets each LabelAction label to the completed text if the type is finished. Otherwise it
        /// shows the pause text while the type's setting flag is on and the download text while it
        /// is off, so the label names the action the next click takes.
        /// </summary>
        private void DownloadAction(EDownloadFileType eType, Component component)
        {
            UILabel[] labels = component.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < labels.Length; i++)
            {
                if (labels[i].name == "LabelAction")
                {
                    if (GarviTor.Game.Instance().UpdateManager.IsDownloadComplete(eType))
                    {
                        labels[i].text = "完成";
                    }
                    else
                    {
                        bool bDownload = false;
                        switch (eType)
                        {
                            case EDownloadFileType.DownloadFileType_Scene:
                                {
                                    bDownload = GarviTor.Game.Instance().PlayerSettingManager.DownloadScene;
                                    break;
                                }
                            case EDownloadFileType.DownloadFileType_Model:
                                {
                                    bDownload = GarviTor.Game.Instance().PlayerSettingManager.DownloadJsZj;
                                    break;
                                }
                            default:
                                break;
                        }
                        if (bDownload)
                            labels[i].text = "暂停";
                        else
                            labels[i].text = "下载";
                    }
                }
            }
        }

        private void ShowDisplayInfo(EDownloadFileType eType)
        {
            GameObject gameObject = this.gameObject;
            if (null == gameObject)
                return;
            // CanDownload, not the setting flag, decides between the progress view and the paused
            // view; the flag only drives the action label.
            bool bDownload = GarviTor.Game.Instance().UpdateManager.CanDownload(eType);
            int nNeedDownload = GarviTor.Game.Instance().UpdateManager.GetNeedDownload(eType);
            int nDownloaded = GarviTor.Game.Instance().UpdateManager.GetDownloaded(eType);
            // Each type has a child sprite named from its enum value plus one, so value 0 uses
            // Sprite_1 and value 1 uses Sprite_2.
            int nIndex = 1 + (int)eType;
            string strSpriteName = "Sprite_" + nIndex.ToString();
            UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i].name == strSpriteName)
                {
                    Component[] components = sprites[i].GetComponentsInChildren<Component>(true);
                    for (int j = 0; j < components.Length; j++)
                    {
                        // A need of 0 bytes is drawn as complete, and this check also keeps the
                        // percentage below from dividing by zero.
                        if (nNeedDownload == 0)
                        {
                            DownloadComplete(components[j]);//0M
                        }
                        else
                        {
                            if (bDownload)
                            {
                                int nPercent = (int)((float)nDownloaded / (float)nNeedDownload * 100.0f);
                                // The cast truncates, so 2047 of 2048 gives 99 and still shows
                                // progress; only a computed value of exactly 100 switches to the
                                // complete view.
                                if (nPercent == 100)
                                    DownloadComplete(components[j]);
                                else
                                    Downloading(components[j], nDownloaded, nNeedDownload);
                            }
                            else
                            {
                                DownloadPause(components[j], nNeedDownload);
                            }
                        }
                        // The action label is refreshed for every component, whichever state view
                        // was chosen.
                        DownloadAction(eType, components[j]);
                    }
                }
            }
        }
    }
}
