/// <summary>
/// Whether a run is being played or is over.
/// </summary>
public static class GameMaster {
	private enum STATUS { NONE, PLAY, GAMEOVER }
	private static STATUS status = STATUS.NONE;

	public static void Play () {
		status = STATUS.PLAY;
	}

	public static void GameOver () {
		status = STATUS.GAMEOVER;
	}

	public static bool IsPlay () {
		return status == STATUS.PLAY;
	}

	public static bool IsGameOver () {
		return status == STATUS.GAMEOVER;
	}
}
