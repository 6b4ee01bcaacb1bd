// Stands in for the Cardboard SDK's Android activity `com.google.vrtoolkit.cardboard.plugins.unity.UnityCardboardActivity` (getActivity).
namespace com.google.vrtoolkit.cardboard.plugins.unity
{
    public partial class UnityCardboardActivity
    {
        /// <summary>
        /// The running activity: the same one UnityPlayer.currentActivity holds.
        /// </summary>
        public static android.app.Activity getActivity()
        {
            return com.unity3d.player.UnityPlayer.currentActivity;
        }
    }
}
