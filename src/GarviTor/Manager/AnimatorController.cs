/*
 * Holds inspector-assigned animator controller assets that other code applies to characters. The
 * chat room reads its seated controllers from here through the game instance.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.Net;
using GarviTor.Common;

namespace GarviTor.Manager
{
    public class AnimatorController : MonoBehaviour
    {
        public RuntimeAnimatorController CreatRole_Female;      // 捏人女的动作
        public RuntimeAnimatorController CreatRole_Male;        // 捏人男的动作
        public RuntimeAnimatorController Nomal_Female;          // 女的待机动作
        public RuntimeAnimatorController Nomal_Male;            // 男的待机动作
        public RuntimeAnimatorController Nomal_Female_Maid;     // 女仆的待机动作
        public RuntimeAnimatorController Sway_Female_Maid_Sit;  // 女仆的摇摆坐下待机动作
        public RuntimeAnimatorController ChatRoom_Sit_F;        // 聊天室女坐下待机动作
        public RuntimeAnimatorController ChatRoom_Sit_M;        // 聊天室男坐下待机动作

        void Awake()
        {
            // Kept across scene loads so the controller references stay reachable after the first
            // scene.
            GameObject.DontDestroyOnLoad(this.gameObject);
        }
    }
}
