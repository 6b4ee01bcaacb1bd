/*
 * Declares global-namespace enums for game keys, light shaft shadowmap mode, water quality and
 * effect event types.
 */
using UnityEngine;

    public enum GameKey
    {
        GK_ArrowUp,
        GK_ArrowDown,
        GK_ArrowLeft,
        GK_ArrowRight,
        GK_ArrowCenter,
        GK_Menu,
        GK_Ok,
        GK_Back,
        GK_AllKeyRelease,
        Unknown
    }

    public enum LightShaftsShadowmapMode
    {
        Dynamic,
        Static
    }

    public enum WaterQuality
    {
        /// <summary>
        /// Listed highest first, but Low is 0, and so is default(WaterQuality).
        /// </summary>
        High = 2,
        Medium = 1,
        Low = 0
    }

    public enum XEventType
    {
        CameraShake,
        Sound,
        Light,
        CameraEffect,
        TimeScale
    }

    /// <summary>
    /// Shares values 0 to 2 with XEventType, but TimeScale is 7 here and 4 there.
    /// </summary>
    public enum XftEventType
    {
        CameraShake = 0,
        Sound = 1,
        Light = 2,
        CameraRadialBlur = 3,
        CameraGlow = 4,
        CameraRadialBlurMask = 5,
        CameraColorInverse = 6,
        TimeScale = 7,
    }
