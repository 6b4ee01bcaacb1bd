/*
 * Runs a slot game screen with a state machine in Update that goes from None through RotateFace
 * and EndRotate back to None. The start button sends a play request carrying the bet multiplier.
 * StartGame takes the result index, spins every reel and chooses each reel's stopping face from
 * OutArray. When MoveFaceNode[2] stops, IsEndRotate plays the win sound, requests the bonus and
 * reopens the button. Add and sub double or halve the multiplier, and timers turn button lights
 * off.
 */
using System;
using UnityEngine;
using GarviTor.Net;
using GarviTor.Manager;

namespace GarviTor.MiniGameUnit
{
    /// <summary>
    /// UserMoney is not set by the constructor and stays 0 until assigned.
    /// </summary>
    public class SendData
    {
        public int Multiply;
        public int UserMoney;

        public SendData(int fMultiply) {
            Multiply = fMultiply;
        }
    }

    public class ReceiveData
    {
        public int OutScoreN;
        public int AllMoney;

        public ReceiveData(int fOutScoreN,int fAllMoney) {
            OutScoreN = fOutScoreN;
            AllMoney = fAllMoney;
        }
    }

    public class LHJSceneManage : MonoBehaviour {
        public LHJState State; //保存的状态

        /// <summary>
        /// Meshes indexed by face ID; each LHJMoveFace reads from this array.
        /// </summary>
        public Mesh[] FaceGeos;
        public LHJMoveFace[] MoveFaceNode;
        public LHJShowNumber MultiplyNode;
        public LHJShowNumber MoneyNode;

        public LHJMouseOn BnStartNode;
        public LHJMouseOn BnAddNode;
        public LHJMouseOn BnSubNode;

        /* 0~4上标识.底部面,3个标识的面,1个标识的面,单面面,5个图案 /坦克/牛羊猪鸡 */
        private int[][] OutArray = new int[][]
                                                             {
                                                                 new int[]{11,11,11}, new int[]{0,11,11}, new int[]{0,0,11}, new int[3],
                                                                 new int[]{12,12,12}, 
                                                                 new int[]{1,4,1}, new int[]{1,5,1}, new int[]{1,6,1}, new int[]{1,7,1},   new int[]{1,1,1},
                                                                 new int[]{2,4,2}, new int[]{2,5,2}, new int[]{2,6,2}, new int[]{2,7,2},   new int[]{2,2,2},
                                                                 new int[]{3,4,3}, new int[]{3,5,3}, new int[]{3,6,3}, new int[]{3,7,3},   new int[]{3,3,3},
                                                                 new int[]{4,4,4},                                                         new int[]{5,5,5},
                                                                 new int[]{6,6,6},                                                         new int[]{7,7,7},
                                                                 new int[]{8,8,8},                                                         new int[]{9,9,9},
                                                                 new int[]{10,10,10}
                                                             };

        /*全局变量:倍数.正方体的面Position*/
        private int Multiply;
        private Vector3[] FacePoss; //Position 不用了
        /// <summary>
        /// When above zero, picks the win sound and its argument 1 + n*0.2, and is then reset to 0.
        /// </summary>
        public int IsWinningN;//中奖了显示呐值

        /* 下标0是底部面,下标1是3个标识的面,下标2是1个标识的面,下标3是没有的面
                * 下标4~下标8是翻牌,下标9是开火,下标10是坦克,下标11是1/4,下标12是2/5,下标13是3/6,下标14是4/7,下标15是都有
                * 下标 16是5个图案 0猪1牛2羊3兔4鸡*/

        private static bool ButtonEnable = true;

        /*按键上明暗处理*/
        float BnStartDownTick = 0f;/*定时器计时*/
        /// <summary>
        /// Set by the start, add and sub presses. While it is true, UpBnAll counts BnOnTick and
        /// after 0.2 s turns the add and sub lights off.
        /// </summary>
        bool BnTickOn;
        float BnOnTick;

        /// <summary>
        /// Distances grow 40, 80, 120 and so on, so later reels run longer and stop later. Each is
        /// above SlowHeight, so every reel begins at full speed.
        /// </summary>
        private void RotateFace()
        {
            for (var i = 0; i < MoveFaceNode.Length; i++) 
            {
                MoveFaceNode[i].IsStart = true;
                MoveFaceNode[i].OutFaceHeight = i * 40 + 40;
            }
        }

        //开始按键
        public void OnBnStart()
        {
            // ButtonEnable is static, so one press blocks start on every instance until NoMoney or
            // IsEndRotate sets it back.
            if (State == LHJState.None && ButtonEnable)
            {
                BnStartNode.isLight = true;
                BnTickOn = true;
                BnStartDownTick = 10f;
                // LHJIsPlaying blocks a second request while one is pending; CurrentLHJ records
                // which machine the reply is for.
                if (!Game.Instance().UnitManager.MiniGame.LHJIsPlaying)
                {
                    Game.Instance().UnitManager.MiniGame.CurrentLHJ = this;
                    NetPacket_Int message = new NetPacket_Int((ushort)NetPacketDef.OnPlayLHJ);
                    message.nValue = Multiply;
                    Game.Instance().SendPacket(message);

                    Game.Instance().UnitManager.MiniGame.LHJIsPlaying = true;
                    Game.Instance().AudioController.CreatSound(SoundType.LHJ_TouBi, 0);
                }
                ButtonEnable = false;
            }
        }

