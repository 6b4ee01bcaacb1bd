// Stands in for the Unity Android player class `com.unity3d.player.UnityPlayer` (its currentActivity).
namespace com.unity3d.player
{
    public partial class UnityPlayer
    {
        public static android.app.Activity currentActivity = new android.app.Activity();
    }
}
