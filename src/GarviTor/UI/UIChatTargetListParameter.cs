/*
 * Adapts a List<ChatPlayerInfo> to UIListParameterBase, and a null list gives a Count of zero.
 */
using UnityEngine;
using GarviTor.Common;
using System.Collections.Generic;

namespace GarviTor.UI
{
    public class UIChatTargetListParameter : UIListParameterBase
    {
        public List<ChatPlayerInfo> m_list;

        public UIChatTargetListParameter(List<ChatPlayerInfo> list)
        {
            if (list != null)
            {
                this.Count = list.Count;
                this.m_list = list;
            }
            else
            {
                this.Count = 0;
                this.m_list = null;
            }
        }

        public override Infobase GetObject(int i)
        {
            // An index at or beyond the list's end yields null instead of throwing.
            if (i >= m_list.Count)
            {
                return null;
            }
            return this.m_list[i];
        }
    }
}
