/*
 * Builds the result screen each time it is enabled. It logs the screen to analytics, shows the
 * stored hiscore and this run's scores, and sends the total to the ranking plugin. It then saves a
 * new hiscore, checks for character unlocks and requests an ad. Its buttons send startTop or
 * OnGameStart to RootObject.
 */
using UnityEngine;

public class ResultController : MonoBehaviour {
	public GameObject RootObject;
	public GameObject hiScoreLabel;
	public GameObject scoreDistanceLabel;
	public GameObject scoreStarLabel;
	public GameObject scoreTotalLabel;
	public GameObject newRecord;

	public GameObject newCharacterDialog;
	public int[] unlockScore;

	private int getCharaCount;

	private void OnEnable () {
		init ();
	
		showResult();
		aidAd();
	}

	private void init () {
		closeDialog ();
	}

	private void showResult(){
		GALevel level = new GALevel ();
		//UPDATEED USER JOURNEY POINT FOR RESULT SCREEN POINT OF VIEW
		level.Level = "Result";
		// The level entry is added and then dispatched at once.
		GoogleAnalytics.instance.Add(level);
		GoogleAnalytics.instance.Dispatch();
		
		//今までの最高得点を取得
		int hiScore = DataManager.GetInstance().GetHiscore();
		hiScoreLabel.SendMessage ("setNumber", hiScore);
		scoreDistanceLabel.SendMessage ("setNumber", Score.distance);
		scoreStarLabel.SendMessage ("setNumber", Score.star);
		scoreTotalLabel.SendMessage ("setNumber", Score.total);
		
		// DC連携の送信
		RankingPlugin.sendScore (Score.total);
		// ハイスコア更新か？
		if (hiScore < Score.total) {
			// ハイスコアを更新
			newRecord.SetActiveRecursively(true);		// newRecordパネルを表示

			DataManager.GetInstance ().SetHiscore(Score.total);	// 永続化ストレージにハイスコア保存

		} else {
			newRecord.SetActiveRecursively(false);		// newRecordパネルを非表示
		}

		// キャラクター解放か？
		getCharaCount = DataManager.GetInstance ().GetCharacterCount ();
		// The unlock check is skipped once every threshold has been reached.
		if (getCharaCount < unlockScore.GetLength (0)) {
			unlockChara (Score.total);
		}
	}
	
	// Topへ戻る
	private void OnTop(){
		Debug.Log("ResultController.OnTop");
		RootObject.SendMessage("startTop");
	}
	// ゲームを再スタート
	private void OnRetry(){
		Debug.Log("ResultController.OnRetry");
		RootObject.SendMessage("OnGameStart");
	}

	// 広告を表示
	private void aidAd(){
		//広告表示
		AidController.instance.OnDemand();
	}

	private void closeDialog () {
		newCharacterDialog.SetActiveRecursively (false);
	}

	// 新キャラクターを解放
	// score 今回の獲得点数
	private void unlockChara (int score) {
		int  count = 0;
		// Counts every threshold at or below this run's score, whatever the order (unlockScore
		// {0,100,500}, score 300 gives 2); with 1 stored, the dialog shows and 2 is saved.
		foreach (int param in unlockScore) {
			if (param <= score) {
				count++;
			}
		}
		// 現在の個数よりも多くなった（前回を下回ることはない）
		if (count > getCharaCount) {
			newCharacterDialog.SetActiveRecursively (true);

			DataManager.GetInstance ().SetCharacterCount (count);
		}
	}
}
