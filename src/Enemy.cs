using UnityEngine;

/// <summary>
/// An obstacle on a roof; hit is set once it has hurt the hero.
/// </summary>
public class Enemy : MonoBehaviour {
	public bool hit;
}
