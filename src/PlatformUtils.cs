/*
 * Reports the installer package name of the running Android app, or no_get when it cannot be
 * determined.
 */
using UnityEngine;

public class PlatformUtils : MonoBehaviour {

    /// <summary>
    /// Gets the android installer name.
    /// </summary>
    /// <returns>The android installer name.</returns>
    public static string getAndroidInstallerName() {
        string res = string.Empty;
        // http://stackoverflow.com/questions/10951508/detect-google-play-store-purchases-but-no-in-app-billing
        if (Application.platform == RuntimePlatform.Android) {
            // Reaches the current activity through UnityPlayer and asks its PackageManager for the
            // installer of the app's own package name.
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            string packageName = currentActivity.Call<string>("getPackageName");
            res = packageManager.Call<string>("getInstallerPackageName", packageName);
        }

        // A null or empty answer maps to "no_get", and so does every non-Android platform, where
        // res stays empty.
        if (res == null) {
            res = "no_get";
        } else if (res.Length == 0) {
            res = "no_get";
        }
        return res;
    }
}
