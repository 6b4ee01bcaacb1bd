using UnityEngine;
using GarviTor.Manager;
using GarviTor.Net;

namespace GarviTor.MiniGameUnit
{
    /// <summary>
    /// Drives one mystery-cube machine (神秘魔方): the player stakes on its eight faces, the stakes
    /// go to the server, and a light runs round the faces to each face the server returns (the
    /// first stop, then one more run for every added stop) before the round is reported as ended.
    /// </summary>
    public class SGJSceneManage : MonoBehaviour
    {
        public const int FACE_COUNT = 8;
        public static readonly int MIN_MULTIPLY = 10;
        public static readonly int MAX_MULTIPLY = 1280;

        /// <summary>
        /// Lamp of each face, lit while the light is on that face.
        /// </summary>
        public GameObject[] FaceLights;
        /// <summary>
        /// Stake shown under each face.
        /// </summary>
        public LHJShowNumber[] MultiplyNodes;
        public LHJShowNumber MoneyNode;
        public LHJMouseOn BnStartNode;

        /// <summary>
        /// Seconds the light stays on a face while running, full turns before the first stop, and
        /// the pause before an added run.
        /// </summary>
        public float StepTime = 0.08f;
        public int Rounds = 2;
        public float AddRotateDelay = 1.0f;

        internal SGJState State = SGJState.None;

        private SGJSendData sendData = new SGJSendData(new int[FACE_COUNT]);
        private int[] outFaces = new int[0];
        private int outIndex = 0;
        private int currentFace = 0;
        private int stepsLeft = 0;
        private float stepTick = 0f;
        private float waitTick = 0f;

        // Shared like the slot machine's: one pending round blocks start on every machine.
        private static bool ButtonEnable = true;

        /// <summary>
        /// Raises the stake on a face: 10, then doubling up to 1280.
        /// </summary>
        public void OnBnAdd(int nFace)
        {
            if (State != SGJState.None || nFace < 0 || nFace >= FACE_COUNT)
            {
                return;
            }
            int stake = sendData.Multiply[nFace];
            sendData.Multiply[nFace] = stake == 0 ? MIN_MULTIPLY : Mathf.Min(stake * 2, MAX_MULTIPLY);
            ShowMultiply(nFace);
        }

        /// <summary>
        /// Takes every stake back.
        /// </summary>
        public void OnBnClear()
        {
            if (State != SGJState.None)
            {
                return;
            }
            for (int i = 0; i < FACE_COUNT; i++)
            {
                sendData.Multiply[i] = 0;
                ShowMultiply(i);
            }
        }

        //开始按键
        public void OnBnStart()
        {
            if (State != SGJState.None || !ButtonEnable)
            {
                return;
            }

            bool hasStake = false;
            for (int i = 0; i < FACE_COUNT; i++)
            {
                if (sendData.Multiply[i] > 0)
                {
                    hasStake = true;
                }
            }
            if (!hasStake)
            {
                State = SGJState.NoMultiplyPlay;
                return;
            }

            if (BnStartNode != null)
            {
                BnStartNode.isLight = true;
            }
            // SGJIsPlaying is shared, so only one round can wait for its reply; CurrentSGJ is the
            // machine the reply goes to.
            if (!Game.Instance().UnitManager.MiniGame.SGJIsPlaying)
            {
                Game.Instance().UnitManager.MiniGame.CurrentSGJ = this;
                NetPacket_SGJSendData message = new NetPacket_SGJSendData((ushort)NetPacketDef.OnPlaySGJ);
                for (int i = 0; i < FACE_COUNT; i++)
                {
                    message.nSendData[i] = sendData.Multiply[i];
                }
                Game.Instance().SendPacket(message);

                Game.Instance().UnitManager.MiniGame.SGJIsPlaying = true;
            }
            ButtonEnable = false;
        }

        /// <summary>
        /// The faces the light stops on, in order (0 to 7). No face ends the round at once.
        /// </summary>
        public void StartGame(int[] nScore)
        {
            outFaces = nScore != null ? nScore : new int[0];
            outIndex = 0;
            if (outFaces.Length == 0)
            {
                State = SGJState.EndRotate;
                return;
            }

            State = SGJState.RotateFace;
            BeginRun(Rounds);
        }

