/*
 * Scrolls a texture sideways by moving its material's UV offset at a rate tied to game speed,
 * slower for the sky.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour {
	private UITexture texture;
	
	private GameObject parent;
	void Start () {
		parent = transform.parent.gameObject;
		texture = GetComponent<UITexture> ();
		texture.material.mainTextureOffset = new Vector2(0f, 0f);
	}
	
	// Update is called once per frame
	void Update () {
		// The parent's tag is checked on every frame to choose the rate.
		if(parent.tag.Equals("LayerSky")){
			moveSky();
		}
		else {
			moveStreet();
		}
	}

	public void moveSky() {
		// The offset grows by 0.05 times moveSpeed per second for sky and 0.09 for street;
		// moveSpeed 10 gives 0.5 and 0.9 UV units per second.
		texture.material.mainTextureOffset = new Vector2(texture.material.mainTextureOffset.x + 
		                                                 PlayController.moveSpeed * Time.deltaTime * 0.05f, 0f);
	}
	
	public void moveStreet() {
		texture.material.mainTextureOffset = new Vector2(texture.material.mainTextureOffset.x + 
		                                                 PlayController.moveSpeed * Time.deltaTime * 0.09f, 0f);
	}
}
