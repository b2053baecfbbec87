// Stand-in for iTween, the tweening library: moves or turns an object over the given time, then sends oncomplete to it.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutQuad }

	Hashtable args;
	Vector3 from, to;
	bool turn;
	float elapsed;

	public static Hashtable Hash (params object[] pairs) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2) hash[pairs[i]] = pairs[i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		Vector3 now = target.transform.localPosition;
		Vector3 to = (Vector3)args["position"];
		launch(target, args, false, now, Equals(args["islocal"], true) ? to : to - target.transform.position + now);
	}

	public static void RotateTo (GameObject target, Hashtable args) {
		Vector3 now = target.transform.rotation.eulerAngles;
		// Reads only z, keeping x and y; iTween also takes x, y and rotation.
		launch(target, args, true, now, new Vector3(now.x, now.y, Convert.ToSingle(args["z"])));
	}

	public static void Stop (GameObject target) {
		foreach (iTween tween in target.components.OfType<iTween>().ToArray()) {
			tween.enabled = false;
			target.components.Remove(tween);
		}
	}

	static void launch (GameObject target, Hashtable args, bool turn, Vector3 from, Vector3 to) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.turn = turn;
		tween.from = from;
		tween.to = to;
	}

	void Update () {
		elapsed += Time.deltaTime;
		float k = Math.Min(1f, elapsed / Convert.ToSingle(args["time"]));
		// Missing or other ease types run linear here; iTween defaults to easeOutExpo.
		if (Equals(args["easetype"], EaseType.easeOutQuad)) k = k * (2 - k);
		Vector3 v = from + (to - from) * k;
		if (turn) transform.rotation = Quaternion.Euler(v);
		else transform.localPosition = v;
		if (elapsed >= Convert.ToSingle(args["time"]) - 0.0001f) {
			Stop(gameObject);
			if (args.ContainsKey("oncomplete")) gameObject.SendMessage((string)args["oncomplete"]);
		}
	}
}
