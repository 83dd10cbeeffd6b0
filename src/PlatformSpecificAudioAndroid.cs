using UnityEngine;

/// <summary>
/// Reads the Android ringer mode through the Java bridge. Off Android there is no Java VM, the
/// bridge throws, and the device counts as not silent.
/// </summary>
class PlatformSpecificAudioAndroid : PlatformSpecificAudio {
    // AudioManager.RINGER_MODE_NORMAL; silent (0) and vibrate (1) both mute the game.
    const int RingerModeNormal = 2;

    public bool IsSilentMode() {
        try {
            return GetRingerMode() != RingerModeNormal;
        }
        catch (System.Exception) {
            return false;
        }
    }

    static int GetRingerMode() {
        using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        using AndroidJavaObject audioManager = currentActivity.Call<AndroidJavaObject>("getSystemService", "audio");
        return audioManager.Call<int>("getRingerMode");
    }
}
