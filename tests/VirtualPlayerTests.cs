/*
 * Covers the bet mode against a virtual player: choosing a stake, the cash it takes, the inset
 * opponent who bats alongside the player, and the payout at game over. OpenBetScreen saves a cash
 * total in PlayerPrefs before Launch and then goes from the main menu to the bet screen. The tests
 * read cash through GeneralManager and the match state through MultiplayerManager and
 * ScoreManager.
 */
using UnityEngine;
using Xunit;

public class VirtualPlayerTests : GameTest
{
	void OpenBetScreen(int cash)
	{
		// The total is saved before Launch, so the game starts with this amount.
		PlayerPrefs.SetInt("TotalCash", cash);
		Launch();
		Run("press MainMenu.PlayButtonPressed", "press TeamSelectionManager.TeamSelected_India",
			"press GameModeSelection.VirtualPlayerModeSelection");
	}

	[Fact]
	public void StakeTakenAtStartTheInsetBatsmanScoresAndTheResultPays()
	{
		// Starting with 2500 and paying the 2000 Novice stake leaves 500. Novice is 2 overs, which
		// is the 12 balls asserted below.
		OpenBetScreen(2500);
		Assert.Contains("OversTextNovice: 2 Overs", Show());
		Assert.Contains("OversTextSemiPro: 3 Overs", Show());
		Assert.Contains("OversTextPro: 5 Overs", Show());
		Run("press BetMultiplayerScreen.Novice_Pressed", "wait 2.5", "press InGamePanel.Tutorial1OKPressed",
			"press InGamePanel.Tutorial2OKPressed", "wait 6.3");
		Assert.Equal(500, GeneralManager.instance.GetTotalCash());
		Assert.Contains("OpponentGameScreen", Show());
		Assert.True(MultiplayerManager.instance.batsman_VP.activeInHierarchy && MultiplayerManager.instance.ball_VP.activeInHierarchy);
		bool insetRunsShown = false;
		// Taps until the result panel appears or 300 rounds pass, and records whether the
		// opponent's runs animation was ever shown.
		for (int i = 0; i < 300 && !Show().Contains("MultiplayerResultPanel"); i++)
		{
			Run("tap", "wait 0.28");
			insetRunsShown |= Show().Contains("OpponentRunsAnimation: ");
		}
		int runs = ScoreManager.instance.levelRuns, opponent = MultiplayerManager.instance.opponentLevelScore;
		Assert.True(insetRunsShown && opponent > 0);
		Assert.Equal(12, ScoreManager.instance.numOfBallPlayedinSession);
		Assert.Contains("PlayerScore: " + runs + " Runs", Show());
		Assert.Contains("OpponentScore: " + opponent + " Runs", Show());
		// A win adds 4000, a draw 2000 and a loss nothing. For example, 30 runs against 20 ends
		// with 4500.
		Assert.Equal(500 + (runs > opponent ? 4000 : runs == opponent ? 2000 : 0), GeneralManager.instance.GetTotalCash());
	}

	[Theory]
	[InlineData("Novice_Pressed", 2000, 2)]
	[InlineData("SemiPro_Pressed", 3000, 3)]
	[InlineData("Pro_Pressed", 5000, 5)]
	public void EachStakeNeedsItsCashShortOfItTheStoreRefusesThePack(string stake, int cash, int overs)
	{
		PlayerPrefs.SetInt("IsProModeLocked", 1);
		// One cash short of the stake, the press shows the notice, tries a pack purchase that is
		// refused, and leaves cash untouched. With exactly the stake, the match plays its overs
		// and leaves 0.
		OpenBetScreen(cash - 1);
		Run("press BetMultiplayerScreen." + stake);
		Assert.Contains("No enough cash", Show());
		Run("wait 0.1");
		Assert.Contains("Purchase failed: com.cricketchallenge.cash20000", log.ToString());
		Assert.Contains("BetScreenPanel", Show());
		Assert.Equal(cash - 1, GeneralManager.instance.GetTotalCash());

		PlayerPrefs.SetInt("TotalCash", cash);
		Run("press BetMultiplayerScreen." + stake, "wait 2.5");
		Assert.Equal(overs, MultiplayerManager.instance.numOfOversTobePlayed);
		Assert.Equal(0, GeneralManager.instance.GetTotalCash());
	}

	[Theory]
	[InlineData(MultiplayerManager.BET_MODE.BET_2000_CASH, 30, "You Won", 4000)]
	[InlineData(MultiplayerManager.BET_MODE.BET_3000_CASH, 20, "Match Draw", 3000)]
	[InlineData(MultiplayerManager.BET_MODE.BET_5000_CASH, 10, "Opponent Won", 0)]
	public void AWinPaysTwiceTheStakeADrawGivesItBackALossNothing(MultiplayerManager.BET_MODE stake, int runs, string result, int paid)
	{
		// Sets up a finished multiplayer game by hand with 20 opponent runs, 12 balls and 0 cash.
		// Then 30 runs wins and pays 4000 on a 2000 stake, 20 runs draws and returns the 3000
		// stake, and 10 runs pays nothing.
		Launch();
		GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MULTIPLAYER;
		MultiplayerManager.instance.currentBetMode = stake;
		MainMenu.instance.gamePanel.SetActive(true);
		GeneralManager.instance.SetTotalCash(0);
		MultiplayerManager.instance.opponentLevelScore = 20;
		ScoreManager.instance.levelRuns = runs;
		ScoreManager.instance.numOfBallPlayedinSession = 12;
		DotsManager.instance.GameOver();
		Assert.Contains("WinLoseText: " + result, Show());
		Assert.Equal(paid, GeneralManager.instance.GetTotalCash());
	}

	[Fact]
	public void LockedProOpensTheUnlockPanelAVideoUnlocksItThenProStakes5000ForFiveOvers()
	{
		OpenBetScreen(6000);
		// Pressing Pro while it is locked opens the unlock panel. A video unlocks Pro, and the
		// 5000 stake then leaves 1000 of the 6000.
		Run("press BetMultiplayerScreen.Pro_Pressed");
		Assert.Contains("UnlockProModePanel", Show());
		Run("press UnlockProModePanel.WatchAndEarnPressed", "wait 0.5");
		Assert.DoesNotContain("UnlockProModePanel", Show());
		Assert.False(GameObject.Find("BetScreenPanel").GetComponent<BetMultiplayerScreen>().IsProModeLocked());
		Run("press BetMultiplayerScreen.Pro_Pressed", "wait 2.5");
		Assert.Equal(5, MultiplayerManager.instance.numOfOversTobePlayed);
		Assert.Equal(1000, GeneralManager.instance.GetTotalCash());
	}

	[Fact]
	public void WithNoVideoProStaysLocked()
	{
		// With no ad fill the video is not available, so Pro stays locked.
		System.Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
		OpenBetScreen(6000);
		Run("press BetMultiplayerScreen.Pro_Pressed", "press UnlockProModePanel.WatchAndEarnPressed", "wait 0.5");
		Assert.Contains("No video available", Show());
		Assert.True(GameObject.Find("BetScreenPanel").GetComponent<BetMultiplayerScreen>().IsProModeLocked());
	}
}
