/*
 * Animates one slot reel. Five stacked face quads scroll down, and each time the middle one passes
 * -0.5 the bottom one wraps to the top. On one wrap the mesh chosen by FaceID is placed, and the
 * reel eases until that face sits near local height 0. The manager starts a spin by setting
 * OutFaceHeight and IsStart. Update turns the remaining distance into a speed each frame, and
 * RotateFace moves the faces and lowers OutFaceHeight by the same amount. When the reel settles,
 * IsStart turns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.MiniGameUnit
{ 
    public class LHJMoveFace : MonoBehaviour {
        public LHJSceneManage manager;
        /// <summary>
        /// Ordered top to bottom, one unit apart: index 0 sits 2 above FaceList[2] and index 4 sits
        /// 2 below. The list is rotated on each wrap so the indexes keep this meaning.
        /// </summary>
        private List<Transform> FaceList;
        public int FaceID; //显示的图形编号

        /// <summary>
        /// Distance left to travel. After the target face is placed it equals that face's local y,
        /// because both drop by Speed*deltaTime each frame, so reaching 0 means the target is
        /// centred.
        /// </summary>
        public float OutFaceHeight = 10f; //小于0就滚动下一个表面出现在面上
        bool IsOutFace;
        public bool IsStart;
        float RotateSpeed = 16f;
        float SlowHeight = 12f;
        bool RotateDir = true;
        /// <summary>
        /// Set by the manager in (-0.49, 0.49). Zero or above: the speed ramps down to this floor
        /// and the reel stops at 0. Negative: the reel overshoots and swings back.
        /// </summary>
        public float StopRandomPos; //  计算是否加入停留时的小变动

        /// <summary>
        /// Kept across frames so the overshoot branch can slow it by 4 per second.
        /// </summary>
        float IsRotateSpeed;
        private void SetFace(Transform fPreant, int fN)
        {
            var manFace = manager.FaceGeos;
            fPreant.GetComponent<MeshFilter>().mesh = manFace[fN]; //设置图形
        }

        private void RotateFace(float Speed) //转动面.Speed是速度
        {
            OutFaceHeight -= Speed * Time.deltaTime;

            var transfn5 = FaceList[2];
            transfn5.localPosition -= new Vector3(0, Speed * Time.deltaTime, 0); //任选的一个面往下移动.其他的面也跟随移动
            FaceList[0].localPosition = transfn5.localPosition + new Vector3(0, 2, 0);
            FaceList[1].localPosition = transfn5.localPosition + new Vector3(0, 1, 0);
            FaceList[3].localPosition = transfn5.localPosition + new Vector3(0, -1, 0);
            FaceList[4].localPosition = transfn5.localPosition + new Vector3(0, -2, 0);

            // The middle face has dropped half a unit, so the bottom face goes to the top and the
            // face above becomes the new middle at about 0.5.
            if (transfn5.localPosition.y < -0.5f)
            {
                //其中面小于-0.5时,判断对应的突出面高度(最多高度是2.5f),如果到达2.5f,换一个图形
                if (OutFaceHeight < 2.5f) //最长的突出面.高度是2.5f
                {
                    // IsOutFace is set only by a random wrap, so the target mesh is placed once;
                    // later wraps keep the meshes they had.
                    if (IsOutFace)
                    {
                        IsOutFace = false;
                        // FaceList[0] is at middle + 2, so this is middle + 3, where the target
                        // face lands below; e.g. middle -0.52 gives 2.48.
                        OutFaceHeight = FaceList[0].localPosition.y + 1;
                        if (FaceID < manager.FaceGeos.Length)
                            SetFace(FaceList[4], FaceID);
                    }
                }
                else
                {
                    IsOutFace = true;
                    // The upper bound sits just under Length, so the floor gives 0 to Length-1.
                    var fRandom = Mathf.FloorToInt(UnityEngine.Random.Range(0, manager.FaceGeos.Length - 0.01f));
                    SetFace(FaceList[4], fRandom);
                }

                FaceList[4].localPosition = transfn5.localPosition + new Vector3(0, 3, 0);
                // The old bottom transform goes first and the duplicate at the end is dropped,
                // shifting the others down one index.
                List<Transform> tmpFaceList = new List<Transform>{FaceList[4]};
                tmpFaceList.AddRange(FaceList);
                tmpFaceList.RemoveAt(5);
                FaceList = tmpFaceList;
            }
        }

        private void Start() {
            var fTransform = new Transform[5];
            foreach (Transform TF in this.transform)
            {
                // Each child must be named 0 to 4; any other name throws on parse or on the array
                // index.
                int n = int.Parse(TF.name);
                fTransform[n] = TF;
            }

            FaceList = new List<Transform>();
            FaceList.AddRange(fTransform);
        }

        void Update() {
            if (IsStart)
            {
                if (StopRandomPos >= 0)
                {
                    if (OutFaceHeight > 0.01f)
                    {
                        //OutFaceHeight减少到0.01f时.开始转动速度到0
                        if (OutFaceHeight > SlowHeight)
                        {
                            // New spins start far above SlowHeight, so this clears the false
                            // direction a previous overshoot left.
                            RotateDir = true;
                            IsRotateSpeed = RotateSpeed + StopRandomPos;
                        }
                        else //OutFaceHeight小于SlowHeight开始计算速度,再加上StopRandomPos
                        {
                            // A linear ramp: OutFaceHeight 6 with StopRandomPos 0.2 gives
                            // 16*6/12+0.2 = 8.2.
                            IsRotateSpeed = RotateSpeed * OutFaceHeight / SlowHeight + StopRandomPos;
                        }
                    }
                    else
                    {
                        OutFaceHeight = 0;
                        IsStart = false;
                        Game.Instance().AudioController.CreatSound(SoundType.LHJ_QueRen, 0);
                    }
                }
                else //到-0.5时开始减速
                {
                    if (OutFaceHeight > 0)
                    {
                        if (OutFaceHeight > SlowHeight)
                        {
                            RotateDir = true;
                            // The +1 floor keeps the reel moving at 0, so it passes the target.
                            IsRotateSpeed = RotateSpeed + 1;
                        }
                        else
                            IsRotateSpeed = RotateSpeed * OutFaceHeight / SlowHeight + 1;
                    }
                    else
                    {
                        IsRotateSpeed -= 4f * Time.deltaTime;
                        if (IsRotateSpeed < 0)
                            RotateDir = false; //反方向
                    }
                    if (!RotateDir)
                    {
                        if (OutFaceHeight > -0.01f)
                        {
                            OutFaceHeight = 0;
                            IsStart = false;
                            Game.Instance().AudioController.CreatSound(SoundType.LHJ_QueRen, 0);
                        }
                        // A speed proportional to the negative height lifts the faces back, easing
                        // toward 0; e.g. -0.3 gives -0.6.
                        IsRotateSpeed = OutFaceHeight * 2f;
                    }
                }
                RotateFace(IsRotateSpeed);
            }
        }
    }
}
