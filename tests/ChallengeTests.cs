/*
 * Plays challenge mode end to end through console commands, then checks the screen text, cash,
 * counters and saved prefs that follow. Every test reaches the challenge screen through
 * OpenChallenges, which launches to the menu, closes the daily bonus and picks a team and the
 * mode. Play then continues past the two tutorial panels into the chase. Target joins the
 * description, base runs and opponent into one string, so comparing two Target results shows
 * whether a new target was drawn.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ChallengeTests : GameTest
{
	ChallengeManager challenge => ChallengeManager.instance;
	ChallengeScreenPanel screen => ChallengeScreenPanel.instance;

	/// <summary>
	/// The team is appended to the TeamSelected_ press, so it must match a handler suffix such as
	/// India or Newzealand.
	/// </summary>
	void OpenChallenges(string team = "India")
	{
		Launch();
		Run("press DailyBonusPanel.ClosePressed", "press MainMenu.PlayButtonPressed",
			"press TeamSelectionManager.TeamSelected_" + team, "press GameModeSelection.ChallengesModeSelection");
	}

	[Fact]
	public void TheScreenNamesEveryTeam()
	{
		OpenChallenges("Newzealand");
		Assert.Contains("Team1NameText: NEWZEALAND", Show());
	}

	void Play()
	{
		// The tutorial OK presses expect the tutorial panels to be up, which holds because each
		// test starts with a fresh data folder; the waits are game-clock seconds.
		Run("press ChallengeScreenPanel.ChallengeScreenContinuePressed", "wait 2.5",
			"press InGamePanel.Tutorial1OKPressed", "press InGamePanel.Tutorial2OKPressed", "wait 6.3");
	}

	string Target()
	{
		return challenge.GetChallengeDes() + " " + screen.baseRunsByCurrentTeam + " " + challenge.opponentTeam;
	}

	void AssertScreenShowsTheTarget()
	{
		string shown = Show();
		Assert.Contains("Team1NameText: INDIA", shown);
		// The player's side shows base runs over wickets already lost, which is 10 minus the
		// wickets in hand; 4 wickets in hand shows "/6".
		Assert.Contains("Team1ScoreText: " + screen.baseRunsByCurrentTeam + "/" + (10 - challenge.currentChallengeWickets), shown);
		Assert.Contains("Team2NameText: " + challenge.GetTeamName(challenge.opponentTeam), shown);
		// Team 2's total is one short of what the chase must reach: base runs plus needed runs
		// minus 1, so base 120 and need 60 shows 179.
		Assert.Contains("Team2ScoreText: " + (screen.baseRunsByCurrentTeam + challenge.currentChallengeRuns - 1), shown);
		Assert.Contains("ChallengeDesText: Need " + challenge.currentChallengeRuns + " with " + challenge.currentChallengeWickets
			+ " wickets in hand & in " + challenge.currentChallengeBalls + " balls.", shown);
	}

	[Fact]
	public void SkipByVideoThenAChaseThatReachesTheTargetPaysAndDrawsANewOne()
	{
		OpenChallenges();
		AssertScreenShowsTheTarget();
		string first = Target();
		// Skipping by video must draw a different target, and the screen must show it in full.
		Run("press ChallengeScreenPanel.SkipChallengeByVideo", "wait 1");
		Assert.Contains("Challenge updated", Show());
		Assert.NotEqual(first, Target());
		AssertScreenShowsTheTarget();

		Play();
		string shown = Show();
		Assert.Contains("MyTeamScore: " + screen.baseRunsByCurrentTeam + "/" + screen.baseWicketsByCurrentTeam, shown);
		Assert.Contains("OpponentTeamScore: " + screen.team2ScoreText.text, shown);
		Assert.Contains("BallsLeft: " + challenge.currentChallengeBalls, shown);
		// Up to 200 rounds of three swings each, with the free-wicket watch press so a lost
		// innings can go on, until the result panel appears.
		for (int i = 0; i < 200 && !Show().Contains("ChallengeResultPanel"); i++)
			Run("tap", "wait 0.28", "tap", "wait 0.28", "tap", "wait 0.28", "press GetOneFreeWicketPanel.WatchAndEarnPressed");
		Assert.True(ScoreManager.instance.levelRuns >= challenge.currentChallengeRuns);
		Assert.Contains("CompletionStatusText: CHALLENGE COMPLETED", Show());
		// Cash starts at zero in a fresh data folder, so the total equals exactly the completion
		// reward.
		Assert.Equal(GameManager.REWARD_CASH_ON_CHALLENGE_COMPLETION, GeneralManager.instance.GetTotalCash());
		Assert.Equal(1, PlayerPrefs.GetInt("ChallengeCompleteCounter"));
		Assert.Equal(1, PlayerPrefs.GetInt("GamePlayCounter"));
		Assert.True(PlayerPrefs.GetInt("TotalScore") > 0);

		// Sharing writes files under persistentDataPath that the test reads back: the Facebook
		// post carries the completion icon, and the Play Games file carries the
		// challenges-completed leaderboard id.
		Run("press ChallengeResultPanel.ShareScreenshot", "wait 1.5");
		Assert.Contains(GeneralManager.CHALLENGE_COMPLETION_ICON, File.ReadAllText(Path.Combine(Application.persistentDataPath, "facebook_posts.txt")));
		Assert.Contains("YOUR_LEADERBOARD_ID_CHALLENGES_COMPLETED", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playgames.txt")));
		string won = Target();
		Run("press ChallengeResultPanel.ShowLoadningOnPlayAgain", "wait 1");
		AssertScreenShowsTheTarget();
		// After a win, play again must draw a different target, unlike the loss in the next test.
		Assert.NotEqual(won, Target());
	}

	void WaitForTheFreeWicketPanel()
	{
		// Polls every half second, up to 120 times, asserting that wickets lost stays below
		// wickets in hand until the panel shows, then that the two are equal, so the panel comes
		// exactly at the last wicket.
		for (int i = 0; i < 120 && !Show().Contains("GetOneFreeWicketPanel"); i++)
		{
			Assert.True(ScoreManager.instance.wicketsDownSinceChallengeStarted < challenge.currentChallengeWickets);
			Run("wait 0.5");
		}
		Assert.Equal(challenge.currentChallengeWickets, ScoreManager.instance.wicketsDownSinceChallengeStarted);
	}

	[Fact]
	public void LosingTheWicketsInHandOffersAFreeWicketAndCancelFailsAgainstTheSameTarget()
	{
		OpenChallenges();
		string target = Target();
		Play();
		WaitForTheFreeWicketPanel();
		// Watching the video gives back one wicket: the panel closes and wickets down drops to one
		// below wickets in hand.
		Run("press GetOneFreeWicketPanel.WatchAndEarnPressed", "wait 1");
		Assert.DoesNotContain("GetOneFreeWicketPanel", Show());
		Assert.Equal(challenge.currentChallengeWickets - 1, ScoreManager.instance.wicketsDownSinceChallengeStarted);
		WaitForTheFreeWicketPanel();
		Run("press GetOneFreeWicketPanel.GetOneFreeWicketCancelPressed");
		Assert.Contains("CompletionStatusText: CHALLENGE NOT COMPLETED", Show());
		Assert.Equal(0, GeneralManager.instance.GetTotalCash());
		Assert.Equal(0, PlayerPrefs.GetInt("ChallengeCompleteCounter"));

		Run("press ChallengeResultPanel.ShowLoadningOnPlayAgain", "wait 1");
		// A failed challenge keeps the same target after play again.
		Assert.Equal(target, Target());
		AssertScreenShowsTheTarget();
	}

	[Fact]
	public void TheChaseEndsAtTheTargetRunsAndAfterTheLastBall()
	{
		OpenChallenges();
		Play();
		ScoreManager score = ScoreManager.instance;
		// Sets balls played straight to the challenge's ball count, and UpdateOversOnScoreboard
		// refreshes the board so BallsLeft reads 0 without ending the chase.
		score.numOfBallPlayedinSession = challenge.currentChallengeBalls;
		score.UpdateOversOnScoreboard();
		Assert.Contains("BallsLeft: 0", Show());
		// One run short on the last allowed ball does not end the chase yet; only the ball past
		// the limit ends it as not completed.
		score.levelRuns = challenge.currentChallengeRuns - 1;
		Run("wait 0.1");
		Assert.DoesNotContain("ChallengeResultPanel", Show());

		score.numOfBallPlayedinSession++;
		score.UpdateOversOnScoreboard();
		Assert.Contains("CompletionStatusText: CHALLENGE NOT COMPLETED", Show());
		Assert.False(challenge.shouldUpdateChallenge);

		Run("press ChallengeResultPanel.ShowLoadningOnPlayAgain", "wait 1");
		Play();
		// Reaching the target runs alone ends the chase as completed and flags the challenge for a
		// new draw.
		score.levelRuns = challenge.currentChallengeRuns;
		Run("wait 0.1");
		Assert.Contains("CompletionStatusText: CHALLENGE COMPLETED", Show());
		Assert.True(challenge.shouldUpdateChallenge);
	}

	[Fact]
	public void SetChallengeDrawsATargetOnlyAfterOneWasMet()
	{
		OpenChallenges();
		// Fifty draws check the ranges: runs 50 to 99, wickets 3 to 6, and balls between 30% and
		// 37% of runs, truncated; 80 runs allows 24 to 29 balls.
		for (int i = 0; i < 50; i++)
		{
			challenge.shouldUpdateChallenge = true;
			challenge.SetChallenge();
			string target = challenge.GetChallengeDes();
			Assert.InRange(challenge.currentChallengeRuns, 50, 99);
			Assert.InRange(challenge.currentChallengeWickets, 3, 6);
			Assert.InRange(challenge.currentChallengeBalls, (int)(challenge.currentChallengeRuns * 0.30f), (int)(challenge.currentChallengeRuns * 0.37f));
			// A second call, made with isChallengeDone set and two wickets down, must keep the
			// same description, reset wickets down to 0 and clear isChallengeDone.
			ScoreManager.instance.wicketsDownSinceChallengeStarted = 2;
			challenge.isChallengeDone = true;
			challenge.SetChallenge();
			Assert.Equal(target, challenge.GetChallengeDes());
			Assert.Equal(0, ScoreManager.instance.wicketsDownSinceChallengeStarted);
			Assert.False(challenge.isChallengeDone);
		}
	}
}
