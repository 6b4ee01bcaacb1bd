/*
 * Fills a game-over panel from the UI_GameResult_Info passed to OpenUI and keeps it in
 * m_sResultInfo, which every other method reads. ShowGameResult picks one of two layouts by
 * yJiluType. Type 0 shows the current value as hh:mm:ss digit labels under the time object. Any
 * other type shows it as up to six digit slots under the text object, with a category sprite. When
 * bHistory or bSort is above zero, the record sprite or the ranking sprite appears first, and
 * Update swaps in the record label or the win/lose sprite after three seconds. The two buttons
 * close the panel and then either return to a hall scene or open the ranking list and request its
 * data.
 */
using UnityEngine;
using GarviTor.Manager;
using GarviTor.Net;
using System.Collections.Generic;

namespace GarviTor.UI
{
    public class UI_GameResult : UIBase
    {
        //最顶部的通用标题文字
        public UILabel labTitle;

        //玩法标题文字
        public UILabel labHistory;
        public UISprite picHistory;

        public GameObject time;
        public GameObject text;

        //计时类游戏
        public UILabel labTime0;
        public UILabel labTime1;

        public UILabel labTime2;
        public UILabel labTime3;

        public UILabel labTime4;
        public UILabel labTime5;

        public UILabel labTime6;
        public UILabel labTime7;

        //非计时玩法的分类图片
        public UISprite picMoney;
        public UISprite picRun;
        public UISprite picMing;

        //显示玩法的文本描述
        public UILabel labText;

        //显示游戏的输赢
        public UISprite picWin;
        public UISprite picLose;

        //显示排位赛获得的排名
        public UISprite picGetSort;

        //文本类游戏
        public UILabel labDec;
        public UILabel labMoney;
        public UILabel labGet;

        public UISprite picGetMoney;

        public GameObject Num0;
        public GameObject Num1;
        public GameObject Num2;
        public GameObject Num3;
        public GameObject Num4;
        public GameObject Num5;
        public UILabel labNum0;
        public UILabel labNum1;
        public UILabel labNum2;
        public UILabel labNum3;
        public UILabel labNum4;
        public UILabel labNum5;

        /// <summary>
        /// Filled by ClearOtherNum so that ShowOtherNum can reach the six digit slots and their
        /// labels by index; both arrays stay null until ClearOtherNum runs.
        /// </summary>
        GameObject[] pageUnits;
        UILabel[] labNumList;


        UI_GameResult_Info m_sResultInfo = new UI_GameResult_Info();

        //override to process parameter!
        public override void OpenUI(UIParameterBase parameter)
        {
            // A null parameter keeps the result info held before, so reopening without one redraws
            // the last result; a parameter of any other type makes the explicit cast throw.
            if (parameter != null)
                m_sResultInfo = (UI_GameResult_Info)parameter;
           

            uiRoot.SetActive(true);
    
            ShowGameResult();
        }


        /// <summary>
        /// Formats a count of seconds as hours:minutes:seconds and pads each part below ten with a
        /// leading zero. For 3725: 3725 / 3600 gives 1 hour with 125 left, 125 / 60 gives 2 minutes
        /// with 5 left, so the result is "01:02:05". Hours of a hundred or more print all their
        /// digits, as in "100:00:00".
        /// </summary>
        string GetNumToTime(int nNum)
        {
            string strReturn = string.Empty;

            int nTemp = 0;
            int nTime0 = 0;
            int nTime1 = 0;
            int nTime2 = 0;



            nTemp = nNum;
            nTime0 = nTemp / 3600;
            nTemp = nTemp % 3600;
            nTime1 = nTemp / 60;
            nTemp = nTemp % 60;
            nTime2 = nTemp;
            if (nTime0 >= 10)
            {
                strReturn += nTime0;
            }
            else
            {
                strReturn = strReturn + "0" + nTime0;
            }

            strReturn += ":";
            if (nTime1 >= 10)
            {
                strReturn += nTime1;
            }
            else
            {
                strReturn = strReturn + "0" + nTime1;
            }

            strReturn += ":";
            if (nTime2 >= 10)
            {
                strReturn += nTime2;
            }
            else
            {
                strReturn = strReturn + "0" + nTime2;
            }
            return strReturn;
        }

