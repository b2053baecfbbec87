using UnityEngine;

/// <summary>
/// Shows the number it is sent in its label.
/// </summary>
public class NumberLabel : MonoBehaviour {
	private void setNumber (int number) {
		GetComponent<UILabel>().text = number.ToString();
	}
}
