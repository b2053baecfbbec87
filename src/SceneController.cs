/*
 * Switches between the Top, Play and Result panels by activating them, and sends GameStart down
 * the hierarchy so each component resets for a new run. It also forwards menu buttons to the
 * plugins and handles the Android exit keys.
 */
using UnityEngine;

public class SceneController : MonoBehaviour {
	public enum SCENE_STATUS { TOP, PLAY, RESULT };
	public SCENE_STATUS status = SCENE_STATUS.TOP;		// 自身のステータス情報
	
	public GameObject HowToLayer;
	public GameObject Play;					// Playパネルを表す
	public GameObject Result;				// Resultパネルを表す
	public GameObject Top;					// Topパネルを表す
	public GameObject AskToReview;

	public string SelectCharactor;

	
	public void Awake () 
	{
	}

	private void Start(){
		Debug.Log("unique ID : " + SystemInfo.deviceUniqueIdentifier);

		Debug.Log ("SceneController.Start");
		AskToReview.SendMessage ("ShowDialog");
		startTop ();
	}
	
	
	public void Update () {
		// The key check is skipped in the editor.
		if(Application.isEditor) {
			return;
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			// GetKey is true on every frame while the key is held, so OnExit can be called on
			// several frames in a row.
			if (Input.GetKey (KeyCode.Home) || Input.GetKey (KeyCode.Escape)) {
				AidController.instance.OnExit();
			}
		}
		
	}
	
	// ゲーム開始
	private void OnGameStart()
	{

		// Play is deactivated first and reactivated below so that its children's OnEnable runs
		// again for each game.
		Play.SetActiveRecursively(false);
		NendAdIcon.Instance.Hide();
		status = SCENE_STATUS.PLAY;						// ステータスを更新
		Result.SetActiveRecursively(false);
		Top.SetActiveRecursively(false);

		Play.SetActiveRecursively(true);
		// BroadcastMessage only reaches active objects, which is why Play is activated first.
		BroadcastMessage("GameStart");				// 自身の下の階層にあるGameStartを実行
	}
	
	// ゲーム終了後、スコア確認画面へ移行
	private void OnGameOver()
	{
		Debug.Log("SceneController.OnGameOver");
		NendAdIcon.Instance.Show();
		Top.SetActiveRecursively(false);
		Result.SetActiveRecursively(true);
	}
	
	// おすすめボタン
	private void OnRecommended()
	{
		Debug.Log("SceneController.OnRecommended");
		RecommendedAppsPlugin.show ();
	}
	
	// 遊び方表示
	private void OnHowTo()
	{
		Debug.Log("SceneController.OnHowTo");
		// The how-to layer is shown or hidden by moving it 5 units back or forward, not by
		// toggling it.
		HowToLayer.transform.localPosition = Vector3.back * 5;
	}
	
	// 遊び方ボタン（×ボタン）
	private void OffHowTo()
	{
		Debug.Log("SceneController.OffHowTo");
		HowToLayer.transform.localPosition = Vector3.forward * 5;
	}
	
	// ランキングボタン（DC呼出し）
	private void OnRanking()
	{
		Debug.Log("SceneController.OnRanking");
		RankingPlugin.show();
	}
	
	//トップパネルを表示
	private void startTop(){
		Debug.Log ("SceneController.startTop");
		
		NendAdIcon.Instance.Show();
		Play.SetActiveRecursively(false);				// Playパネルを非表示
		Result.SetActiveRecursively(false);				// Resultパネルを非表示
		Top.SetActiveRecursively(true);
		Top.SendMessage("ShowTop");
	}
}
