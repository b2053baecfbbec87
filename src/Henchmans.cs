/*
 * The parent of the henchmen, which relays the player's jump, damage and tumble events to its
 * children and hides or shows them for bonus stages.
 */
using UnityEngine;

public class Henchmans : MonoBehaviour {
	
	// 子オブジェクトで、親が要求するジャンプ処理を実装しているものを抽出し、ジャンプさせる
	// イメージは部員たちが同時ジャンプ。
	public void BroadcastJump () {
		// No jumps are relayed in bonus mode.
		if(transform.childCount > 0 && !PlayController.isBonusMode) {
			gameObject.BroadcastMessage("HenchmanJump");
		}
	}
	
	/**
	* 子オブジェクトで、親が要求するDamege処理を実装しているものを抽出し、Damegeを発動させるメッセージを送る
	* 接触したときの処理
	*/
	public void BroadcastDamege() {
		if(transform.childCount > 0) {
			gameObject.BroadcastMessage("HenchmanDamege");
		}
	}

	public void BroadcastTumble() {
		if(transform.childCount > 0) {
			// Walks the children from last to first and tumbles only the first FOLLOWING one
			// found, so each hit costs one henchman (with four children, index 3 is checked
			// first).
			for(int i = transform.childCount; 0 < i; i--) {
				Transform child = transform.GetChild(i - 1);
				Henchman henchman = child.gameObject.GetComponent("Henchman") as Henchman;
				if(henchman.status == Henchman.HENCHMAN_STATUS.FOLLOWING) {
					child.SendMessage("HenchmanTumble");
					break;
				}
			}
		}
	}

	public void BroadcastDamegeAfter() {
		if(transform.childCount > 0) {
			gameObject.BroadcastMessage("HenchmanDamegeAfter");
		}
	}

	private void BonusStart() {
		// Handles the first four children; followers are hidden as they are so they keep their
		// status, others are reset first.
		for(int i=0; i<4; i++){
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			Henchman henchman  = child.GetComponent("Henchman") as Henchman;
			if(henchman.status == Henchman.HENCHMAN_STATUS.FOLLOWING) {
				child.active = false;
			}
			else {
				child.SendMessage("returnDefault");
				child.active = false;
			}
		}
	}

	private void BonusEnd() {
		// Reactivates the same four children.
		for(int i=0; i<4; i++){
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			child.active = true;
		}
	}
}