        /// <summary>
        /// nScore indexes OutArray, which has 27 rows, so values outside 0..26 throw in OutFace.
        /// </summary>
        public void StartGame(int nScore)
        {
            Game.Instance().UnitManager.MiniGame.CurrentLHJ.IsWinningN = nScore;

            State = LHJState.RotateFace;
            RotateFace();
            SetOutFace(nScore);//需要转动前设置好出什么图
            Game.Instance().AudioController.CreatSound(SoundType.LHJ_Loop, 0);
        }

        /// <summary>
        /// Undoes the lock that OnBnStart set so start can be pressed again.
        /// </summary>
        public void NoMoney()
        {
            ButtonEnable = true;
            BnStartNode.isLight = false;
        }

        //倍数增加按键
        public void OnBnAdd()
        {
            BnTickOn = true;
            // Doubling from 10 gives 20, 40 and so on up to 1280, which is the cap. Halving walks
            // back to exactly 10.
            if (Multiply<1280)
            {
                Multiply = Multiply * 2;
                MultiplyNode.ToCount = Multiply;
            }
            

        }

        //倍数损失按键
        public void OnBnSub()
        {
            BnTickOn = true;
            if (Multiply > 10)
            {
                Multiply = Multiply / 2;
                MultiplyNode.ToCount = Multiply;
            }
        }

        private void AutoUpBnStartNode() //让启动的按键一定时间过去自动恢复
        {
            // Counts down the 10 s set in OnBnStart, then turns the light off once.
            if (BnStartDownTick > 0) {
                BnStartDownTick -= Time.deltaTime;
            } else if (BnStartNode.isLight){
                BnStartDownTick = 0;
                BnStartNode.isLight = false;
            }
        }

        public void UpBnAll(float fTime) //让增加和减少按键在按下后一定时间自动弹起
        {
            if (BnTickOn) {
                // BnOnTick restarts from 0 so the next press gets a full delay.
                if (BnOnTick > fTime){
                    BnTickOn = false;
                    BnOnTick = 0;
                    BnAddNode.isLight = false;
                    BnSubNode.isLight = false;
                }else {
                    BnOnTick += Time.deltaTime;
                }
            }
        }

        /*外部调用设置1.MoveFaceNode的OutFaceHeight值增加(先设置)
         * 2.将new LHJShowNumber的ToCount值赋值需要使用的倍数Multiply*/

        public void SetOutFace(int nScore) //设置出的图像.开始转动时开始显示的图像
        {
            //检测图案
            int[] fReturn = OutFace(nScore);//倍数,是否只有1个表情,2个表情,3个不同表情

            // Only the first fReturn.Length (3) reels get a target; any further reel keeps its
            // previous FaceID.
            for (int ii = 0; ii < MoveFaceNode.Length; ii++)
            {
                if (ii<fReturn.Length)
                {
                    MoveFaceNode[ii].FaceID   = fReturn[ii];
                    // The sign picks the stop style: non-negative eases straight in, negative
                    // overshoots and swings back.
                    MoveFaceNode[ii].StopRandomPos = UnityEngine.Random.Range(-0.49f, 0.49f);
                }
            }
        }

        /*第一面上的图像,可能是开火,也可以是坦克,也可以呗子弹,可能是3个面的,就在多增加2个*/
        int[] OutFace(int fOutN)
        {
            // Clone keeps OutArray intact, because the 11 and 12 entries below are overwritten.
            // Row 0 is all 11, rows 1 and 2 are partly 11, row 4 is all 12, and the others are
            // fixed IDs.
            int[] fReturn = (int[])OutArray[fOutN].Clone();
            
            if (fReturn[0]== 11)
            {
                fReturn = GetNoScoreArray();//随机去除没中奖的一个图
            }
            else
            {
                // Only the first 11 is replaced: {0,11,11} becomes {0,r,11} and {0,0,11} becomes
                // {0,0,r}, with r in 1..10.
                for (int i = 0; i < fReturn.Length; i++)
                {
                    if (fReturn[i]==11)
                    {
                        fReturn[i] = Mathf.FloorToInt(UnityEngine.Random.Range(1, 11-0.001f));
                        break;
                    }                    
                }
                // The first two reels get random values in 1..3. If they match, the third is
                // shifted by 1 or 2 and wrapped, e.g. 2,2 plus 2 gives 4 and then 1, so the three
                // can never all match.
                if (fReturn[0] == 12)
                {
                    fReturn[0] = Mathf.FloorToInt(UnityEngine.Random.Range(1, 4 - 0.001f));
                    fReturn[1] = Mathf.FloorToInt(UnityEngine.Random.Range(1, 4 - 0.001f));
                    if (fReturn[0]== fReturn[1])
                    {
                        fReturn[2] = fReturn[0] + Mathf.FloorToInt(UnityEngine.Random.Range(1, 3 - 0.001f));
                        if (fReturn[2]> 3)
                        {
                            fReturn[2] -= 3;
                        }
                    }
                    else
                    {
                        fReturn[2] = Mathf.FloorToInt(UnityEngine.Random.Range(1, 4 - 0.001f));
                    }
                    
                }
            }
            return fReturn;
        }

