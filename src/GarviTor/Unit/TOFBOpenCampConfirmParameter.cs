/*
 * Holds one public camp flag in a UIParameterBase subclass, with no other members.
 */
using UnityEngine;
using GarviTor.UI;

namespace GarviTor.Unit
{
    public class TOFBOpenCampConfirmParameter : UIParameterBase
    {
        public uint uCampFlag;   // 阵营 buff，1--红色阵营，4--蓝色阵营
        
    }
}
