/*
 * Lists the LHJState steps: None at zero, then RotateFace at 1 and EndRotate at 2.
 */
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.MiniGameUnit
{
    public enum LHJState
    {
        None = 0,
        RotateFace,
        EndRotate,
    }
}