        private int[] GetNoScoreArray()
        {
            // The first reel gets 1..10 and the other two get 0..10.
            int fRandomFirst = Mathf.FloorToInt(UnityEngine.Random.Range(1, 11 - 0.001f));

            int fRandom1 = Mathf.FloorToInt(UnityEngine.Random.Range(0, 11 - 0.001f));
            int fRandom2 = Mathf.FloorToInt(UnityEngine.Random.Range(0, 11 - 0.001f));
            // Re-rolls until the third differs from the first. Adding 1..9 and subtracting 10
            // above 10 keeps it in 1..10, e.g. first 10, third 10, +3 gives 13, then 3.
            while (fRandomFirst == fRandom2)
            {
                fRandom2 += Mathf.FloorToInt(UnityEngine.Random.Range(1, 10 - 0.001f));
                if (fRandom2 > 10)
                    fRandom2 -= 10;
            }

            // When the first two reels both fall in 1..3, the third is redrawn from 4..11 with 11
            // mapped to 0. It then stays outside 1..3 and so differs from the first.
            if (fRandomFirst >= 1 && fRandomFirst <= 3 && fRandom1 >= 1 && fRandom1 <= 3)
            {
                fRandom2 = Mathf.FloorToInt(UnityEngine.Random.Range(4, 12 - 0.001f)); //3个标识的面,需要改变第三个面
                if (fRandom2 > 10)
                    fRandom2 = 0;
            }

            return new int[] { fRandomFirst, fRandom1, fRandom2 };
        }

        private void IsRotateFace()
        {
            // MoveFaceNode[2] starts with 120, more than reels 0 and 1, so its stop ends the spin.
            if (Game.Instance().UnitManager.MiniGame.CurrentLHJ == this && !MoveFaceNode[2].IsStart)
            {
                State = LHJState.EndRotate;
            }
        }

        
        private void IsEndRotate()
        {
            // Runs once, because State is set back to None at the end.
            Game.Instance().AudioController.SoundStop(SoundType.LHJ_Loop);
            if (Game.Instance().UnitManager.MiniGame.CurrentLHJ.IsWinningN >0)
            {
                Game.Instance().AudioController.CreatSound(SoundType.LHJ_DeJiang, 1 + Game.Instance().UnitManager.MiniGame.CurrentLHJ.IsWinningN* 0.2f);
                Game.Instance().UnitManager.MiniGame.CurrentLHJ.IsWinningN = 0;
            }
            
            NetPacket_Null message = new NetPacket_Null((ushort)NetPacketDef.OnGetBonusLHJ);
            Game.Instance().SendPacket(message);
            State = LHJState.None;
            ButtonEnable = true;
        }

        /// <summary>
        /// The last state Update saw, so the code below acts only when State changes.
        /// </summary>
        private LHJState TmpState = LHJState.None;

        void Start()
        {
            IsWinningN = 0;
            State = LHJState.None;
            Multiply = 10;
            MultiplyNode.ToCount = Multiply;
            MoneyNode.ToCount = Game.Instance().UnitManager.MiniGame.LHJAllMoney;
            // The removal in OnDestroy matches this, so the shared event keeps no handler for a
            // destroyed object.
            Game.Instance().UnitManager.MiniGame.EvnUpDateAllMoneyLHJ += HandleEvnUpDateAllMoneyLHJ;
        }

        private void OnDestroy()
        {
            Game.Instance().UnitManager.MiniGame.EvnUpDateAllMoneyLHJ -= HandleEvnUpDateAllMoneyLHJ;
        }

        void Update()
        {
            switch (State)
            {
                case LHJState.RotateFace://转动表格.检测是否停了
                    IsRotateFace();
                    break;
                case LHJState.EndRotate://结束东西
                    IsEndRotate();
                    break;
            }

            if (TmpState != State)
            {
                TmpState = State;
                // Turns the start light off as soon as State returns to None, even before the 10 s
                // timer ends.
                if (State==LHJState.None)
                {
                    BnStartNode.isLight = false;
                }
            }

            AutoUpBnStartNode(); //启动按键自动恢复键
            UpBnAll(0.2f);       //倍数增加和减少自动弹起键
        }

        private void HandleEvnUpDateAllMoneyLHJ(int nAllMoney)
        {
            MoneyNode.ToCount = nAllMoney;
        }
    }
}
