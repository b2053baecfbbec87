/*
 * Static totals for the current run, zeroed by Init and read by the result screen.
 */
using UnityEngine;

public static class Score {
	public static int distance 		= 0;		// 進んだ距離（コインを入手すると変化する）
	public static int star 			= 0;		// スター入手　400〜600点くらいでいいかな？
	public static int total 		= 0;
	public static void Init () {
		distance = 0;
		star = 0;
		total = 0;
	}
}
