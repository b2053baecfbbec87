/*
 * A follower character that waits off-screen until the player touches it. It then animates and,
 * once it has scrolled left past RunningPositionX, it snaps into the running line as a solid,
 * gravity-driven body. After that it copies the player's jumps after jumpDelay, falls away when
 * tumbled, and is reset to its Awake and OnEnable values by GameStart or HenchmanScreenOut. The
 * status field decides what Update does, and Henchmans and Player read it to count followers.
 */
using UnityEngine;
using System.Collections;

public class Henchman : Character {
	public enum HENCHMAN_STATUS {
		DEFAULT,			// 初期(画面に出てない)
		MOVING,				// 動いている
		FOLLOWING,			// 主人公に追従
		DEAD
	}
	/// <summary>
	/// Update only moves the object in MOVING and DEAD; in FOLLOWING its position is left to
	/// physics.
	/// </summary>
	public HENCHMAN_STATUS status = HENCHMAN_STATUS.DEFAULT;
	public GameObject 		Player;
	public float			jumpDelay;

	[SerializeField] Vector3 defaultPosition;
	[SerializeField] Vector3 defaultSize;
	[SerializeField] string defaultSpriteName;

	public float 			RunningPositionX;
	public float 			RunningPositionZ;

	private Player				player;
	private bool 				disable;			// ゲームオーバー後にtrue
	private bool 				followFlg;			// 主人公の背後に移動する。


	public void Awake() {
		player		= this.Player.GetComponent("Player") as Player;
		defaultSize = transform.localScale;
		defaultPosition = transform.localPosition;
	}
	
	public void OnEnable () {
		CharaSetting();                   //キャラクターの設定をファイルからロード
		sprite.spriteName = "item_" + baseName;
		defaultSpriteName = sprite.spriteName;
	}

	private void Update () {
		switch(status) {
		case HENCHMAN_STATUS.MOVING:
			updateMove();
			break;
		case HENCHMAN_STATUS.DEAD:
			transform.Translate (Vector3.left * PlayController.moveSpeed * Time.deltaTime);
			break;
		}
	}

	/// <summary>
	/// Hides the base land so landing only runs while this component is enabled.
	/// </summary>
	protected new void land () {
		if(enabled) {
			base.land ();
		}
	}

	public void GameStart() {
		returnDefault();
	}

	private void HenchmanStart() {
		status = HENCHMAN_STATUS.MOVING;
	}

	/**
	* ゲーム中は左に向けて移動を続ける
	*/
	private void updateMove() {
		transform.Translate(Vector3.left * PlayController.moveSpeed * Time.deltaTime);
		
		// The leftward move above still runs after game over; only the follow check is skipped
		// from then on.
		if(disable) {
			return;
		}
		
		if(GameMaster.IsGameOver()) {
			disable = true;
			return;
		}
		
		if(followFlg) {
			// A henchman that has been touched joins the line only after scrolling left past
			// RunningPositionX, so it lines up behind the player.
			if(gameObject.transform.localPosition.x < RunningPositionX) {
				switchFollowing();
			}
		}
	}

	private void OnTriggerEnter(Collider hit) {
		if(hit.gameObject.tag.StartsWith("Player")) {
			player.GetSe();
			// A touch while the player is invincible plays the sound but does not recruit.
			if(!player.invincibleFlg) {
				onTriggerEnterPlayer ();
			}
		}
	}

	private void onTriggerEnterPlayer () {
		spriteAnimation.enabled = true;
		followFlg = true;
	}

	
	private void switchFollowing() {
		status = HENCHMAN_STATUS.FOLLOWING;
		// Switching from trigger to solid collider with gravity lets it stand and land on the
		// ground like the player.
		transform.collider.isTrigger = false;
		transform.rigidbody.useGravity = true;
		transform.localPosition = new Vector3(RunningPositionX, transform.localPosition.y, RunningPositionZ);
	}

	public void HenchmanJump() {
		if(status == HENCHMAN_STATUS.FOLLOWING && enabled) {
			StartCoroutine(delayJump());
		}
	}

	private IEnumerator delayJump() {
		yield return new WaitForSeconds(jumpDelay);
		// Invincibility is checked after the delay, not at the time of the tap.
		if(!player.invincibleFlg) {
			jump();
		}
	}

	public void OnCollisionEnter(Collision collision) {
		if(status == HENCHMAN_STATUS.FOLLOWING) {
			land ();
		}
	}

	private void HenchmanTumble() {
		status = HENCHMAN_STATUS.DEAD;
		iTween.Stop(gameObject);
		transform.rotation = Quaternion.Euler (Vector3.zero);
		spriteAnimation.enabled = false;
		sprite.spriteName = rotateSpriteFrameName;
		// A small upward velocity makes it pop up before falling; in DEAD, Update keeps sliding it
		// left.
		rigidbody.velocity = new Vector3 (0, 2, 0);
	}

	private void HenchmanScreenOut() {
		returnDefault();
	}
	
	/// <summary>
	/// Restores the position, scale and sprite captured in Awake and OnEnable, and turns physics
	/// back into a trigger without gravity, ready to be touched again.
	/// </summary>
	private void returnDefault() {	
		status = HENCHMAN_STATUS.DEFAULT;
		iTween.Stop(gameObject);
		rigidbody.useGravity = false;
		collider.isTrigger = true;
		rigidbody.velocity = Vector3.zero;
		transform.rotation = Quaternion.Euler (Vector3.zero);
		transform.localPosition = defaultPosition;
		transform.localScale 	= defaultSize;
		spriteAnimation.enabled = false;
		sprite.spriteName = defaultSpriteName;
		disable = false;
		followFlg = false;
	}
}
