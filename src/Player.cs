/*
 * The player character. Taps jump it, and trigger contacts with tagged objects add stars and fish,
 * cause damage, or start and end bonus stages. Giant and bonus modes are switched by messages, and
 * results are reported to PlayController and the Henchmans group through SendMessage.
 * invincibleFlg is also read by Henchman to decide whether a touch recruits or a delayed jump
 * happens.
 */
using UnityEngine;
using System.Collections;

public class Player : Character {
	public GameObject 		Play;
	public GameObject		Henchmans;

	public GameObject		PlayerPanel;
	public GameObject		GigantPanel;
	public GameObject		GigantButton;
	public GameObject		DamageEffect;

	public float			BlinkInterval;
	public int				DamageBlinkCount;
	public int				GigantEndBlinkCount;
	public int				FishMax;
	public Vector3			adjustPosi;

	public GameObject Plasters;
	public GameObject PlasterEffect;
	
	/// <summary>
	/// Set just before each invincibleEffect starts, from DamageBlinkCount or GigantEndBlinkCount.
	/// </summary>
	private int 			BlinkCount;
	
	private PlayController 	playController;
	public bool				gigantFlg;
	public bool 			invincibleFlg;
	private UIPanel			playerPanel;
	private Ray				ray;
	private RaycastHit 		hit;
	private int 			fishCount;
	
	[SerializeField]
	private AudioClip[] 	audioClip;

	public void Awake()
	{
		playController = Play.GetComponent("PlayController") as PlayController;
		gigantFlg = false;
		playerPanel = PlayerPanel.GetComponent <UIPanel>();
	}
	
	
	// スクリプトがオンになったときに毎回スプライトを表示する。
	public void OnEnable () 
	{
		if(!sprite.enabled){
			Debug.Log("enabled : " + true);
			sprite.enabled = true;
		}
	}

	/**
	 * プレイ中のタップで主人公と部員をジャンプさせる
	 */
	private void Update()
	{
		if (GameMaster.IsPlay () && Input.GetMouseButtonDown (0)) {		// プレイ中にクリックしたら

			ray = UICamera.currentCamera.ScreenPointToRay (Input.mousePosition);

			// The ray reaches 110 units; a hit on a UI-tagged object, or any hit while giant,
			// cancels the jump.
			if(Physics.Raycast(ray, out hit, 110 )) {
				if (hit.transform.tag.Equals ("UI") || gigantFlg) {
					return;		// UIパネルをタップしている場合は処理しない
				}
			}
			// jumpCount comes from Character; the henchmen get a jump broadcast for each player
			// jump.
			if (jumpCount < 2) {	// ジャンプは二段まで

				// audioClip must hold at least six clips, since indices up to 5 are used.
				gameObject.audio.PlayOneShot (audioClip [4]);	// ジャンプ音

				jump();							// 主人公のジャンプ

				Henchmans.SendMessage ("BroadcastJump");
			}
		}
	}
	
	private void GameStart () 
	{
		init();
		land();
	}
	
	private void init() {
		invincibleFlg = false;
		GigantPanel.SetActiveRecursively(false);
		DamageEffect.SetActiveRecursively(false);
		Plasters.SetActiveRecursively(false);
		// The first call hides all plasters, and the second re-enables only the root, leaving its
		// children off.
		Plasters.SetActive(true);
		PlasterEffect.SetActive(false);
		playerPanel.alpha = 1f;

		gigantFlg = false;
		fishCount = 0;
	}
	
	public void OnCollisionEnter(Collision collision) 
	{
		land();			// 地上にいるときの処理
	}

	private void OnTriggerEnter(Collider collider) {
		onCollision (collider.gameObject);
	}

