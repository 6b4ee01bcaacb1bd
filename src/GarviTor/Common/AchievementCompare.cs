/*
 * Supplies an IComparer for achievement records, so a list of them can be sorted with List.Sort.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Manager;

namespace GarviTor.Common
{
    public class AchievementCompare : IComparer<GarviTor.Net.SAchievementInfo>
    {
        public int Compare(GarviTor.Net.SAchievementInfo left, GarviTor.Net.SAchievementInfo right)
        {
            // Orders by get time ascending, then by point ascending; equal time and equal point
            // yields 0.
            if (left.m_tGetTime == right.m_tGetTime)
            {
                // Example: with equal times, points 5 and 3 return 1, which places the 3-point
                // record first.
                if (left.m_dwPoint > right.m_dwPoint)
                    return 1;
                else if (left.m_dwPoint == right.m_dwPoint)
                    return 0;
                else
                    return -1;
            }
            else if (left.m_tGetTime > right.m_tGetTime)
                return 1;
            else
                return -1;
        }
    }
}
