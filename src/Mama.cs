/*
 * Swaps this object's sprite animation between the frame prefix and rate captured in Awake and the
 * run prefix and rate, using the run set from GigantStart until GigantEnd or GameStart.
 */
using UnityEngine;

public class Mama : MonoBehaviour {

	public string 					runNamePrefix;
	public int						runFramerate;

	private UISpriteAnimation		spriteAnimation;	//アニメーション用のクラス
	private string					defaultNamePrefix;
	private int						defaultFramerate;

	private void Awake() {
		// The defaults are captured here, before any of the messages below can change them.
		spriteAnimation   = GetComponent<UISpriteAnimation>();
		defaultNamePrefix = spriteAnimation.namePrefix;
		defaultFramerate  = spriteAnimation.framesPerSecond;
	}

	private void GameStart() {
		spriteAnimation.namePrefix = defaultNamePrefix;
		spriteAnimation.framesPerSecond = defaultFramerate;
	}

	private void GigantStart() {
		spriteAnimation.namePrefix = runNamePrefix;
		spriteAnimation.framesPerSecond = runFramerate;
	}

	private void GigantEnd() {
		spriteAnimation.namePrefix = defaultNamePrefix;
		spriteAnimation.framesPerSecond = defaultFramerate;
	}
}
