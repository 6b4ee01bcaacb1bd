/*
 * Common shape of list data: a row count plus indexed access to each row's Infobase.
 */
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.UI
{
    public abstract class UIListParameterBase
    {
        public int Count;
        public abstract Infobase GetObject(int i);
    }
}
