/*
 * Drives the game through scripted presses, waits, taps and keys, then checks the cash total, the
 * panels and texts that Show reports, the log and saved PlayerPrefs. Together the tests cover cash
 * packs, rewarded and interstitial videos, in-house ads, the daily bonus, fortunes, settings,
 * rating prompts, leaderboards, achievements and sharing. Most tests call Launch and close the
 * daily bonus panel before anything else. Some tests seed PlayerPrefs or environment variables
 * before launching to set a starting day, an ad fill state or a network state. Relaunch restarts
 * the game, and the tests that call it expect earlier PlayerPrefs to carry over.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests : GameTest
{
	/// <summary>
	/// Read through GeneralManager on each access, so every assertion sees the total as it is at
	/// that moment.
	/// </summary>
	int Cash => GeneralManager.instance.GetTotalCash();

	/// <summary>
	/// Reads the whole posts file from the persistent data folder on each access. File.ReadAllText
	/// throws if the file does not exist, so this is read only after a share.
	/// </summary>
	string Posts => File.ReadAllText(Path.Combine(Application.persistentDataPath, "facebook_posts.txt"));

	/// <summary>
	/// Splitting the log on the text gives one more piece than there are matches. For example, two
	/// logged "interstitial shown" lines split into 3 pieces, so the count is 2.
	/// </summary>
	int Count(string text) => log.ToString().Split(text).Length - 1;

	void Relaunch()
	{
		// Both resets run before Launch, so the next launch begins from reset engine and plugin
		// state. The daily bonus test still expects its claimed day to be remembered after this.
		Engine.Reset(1);
		PluginStandIns.Reset();
		Launch();
	}

	void OpenGetCash()
	{
		// Reaches the cash screen through the multiplayer bet screen. Each caller here closes the
		// daily bonus panel first.
		Run("press MainMenu.MultiplayerModeSelection", "press BetMultiplayerScreen.ShowGetCashScreen");
	}

	void StartEndless()
	{
		Launch();
		// Picks a team and endless batting, then waits 2.5 seconds so both tutorial panels can be
		// dismissed.
		Run("press DailyBonusPanel.ClosePressed", "press MainMenu.PlayButtonPressed", "press TeamSelectionManager.TeamSelected_India",
			"press GameModeSelection.EndlessBattingModeSelection", "wait 2.5", "press InGamePanel.Tutorial1OKPressed",
			"press InGamePanel.Tutorial2OKPressed");
	}

	[Fact]
	public void GetCashShowsTheCatalogRefusesUnpaidPacksAndPaysForEachVideoThatHasLoaded()
	{
		Launch();
		Run("press DailyBonusPanel.ClosePressed");
		OpenGetCash();
		Assert.Contains("CashPack20000TitleText: 20000 Cash", Show());
		Assert.Contains("CashPack100000PriceText: $4.99", Show());
		// The pack is unpaid, so the press is refused, the purchase-failed line is logged and cash
		// stays at 0.
		Run("press GetCashPanel.CashPack20000_Pressed", "wait 0.1");
		Assert.Contains("Purchase failed: " + StoreManager.IAP_ProductId1, log.ToString());
		Assert.Equal(0, Cash);
		// The first video press pays 500. The second press, 0.1 seconds later, finds no video
		// loaded and shows the notice. After a 10-second wait, a third press pays again, for a
		// total of 1000.
		Run("press GetCashPanel.WatchAndEarnPressed", "wait 0.1", "press GetCashPanel.WatchAndEarnPressed");
		Assert.Equal(500, Cash);
		Assert.Contains("No video available", Show());
		Run("wait 10", "press GetCashPanel.WatchAndEarnPressed", "wait 0.1");
		Assert.Equal(1000, Cash);
	}

	[Fact]
	public void AfterARefusedPurchaseAPaidOneCreditsThePressedPack()
	{
		Launch();
		Run("press DailyBonusPanel.ClosePressed");
		OpenGetCash();
		// The first press of the 75000 pack is refused. After MarkPaid, the same press credits the
		// full 75000 to the zero balance.
		Run("press GetCashPanel.CashPack75000_Pressed", "wait 0.1");
		StandInStore.MarkPaid(StoreManager.IAP_ProductId5);
		Run("press GetCashPanel.CashPack75000_Pressed", "wait 0.1");
		Assert.Equal(75000, Cash);
	}

	[Fact]
	public void VideosFromTheRevivePanelReviveAndFromThePauseMenuPayCash()
	{
		StartEndless();
		// After 10 seconds the revive panel is up. A video watched from it closes the panel and
		// resumes play without paying cash.
		Run("wait 10");
		Assert.Contains("RevivePanel", Show());
		Run("press RevivePanel.WatchAndEarnPressed", "wait 0.1");
		Assert.DoesNotContain("RevivePanel", Show());
		Assert.False(GameManager.instance.isGamePaused);
		// A video from the pause menu pays 500, the same amount the cash screen pays.
		Run("wait 10", "press MainMenu.PauseMenuButtonPressed", "wait 0.1", "press PauseMenuPanelInit.WatchAndEarnPressed", "wait 0.1");
		Assert.Equal(500, Cash);
	}

	[Fact]
	public void WithNoFillTheInHouseAdFromTheRemoteConfigShowsOpensItsLinkAndCloses()
	{
		// These process-wide variables stay set for the rest of the test. GAME_WWW_ROOT points at
		// the www folder beside the test binaries, and the Splash scene is loaded instead of using
		// Launch.
		Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
		Environment.SetEnvironmentVariable("GAME_WWW_ROOT", Path.Combine(AppContext.BaseDirectory, "www"));
		Engine.LoadScene("Splash");
		Run("wait 5");
		// After 5 seconds the remote config has stored the click link in PlayerPrefs, and with no
		// ad fill the in-house ad panel is shown.
		Assert.Equal("https://cricket.example/story", PlayerPrefs.GetString("FB_STORY_CLICK_LINK"));
		Assert.Contains("AdViewPanel", Show());
		// Cancelling the ad and closing the bonus leaves the main menu as the first listed panel.
		Run("press MyAdViewPanel.MyAdCancelled", "wait 0.1", "press DailyBonusPanel.ClosePressed");
		Assert.StartsWith("panels: MainMenuPanel" + Environment.NewLine, Show());
		Run("press MainMenu.MoreGameOnMainMenu");
		Assert.Contains("AdViewPanel", Show());
		// Clicking the ad and ShowMyGame each log an OpenURL line with a different store page, and
		// the ad panel closes.
		Run("press MyAdViewPanel.MyAdClicked", "press MainMenu.ShowMyGame");
		Assert.DoesNotContain("AdViewPanel", Show());
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.advertised", log.ToString());
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.promoted", log.ToString());
	}

	[Fact]
	public void AnInterstitialWaitsThirtySecondsUnlessForcedAndNeverShowsWhenAdsAreRemoved()
	{
		Launch();
		// Trace of the interstitial count: the unforced call right after launch shows the 1st. The
		// forced call shows the 2nd regardless of timing. After 30.1 seconds the unforced call
		// shows the 3rd. Once ads are removed, even a forced call adds nothing, so the count stays
		// at 3.
		GeneralManager.instance.ShowInterstitial(false);
		Assert.Equal(1, Count("interstitial shown"));
		GeneralManager.instance.ShowInterstitial(true);
		Run("wait 30.1");
		GeneralManager.instance.ShowInterstitial(false);
		Assert.Equal(3, Count("interstitial shown"));
		Run("wait 0.1");
		GeneralManager.instance.SetIsAdsRemoved(true);
		GeneralManager.instance.ShowInterstitial(true);
		Assert.Equal(3, Count("interstitial shown"));
	}

	[Fact]
	public void ExitPlaysTheLoadedVideoThenQuits()
	{
		Launch();
		// Escape opens the exit pop-up. Choosing yes shows the quit screen, which plays the loaded
		// rewarded video, and the quit request follows within 1.5 seconds.
		Run("press DailyBonusPanel.ClosePressed", "key Escape", "press MainMenu.ExitPopUpYesPressed", "wait 0.1");
		Assert.Contains("QuitScreen", Show());
		Assert.Contains("rewarded video shown", log.ToString());
		Run("wait 1.5");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void DailyBonusPaysOnceAndStaysAwayUntilTomorrow()
	{
		Launch();
		Assert.Contains("BonusText: Day 1 bonus: 500 cash", Show());
		// Claiming and then reopening the panel shows the come-back message. A second claim adds
		// nothing, so cash stays at 500.
		Run("press DailyBonusPanel.ClaimPressed", "press MainMenu.ShowDailyBonusScreen");
		Assert.Contains("Come back tomorrow", Show());
		Run("press DailyBonusPanel.ClaimPressed");
		Assert.Equal(500, Cash);
		Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(PlayerPrefs.GetString("LaunchDateAndTime")));
		// DAY_NUM is 0 on the launch day, while the last rewarded day number is 1 after the first
		// claim.
		Assert.Equal(0, PlayerPrefs.GetInt("DAY_NUM"));
		Assert.Equal(1, PlayerPrefs.GetInt("LAST_BONUS_REWARDED_DAY_NUMBER"));
		Relaunch();
		Assert.DoesNotContain("DailyBonusPanel", Show());
	}

	[Fact]
	public void TheSeventhDaysBonusEndsTheRunAndHidesTheButton()
	{
		// With a launch date six days back and day 5 already rewarded, today gives DAY_NUM 6.
		// Claiming that day sets the limit flag.
		PlayerPrefs.SetString("LaunchDateAndTime", DateTime.Now.Date.AddDays(-6).ToString());
		PlayerPrefs.SetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 5);
		Launch();
		Assert.True(GameObject.Find("DailyBonusButton").activeSelf);
		Run("press DailyBonusPanel.ClaimPressed");
		Assert.Equal(6, PlayerPrefs.GetInt("DAY_NUM"));
		Assert.Equal(1, PlayerPrefs.GetInt("IS_DAILY_BONUS_LIMIT_OVER"));
		// Moving the launch date seven days back and relaunching removes the bonus button and
		// opens no bonus panel.
		PlayerPrefs.SetString("LaunchDateAndTime", DateTime.Now.Date.AddDays(-7).ToString());
		Relaunch();
		Assert.Null(GameObject.Find("DailyBonusButton"));
		Assert.DoesNotContain("DailyBonusPanel", Show());
	}

	[Fact]
	public void FortuneShowsAFortuneAndAFactOnceADayThenTheComeBackMessage()
	{
		Launch();
		Run("press DailyBonusPanel.ClosePressed", "press MainMenu.ShowFortuneCookiesScreen");
		Assert.Matches("FortuneText: .+", Show());
		Assert.Matches("CricketFactText: .+", Show());
		Run("press FortunePanel.OKPressed", "press MainMenu.ShowFortuneCookiesScreen");
		Assert.Contains("DateMessage: Come back tomorrow", Show());
		Assert.DoesNotContain("FortuneText", Show());
		Run("press FortunePanel.OKPressed");
		Assert.DoesNotContain("FortunePanel", Show());
	}

	[Fact]
	public void TheNextDayPicksTheFortuneAndFactNotShownBefore()
	{
		// A launch date of yesterday allows a new pick. With fortunes 1–9 and facts 1–10 already
		// marked, only fortune 10 and fact 11 remain, and picking them marks them.
		PlayerPrefs.SetString("LaunchDate", DateTime.Now.Date.AddDays(-1).ToString());
		for (int id = 1; id < 10; id++)
			PlayerPrefs.SetInt("IsThisFortuneShown" + id, 1);
		for (int id = 1; id < 11; id++)
			PlayerPrefs.SetInt("IsThisFactShown" + id, 1);
		Launch();
		Run("press DailyBonusPanel.ClosePressed", "press MainMenu.ShowFortuneCookiesScreen");
		Assert.Equal(1, PlayerPrefs.GetInt("IsThisFortuneShown10"));
		Assert.Equal(1, PlayerPrefs.GetInt("IsThisFactShown11"));
		Assert.Matches("FortuneText: .+", Show());

		// Every one has been shown now: the next day starts a new round.
		PlayerPrefs.SetString("LaunchDate", DateTime.Now.Date.AddDays(-1).ToString());
		Run("press FortunePanel.OKPressed", "press MainMenu.ShowFortuneCookiesScreen");
		// With every item marked, the next pick clears the marks, so exactly one fortune and one
		// fact are flagged again.
		Assert.Equal(1, Enumerable.Range(1, 10).Count(id => PlayerPrefs.GetInt("IsThisFortuneShown" + id) == 1));
		Assert.Equal(1, Enumerable.Range(1, 11).Count(id => PlayerPrefs.GetInt("IsThisFactShown" + id) == 1));
	}

	[Fact]
	public void SettingsFlipMusicAndSoundWithTheirTicksAndSilenceClicks()
	{
		Launch();
		Run("press DailyBonusPanel.ClosePressed", "press MainMenu.SettingsButtonPressed", "wait 1.1",
			"press SettingsManager.MusicButtonToggled", "press SettingsManager.SFXButtonToggled", "wait 1.1",
			"press SettingsManager.SettingsBackButtonPressed");
		SoundManager sound = SoundManager.instance;
		SettingsManager settings = SettingsManager.instance;
		// The first round of toggles turns both music and sound off: each saves 0 and shows its
		// cross instead of its tick, and neither the menu music nor the click sound plays.
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC"));
		Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
		Assert.True(settings.musicCross.enabled && !settings.musicTick.enabled && settings.sfxCross.enabled && !settings.sfxTick.enabled);
		Assert.False(sound.musicMainMenuAudiosSource.isPlaying);
		Assert.False(sound.buttonClickSFX.isPlaying);
		// A second round of toggles turns both back on, so the ticks return and the music and
		// click sound play.
		Run("press MainMenu.SettingsButtonPressed", "press SettingsManager.MusicButtonToggled", "press SettingsManager.SFXButtonToggled");
		Assert.True(settings.musicTick.enabled && settings.sfxTick.enabled);
		Assert.True(sound.musicMainMenuAudiosSource.isPlaying);
		Assert.True(sound.buttonClickSFX.isPlaying);
	}

	[Fact]
	public void RateNowOpensTheStorePageAndStopsThePrompts()
	{
		Launch();
		Run("press DailyBonusPanel.ClosePressed", "press MainMenu.RateUsButtonPressed");
		Assert.Contains("RateUsText: Enjoying the game? Rate us", Show());
		Run("press RateUsPopUpPanel.RateUsNowPressed");
		Assert.Contains("OpenURL market://details?id=com.cricketchallenge", log.ToString());
		Assert.DoesNotContain("RateUsPopUpPanel", Show());
		// Even at 8 games, a multiple of eight, the prompt stays away once Rate now has been
		// chosen.
		PlayerPrefs.SetInt("GamePlayCounter", 8);
		DotsManager.instance.CheckRateUsLogic();
		Assert.DoesNotContain("RateUsPopUpPanel", Show());
	}

	[Fact]
	public void TheRatePromptShowsOnceAtEachEightGames()
	{
		// Starting at 7, one finished game brings the counter to 8 and shows the prompt. After
		// Later, a counter of 15 shows nothing, while 16 shows the prompt again.
		PlayerPrefs.SetInt("GamePlayCounter", 7);
		StartEndless();
		Run("wait 10", "press RevivePanel.ReviveCancelPressed", "press DotsManager.GameOverContinuePressed", "wait 0.1");
		Assert.Equal(8, PlayerPrefs.GetInt("GamePlayCounter"));
		Assert.Contains("RateUsPopUpPanel", Show());
		Run("press RateUsPopUpPanel.RateUsLaterPressed");
		DotsManager.instance.CheckRateUsLogic();
		PlayerPrefs.SetInt("GamePlayCounter", 15);
		DotsManager.instance.CheckRateUsLogic();
		Assert.DoesNotContain("RateUsPopUpPanel", Show());
		PlayerPrefs.SetInt("GamePlayCounter", 16);
		DotsManager.instance.CheckRateUsLogic();
		Assert.Contains("RateUsPopUpPanel", Show());
	}

	[Fact]
	public void AGameOverPostsTheScoresAndTheFiftyAndTheMenuShowsThem()
	{
		StartEndless();
		// Waits for the first delivery, picks a shot and taps 200 times at 0.28-second steps. The
		// asserted range of 50 to 99 runs makes a fifty but not a century.
		Run("wait 6.3", "press BatsManManager.SelectShot2");
		for (int i = 0; i < 200; i++)
			Run("tap", "wait 0.28");
		int runs = ScoreManager.instance.levelRuns;
		Run("wait 5", "press RevivePanel.ReviveCancelPressed", "wait 1.1", "press DotsManager.GameOverContinuePressed",
			"press MainMenu.LeaserboardsButtonPressed", "press MainMenu.AchievementsButtonPressed");
		string shown = log.ToString();
		Assert.InRange(runs, 50, 99);
		// Both run boards list the player first with this innings' runs, and the fifty achievement
		// appears as unlocked.
		Assert.Contains("YOUR_LEADERBOARD_ID_MAX_RUNS_IN_ENDLESSMODE" + Environment.NewLine + "    1. Player  " + runs, shown);
		Assert.Contains("YOUR_LEADERBOARD_ID_TOTAL_RUNS" + Environment.NewLine + "    1. Player  " + runs, shown);
		Assert.Contains("YOUR_LEADERBOARD_ID_TOTAL_SIXES", shown);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_FIRST_FIFTY  unlocked", shown);
	}

	[Fact]
	public void EachInningsUnlocksOnlyItsOwnRunsAchievementAndNoRunsPostNoScore()
	{
		Launch();
		// An innings of 150 unlocks only the century achievement. The innings of 0 that follows,
		// and its score post, add no fifty, no double century and no endless-mode board entry.
		ScoreManager.instance.levelRuns = 150;
		GeneralManager.instance.UpdateAchievements();
		ScoreManager.instance.levelRuns = 0;
		GeneralManager.instance.UpdateAchievements();
		GeneralManager.instance.PostUpdatedScore();
		Run("press DailyBonusPanel.ClosePressed", "wait 0.1", "press MainMenu.AchievementsButtonPressed", "press MainMenu.LeaserboardsButtonPressed");
		string shown = log.ToString();
		Assert.Contains("YOUR_ACHIEVEMENT_ID_FIRST_CENTURY  unlocked", shown);
		Assert.DoesNotContain("FIRST_FIFTY", shown);
		Assert.DoesNotContain("DOUBLE_CENTURY", shown);
		Assert.DoesNotContain("MAX_RUNS_IN_ENDLESSMODE", shown);
	}

	[Fact]
	public void OfflineTheBoardsStartSignInWhichSaysThereIsNoConnection()
	{
		// With GAME_OFFLINE set, each board button starts a sign-in that shows the no-connection
		// notice. Neither the leaderboards nor the achievements are ever logged.
		Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
		Launch();
		Run("press DailyBonusPanel.ClosePressed", "wait 2", "press MainMenu.LeaserboardsButtonPressed");
		Assert.Contains("GenericNotificationtext: No internet connection", Show());
		Run("wait 2", "press MainMenu.AchievementsButtonPressed");
		Assert.Contains("GenericNotificationtext: No internet connection", Show());
		Assert.DoesNotContain("Leaderboards:", log.ToString());
		Assert.DoesNotContain("Achievements of", log.ToString());
	}

	[Fact]
	public void AShareRecordsThePostWithItsIconAndAnInviteWithNoRecipientsIsCancelled()
	{
		Launch();
		Run("press DailyBonusPanel.ClosePressed");
		OpenGetCash();
		// The share writes a post with one of the two general icons and logs Success. The invite
		// has no recipients, so it logs Cancelled and writes no requests file.
		Run("press GetCashPanel.ShareOnFacebook", "press GetCashPanel.InvitePeople", "wait 0.1");
		Assert.Contains("title: This is my invite.", Posts);
		Assert.Contains("uri: https://play.google.com/store/apps/details?id=com.cricketchallenge", Posts);
		Assert.Matches("picture: " + GeneralManager.ICON_1 + "|picture: " + GeneralManager.ICON_2, Posts);
		Assert.Contains("ShareOnFacebook / Success", log.ToString());
		Assert.Contains("ShareOnFacebook / Cancelled", log.ToString());
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "facebook_requests.txt")));
	}

	[Fact]
	public void TheIconIsTheSourcesWithMissionBeforeChallengeBeforeMultiplayer()
	{
		Launch();
		// The three flags pick the icon in priority order: mission before challenge before
		// multiplayer. Shares with no flags pick between the two general icons, and six of them
		// are expected to use both.
		GeneralManager.instance.ShareOnFacebook("m", true, true, true);
		GeneralManager.instance.ShareOnFacebook("c", false, true, true);
		GeneralManager.instance.ShareOnFacebook("p", false, false, true);
		for (int i = 0; i < 6; i++)
			GeneralManager.instance.ShareOnFacebook("x");
		// Substring(11) removes the two spaces and the "picture: " prefix, leaving just the icon
		// value.
		string[] pictures = Posts.Split(Environment.NewLine).Where(l => l.StartsWith("  picture: ")).Select(l => l.Substring(11)).ToArray();
		Assert.Equal(new[] { GeneralManager.MISSION_COMPLETION_ICON, GeneralManager.CHALLENGE_COMPLETION_ICON, GeneralManager.MULTIPLAYER_COMPLETION_ICON }, pictures.Take(3));
		Assert.Equal(new[] { GeneralManager.ICON_1, GeneralManager.ICON_2 }.OrderBy(p => p), pictures.Skip(3).Distinct().OrderBy(p => p));
	}
}
