/*
 * Opens an Android recommended-apps screen by calling the Java plugin's static show with the
 * current Unity activity.
 */
using UnityEngine;

// おすすめアプリSDKのプラグインを呼び出します
public static class RecommendedAppsPlugin {

    private const string gamefeat_iPhone_id = "YOUR_GAMEFEAT_IPHONE_ID";
	
    /// <summary>
    /// おすすめアプリSDKを起動します
    /// </summary>
    public static void show() {
        //androidのプラグイン起動
        AndroidJavaClass sbcall = new AndroidJavaClass("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        sbcall.CallStatic("show", currentActivity);
    }
}
