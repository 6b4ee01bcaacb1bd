/*
 * Lists the internal SGJState steps; None is zero and the others count up from 1 to 5.
 */
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.MiniGameUnit
{
    internal enum SGJState
    {
        None = 0,
        RotateFace,
        WaitAddRotateFace,
        AddRotateFace,
        EndRotate,
        NoMultiplyPlay,
    }
}
