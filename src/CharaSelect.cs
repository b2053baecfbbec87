/*
 * Unlocks character buttons when the selection panel opens and sets the player's character name
 * when a button is chosen, starting from the default "eren" each time.
 */
using UnityEngine;

public class CharaSelect : MonoBehaviour {
	public BoxCollider[] charaSprite;
	public int[] unlockScore;
	public Player player;

	void OnEnable () {
		// 初期設定
		player.baseName = "eren";
		player.fixedName = "eren";


		// 解放判定
		int count = DataManager.GetInstance().GetCharacterCount();
		int defCharaCount = 0;
		if (count < 5) {
			int score = DataManager.GetInstance().GetHiscore();
			foreach (int param in unlockScore) {
				if (param > score) {
					break;
				};
				defCharaCount ++;
			}
			DataManager.GetInstance().SetCharacterCount(defCharaCount);
		}
		else {
			defCharaCount = count;
		}
		
		// Enables the colliders of the first defCharaCount buttons in array order; this code never
		// disables any.
		foreach (BoxCollider col in charaSprite) {
			if (defCharaCount <= 0) {
				break;
			}
			col.enabled = true;
			defCharaCount--;
		}
	}

	// キャラクターボタンが押されたら主人公をそのキャラクターにする
	private void OnSelect (GameObject button) {
		player.baseName = button.name;
		player.fixedName = button.name;
	}
}