        /// <summary>
        /// Writes the record into labHistory as a formatted time and spreads nCurrentValue over six
        /// digit labels, two each for hours, minutes and seconds; labTime2 and labTime5 are not
        /// written here. With 3725 the pairs read 0 1, 0 2 and 0 5.
        /// </summary>
        void DealTimeHistoryShowInfo()
        {
            int nHistory = m_sResultInfo.nHistory;

            string strLableText = "历史最高记录：";

            string strTextTime = GetNumToTime(nHistory);

            strLableText = strLableText + strTextTime;

            labHistory.text = strLableText;

            // A new record shows the record sprite instead of the text. ShowGameResult sets the
            // same pair again afterwards, and Update switches back to the text after three
            // seconds.
            if (m_sResultInfo.bHistory > 0)
            {
                picHistory.enabled = true;

                labHistory.enabled = false;
            }
            else
            {
                picHistory.enabled = false;
                labHistory.enabled = true;
            }

            int nTime0 = 0;
            int nTime1 = 0;
            int nTime2 = 0;

            nHistory = m_sResultInfo.nCurrentValue;
            nTime0 = nHistory / 3600;
            nHistory = nHistory % 3600;
            nTime1 = nHistory / 60;
            nHistory = nHistory % 60;
            nTime2 = nHistory;

            int nTemp = 0;
            // Only the tens and units of each part are split out, so hours of 100 or more put a
            // two-digit value such as 10 into labTime0.
            nTemp = nTime0 / 10;


            labTime0.text = string.Empty + nTemp;
            nTemp = nTime0 % 10;
            labTime1.text = string.Empty + nTemp;

            nTemp = nTime1 / 10;
            labTime3.text = string.Empty + nTemp;
            nTemp = nTime1 % 10;
            labTime4.text = string.Empty + nTemp;

            nTemp = nTime2 / 10;
            labTime6.text = string.Empty + nTemp;
            nTemp = nTime2 % 10;
            labTime7.text = string.Empty + nTemp;
        }

        /// <summary>
        /// Hides all six digit slots and rebuilds the index arrays. It must run before
        /// ShowOtherNum, which only switches slots on; without it, digits from an earlier result
        /// would stay visible or the arrays would still be null.
        /// </summary>
        void ClearOtherNum()
        {
            Num0.SetActive(false);
            Num1.SetActive(false);
            Num2.SetActive(false);
            Num3.SetActive(false);
            Num4.SetActive(false);
            Num5.SetActive(false);

            pageUnits = new GameObject[6];
            pageUnits[0] = Num0;
            pageUnits[1] = Num1;
            pageUnits[2] = Num2;
            pageUnits[3] = Num3;
            pageUnits[4] = Num4;
            pageUnits[5] = Num5;

            labNumList = new UILabel[6];
            labNumList[0] = labNum0;
            labNumList[1] = labNum1;
            labNumList[2] = labNum2;
            labNumList[3] = labNum3;
            labNumList[4] = labNum4;
            labNumList[5] = labNum5;
        }

        void ShowOtherNum()
        {
            List<int> liNumList = new List<int>();

            int nCurrentValue = m_sResultInfo.nCurrentValue;
            int nNum;

            // Collects digits from least to most significant: 407 gives 7, 0, 4.
            while (nCurrentValue != 0)
            {
                nNum = nCurrentValue % 10;
                liNumList.Add(nNum);
                nCurrentValue = nCurrentValue / 10;
            }

            // A value of 0 skips the loop, so a single 0 is added and one digit is shown.
            if (liNumList.Count == 0)
            {
                liNumList.Add(nCurrentValue);
            }

            int nTempIndex = 0;
            // Walking the list backwards puts the most significant digit in slot 0. With only six
            // slots, the value must have at most six digits.
            for (int i = liNumList.Count - 1; i >= 0; i--)
            {
                pageUnits[nTempIndex].SetActive(true);
                labNumList[nTempIndex].text = string.Empty + liNumList[i];
                nTempIndex++;
            }
        }

        void DealOtherHistoryShowInfo()
        {
            string strLableText = "历史最高记录：";

            labHistory.text = strLableText + m_sResultInfo.nHistory;


            ClearOtherNum();
            ShowOtherNum();

            // labText is cleared here; the description text goes into labDec in ShowGameResult.
            labText.text = string.Empty;

            // yJiluType 1, 2 and 3 each show exactly one category sprite; any other value leaves
            // the three sprites as they were.
            if (m_sResultInfo.yJiluType == 1)
            {
                picRun.enabled = false;
                picMing.enabled = false;
                picMoney.enabled = true;
            }
            else if (m_sResultInfo.yJiluType == 2)
            {
                picRun.enabled = true;
                picMing.enabled = false;
                picMoney.enabled = false;
            }

            else if (m_sResultInfo.yJiluType == 3)
            {
                picRun.enabled = false;
                picMing.enabled = true;
                picMoney.enabled = false;
            }
        }

        /// <summary>
        /// Seconds since the last ShowGameResult, counted by Update up to three for the delayed
        /// swap.
        /// </summary>
        float myTime = 0.0f;


