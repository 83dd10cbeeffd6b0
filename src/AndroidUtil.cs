/*
 * Returns the running Android activity by reading the static currentActivity field of Unity's
 * UnityPlayer Java class.
 */
using UnityEngine;

public class AndroidUtil {
    public static AndroidJavaObject CurrentActivity {
        get {
            // The using block disposes only the class wrapper; the returned activity object
            // belongs to the caller.
            using (AndroidJavaClass clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                return clazz.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }
}
