/*
 * Static wrappers that open an Android scoreboard and send scores to it through Unity's Java
 * bridge, each time passing the current activity and the Android game-mode id.
 */
using UnityEngine;

// RankingSDKのプラグインを呼び出します
public static class RankingPlugin {

    private const string androidGameMode = "YOUR_GAME_MODE_ID";
    private const string iPhoneGameMode = "YOUR_GAME_MODE_ID";

    /// <summary>
    /// RankingSDKを起動します
    /// </summary>
    public static void show() {
        //androidのプラグイン起動
        AndroidJavaClass sbcall = new AndroidJavaClass("com.gogame.gamefeatscoreboardplugin.ScoreBoardAppPlugin");
        // UnityPlayer.currentActivity is the Android activity that Unity runs in, which the Java
        // plugin needs.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        sbcall.CallStatic("showScoreBoard", currentActivity,androidGameMode);
    }
    /// <summary>
    /// RankingSDKにスコアを送信します
    /// </summary>
    /// <param name="score">送信スコア</param>
    public static void sendScore(float score) {
        //androidのデータ送信
        AndroidJavaClass sbcall = new AndroidJavaClass("com.gogame.gamefeatscoreboardplugin.ScoreBoardAppPlugin");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // The score is sent as text; the int total from the result screen is widened to float on
        // the way in.
        sbcall.CallStatic("sendScore", currentActivity, androidGameMode, score.ToString());
    }
}
