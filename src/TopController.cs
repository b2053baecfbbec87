/*
 * Title screen logic that logs "Title" to analytics at Start and on each ShowTop. ShowTop also
 * hides the character panel, shows the stored hiscore and frees unused assets.
 */
using UnityEngine;

public class TopController : MonoBehaviour {

	public GameObject hiScoreLabel;	// 左上のハイスコア
	public GameObject SelectPanel;

	private void Start () {
		/*------  通信確認 -----*/
		GALevel level = new GALevel ();
		level.Level = "Title";
		GoogleAnalytics.instance.Add(level);
		GoogleAnalytics.instance.Dispatch();
		/*----- 通信確認終わり -----*/
	}

	// シーン再描画時
	private void ShowTop() {
		/*------  通信確認 -----*/
		GALevel level = new GALevel ();
		level.Level = "Title";
		GoogleAnalytics.instance.Add(level);
		GoogleAnalytics.instance.Dispatch();
		/*----- 通信確認終わり -----*/

		SelectPanel.SetActiveRecursively(false);
	
		int hiScore = DataManager.GetInstance().GetHiscore();
		hiScoreLabel.SendMessage ("setNumber", hiScore);

		// Frees assets no longer referenced after play and result screens; the call returns before
		// the unloading is finished.
		Resources.UnloadUnusedAssets();
	}
	
	private void OnCharaSelect(){
		SelectPanel.SetActiveRecursively(true);
	}

	private void OffCharaSelect () {
		SelectPanel.SetActiveRecursively(false);
	}
}
