/*
 * Lets the player pick a home province and city from CharacterManager.sHomeSetInfo. InitHome
 * splits the stored address at its first '-' into strSheng and strShi. DealShowHomeInfo then fills
 * three labels each for the previous, current and next entry, wrapping at both ends. Arrow keys
 * move the province when the selected object is named "obj1" and the city otherwise, then redraw.
 * Any UI event sends the choice to the server, writes it back locally as "province-city" and
 * closes the picker.
 */
using UnityEngine;
using GarviTor.Net;
using GarviTor.Manager;

namespace GarviTor.UI
{
    public class UI_HomeSet : UIBase
    {
        //省
        public UILabel[] labSheng;

        //市
        public UILabel[] labShi;

        int m_nShengIndex = 0;
        int m_nShiIndex = 0;

        /// <summary>
        /// The current province and city names act as the selection and are matched by name against
        /// the lists on every move and redraw.
        /// </summary>
        string strSheng;
        string strShi;

        void Start()
        {
            // Subscribed for the object's whole life and removed in OnDestroy; the usingThis check
            // in the handler filters out presses while another UI is in use.
            Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;
        }

        void OnDestroy()
        {
            Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
        }

        public override void OpenUI(UIParameterBase parameter)
        {
            uiRoot.SetActive(true);

            InitHome();
        }

        /// <summary>
        /// Clears the selection before parsing, so an address without a dash does not keep an
        /// earlier choice.
        /// </summary>
        void InitHome()
        {
            strSheng = string.Empty;
            strShi = string.Empty;


            //人物信息。
          string strAdd =  Game.Instance().CharacterManager.selfCharacterInfo.m_strAddress;
          // With "A-B" the province is "A" and the city "B"; any further dashes stay in the city
          // part. With no dash, both names stay empty and DealShowHomeInfo picks a default.
          int nIndex =  strAdd.IndexOf("-");


          if (nIndex >= 0)
          {
       strSheng =   strAdd.Substring(0, nIndex);
       strShi = strAdd.Substring(nIndex+1);
          }



            DealShowHomeInfo();



        }



