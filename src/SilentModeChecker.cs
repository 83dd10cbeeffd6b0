/*
 * Debug readout of the Android ringer mode. A coroutine polls the device once a second and writes
 * the mode into dbgText, or the text of any exception instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SilentModeChecker : MonoBehaviour
{
    public Text dbgText;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CheckLoop());
    }

    IEnumerator CheckLoop()
    {
        while(true)
        {
            // This uses scaled time, so polling stops while Time.timeScale is 0.
            yield return new WaitForSeconds(1f);
            try
            {
                var rm = GetRingerMode();
                Debug.Log("ringer mode=" + rm);
                dbgText.text = rm.ToString();
            }
            catch ( System.Exception e )
            {
                // Errors are caught on each pass, so one failure leaves the loop running.
                dbgText.text = e.ToString();
            }
        }
    }


    /// <summary>
    /// Reaches the current Android activity through the Unity player class, gets its audio system
    /// service and asks it for the ringer mode. The using declarations release each Java reference
    /// when the method returns.
    /// </summary>
    public int GetRingerMode()
    {
        using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        using AndroidJavaObject audioManager = currentActivity.Call<AndroidJavaObject>("getSystemService", "audio");
        // AudioManager.RINGER_MODE_NORMAL 2
        // AudioManager.RINGER_MODE_SILENT 0
        // AudioManager.RINGER_MODE_VIBRATE 1
        int ringerMode = audioManager.Call<int>("getRingerMode");
        return ringerMode;
    }
}
