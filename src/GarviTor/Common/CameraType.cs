using UnityEngine;
using GarviTor.Net;

namespace GarviTor.Common
{
    /// <summary>
    /// Declared inside GarviTor.Common, so within that namespace this name takes precedence over any
    /// same-named type from a using directive.
    /// </summary>
    public enum CameraType
    {
        VelneLor2,
        VelneLor3,
        Unknown
    }
}
