using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The device's vibration where the platform has one, switched off and on by the player (kept in
    /// PlayerPrefs). The engine's Handheld.Vibrate has no length, so the milliseconds are not used.
    /// </summary>
    public static class Vibration
    {
        const string Key = "vibration";

        public static bool IsAllowPlatform(RuntimePlatform platform) => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;

        public static bool IsEnabled() => PlayerPrefs.GetInt(Key, 1) == 1;

        public static void SetEnabled(bool param)
        {
            PlayerPrefs.SetInt(Key, param ? 1 : 0);
            PlayerPrefs.Save();
        }

        public static void Vibrate(long milliseconds)
        {
            if (IsEnabled() && IsAllowPlatform(Application.platform))
                Handheld.Vibrate();
        }
    }
}
