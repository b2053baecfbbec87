// Stand-in for NGUI, the UI kit: plain holders of what its renderer would draw; UIButtonMessage sends its message on a click.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas {
	public class Sprite { public Rect outer; }
	public Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	public Sprite GetSprite (string name) { return sprites[name]; }
}

public class UISprite : Behaviour {
	public string spriteName;
	public UIAtlas atlas;
}

public class UISpriteAnimation : Behaviour {
	public string namePrefix;
	public int framesPerSecond;
}

public class UIPanel : Behaviour {
	public float alpha = 1f;
}

public class UITexture : Behaviour {
	public Material material;
}

public class UILabel : Behaviour {
	public string text;
}

public class UICamera : Behaviour {
	public static Camera currentCamera = new Camera();
}

public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick () {
		target.SendMessage(functionName, gameObject);
	}
}