	private void onCollision(GameObject collider) 
	{
		if(GameMaster.IsGameOver()){
			return; 	// ゲームオーバーになったら何もしない
		}
		if(collider.tag.Equals("ItemStar")){		// 星アイテムにヒットしたら
			UISprite sprite = collider.GetComponent("UISprite") as UISprite;
			sprite.spriteName = "effect7";
			// The 0.35 second delay lets the changed effect sprite be seen before the item is
			// removed.
			Destroy(collider, 0.35f);	// 赤いスケスケになる
			playController.SendMessage("AddScoreStar");	// Star加算(自分は生成するだけ)
			gameObject.audio.PlayOneShot(audioClip[5]);	// +1ボイス
		}
		else if(collider.tag.Equals("ItemFish")){		// 魚アイテムにヒットしたら
			UISprite sprite = collider.GetComponent("UISprite") as UISprite;
			sprite.spriteName = "effect6";
			Destroy(collider, 0.35f);	// 赤いスケスケになる
			// Messages are sent only while fishCount is at most FishMax: with FishMax 3, fish 1 to
			// 3 send FishCountUp and the third also sends GigantStandby, while a fourth only plays
			// the sound; fishCount is reset in init and GigantEnd.
			fishCount ++;
			if(fishCount <= FishMax) {
				playController.SendMessage("FishCountUp", fishCount);
				if(fishCount == FishMax) {
					playController.SendMessage("GigantStandby");
				}
			}
			gameObject.audio.PlayOneShot(audioClip[3]);	// 犬に食われる
		}
		else if(collider.tag.Equals("Enemy")){		// 敵障害物にヒットしたら
			gameObject.audio.PlayOneShot(audioClip[2]);	// やられる音。
			onEnemyCollisionEnter(collider);
		}
		else if(collider.tag.Equals("ItemCat")){		// 猫アイテムに乗ったら
			onItemCatCollisionEnter(collider);
		}
		else if(collider.tag.Equals("BonusStage")){		// Bonusステージの出口に入ったら
			playController.SendMessage("OnBonusEnd");
		}
	}

	private void onEnemyCollisionEnter (GameObject colliderObj) {
		Enemy hitCheck = colliderObj.GetComponent<Enemy>();
		// The hit flag on the enemy makes sure each enemy is handled once, even if its trigger
		// fires again.
		if(!hitCheck.hit) {
			hitCheck.hit = true;
			// 接触した点
			Vector3 hitVec = (colliderObj.transform.position + gameObject.transform.position) / 2;
			DamageEffect.SetActiveRecursively (true);
			DamageEffect.transform.position = hitVec + Vector3.back;
			StartCoroutine (damageEffectVanish());

			// While invincible or giant, the effect still shows but no damage is taken.
			if (invincibleFlg || gigantFlg) {
				return;
			}
			PlasterEffect.SetActive(true);

			int henchmanCount = getHenchmanCount ();
			// With any follower left, the player loses one henchman and blinks; with none, the
			// game ends.
			if (0 < henchmanCount) {
				BlinkCount = DamageBlinkCount;
				StartCoroutine (invincibleEffect ());
				Henchmans.SendMessage ("BroadcastTumble");			// 部員に落ちていく処理を指示
			} else {				//全滅の場合
				GameMaster.GameOver ();
				tumble();
			}
		}
	}

	private IEnumerator damageEffectVanish () {
		yield return new WaitForSeconds (0.2f);
		DamageEffect.SetActiveRecursively (false);
	}

	// 被弾時に点滅して無敵になる
	private IEnumerator invincibleEffect () {
		// Toggles visibility BlinkCount times, BlinkInterval apart (6 at 0.1 seconds gives about
		// 0.6 seconds of invincibility), then forces the sprite visible whatever the count's
		// parity.
		invincibleFlg = true;
		int count = 0;
		while(count < BlinkCount) {
			sprite.enabled = sprite.enabled ? false : true;
			yield return new WaitForSeconds (BlinkInterval);
			count++;
		}
		sprite.enabled = true;
		invincibleFlg = false;
		PlasterEffect.SetActive(false);
		
		yield break;
	}

