/*
 * Tests missions mode: the mission screen, skips by cash and video, completion in play, rewards,
 * numbering, goal stepping and the draw of the next mission. OpenMissions goes from launch to the
 * mission screen, taking or closing the daily bonus through the given handler, and Play starts a
 * game past the tutorials. Several tests seed ActiveMissionId, ActiveMissionGoal and other prefs
 * before launch, or set ScoreManager and MissionManager fields mid-game, to reach exact counts
 * without playing them out.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
	MissionManager missions => MissionManager.instance;

	void OpenMissions(string bonus = "ClosePressed")
	{
		Launch();
		Run("press DailyBonusPanel." + bonus, "press MainMenu.PlayButtonPressed",
			"press TeamSelectionManager.TeamSelected_India", "press GameModeSelection.MissionsModeSelection");
	}

	void Play()
	{
		Run("press MissionScreenPanel.MissionScreenContinuePressed", "wait 2.5",
			"press InGamePanel.Tutorial1OKPressed", "press InGamePanel.Tutorial2OKPressed", "wait 6.3");
	}

	void AssertScreenShows(int number)
	{
		// The title counts out of 1000, and the number moves only when a mission is completed.
		Assert.Contains("MissionTitleText: Mission : " + number + "/1000", Show());
		Assert.Contains("MissionDesText: Mission : " + missions.activeMission.GetMissionDescription(), Show());
	}

	[Fact]
	public void SkipsByCashAndVideoThenAMissionMetInPlayPaysAndTheNextVisitDrawsAnother()
	{
		// The claimed bonus pays for one cash skip and leaves 250; the later pair of skips spends
		// the rest, then reports too little cash, while the title stays at 1.
		OpenMissions("ClaimPressed");
		AssertScreenShows(1);
		// The description must have its placeholder filled in, with no '#' left.
		Assert.DoesNotContain("#", missions.activeMission.GetMissionDescription());
		Mission first = missions.activeMission;
		Run("press MissionScreenPanel.SkipMission", "wait 0.5");
		Assert.Contains("TotalCashText: 250", Show());
		Assert.NotSame(first, missions.activeMission);
		Mission second = missions.activeMission;
		Run("press MissionScreenPanel.SkipMissionByVideo", "wait 1");
		Assert.Contains("Mission updated", Show());
		Assert.NotSame(second, missions.activeMission);
		Run("press MissionScreenPanel.SkipMission", "press MissionScreenPanel.SkipMission");
		Assert.Contains("No enough cash", Show());
		Assert.Equal(0, GeneralManager.instance.GetTotalCash());
		AssertScreenShows(1);

		Mission played = missions.activeMission;
		Play();
		Assert.Contains("Mission: Mission: " + played.GetMissionDescription(), Show());
		Assert.Contains("MissionProgressText: " + missions.GetProgressText(), Show());
		// Rounds of three taps, with the revive watch press to keep playing, until "MISSION
		// COMPLETED" shows.
		for (int i = 0; i < 100 && !Show().Contains("MISSION COMPLETED"); i++)
			Run("tap", "wait 0.28", "tap", "wait 0.28", "tap", "wait 0.28", "press RevivePanel.WatchAndEarnPressed");
		Assert.Contains("Mission Completed: " + played.GetMissionDescription(), Show());

		Run("wait 10", "press RevivePanel.ReviveCancelPressed");
		Assert.Contains("CompletionStatusText: MISSON COMPLETED", Show());
		// Cash goes from 0 to 500 by the end of the completed mission's game.
		Assert.Equal(500, GeneralManager.instance.GetTotalCash());
		Run("press MissionResultPanel.ShowLoadningOnPlayAgain", "wait 1");
		AssertScreenShows(2);
		Assert.NotSame(played, missions.activeMission);
	}

	[Fact]
	public void AFailedMissionPaysNothingAndKeepsTheSameMissionAndNumber()
	{
		OpenMissions();
		string description = missions.activeMission.GetMissionDescription();
		Play();
		// Ten idle seconds end the innings, so the mission fails and the next visit shows the same
		// mission.
		Run("wait 10", "press RevivePanel.ReviveCancelPressed");
		Assert.Contains("CompletionStatusText: MISSION NOT COMPLETED", Show());
		Assert.Contains("CashEarnedText: Cash Rewarded:0", Show());
		Assert.Equal(1, PlayerPrefs.GetInt("GamePlayCounter"));
		Run("press MissionResultPanel.ShowLoadningOnPlayAgain", "wait 1");
		AssertScreenShows(1);
		Assert.Equal(description, missions.activeMission.GetMissionDescription());
	}

	/// <summary>
	/// Sets the count each mission id watches to goal minus shortBy, or for the in-X-balls ids sets
	/// balls to goal plus shortBy, so shortBy 1 falls just short and 0 meets the goal;
	/// SCORE_50_IN_X_BALLS with goal 40 gives 50 runs off 41 balls, then off 40.
	/// </summary>
	void SetProgress(string id, int goal, int shortBy)
	{
		ScoreManager score = ScoreManager.instance;
		switch (id)
		{
			case "SCORE_50_IN_X_BALLS": score.levelRuns = 50; score.numOfBallPlayedinSession = goal + shortBy; break;
			case "SCORE_100_IN_X_BALLS": score.levelRuns = 100; score.numOfBallPlayedinSession = goal + shortBy; break;
			case "SCORE_X_RUNS_IN_A_GAME": score.levelRuns = goal - shortBy; break;
			case "GET_X_SIX_IN_A_GAME": PlayerPrefs.SetInt("numOfSIXInAGame", goal - shortBy); break;
			case "GET_X_FOURS_IN_A_GAME": PlayerPrefs.SetInt("numOfFOURInAGame", goal - shortBy); break;
			case "GET_X_SIX_IN_A_ROW": PlayerPrefs.SetInt("numOfSIXInARow", goal - shortBy); break;
			case "GET_X_SIX_STARTS": missions.sixStartCounter = goal - shortBy; break;
		}
	}

	[Theory]
	[InlineData("SCORE_50_IN_X_BALLS", 40)]
	[InlineData("SCORE_100_IN_X_BALLS", 70)]
	[InlineData("SCORE_X_RUNS_IN_A_GAME", 30)]
	[InlineData("GET_X_SIX_IN_A_GAME", 3)]
	[InlineData("GET_X_FOURS_IN_A_GAME", 3)]
	[InlineData("GET_X_SIX_IN_A_ROW", 2)]
	[InlineData("GET_X_SIX_STARTS", 1)]
	public void EachMissionCompletesInPlayOnItsOwnCountAndGameOverCountsItOnce(string id, int goal)
	{
		PlayerPrefs.SetString("ActiveMissionId", id);
		PlayerPrefs.SetInt("ActiveMissionGoal", goal);
		OpenMissions();
		Assert.Equal(id, missions.activeMission.GetId());
		Play();
		// One short must not complete the mission; meeting the goal completes it at once and moves
		// the mission number to 2.
		SetProgress(id, goal, 1);
		Run("wait 0.2");
		Assert.False(missions.isActiveMissionCompleted);
		SetProgress(id, goal, 0);
		Run("wait 0.2");
		Assert.Contains("Notificationtext: MISSION COMPLETED", Show());
		Assert.Equal(2, missions.GetCurrentMissionNumber());

		// Calling GameOver after completion shows the completed status but must not move the
		// number again.
		DotsManager.instance.GameOver();
		Assert.Contains("CompletionStatusText: MISSON COMPLETED", Show());
		Assert.Equal(2, missions.GetCurrentMissionNumber());
	}

	/// <summary>
	/// Each row lists four UpdateMissionGoal results, with -1 once no further step fits: run goals
	/// rise by 10 from 30 to 50, sixes in a row rise by one, the 100-in-balls goal falls by 7 and
	/// the 50-in-balls goal goes from 8 to 4. The final check shows that a -1 leaves the current
	/// goal at the last real value.
	/// </summary>
	[Theory]
	[InlineData("SCORE_X_RUNS_IN_A_GAME", 30, 50, "30 40 50 -1")]
	[InlineData("SCORE_50_IN_X_BALLS", 8, 8, "8 4 -1 -1")]
	[InlineData("SCORE_100_IN_X_BALLS", 70, 70, "70 63 56 49")]
	[InlineData("GET_X_SIX_IN_A_ROW", 2, 3, "2 3 -1 -1")]
	public void UpdateMissionGoalStepsPerIdAndStopsPastTheMax(string id, int min, int max, string goals)
	{
		Mission mission = new Mission();
		mission.SetId(id);
		mission.SetMissionMinGoal(min.ToString());
		mission.SetMissionMaxGoal(max.ToString());
		List<int> got = new List<int>();
		for (int i = 0; i < 4; i++)
			got.Add(mission.UpdateMissionGoal());
		Assert.Equal(goals, string.Join(" ", got));
		Assert.Equal(got.FindLast(g => g != -1), mission.GetCurrentMissionGoal());
	}

	[Fact]
	public void TheNextMissionIsNeverThePreviousOneAndAllAreDrawn()
	{
		Launch();
		HashSet<string> drawn = new HashSet<string>();
		// Starting from the stored previous id, 200 draws must never repeat the draw just before
		// and together must reach all TOTAL_MISSIONS ids.
		string previous = missions.prevMissionID;
		for (int i = 0; i < 200; i++)
		{
			string id = missions.GetNextMissionType().GetId();
			Assert.NotEqual(previous, id);
			drawn.Add(previous = id);
		}
		Assert.Equal(MissionManager.TOTAL_MISSIONS, drawn.Count);
	}
}
