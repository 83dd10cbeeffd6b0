/*
 * Runs an Android license check through a Java helper object so a caller can poll for the result.
 * The caller calls Start once, then polls IsCompleted before reading the result and the messages.
 */
using UnityEngine;

/// <summary>
/// 호출 : 
/// AuLicenseCheck lc = new AuLicenseCheck();
/// void Awake() {
///   Application.targetFrameRate = 20;
///   lc.Start();
/// }
/// void Update() { 
///   lc.Update(); 
/// }
/// </summary>
public class AuLicenseCheck {
    static readonly string publicKey = "YOUR_LICENSE_PUBLIC_KEY";

    AndroidJavaObject helperObj;

    /// <summary>
    /// If making the helper or any call throws, the error is logged; helperObj may then stay null.
    /// </summary>
    public void Start() {
        try {
            AndroidJavaClass cls = new AndroidJavaClass("galrevan.lib4unity.AuHelper");
            if (cls != null) {
                helperObj = cls.CallStatic<AndroidJavaObject>("CreateInstance");
                helperObj.Call("SetPublicKey", publicKey);
                helperObj.Call("LicenseCheck");
            }
        }
        catch (System.Exception e) {
            UnityEngine.Debug.LogError("AndroidJavaClass failed! " + e);
        }
    }

    public bool IsCompleted() {
        // A null helper counts as completed, so polling callers do not wait forever; IsSucceeded
        // then returns false.
        return helperObj == null || helperObj.Call<bool>("IsEnded");
    }

    public bool IsSucceeded() {
        return helperObj != null && helperObj.Call<bool>("IsSucceeded");
    }

    public string GetUserMessage() {
        // With no helper, this returns the literal text "null".
        return helperObj != null ? helperObj.Call<string>("GetUserMessage") : "null";
    }
    public string GetLogMessage() {
        return helperObj != null ? helperObj.Call<string>("GetLogMessage") : "null";
    }

    public void Update() { }
}