        void DealShowHomeInfo()
        {

            int nIndex = 0;
 
            //先判断是否有省
            int nTotalSheng = 0;
            nTotalSheng = Game.Instance().CharacterManager.sHomeSetInfo.vShengList.Count;


            //如果目前没有任何省份的人
            if (strSheng == string.Empty)
            {
                // With no province stored, only i equal to nIndex (0) matches, so the first
                // province and its first city are chosen. An empty province list leaves everything
                // blank.
                for (int i = 0; i < nTotalSheng; i++)
                {

                    if (nIndex == i)
                    {
                        int nIndex2 = 0;
                        strSheng = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].strSheng;
                        // Reads vShiList[0], so the first province needs at least one city.
                        strShi = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList[0];

                        // The previous province label wraps round to the last province in the
                        // list.
                        nIndex2 = nTotalSheng - 1;
                        //先放上一个省份
                        labSheng[0].text = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[nIndex2].strSheng;

                        int nShi = 0;
                        // The previous city label uses the last city of the same province, as a
                        // wrap back from city 0.
                        nShi= Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList.Count;
                        int nIndex3 = nShi-1;
                        labShi[0].text = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList[nIndex3];
                        
                        //放自己省份

                        labSheng[1].text = strSheng;
                        labShi[1].text = strShi;
                        //放下一个省份
                        nIndex2 = i+1;
                        if (nIndex2 >= nTotalSheng)
                        {
                            nIndex2 = 0;
                        }
                        // The next city is index 1, or 0 when the province has only one city; the
                        // next province is i + 1, wrapped to 0 at the end.
                        nIndex3 = 1;
                        if (nIndex3 >= nShi)
                        {
                            nIndex3 = 0;
                        }
                        labShi[2].text = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList[nIndex3];
                        labSheng[2].text = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[nIndex2].strSheng;

                        break;


                    }


                }


            }
                    //如果目前是有省份的人了
            else
            {


                // Finds the stored province by name; if none matches, no label changes.
                for (int i = 0; i < nTotalSheng; i++)
                {
                    if (Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].strSheng == strSheng)
                    {
                        //填充上面2个信息
                        int nIndex2 = 0;
                        // Neighbours wrap around: with five provinces and i = 0, the labels show
                        // provinces 4, 0 and 1.
                        nIndex2 = i - 1;
                        if (nIndex2 < 0)
                        {
                            nIndex2 = nTotalSheng - 1;
                        }
                        int nIndex3 = 0;
                        nIndex3 = i + 1;
                        if (nIndex3 >= nTotalSheng)
                        {
                            nIndex3 = 0;
                        }
                        //填充省份
                        labSheng[0].text = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[nIndex2].strSheng;
                        labSheng[1].text = strSheng;
                        labSheng[2].text = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[nIndex3].strSheng;

                        //城市填充
                        int nTotalShi = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList.Count;
                        // An index of -1 matches no j, so the city is found by name. An empty city
                        // name sets the index to 0, so the first city is taken and written into
                        // strShi. A city not in the list leaves the city labels and strShi as they
                        // were.
                        nIndex = -1;
                        if (strShi == string.Empty)
                        {
                            nIndex = 0;
                        }

                        for (int j = 0; j < nTotalShi; j++)
                        {
                            
                            if (j == nIndex || Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList[j]==strShi)
                            {
                            
                                strShi = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList[j];

                              
                                nIndex2 = 0;
                                nIndex2 = j - 1;
                                if (nIndex2 < 0)
                                {
                                    nIndex2 = nTotalShi - 1;
                                }
                                nIndex3 = 0;
                                nIndex3 = j + 1;
                                if (nIndex3 >= nTotalShi)
                                {
                                    nIndex3 = 0;
                                }
                                //填充城市
                                labShi[0].text = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList[nIndex2];
                                labShi[1].text = strShi;
                                labShi[2].text = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList[nIndex3];
 

                                break;
                            }


                        }
 

                        break;
                    }
                }
            
            
                    }

        }


        void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
        {
            if (!usingThis)
                return;
            switch (key)
            {

                case InputManager.GameKey.GK_ArrowUp:
                    DealHomeChange(true);
                    break;
                case InputManager.GameKey.GK_ArrowDown:
                    DealHomeChange(false);
                    break;
                default:
                    break;

            }

        }

        public override void Envent(UIEventIndex idx)
        {
            // Base handling runs before the usingThis check. After the check, every event index
            // submits the choice, since idx is not inspected.
            base.Envent(idx);

            if (!usingThis)
                return;

            //发送修改信息给服务器。
            NetPacket_StringString mynetInfoss = new NetPacket_StringString((ushort)NetPacketDef.SelPlayerHome);
            // The server receives province and city as two separate strings.
            mynetInfoss.strFirst = strSheng;
            mynetInfoss.strSecond = strShi;
            // The local address is then rebuilt as province, dash, city, the format InitHome
            // parses. It is copied to the main menu's address label without waiting for a reply.
            Game.Instance().SendPacket(mynetInfoss);


            //客户端直接修改信息
            Game.Instance().CharacterManager.selfCharacterInfo.m_strAddress = strSheng + "-" + strShi;
            (Game.Instance().UIController.GetUI(UIType.UIT_MainMenuCtrl) as UI_MainMenu).labAddress.text = Game.Instance().CharacterManager.selfCharacterInfo.m_strAddress;

            //关闭掉这个家乡选择界面
            Game.Instance().UIManager.Controller.CloseUI(UIType.UIT_SelectHome);




        }

        /// <summary>
        /// Moves the selection one step, with up going to the previous entry and down to the next,
        /// wrapping at both ends. DealShowHomeInfo then redraws all six labels.
        /// </summary>
        void DealHomeChange(bool bUp)
        {
            int nTotal = Game.Instance().CharacterManager.sHomeSetInfo.vShengList.Count;

            //改变省级城市
            if (UICamera.selectedObject.name == "obj1")
            {
                for (int i = 0; i < nTotal; i++)
                {
                    if (Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].strSheng == strSheng)
                    {
                        int nIndex = 0;

                        if (bUp)
                        {

                            nIndex = i - 1;
                            if (nIndex < 0)
                            {
                                nIndex = nTotal - 1;
                            }
                        }
                        else
                        {
                            nIndex = i + 1;
                            if (nIndex >= nTotal)
                            {
                                nIndex = 0;
                            }

                        }

     
                        strSheng = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[nIndex].strSheng;
                        // A newly chosen province always starts at its first city, so every
                        // province needs at least one.
                        strShi = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[nIndex].vShiList[0];
                        break;

                    }



                }

            }
            else
            {
                for (int i = 0; i < nTotal; i++)
                {
                    if (Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].strSheng == strSheng)
                    {
                        int nTotalshi = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList.Count;


                        for (int j = 0; j < nTotalshi; j++)
                        {
                            if (Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList[j] == strShi)
                            {
                                int nIndex = 0;

                                if (bUp)
                                {

                                    // With three cities and j = 0, up gives 2 and down gives 1.
                                    nIndex = j - 1;
                                    if (nIndex < 0)
                                    {
                                        nIndex = nTotalshi - 1;

                                    }
                                }
                                else
                                {
                                    nIndex = j + 1;

                                    if (nIndex >= nTotalshi)
                                    {
                                        nIndex = 0;

                                    }

                                }

              

                                strShi = Game.Instance().CharacterManager.sHomeSetInfo.vShengList[i].vShiList[nIndex];

                                break;
                            }


                        }

 

                        break;

                    }

                }



            }


            DealShowHomeInfo();
        }

        /// <summary>
        /// Back closes the picker without sending anything, so the stored address stays unchanged.
        /// </summary>
        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseUI(UIType.UIT_SelectHome);
        }

    }

}
