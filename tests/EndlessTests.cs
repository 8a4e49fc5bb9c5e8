/*
 * Checks launch, the splash, back-key navigation and endless batting mode: scoring from swings,
 * revive for cash, game-over pay, the offline chase, pause, power-ups, the cash pack and taps on
 * shot buttons. StartEndless goes from launch to play as India in endless mode, and presses the
 * tutorial OKs only when the first tutorial object is active. Swings are console taps 0.28 s
 * apart. Most checks read the screen dump from Show, the captured console log, PlayerPrefs or the
 * singletons.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class EndlessTests : GameTest
{
	void StartEndless()
	{
		Launch();
		Run("press MainMenu.PlayButtonPressed", "press TeamSelectionManager.TeamSelected_India",
			"press GameModeSelection.EndlessBattingModeSelection", "wait 2.5");
		if (GameManager.instance.tutorialObject1.activeSelf)
			Run("press InGamePanel.Tutorial1OKPressed", "press InGamePanel.Tutorial2OKPressed");
		Run("wait 6.3");
	}

	/// <summary>
	/// t steps by 0.3, so a call makes about seconds divided by 0.3 taps; SwingFor(0.3f) makes
	/// exactly one tap.
	/// </summary>
	void SwingFor(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.3f)
			Run("tap", "wait 0.28");
	}

	[Fact]
	public void LaunchShowsTheAdThenTheMenuAfterTheStartUpWork()
	{
		Launch();
		Assert.Contains("AdMob: interstitial shown", log.ToString());
		Assert.Contains("panels: MainMenuPanel", Show());
		// Startup writes notifications.txt with one line for each notification, 41 in all.
		Assert.Equal(41, File.ReadAllLines(Path.Combine(Application.persistentDataPath, "notifications.txt")).Length);
		Assert.True(StoreManager.instance.isInitialised);
		Assert.True(MultiplayerManager.instance.IsGPGSReadyToUse());
		Assert.Equal(7, MissionManager.instance.missions.Length);
		// Real sleeps alongside the game waits allow up to about ten seconds of wall time for an
		// ERROR line to reach the log, and the test requires one to appear.
		for (int i = 0; i < 100 && !log.ToString().Contains("ERROR: "); i++)
		{
			System.Threading.Thread.Sleep(100);
			Run("wait 0.1");
		}
		Assert.Contains("ERROR: ", log.ToString());
	}

	[Fact]
	public void WithNoAdTheSplashWaitsTenSeconds()
	{
		// ADS_NO_FILL means no ad arrives: the splash must still be up at 9.9 s and the menu must
		// be up by 10.1 s. GameTest clears this setting at the start of each test.
		System.Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
		Engine.LoadScene("Splash");
		Run("wait 9.9");
		Assert.Contains("SplashScreen", Show());
		Run("wait 0.2");
		Assert.Contains("MainMenuPanel", Show());
	}

	[Fact]
	public void BackKeyWalksBackThroughTheMenusAndTheExitPopupQuits()
	{
		Launch();
		// Each Escape steps back one menu, and on the main menu Escape opens the exit popup; the
		// daily bonus panel is closed first because it shows on the menu.
		Run("press DailyBonusPanel.ClosePressed", "press MainMenu.PlayButtonPressed", "press TeamSelectionManager.TeamSelected_India", "key Escape");
		Assert.StartsWith("panels: TeamSelectionPanel", Show());
		Run("key Escape");
		Assert.StartsWith("panels: MainMenuPanel", Show());
		Run("press DailyBonusPanel.ClosePressed", "key Escape");
		Assert.Contains("Do you want to exit?", Show());
		Run("press MainMenu.ExitPopUpNoPressed");
		Assert.DoesNotContain("ExitMenuPanel", Show());
		// Yes moves to the quit screen, and two seconds later the engine's quit flag must be set.
		Run("key Escape", "press MainMenu.ExitPopUpYesPressed", "wait 1");
		Assert.Contains("QuitScreen", Show());
		Run("wait 2");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void HitsScoreAMissIsBowledReviveNeedsCashAndGameOverPaysTheRuns()
	{
		StartEndless();
		SwingFor(12);
		int runs = ScoreManager.instance.levelRuns;
		Assert.True(runs > 0);
		Assert.False(GameManager.instance.chaseObject.activeSelf);
		Assert.DoesNotContain("ArgumentOutOfRangeException", log.ToString());
		Assert.Contains("Runs: " + runs, Show());
		Assert.Equal(runs, PlayerPrefs.GetInt("TotalRuns"));
		Assert.Equal(runs, PlayerPrefs.GetInt("EndlessModeBestRuns"));

		// With no cash, the revive press only shows the earn-first message; from 6000 cash a
		// revive leaves 1000, so it costs 5000.
		Run("wait 4", "press RevivePanel.RevivePressed");
		Assert.Contains("No cash, please earn first", Show());
		GeneralManager.instance.SetTotalCash(6000);
		Run("press RevivePanel.RevivePressed");
		Assert.DoesNotContain("RevivePanel", Show());
		Assert.Equal(1000, GeneralManager.instance.GetTotalCash());
		Assert.False(GameManager.instance.isGamePaused);

		Run("wait 5", "press RevivePanel.ReviveCancelPressed");
		Assert.Contains("LevelRunsText: " + runs, Show());
		// Game over pays the runs times 1.1, truncated, on top of the cash left; 25 runs pay 27.
		Assert.Equal(1000 + (int)(runs * 1.1f), GeneralManager.instance.GetTotalCash());

		// Play again starts a countdown from 3 and resets runs; the last checks confirm that
		// continue after game over returns to the main menu with the daily bonus shown.
		Run("press GameOverPanel.ShowLoadningOnPlayAgain", "wait 2.5");
		Assert.Contains("Count3: 3", Show());
		Assert.Equal(0, ScoreManager.instance.levelRuns);
		Run("wait 10", "press RevivePanel.ReviveCancelPressed", "press DotsManager.GameOverContinuePressed", "wait 0.1");
		Assert.Equal("panels: MainMenuPanel, DailyBonusPanel", Show().Split('\n')[0].Trim());
	}

	[Fact]
	public void OfflineTheChaseCountsDownFromTheBestScore()
	{
		// With GAME_OFFLINE set, the chase is against the player's own best of 30, and the figure
		// shown counts down by the runs scored.
		System.Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
		PlayerPrefs.SetInt("EndlessModeBestRuns", 30);
		PlayerPrefs.SetInt("IsTutorialShown", 1);
		StartEndless();
		Assert.Contains("ChasePersonName: You", Show());
		Assert.Contains("ScoreToBeChasedText: 30", Show());
		SwingFor(3);
		Assert.Contains("ScoreToBeChasedText: " + (30 - ScoreManager.instance.levelRuns), Show());
	}

	[Fact]
	public void PauseStopsPlayAndResumeCountsDownFirst()
	{
		PlayerPrefs.SetInt("IsTutorialShown", 1);
		StartEndless();
		Run("press MainMenu.PauseMenuButtonPressed", "wait 0.1");
		// Records the ball's position once paused: it must not move during two paused seconds, and
		// it must move after the countdown and half a second of play.
		Vector3 ball = BallManager.instance.currentBallLeft.transform.position;
		Run("wait 2");
		Assert.Contains("PauseMenuPanel", Show());
		Assert.Equal(ball, BallManager.instance.currentBallLeft.transform.position);
		Run("press MainMenu.ResumeOnPauseMenuPressed");
		Assert.Contains("Count3: 3", Show());
		Run("wait 4.1");
		Assert.False(GameManager.instance.isGamePaused);
		Run("wait 0.5");
		Assert.NotEqual(ball, BallManager.instance.currentBallLeft.transform.position);
		Run("press MainMenu.PauseMenuButtonPressed", "wait 0.1", "press MainMenu.MainmenuOnPauseMenuPressed");
		Assert.StartsWith("panels: MainMenuPanel", Show());
	}

	[Fact]
	public void BaggedPowerUpsRunTheirTimeAndNoneBaggedSaysSo()
	{
		PlayerPrefs.SetInt("IsTutorialShown", 1);
		PlayerPrefs.SetInt("POWER_UP_SPRING_BAT_COUNT", 1);
		PlayerPrefs.SetInt("POWER_UP_NO_WICKET_COUNT", 1);
		PlayerPrefs.SetInt("POWER_UP_2X_COUNT", 1);
		StartEndless();
		// Each power-up is bagged once: the spring bat brings a BigBat object, no-wicket hides the
		// stumps and 2X drops its count to 0. While they run, runs must stay a multiple of 12.
		Run("press InGamePanel.PowerUpSpringBatPressed", "press InGamePanel.PowerUpNoWicketPressed", "press InGamePanel.PowerUp2XMultiplierPressed");
		Assert.NotNull(GameObject.Find("BigBat"));
		Assert.False(GameManager.instance.stumps.activeSelf);
		Assert.Contains("PowerUp2XCount: 0", Show());
		SwingFor(5);
		Assert.True(ScoreManager.instance.levelRuns > 0);
		Assert.Equal(0, ScoreManager.instance.levelRuns % 12);

		// The 2X multiplier is over by 30 s and the other two by 40 s, after which the stumps are
		// back and none remain bagged.
		Run("wait 30");
		Assert.False(GameManager.instance.is2XMultiplierActive);
		Run("wait 10");
		Assert.False(GameManager.instance.isSpringBatActive || GameManager.instance.isNoWicketActive);
		Assert.True(GameManager.instance.stumps.activeSelf);
		Run("press InGamePanel.PowerUpSpringBatPressed");
		Assert.Contains("No 'Spring Bat' bagged. Please get it first.", Show());
	}

	[Fact]
	public void TheCashPackComesWithinNinetySecondsAndAHitThroughItPays2000()
	{
		PlayerPrefs.SetInt("IsTutorialShown", 1);
		StartEndless();
		GameObject cashPack = GameManager.instance.powerUp_Cashpack;
		// Taps one at a time, up to 300 taps, until the cash pack shows. Its time must fall 50 to
		// 90 s after play began, taking the 11 s launch wait and the 2.5 s scene wait as the
		// start.
		for (int i = 0; i < 300 && !cashPack.activeSelf; i++)
			SwingFor(0.3f);
		Assert.True(cashPack.activeSelf);
		Assert.InRange(Time.time, 50 + 11 + 2.5f, 90 + 11 + 2.5f);
		// Moves the pack into the path of the chosen Shot1, so the next hit passes through it and
		// cash rises by exactly 2000.
		cashPack.transform.position = new Vector3(6, -0.5f, 0);
		int cash = GeneralManager.instance.GetTotalCash();
		Run("press BatsManManager.SelectShot1");
		for (int i = 0; i < 50 && GeneralManager.instance.GetTotalCash() == cash; i++)
			SwingFor(0.3f);
		Assert.Equal(cash + 2000, GeneralManager.instance.GetTotalCash());

		// The ball going through the pack again while it leaves pays nothing more.
		Ball ball = BallManager.instance.currentBallLeft;
		// One 0.02 s frame with the ball away from the pack comes before the ball is put back
		// inside it in the after-hit state.
		ball.transform.position = new Vector3(-6, 3, 0);
		Run("wait 0.02");
		ball.ballState = BallManager.BallState.MOVING_AFTER_HIT;
		ball.transform.position = cashPack.transform.position;
		Run("wait 0.02");
		Assert.Equal(cash + 2000, GeneralManager.instance.GetTotalCash());
	}

	[Fact]
	public void ATapOnAShotButtonDoesNotSwingTheBat()
	{
		StartEndless();
		// Taps at 150,65 land on a shot button; forty of them score nothing, and the innings ends
		// at the revive panel.
		for (int i = 0; i < 40; i++)
			Run("tap 150 65", "wait 0.28");
		Assert.Equal(0, ScoreManager.instance.levelRuns);
		Assert.Contains("RevivePanel", Show());
	}
}
