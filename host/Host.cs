// The start: builds in code the scene that Unity would load (blank art), runs its frames and takes
// commands from standard input: click NAME, tap, back, wait SECONDS.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Roof templates in the order PlayController cycles them; each string lists item tags split on
	/// spaces, and the empty one gives a bare roof.
	/// </summary>
	static readonly string[] level = { "ItemStar ItemStar ItemStar", "ItemFish ItemFish ItemFish", "", "Enemy", "ItemStar", "ItemCat" };
	/// <summary>
	/// The first name is left out of CharaSelect's collider list below; the other three match the
	/// three unlockScore entries.
	/// </summary>
	static readonly string[] characters = { "eren", "kuro", "tama", "mike" };
	static readonly int[] unlockScore = { 250, 500, 1000 };

	public static void Main () {
		Build();
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Run(line);
			Console.WriteLine(Screen());
		}
	}

	/// <summary>
	/// click, tap and back each step one frame, wait steps a rounded count, and any other first
	/// word steps nothing; click and wait need a second word.
	/// </summary>
	public static void Run (string command) {
		string[] word = command.Trim().Split(' ');
		switch (word[0]) {
		case "click":
			// Only the first matching clickable object gets OnClick, whose UIButtonMessage sends
			// its function name to its target; with no match the frame still advances.
			GameObject button = Engine.objects.FirstOrDefault(o => o.name == word[1] && clickable(o));
			if (button != null) button.SendMessage("OnClick");
			Engine.Step();
			break;
		case "tap":
			// Engine.Step clears this flag and the key at the end of the frame, so a tap or back
			// lasts one frame.
			Input.mouseDown = true;
			Engine.Step();
			break;
		case "back":
			Input.key = KeyCode.Escape;
			Engine.Step();
			break;
		case "wait":
			// Seconds become frames at 30 a second: "wait 1.5" runs 45 steps and "wait 0.01"
			// rounds 0.3 to none; the invariant culture keeps the dot as the decimal point.
			for (int i = (int)Math.Round(float.Parse(word[1], CultureInfo.InvariantCulture) / Time.deltaTime); 0 < i; i--) Engine.Step();
			break;
		}
	}

	// The shown panels, buttons and labels; in play the score, the followers and the hero's frames.
	public static string Screen () {
		// Objects whose world z is above 0, such as HowToLayer at z 5 with its close button, are
		// left out along with inactive ones.
		GameObject[] shown = Engine.objects.Where(o => o.activeInHierarchy && o.transform.position.z <= 0).ToArray();
		string line = "screen:" + string.Concat(shown.Where(o => o.GetComponent<UIPanel>() != null && o.GetComponent<UIPanel>().alpha > 0).Select(o => " " + o.name))
			+ " | buttons:" + string.Concat(shown.Where(clickable).Select(o => " " + o.name))
			+ " |" + string.Concat(shown.Select(o => o.GetComponent<UILabel>()).Where(l => l != null).Select(l => " " + l.gameObject.name + "=" + l.text));
		GameObject player = GameObject.Find("Player");
		if (player != null) {
			Player hero = player.GetComponent<Player>();
			int followers = GameObject.Find("Henchmans").transform.children.Count(h => h.GetComponent<Henchman>().status == Henchman.HENCHMAN_STATUS.FOLLOWING);
			// The hero shows blink while its sprite is off, the run prefix while animated, and
			// otherwise its fixed frame, such as a jump frame.
			line += " | distance=" + Score.distance + " star=" + Score.star + " followers=" + followers
				+ " hero=" + (!hero.sprite.enabled ? "blink" : hero.spriteAnimation.enabled ? hero.spriteAnimation.namePrefix : hero.sprite.spriteName);
		}
		return line;
	}

	static bool clickable (GameObject o) {
		return o.activeInHierarchy && o.transform.position.z <= 0 && o.GetComponent<UIButtonMessage>() != null && o.collider.enabled;
	}

	/// <summary>
	/// Reset comes first because each new GameObject adds itself to Engine.objects; Awake and
	/// OnEnable run only when SetActive at the end wakes the finished tree.
	/// </summary>
	public static void Build () {
		Engine.Reset();
		// With Character's jump speed of 800, a jump rises for 800 / 2000 = 0.4 s and about 800² /
		// 4000 = 160 units.
		Physics.gravity = new Vector3(0, -2000, 0);
		GameObject root = make("UI Root", null);
		root.activeSelf = false;
		SceneController scene = root.AddComponent<SceneController>();
		scene.AskToReview = make("AskToReview", root);
		scene.AskToReview.AddComponent<AskToReview>();
		scene.HowToLayer = panel("HowToLayer", root, 5);
		button("HowToClose", scene.HowToLayer, root, "OffHowTo");

		GameObject top = scene.Top = panel("Top", root);
		TopController topController = top.AddComponent<TopController>();
		topController.hiScoreLabel = label("HiScoreLabel", top);
		button("StartButton", top, root, "OnGameStart");
		button("HowToButton", top, root, "OnHowTo");
		button("RankingButton", top, root, "OnRanking");
		button("RecommendedButton", top, root, "OnRecommended");
		button("CharaButton", top, top, "OnCharaSelect");
		GameObject select = topController.SelectPanel = panel("SelectPanel", top);
		CharaSelect charaSelect = select.AddComponent<CharaSelect>();
		button("CharaClose", select, top, "OffCharaSelect");
		// Each character gets a button sending OnSelect to the select panel; [1..] drops the
		// first, so CharaSelect holds three colliders, disabled next and so kept out of clickable.
		charaSelect.charaSprite = characters.Select(c => button(c, select, select, "OnSelect").GetComponent<BoxCollider>()).ToArray()[1..];
		foreach (BoxCollider col in charaSelect.charaSprite) col.enabled = false;
		charaSelect.unlockScore = unlockScore;

		GameObject play = scene.Play = panel("Play", root);
		play.activeSelf = false;
		PlayController playController = play.AddComponent<PlayController>();
		playController.RootObject = root;
		// Roofs are 480 wide and spawn every 480 of distance, so at speed 300 one comes each 1.6
		// s, end to end.
		playController.speed = 300;
		playController.roofInterval = 480;
		playController.henchmanInterval = 3;
		playController.gigantTime = 5;
		playController.screenOutX = -600;
		playController.starScore = 10;
		playController.FishLabel = label("FishLabel", play);
		// Ground is solid with no body: its top at -250 + 50 = -200 is where the 80-high hero at y
		// -160 rests, and the roofs, 120 high at -260, top out at the same -200.
		make("Ground", play, 0, -250, 2000, 100).AddComponent<BoxCollider>();
		foreach (string layer in new[] { "LayerSky", "LayerStreet" }) {
			// Substring(5) drops Layer, so LayerSky holds Sky and LayerStreet holds Street, each a
			// scrolling texture under a parent tagged with the layer name.
			GameObject texture = make(layer.Substring(5), make(layer, play, tag: layer));
			texture.AddComponent<UITexture>().material = new Material();
			texture.AddComponent<UVScroll>();
		}

		GameObject playerObject = make("Player", panel("PlayerPanel", play), -250, -160, 80, 80, "Player");
		Player player = character<Player>(playerObject, false, new UIAtlas());
		charaSelect.player = player;
		foreach (string c in characters) player.sprite.atlas.sprites[c + "_jump"] = new UIAtlas.Sprite { outer = new Rect(0, 0, 80, 90) };
		playerObject.AddComponent<AudioSource>();
		// audioClip is a private instance field of Player, so reflection fills it with six clips
		// named se0 to se5.
		typeof(Player).GetField("audioClip", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, Enumerable.Range(0, 6).Select(i => new AudioClip { name = "se" + i }).ToArray());
		player.Play = play;
		player.PlayerPanel = playerObject.transform.parent.gameObject;
		player.GigantPanel = panel("GigantPanel", play);
		GameObject mama = make("Mama", player.GigantPanel, -200, -100, 240, 240);
		mama.AddComponent<UISpriteAnimation>().namePrefix = "mama_walk";
		mama.AddComponent<Mama>().runNamePrefix = "mama_run";
		// One button object is shared by the hero and the play controller; a click sends OnGigant
		// to PlayController.
		player.GigantButton = playController.GigantButton = button("GigantButton", play, play, "OnGigant");
		player.GigantButton.AddComponent<UIPanel>();
		player.GigantButton.transform.localPosition = new Vector3(400, 250, 0);
		player.DamageEffect = make("DamageEffect", play);
		player.Plasters = make("Plasters", play);
		make("Plaster", player.Plasters);
		player.PlasterEffect = make("PlasterEffect", play);
		player.BlinkInterval = 0.1f;
		player.DamageBlinkCount = player.GigantEndBlinkCount = 10;
		player.FishMax = 3;

		player.Henchmans = playController.Henchmans = make("Henchmans", play);
		player.Henchmans.AddComponent<Henchmans>();
		for (int i = 0; i < 4; i++) {
			// Followers start at x 560, with jump delays 0.1 to 0.4 s and run positions -320,
			// -370, -420 and -470.
			Henchman henchman = character<Henchman>(make("Henchman" + (i + 1), player.Henchmans, 560, -60, 50, 50, "Henchman"), true, null);
			henchman.Player = playerObject;
			henchman.fixedName = "buin" + (i + 1);
			henchman.jumpDelay = 0.1f * (i + 1);
			henchman.RunningPositionX = -320 - 50 * i;
		}

		playController.Roofs = level.Select((items, i) => {
			GameObject roof = make("Roof" + i, play, 720, -260, 480, 120);
			roof.AddComponent<Roof>().Player = playerObject;
			string[] tags = items.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			for (int j = 0; j < tags.Length; j++) {
				// Items are spread evenly across the 480-wide roof: one sits at 0, three at -120,
				// 0 and 120.
				float x = 480f * (j + 1) / (tags.Length + 1) - 240;
				GameObject item = tags[j] == "ItemCat" ? thing(tags[j], roof, x, 110, 60, 100) : tags[j] == "Enemy" ? thing(tags[j], roof, x, 90, 60, 60) : thing(tags[j], roof, x, 100, 40, 40);
				if (tags[j] == "Enemy") item.AddComponent<Enemy>();
				if (tags[j] == "ItemCat") item.AddComponent<ItemCat>();
			}
			return roof;
		}).ToArray();
		GameObject bonus = playController.BonusStage = panel("BonusStage", play);
		bonus.AddComponent<Roof>().Player = playerObject;
		make("BonusFloor", bonus, 400, 480, 1600, 40).AddComponent<BoxCollider>();
		for (int x = 100; x < 900; x += 200) thing("ItemStar", bonus, x, 540, 40, 40);
		thing("BonusStage", bonus, 1100, 560, 40, 200).name = "BonusExit";

		GameObject result = scene.Result = panel("Result", root);
		result.activeSelf = false;
		ResultController resultController = result.AddComponent<ResultController>();
		resultController.RootObject = root;
		resultController.hiScoreLabel = label("ResultHiScore", result);
		resultController.scoreDistanceLabel = label("ResultDistance", result);
		resultController.scoreStarLabel = label("ResultStar", result);
		resultController.scoreTotalLabel = label("ResultTotal", result);
		resultController.newRecord = panel("NewRecord", result);
		resultController.newCharacterDialog = panel("NewCharacterDialog", result);
		resultController.unlockScore = unlockScore;
		button("RetryButton", result, result, "OnRetry");
		button("TopButton", result, result, "OnTop");

		// Play and Result stay inactive, so their components wake only when activated; the Step
		// then runs Start and the first Update of the rest.
		root.SetActive(true);
		Engine.Step();
	}

	/// <summary>
	/// w and h go into localScale, which the engine here treats as the object's size and collision
	/// box.
	/// </summary>
	static GameObject make (string name, GameObject parent, float x = 0, float y = 0, float w = 1, float h = 1, string tag = "Untagged") {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent == null ? null : parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.transform.localScale = new Vector3(w, h, 1);
		return go;
	}

	/// <summary>
	/// z is the only placement a panel gets; above 0 it and its children drop out of Screen and
	/// clickable.
	/// </summary>
	static GameObject panel (string name, GameObject parent, float z = 0) {
		GameObject go = make(name, parent);
		go.transform.localPosition = new Vector3(0, 0, z);
		go.AddComponent<UIPanel>();
		return go;
	}

	static GameObject label (string name, GameObject parent) {
		GameObject go = make(name, parent);
		go.AddComponent<UILabel>();
		go.AddComponent<NumberLabel>();
		return go;
	}

	static GameObject button (string name, GameObject parent, GameObject target, string function) {
		GameObject go = make(name, parent, 0, 0, 100, 40);
		go.AddComponent<BoxCollider>().isTrigger = true;
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return go;
	}

	// An item on a roof: a trigger with a sprite named by its tag.
	static GameObject thing (string tag, GameObject parent, float x, float y, float w, float h) {
		GameObject go = make(tag, parent, x, y, w, h, tag);
		go.AddComponent<UISprite>().spriteName = tag.ToLower();
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	/// <summary>
	/// The trigger flag also turns gravity off, so followers do not fall under gravity while the
	/// hero does.
	/// </summary>
	static T character<T> (GameObject go, bool trigger, UIAtlas atlas) where T : Character, new() {
		go.AddComponent<UISprite>().atlas = atlas;
		go.AddComponent<UISpriteAnimation>();
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		go.AddComponent<Rigidbody>().useGravity = !trigger;
		return go.AddComponent<T>();
	}
}
