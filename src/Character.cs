/*
 * The hero and the followers share this: jump() sets an upward velocity and shows the jump frame
 * on the first jump and the rotate frame after, land() clears the count and restarts the run
 * animation, and CharaSetting picks baseName, which all frame names follow.
 */
using UnityEngine;

/// <summary>
/// Base of the hero and the followers: the sprite frames, which follow baseName, and the jumps.
/// </summary>
public class Character : MonoBehaviour {
	public string baseName;
	public string fixedName;
	public int jumpCount;
	public float jumpSpeed = 800f;

	public UISprite sprite { get { return GetComponent<UISprite>(); } }
	public UISpriteAnimation spriteAnimation { get { return GetComponent<UISpriteAnimation>(); } }
	public string jumpSpriteFrameName { get { return baseName + "_jump"; } }
	public string rotateSpriteFrameName { get { return baseName + "_rotate"; } }

	// 一段目はジャンプ、二段目は回転の絵
	public void jump () {
		rigidbody.velocity = Vector3.up * jumpSpeed;
		jumpCount++;
		spriteAnimation.enabled = false;
		sprite.spriteName = jumpCount == 1 ? jumpSpriteFrameName : rotateSpriteFrameName;
	}

	public void land () {
		jumpCount = 0;
		transform.rotation = Quaternion.Euler(Vector3.zero);
		spriteAnimation.namePrefix = baseName + "_run";
		spriteAnimation.enabled = true;
	}

	// fixedName の設定を読み、baseName を決める
	protected void CharaSetting () {
		TextAsset setting = Resources.Load("CharaSetting") as TextAsset;
		// The last line whose first field equals fixedName sets baseName; with no match it keeps
		// its value.
		foreach (string line in setting.text.Split('\n')) {
			string[] param = line.Trim().Split(',');
			if (param[0] == fixedName) {
				baseName = param[1];
			}
		}
	}
}
