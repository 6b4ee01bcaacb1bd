// Stands in for the Mojing VR SDK's static `MojingSDK` class (the current glasses key).
public static partial class MojingSDK
{
    public static string cur_GlassKey = string.Empty;
}
