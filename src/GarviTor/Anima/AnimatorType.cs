/*
 * Lists animator kinds: two chat room sitting variants, with Unknown last at value 2.
 */
using UnityEngine;

namespace GarviTor.Anima
{
    public enum AnimatorType
    {
        ChatRoom_Sitting_Girl,
        ChatRoom_Sitting_Boy,
        Unknown
    }
}