        public void NoMoney()
        {
            ButtonEnable = true;
            State = SGJState.None;
            if (BnStartNode != null)
            {
                BnStartNode.isLight = false;
            }
        }

        private void ShowMultiply(int nFace)
        {
            if (MultiplyNodes != null && nFace < MultiplyNodes.Length && MultiplyNodes[nFace] != null)
            {
                MultiplyNodes[nFace].ToCount = sendData.Multiply[nFace];
            }
        }

        /// <summary>
        /// Starts the light towards the face of the current stop after the given full turns.
        /// </summary>
        private void BeginRun(int nRounds)
        {
            int target = ((outFaces[outIndex] % FACE_COUNT) + FACE_COUNT) % FACE_COUNT;
            int distance = (target - currentFace + FACE_COUNT) % FACE_COUNT;
            stepsLeft = nRounds * FACE_COUNT + distance;
            stepTick = 0f;
        }

        private void LightFace(int nFace)
        {
            if (FaceLights == null)
            {
                return;
            }
            for (int i = 0; i < FaceLights.Length; i++)
            {
                if (FaceLights[i] != null)
                {
                    FaceLights[i].SetActive(i == nFace);
                }
            }
        }

        /// <summary>
        /// Moves the light one face per StepTime, each face with its own tone; true once it has
        /// stopped on the target.
        /// </summary>
        private bool RunLight()
        {
            if (stepsLeft <= 0)
            {
                return true;
            }
            stepTick += Time.deltaTime;
            while (stepTick >= StepTime && stepsLeft > 0)
            {
                stepTick -= StepTime;
                stepsLeft--;
                currentFace = (currentFace + 1) % FACE_COUNT;
                LightFace(currentFace);
                Game.Instance().AudioController.CreatSound(SoundType.SGJ_0 + currentFace, 0);
            }
            return stepsLeft <= 0;
        }

        /// <summary>
        /// After a stop, either waits for the next added run or ends the round.
        /// </summary>
        private void OnStop()
        {
            outIndex++;
            if (outIndex < outFaces.Length)
            {
                waitTick = 0f;
                State = SGJState.WaitAddRotateFace;
            }
            else
            {
                State = SGJState.EndRotate;
            }
        }

        private void IsEndRotate()
        {
            // Tells the server the round is over; start stays disabled until this point.
            NetPacket_Null message = new NetPacket_Null((ushort)NetPacketDef.OnGetBonusSGJ);
            Game.Instance().SendPacket(message);
            State = SGJState.None;
            ButtonEnable = true;
            if (BnStartNode != null)
            {
                BnStartNode.isLight = false;
            }
        }

        void Start()
        {
            State = SGJState.None;
            ButtonEnable = true;
            LightFace(currentFace);
            for (int i = 0; i < FACE_COUNT; i++)
            {
                ShowMultiply(i);
            }
            if (MoneyNode != null)
            {
                MoneyNode.ToCount = Game.Instance().UnitManager.MiniGame.SGJAllMoney;
            }
            // Unsubscribed in OnDestroy, so a destroyed machine never receives credit updates.
            Game.Instance().UnitManager.MiniGame.EvnUpDateAllMoneySGJ += HandleEvnUpDateAllMoneySGJ;
        }

        private void OnDestroy()
        {
            Game.Instance().UnitManager.MiniGame.EvnUpDateAllMoneySGJ -= HandleEvnUpDateAllMoneySGJ;
        }

        void Update()
        {
            switch (State)
            {
                case SGJState.RotateFace:
                case SGJState.AddRotateFace:
                    if (RunLight())
                    {
                        OnStop();
                    }
                    break;
                case SGJState.WaitAddRotateFace:
                    waitTick += Time.deltaTime;
                    if (waitTick >= AddRotateDelay)
                    {
                        State = SGJState.AddRotateFace;
                        BeginRun(1);
                    }
                    break;
                case SGJState.EndRotate:
                    IsEndRotate();
                    break;
                case SGJState.NoMultiplyPlay:
                    // Start without a stake sends nothing.
                    State = SGJState.None;
                    break;
            }
        }

        private void HandleEvnUpDateAllMoneySGJ(int nAllMoney)
        {
            if (MoneyNode != null)
            {
                MoneyNode.ToCount = nAllMoney;
            }
        }
    }
}