	// ゲームオーバーになったとき
	private void tumble() {
		GigantButton.SetActiveRecursively(false);
		iTween.Stop (gameObject);						// アニメーション中断
		// The scale is set to the jump frame's size in the atlas, since the UI sprite's scale is
		// its pixel size.
		Rect outer = sprite.atlas.GetSprite(jumpSpriteFrameName).outer;
		transform.localScale = new Vector3 (outer.width, outer.height, 1f);					// 画像サイズを初期位置に
		spriteAnimation.enabled = false;
		transform.rotation = Quaternion.Euler (Vector3.zero);
		sprite.spriteName = jumpSpriteFrameName;	// 絵差し替え

		// Rotates to 270 degrees in 0.5 seconds, then OnTumbleComplete tells Play that the fall
		// has finished.
		iTween.RotateTo(gameObject, iTween.Hash ("z", 270, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "OnTumbleComplete"));
	}
	private void OnTumbleComplete () {
		Play.SendMessage ("OnTumbleFinish");
	}

	/**
	 * アイテム猫に乗った時の処理
	 */
	private void onItemCatCollisionEnter(GameObject hitObj) {
		ItemCat itemCat = hitObj.GetComponent<ItemCat>();
		if (!itemCat.hitFlg) {
			itemCat.hitFlg = true;
			
			// The cat only counts while airborne and falling; setting jumpCount to 2 blocks
			// further tap jumps during the throw.
			if (jumpCount != 0) {
				if (rigidbody.velocity.y < 0) {				// 落下中であればBonus開始と初期値設定
					invincibleFlg = true;
					jumpCount = 2;
					playController.SendMessage("BonusStandby");
					itemCat.SendMessage("setThrowUpTexture");
					StartCoroutine(itweenJump());
				}
			}
		}
	}
	
	private IEnumerator itweenJump () {
		yield return new WaitForSeconds(0.05f);
		Vector3 now = gameObject.transform.localPosition;
		// 高さ700はエディタで目測。(猫の位置が主人公の傍にある状態→主人公の跳ねた最高点)
		Vector3 moveto = new Vector3(now.x, now.y + 700, now.z);
		// After the one-second rise, OnThrowUpComplete clears invincibility and starts the bonus
		// stage.
		iTween.MoveTo (gameObject, iTween.Hash("islocal", true, "position", moveto, "time", 1f, "oncomplete", "OnThrowUpComplete"));
	}
	
	private void OnThrowUpStart () {
		invincibleFlg = true;
	}
	
	private void OnThrowUpComplete () {
		rigidbody.velocity = Vector3.zero;
		invincibleFlg = false;
		playController.SendMessage("OnBonusStart");
	}

	/**
	*  動いている部員の数を返す
	*/
	private int getHenchmanCount() {
		int count = 0;
		// Counts FOLLOWING children, the same test BroadcastTumble uses to choose who falls.
		int henchmanNum  = Henchmans.transform.childCount;		//子要素の数を返す
		Henchman henchman = null; 
		for(int i=0; i<henchmanNum; i++) {
			henchman = Henchmans.transform.GetChild(i).GetComponent (typeof(Henchman)) as Henchman;
			if(henchman.status == Henchman.HENCHMAN_STATUS.FOLLOWING){
				count++;
			}
		}
		return count;
	}

	private void GigantStart () {
		gigantFlg = true;
		GigantPanel.SetActiveRecursively(true);
		// Alpha 0 hides the normal player panel while the giant panel shows.
		playerPanel.alpha = 0f;
	}

	private void GigantEnd () {
		GigantPanel.SetActiveRecursively(false);
		playerPanel.alpha = 1f;
		fishCount = 0;
		// Giant mode ends with a blinking invincible period, so the player is not hit at once.
		BlinkCount = GigantEndBlinkCount;
		StartCoroutine(invincibleEffect());
		gigantFlg = false;
	}

	private void BonusStart() {
		rigidbody.velocity = Vector3.zero;
	}

	private void BonusEnd() {
		Vector3 vec = transform.localPosition;
		// Bonus stages end with the player placed at local height 600 and stopped.
		vec.y = 600;
		gameObject.transform.localPosition = vec;
		rigidbody.velocity = Vector3.zero;
	}

	public void GetSe() {
		// Called by Henchman when the player touches it.
		gameObject.audio.PlayOneShot(audioClip[1]);
	}
}
