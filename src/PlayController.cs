/*
 * Drives a run on the Play panel: GameStart resets the score and counters, and each Update during
 * play adds moveSpeed to the distance, clones the next roof template every roofInterval and
 * releases one waiting follower every henchmanInterval. The rest are message handlers that add
 * star score, show the fish count, toggle the giant button, end giant mode after gigantTime
 * through a coroutine, pause scrolling while the cat throws, swap in the bonus stage, and on the
 * tumble total the score for the root.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// On the Play panel: starts a run, scrolls the roofs in, sends the followers out and relays the
/// hero's events (stars, fish, giant mode, bonus stage, tumble) to the panels.
/// </summary>
public class PlayController : MonoBehaviour {
	public static float moveSpeed;			// スクロール速度
	public static bool isBonusMode;

	public GameObject RootObject;
	public GameObject Henchmans;
	public GameObject GigantButton;
	public GameObject FishLabel;			// 魚ゲージ
	public GameObject BonusStage;			// ボーナスステージの雛形
	public GameObject[] Roofs;				// 屋根の雛形（出てくる順）

	public float speed;
	public float roofInterval;				// 屋根を出す距離の間隔
	public float henchmanInterval;			// 部員を出す時間の間隔
	public float gigantTime;
	public float screenOutX;				// 画面の左端
	public int starScore;

	private float distance;
	private float nextRoof;
	private int roofIndex;
	private float henchmanTime;

	private void GameStart () {
		Score.Init();
		GameMaster.Play();
		moveSpeed = speed;
		isBonusMode = false;
		distance = nextRoof = henchmanTime = 0f;
		roofIndex = 0;
		FishLabel.SendMessage("setNumber", 0);
		GigantButton.SetActiveRecursively(false);
	}

	private void Update () {
		if (!GameMaster.IsPlay()) {
			return;
		}
		distance += moveSpeed * Time.deltaTime;
		// At speed 300 and a 1/30 s frame the distance grows 10 a frame, so Score.distance rises
		// by one each frame.
		Score.distance = (int)(distance / 10);
		// In bonus mode only the distance counts; no roofs or followers are sent.
		if (isBonusMode) {
			return;
		}
		if (distance >= nextRoof) {
			nextRoof = distance + roofInterval;
			startMove(Roofs[roofIndex++ % Roofs.Length]);
		}
		henchmanTime += Time.deltaTime;
		for (int i = 0; i < Henchmans.transform.childCount; i++) {
			Transform child = Henchmans.transform.GetChild(i);
			Henchman henchman = child.GetComponent<Henchman>();
			if (henchman.status == Henchman.HENCHMAN_STATUS.DEFAULT) {
				// The timer runs every frame and resets on a release, so later children in the
				// same frame find it below the interval and at most one follower leaves per frame.
				if (henchmanTime >= henchmanInterval) {
					henchmanTime = 0f;
					child.SendMessage("HenchmanStart");
				}
			}
			else if (child.position.x < screenOutX) {
				child.SendMessage("HenchmanScreenOut");
			}
		}
	}

	// 雛形を複製して流す
	private void startMove (GameObject template) {
		GameObject clone = Instantiate(template) as GameObject;
		clone.active = true;
		clone.SendMessage("StartMove");
	}

	private void AddScoreStar () {
		Score.star += starScore;
	}

	private void FishCountUp (int count) {
		FishLabel.SendMessage("setNumber", count);
	}

	private void GigantStandby () {
		GigantButton.SetActiveRecursively(true);
	}

	// 巨大化ボタン
	private void OnGigant () {
		GigantButton.SetActiveRecursively(false);
		FishLabel.SendMessage("setNumber", 0);
		gameObject.BroadcastMessage("GigantStart");
		StartCoroutine(gigantEnd());
	}

	private IEnumerator gigantEnd () {
		yield return new WaitForSeconds(gigantTime);
		gameObject.BroadcastMessage("GigantEnd");
	}

	// 猫に投げ上げられている間は止まる
	private void BonusStandby () {
		moveSpeed = 0f;
	}

	private void OnBonusStart () {
		isBonusMode = true;
		moveSpeed = speed;
		gameObject.BroadcastMessage("BonusStart");
		startMove(BonusStage);
	}

	private void OnBonusEnd () {
		isBonusMode = false;
		gameObject.BroadcastMessage("BonusEnd");
	}

	private void OnTumbleFinish () {
		Score.total = Score.distance + Score.star;
		RootObject.SendMessage("OnGameOver");
	}
}