        public void ShowGameResult()
        {  
            myTime = 0.0f;

            //最顶部的标题文字
            labTitle.text = m_sResultInfo.strTitle;

            // Type 0 is the timed layout; every other type uses the digit-slot layout.
            if (m_sResultInfo.yJiluType == 0)
            {
                DealTimeHistoryShowInfo();

                text.SetActive(false);
                time.SetActive(true);
            }
            else
            {

                time.SetActive(false);
                text.SetActive(true);
                DealOtherHistoryShowInfo();

            
            }


            //排位赛名次图片
            if (m_sResultInfo.bSort > 0)
            {
                // A ranking result shows only the ranking sprite at first; Update hides it after
                // three seconds and may show the win or lose sprite.
                picGetSort.enabled = true;
                picLose.enabled = false;
                picWin.enabled = false;
            }
            else
            {  
                //排位赛
                picGetSort.enabled = false;

                //判断输赢图片显示
                if (m_sResultInfo.bResutl == 0)
                {
                    //游戏输了
                    picLose.enabled = true; //游戏输
                    picWin.enabled = false;
                }
                else
                {   //游戏赢了
                    picWin.enabled = true;
                    picLose.enabled = false;
                }
            }

           //判断过关记录是否为现实状态
            if (m_sResultInfo.bHistory == 0)
            {
                // Without a new record the text label shows at once. With one, the sprite shows
                // and Update swaps to the label after three seconds.
                DealShowHistoryLable();
            }
             else
            {
                picHistory.enabled = true;
                labHistory.enabled = false;
                
            }


            //玩法描述
            labDec.text = m_sResultInfo.strDec;


            //获得金钱数量
            if (m_sResultInfo.nGetMoney > 0)
            {
                // Only a positive reward shows the amount together with its label and sprite; zero
                // or a negative value clears the amount and hides both.
                labMoney.text = string.Empty + m_sResultInfo.nGetMoney;

                labGet.enabled = true;
                picGetMoney.enabled = true;
            }
            else
            {
                labGet.enabled = false;
                picGetMoney.enabled = false;
                labMoney.text = string.Empty;
            }

        }


   

        void DealShowHistoryLable()
        {
            picHistory.enabled = false;
            labHistory.enabled = true;
        }

        //排位赛的最高排名
        void DealShowSortResult()
        {
                     // Runs once from Update after the three-second delay. When nSortID is 4,
                     // neither the win nor the lose sprite is shown, so both stay hidden as
                     // ShowGameResult left them.
                     picGetSort.enabled = false;

                    if (m_sResultInfo.nSortID != 4)
                    {
                        //判断输赢图片显示
                        if (m_sResultInfo.bResutl == 0)
                        {
                            //游戏输了
                            picLose.enabled = true; //游戏输
                        }
                        else
                        {   //游戏赢了
                            picWin.enabled = true;
                        }
                    }
        }

        void Update()
        {
            // Nothing is timed unless a record or ranking sprite is on screen.
            if (m_sResultInfo.bHistory > 0 || m_sResultInfo.bSort > 0)
            {
                if (myTime < 3.0f)
                {
                    myTime += Time.deltaTime;

                    // The swap happens on the frame that crosses three seconds. After that myTime
                    // stays at or above three, and this block is not entered again until
                    // ShowGameResult resets it.
                    if (myTime >= 3.0f)
                    {   //动态图片展示完毕

                        if (m_sResultInfo.bHistory > 0)
                        {  //说明有过关玩法在后台运行

                            DealShowHistoryLable();
                        }

                        if (m_sResultInfo.bSort > 0)
                        {  //说明排位赛有排名
                            DealShowSortResult();

                        }

                    }
                }
            }




        }

        public override void Envent(UIEventIndex idx)
        {
            // Events are ignored unless this panel is the one in use.
            if (usingThis)
            {

                switch (idx)
                {
                    //左按钮
                    case UIEventIndex.UIEI_ButtonClicked_1:
        
                        CloseUI();

                        // The hall scene is entered for every nSortID except 5; for 5, closing is
                        // all that happens.
                        if (m_sResultInfo.nSortID != 5)
                        {
                            Game.Instance().GameSceneManager.EnterScene(GameSceneType.SquareCarnivalHall);
                        }
                    
                            break;

                    case UIEventIndex.UIEI_ButtonClicked_2:
                        //右按钮
                         
                        CloseUI();
                        // Opens the ranking list and records this panel as its m_yOpenType. It
                        // then asks the server for the list, sending nSortID and ySortChildType.
                        Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_SortInfo); 
                        (Game.Instance().UIManager.Controller.GetUI(UIType.UIT_SortInfo) as UISortDesInfoList).m_yOpenType = UIType.UIT_GameResult;


                        NetPacket_IntInt netinfo = new NetPacket_IntInt((ushort)NetPacketDef.SortInfo);
                        netinfo.nFirst = m_sResultInfo.nSortID;
                        netinfo.nSecond = m_sResultInfo.ySortChildType;

                        Game.Instance().SendPacket(netinfo);

                            break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Closes through the UI controller by type rather than hiding uiRoot directly.
        /// </summary>
        public void CloseUI()
        {
            Game.Instance().UIManager.Controller.CloseUI(UIType.UIT_GameResult);

        }




    }
}
