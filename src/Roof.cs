/*
 * A roof platform that scrolls left with the game speed once StartMove is received, and destroys
 * itself at game start or a bonus transition if it was moving.
 */
using UnityEngine;

public class Roof : MonoBehaviour {
	
	public GameObject Player;
	private bool onStage;
	private float roofTop;

	private void Awake () {
		roofTop = gameObject.transform.localPosition.y + gameObject.transform.localScale.y / 3.5f;
	}

	private void Update() {
		if(onStage) {
			transform.Translate (Vector3.left * PlayController.moveSpeed * Time.deltaTime);
		}
	}

	private void GameStart () {
		// A roof that never started moving is only deactivated; moving ones are destroyed.
		gameObject.active = false;
		DestroyRoof();
	}

	private void StartMove () {
		onStage = true;
	}

	private void DestroyRoof () {
		if(onStage) {
			Destroy(gameObject);
		}
	}

	private void BonusStart () {
		DestroyRoof ();
	}

	private void BonusEnd () {
		DestroyRoof ();
	}
}
