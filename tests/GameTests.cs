/*
 * Drives the game end to end: each test seeds saved data, builds the scene through Host, feeds it
 * click, tap, wait and back commands, then checks the screen text, scene objects, saved values and
 * the SDK call lines written to Console. xUnit makes a new instance per test, so the constructor
 * gives each test its own PlayerPrefs file and a fresh output capture, and Dispose deletes that
 * file afterwards. The recruit and toCat scripts follow the level's fixed timings, so several
 * tests reach the same moments.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's features, through the host's scene and the frames it runs.
public class GameTests : IDisposable {
	/// <summary>
	/// Ad and SDK calls are checked by searching this text for the lines they print.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests () {
		// A new temp file per test keeps saved scores and counts from leaking between tests.
		PlayerPrefs.path = Path.GetTempFileName();
		Console.SetOut(output);
	}

	public void Dispose () {
		File.Delete(PlayerPrefs.path);
	}

	/// <summary>
	/// Saves the high score and unlocked count before Host.Build, so the built top screen shows
	/// them; zero defaults mean a first-time player.
	/// </summary>
	static void launch (int hiScore = 0, int characterCount = 0) {
		DataManager.GetInstance().SetHiscore(hiScore);
		DataManager.GetInstance().SetCharacterCount(characterCount);
		Host.Build();
	}

	/// <summary>
	/// Runs every command in order and returns only the screen after the last one.
	/// </summary>
	static string play (params string[] commands) {
		foreach (string command in commands) Host.Run(command);
		return Host.Screen();
	}

	/// <summary>
	/// GetComponent on a null Find result throws, so absence is checked with GameObject.Find
	/// directly.
	/// </summary>
	static T find<T> (string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	// The level: a follower passes over the hero's head at 5.5 s, the enemy comes at 7.8 s, the cat at 11 s.
	static readonly string[] recruit = { "click StartButton", "wait 5.1", "tap", "wait 1.5" };
	/// <summary>
	/// Taps at 7.6 s to clear the enemy at 7.8 s, again at 10.3 s, and stops at 12.3 s, after the
	/// cat at 11 s.
	/// </summary>
	static readonly string[] toCat = { "click StartButton", "wait 7.6", "tap", "wait 2.7", "tap", "wait 2" };

	[Fact]
	public void LaunchShowsReviewPromptAdIconAndSavedHighScore () {
		launch(120);
		Assert.StartsWith("screen: Top |", Host.Screen());
		Assert.Contains("HiScoreLabel=120", Host.Screen());
		Assert.Contains("AskToReview.ShowDialog", output.ToString());
		Assert.Contains("NendAdIcon.Show", output.ToString());
	}

	[Fact]
	public void CharacterSelectEnablesUnlockedButtonsAndChoosesTheHero () {
		launch(400);
		string screen = play("click CharaButton");
		Assert.Contains("SelectPanel", screen);
		Assert.Contains("CharaClose eren kuro |", screen);
		Assert.Equal("eren", find<CharaSelect>("SelectPanel").player.baseName);
		// Tama stays locked at 400 points, so its click changes nothing and kuro becomes the hero.
		Assert.DoesNotContain("SelectPanel", play("click tama", "click kuro", "click CharaClose"));
		Assert.Contains("hero=kuro_run", play("click StartButton"));
	}

	[Fact]
	public void ScoreEqualToThresholdStaysUnlocked () {
		// With 500 points and a count of 2, tama is enabled and the count isn't lowered.
		launch(500, 2);
		Assert.Contains("eren kuro tama |", play("click CharaButton"));
		Assert.Equal(2, DataManager.GetInstance().GetCharacterCount());
	}

	[Fact]
	public void HowToLayerOpensAndCloses () {
		launch();
		Assert.StartsWith("screen: HowToLayer Top", play("click HowToButton"));
		Assert.StartsWith("screen: Top", play("click HowToClose"));
	}

	[Fact]
	public void RankingAndRecommendedButtonsCallTheSdks () {
		launch();
		play("click RankingButton", "click RecommendedButton");
		Assert.Contains("ScoreBoardAppPlugin.showScoreBoard(com.unity3d.player.UnityPlayer.currentActivity, YOUR_GAME_MODE_ID)", output.ToString());
		Assert.Contains("GameFeatAppController.show(com.unity3d.player.UnityPlayer.currentActivity)", output.ToString());
	}

	[Fact]
	public void StartingARunSwitchesPanelsAndClearsTheScore () {
		launch();
		// A leftover star score, so the check below proves a new run resets it to 0.
		Score.star = 90;
		string screen = play("click StartButton");
		Assert.StartsWith("screen: Play PlayerPanel |", screen);
		Assert.Contains("FishLabel=0 | distance=1 star=0 followers=0 hero=eren_run", screen);
		Assert.True(GameMaster.IsPlay());
	}

	[Fact]
	public void TapsJumpTwiceAtMostAndFollowersJumpAfterTheirDelay () {
		launch();
		// The third tap is ignored, so jumpCount stops at 2.
		play("click StartButton", "wait 1", "tap", "tap", "tap");
		Player hero = find<Player>("Player");
		Assert.Equal(2, hero.jumpCount);
		Assert.Equal("eren_rotate", hero.sprite.spriteName);
		// The tap at 1 + 4 = 5 s catches the follower passing at 5.5 s.
		Assert.Contains("followers=1", play("wait 4", "tap", "wait 1.5"));
		Henchman follower = find<Henchman>("Henchman1");
		// The follower copies the hero's jump after a delay: none right after the tap, one 0.1 s
		// later.
		play("wait 1", "tap");
		Assert.Equal(0, follower.jumpCount);
		play("wait 0.1");
		Assert.Equal(1, follower.jumpCount);
	}

	[Fact]
	public void RoofsAndBackgroundsScrollAndDistanceGrows () {
		launch();
		Assert.Contains("distance=61 ", play("click StartButton", "wait 2"));
		float roof = GameObject.Find("Roof0").transform.position.x;
		Assert.Equal(120, roof, 0);
		// Roofs are laid 480 units apart, compared to whole units.
		Assert.Equal(roof + 480, GameObject.Find("Roof1").transform.position.x, 0);
		float sky = find<UITexture>("Sky").material.mainTextureOffset.x;
		// The street offset must exceed the sky's, so the nearer layer scrolls faster.
		Assert.True(sky > 0 && find<UITexture>("Street").material.mainTextureOffset.x > sky);
	}

	[Fact]
	public void StarsAddToTheStarScore () {
		launch();
		Assert.Contains("star=30 ", play("click StartButton", "wait 3.8"));
		Assert.Equal("effect7", find<UISprite>("ItemStar").spriteName);
		// The picked star shows effect7, then is gone 0.4 s later.
		play("wait 0.4");
		Assert.Null(GameObject.Find("ItemStar"));
	}

	[Fact]
	public void FishFillTheGaugeAndUnlockGiantMode () {
		launch();
		Assert.Contains("| FishLabel=2 |", play("click StartButton", "wait 4.8"));
		// Two fish by 4.8 s fill the gauge, and by 5.3 s the giant button is enabled.
		Assert.Contains("buttons: GigantButton |", play("wait 0.5"));
		string screen = play("click GigantButton", "wait 2.6");
		Assert.StartsWith("screen: Play GigantPanel |", screen);
		Assert.Equal("mama_run", find<UISpriteAnimation>("Mama").namePrefix);
		Assert.True(GameMaster.IsPlay());
		// Giant mode ends about 5.1 s after the click, and the hero is still invincible on return.
		Assert.StartsWith("screen: Play PlayerPanel |", play("wait 2.5"));
		Assert.True(find<Player>("Player").invincibleFlg);
	}

	[Fact]
	public void AHitCostsOneFollowerAndTheHeroBlinks () {
		launch();
		Assert.Contains("followers=1", play(recruit));
		// recruit ends at 5.1 + 1.5 = 6.6 s, so 1.3 s more reaches 7.9 s, just past the enemy at
		// 7.8 s.
		Assert.Contains("followers=0", play("wait 1.3"));
		Assert.Equal(Henchman.HENCHMAN_STATUS.DEAD, find<Henchman>("Henchman1").status);
		Assert.True(find<Player>("Player").invincibleFlg);
		Assert.True(GameMaster.IsPlay());
	}

	[Fact]
	public void AHitWithNoFollowerEndsTheRun () {
		launch();
		// Without a follower, the enemy at 7.8 s ends the run well before 9 s.
		Assert.StartsWith("screen: Play PlayerPanel Result", play("click StartButton", "wait 9"));
		Assert.True(GameMaster.IsGameOver());
		Assert.Equal(270, find<Player>("Player").transform.rotation.eulerAngles.z);
	}

	[Fact]
	public void ResultSavesTheRecordSendsTheScoreAndUnlocksACharacter () {
		launch(100);
		string screen = play("click StartButton", "wait 9");
		Assert.Contains("Result NewRecord NewCharacterDialog |", screen);
		// Total is distance plus stars, 235 + 30 = 265; it beats the saved 100, so it is saved,
		// sent and unlocks one character (count 0 to 1).
		Assert.Contains("ResultHiScore=100 ResultDistance=235 ResultStar=30 ResultTotal=265", screen);
		Assert.Equal(265, DataManager.GetInstance().GetHiscore());
		Assert.Equal(1, DataManager.GetInstance().GetCharacterCount());
		Assert.Contains("ScoreBoardAppPlugin.sendScore(com.unity3d.player.UnityPlayer.currentActivity, YOUR_GAME_MODE_ID, 265)", output.ToString());
		Assert.Contains("AidController.OnDemand", output.ToString());
	}

	[Fact]
	public void RetryStartsAFreshRunAndTopShowsTheHighScore () {
		// 1000 beats the run's 265, so the record is kept and no NewRecord or dialog appears.
		launch(1000, 1);
		string screen = play("click StartButton", "wait 9");
		Assert.Contains("Result |", screen);
		Assert.Equal(1000, DataManager.GetInstance().GetHiscore());
		Assert.StartsWith("screen: Play PlayerPanel |", play("click RetryButton"));
		// Retry must rebuild the level, so no roof from the old run remains.
		Assert.Null(GameObject.Find("Roof3"));
		Assert.Contains("distance=1 star=0", Host.Screen());
		Assert.StartsWith("screen: Top |", play("wait 9", "click TopButton"));
		Assert.Contains("HiScoreLabel=1000", Host.Screen());
	}

	[Fact]
	public void FallingOntoTheCatLeadsIntoTheBonusStageAndBack () {
		launch();
		// toCat lands on the cat, and the bonus stage starts with later roofs cleared.
		Assert.Contains("BonusStage |", play(toCat));
		Assert.True(PlayController.isBonusMode);
		Assert.Null(GameObject.Find("Roof5"));
		// Five seconds later play returns with the bonus stars added.
		string screen = play("wait 5");
		Assert.DoesNotContain("BonusStage", screen);
		Assert.Contains("star=80 ", screen);
		Assert.False(PlayController.isBonusMode);
	}

	[Fact]
	public void BackKeyShowsTheExitAd () {
		launch();
		play("back");
		Assert.Contains("AidController.OnExit", output.ToString());
	}

	[Fact]
	public void SavedDataSurvivesARestart () {
		DataManager.GetInstance().SetHiscore(321);
		DataManager.GetInstance().SetPlayCount(4);
		DataManager.GetInstance().SetCharacterCount(2);
		// Setting path to itself acts as a restart here; the reads below must come back from the
		// saved file.
		PlayerPrefs.path = PlayerPrefs.path;
		Assert.Equal(321, DataManager.GetInstance().GetHiscore());
		Assert.Equal(4, DataManager.GetInstance().GetPlayCount());
		Assert.Equal(2, DataManager.GetInstance().GetCharacterCount());
	}

	[Fact]
	public void ARecruitedFollowerResetByANewRunDoesNotJoinUntouched () {
		launch();
		Assert.Contains("followers=1", play(recruit));
		Assert.Contains("Result", play("wait 12"));
		// The retried run passes 6.5 s, beyond the follower's 5.5 s pass, with no tap, so the
		// follower recruited last run must not rejoin.
		Assert.Contains("followers=0", play("click RetryButton", "wait 6.5"));
	}
}
