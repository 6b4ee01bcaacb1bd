/*
 * Declares the option enums for the image effects, mostly small explicit values starting at 0 or
 * 1.
 */
namespace UnitySampleAssets.ImageEffects
{
    public enum BloomScreenBlendMode
    {
        Screen = 0,
        Add = 1,
    }

    /// <summary>
    /// Flags enum: BackgroundAndForeground is 3, the OR of 1 and 2, and 0 has no name.
    /// </summary>
    [System.Flags]
    public enum BokehDestination
    {
        Background = 0x1,
        Foreground = 0x2,
        BackgroundAndForeground = 0x3,
    }

    public enum ColorCorrectionMode
    {
        Simple = 0,
        Advanced = 1,
    }

    /// <summary>
    /// Starts at 1, so the default value 0 matches no member.
    /// </summary>
    public enum Dof34QualitySetting
    {
        OnlyBackground = 1,
        BackgroundAndForeground = 2,
    }

    /// <summary>
    /// Values double from 1 to 4, so 0 and 3 have no name.
    /// </summary>
    public enum DofBlurriness
    {
        Low = 1,
        High = 2,
        VeryHigh = 4,
    }

    /// <summary>
    /// Values rise from High at 2 to Low at 4.
    /// </summary>
    public enum DofResolution
    {
        High = 2,
        Medium = 3,
        Low = 4,
    }

    /// <summary>
    /// HDR Bloom mode.
    /// </summary>
    public enum HDRBloomMode
    {
        Auto = 0,
        On = 1,
        Off = 2,
    }

    public enum LensflareStyle34
    {
        Ghosting = 0,
        Anamorphic = 1,
        Combined = 2,
    }

    public enum ShaftsScreenBlendMode
    {
        Screen = 0,
        Add = 1,
    }

    public enum SunShaftsResolution
    {
        Low = 0,
        Normal = 1,
        High = 2,
    }

    public enum TweakMode34
    {
        Basic = 0,
        Complex = 1,
    }
}
