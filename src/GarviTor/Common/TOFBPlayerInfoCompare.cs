/*
 * Orders TofbPlayerInfo entries by uScore descending, so the highest score comes first; equal
 * scores compare as 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Manager;

namespace GarviTor.Common
{
    public class TOFBPlayerInfoCompare : IComparer<TofbPlayerInfo>
    {
        public int Compare(TofbPlayerInfo left, TofbPlayerInfo right)
        {
            if (left.uScore > right.uScore)
                return -1;
            else if (left.uScore < right.uScore)
                return 1;
            else
                return 0;
        }
    }
}
