/*
 * Loading screen for the runner game: it turns on the first child of the object tagged MaoBoLi,
 * picks one of five tips at random and tracks PatternSystem.loadingPercent on a slider. At 100 it
 * turns that child off again and closes itself. Resetting destroys the panel's object.
 */
using System;
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UI_RunnerLoading : UIBase
    {

        public UISlider slider;
        public UILabel m_labelTip;
        //开启界面
        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            GameObject.FindGameObjectWithTag("MaoBoLi").transform.GetChild(0).gameObject.SetActive(true);

            float fRand = UnityEngine.Random.Range(0.0f, 1.0f);

            // Each tip covers a 0.2-wide band of the random value; e.g. 0.65 gives the second tip,
            // and exactly 0.8 falls into the second band.
            if (fRand > 0.8f)
            {
                m_labelTip.text = "小贴士：道具吸铁石可以吸取更多的小金币，但是吸不动大金币哟";
            }
            else if (fRand > 0.6f)
            {
                m_labelTip.text = "小贴士：道具二级跳可以使你跳的更高";
            }
            else if (fRand > 0.4f)
            {
                m_labelTip.text = "小贴士：大金币可以获得10个积分";
            }
            else if (fRand > 0.2f)
            {
                m_labelTip.text = "小贴士：道具无敌可以让你横冲直撞";
            }
            else
            {
                m_labelTip.text = "小贴士：双倍积分可以使积分翻倍";
            }
        }

        public override void ResetUI()
        {
            base.ResetUI();

            // The object is destroyed rather than kept for reuse.
            Destroy(gameObject);
        }
        private void Update()
        {
            // loadingPercent runs 0..100, so dividing by 100 gives the slider's 0..1 value.
            slider.value = (PatternSystem.loadingPercent / 100.0f);

            if (PatternSystem.loadingPercent >= 100.0f)
            {
                GameObject.FindGameObjectWithTag("MaoBoLi").transform.GetChild(0).gameObject.SetActive(false);

                Game.Instance().UIManager.Controller.CloseUI(UIType);
            }
        }
    }
}
