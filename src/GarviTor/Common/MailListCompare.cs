/*
 * Orders mail entries for display: positive ids come first, largest first, followed by negative
 * ids, smallest first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Manager;

namespace GarviTor.Common
{
    public class MailListCompare : IComparer<GarviTor.Net.MailListUnit>
    {
        public int Compare(GarviTor.Net.MailListUnit left, GarviTor.Net.MailListUnit right)
        {
            // ID大的先显示
            if (left.id > 0 && right.id > 0)
            {
                if (left.id > right.id)
                    return -1;
                else if (left.id < right.id)
                    return 1;
                else
                    return 0;
            }
            else if (left.id < 0 && right.id > 0)
                return 1;
            else if (left.id > 0 && right.id < 0)
                return -1;
            else if (left.id < 0 && right.id < 0) // ID小的先显示
            {
                if (left.id < right.id)
                    return -1;
                else if (left.id > right.id)
                    return 1;
                else
                    return 0;
            }
            else
            {
                // An id of zero on either side lands here and compares equal to anything. Example:
                // ids 7, -2, 3, -9 sort to 7, 3, -9, -2.
                return 0;
            }
        }
    }
}
