using UnityEngine;

/// <summary>
/// The cat on a roof that throws the hero up into the bonus stage.
/// </summary>
public class ItemCat : MonoBehaviour {
	public bool hitFlg;
	public string throwUpSpriteName = "cat_throw";

	private void setThrowUpTexture () {
		GetComponent<UISprite>().spriteName = throwUpSpriteName;
	}
}
