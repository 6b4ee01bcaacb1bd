/*
 * ControlData groups two float settings and an integer count in one value-type struct.
 */
namespace GarviTor
{
    public struct ControlData
    {
        public float fFpsLimit;

        public float fDistance;

        public int nShowNum;
    }
}
