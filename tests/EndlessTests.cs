using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests : GameTest
{
	void StartEndless()
	{
		Launch();
		Run("press MainMenu.PlayButtonPressed", "press TeamSelectionManager.TeamSelected_India",
			"press GameModeSelection.EndlessBattingModeSelection", "wait 2.5",
			"press InGamePanel.Tutorial1OKPressed", "press InGamePanel.Tutorial2OKPressed", "wait 6.3");
	}

	void SwingFor(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.3f)
			Run("tap", "wait 0.28");
	}

	[Fact]
	public void HitsScoreThenAMissIsBowledAndGameOverPaysTheRuns()
	{
		StartEndless();
		SwingFor(12);
		int runs = ScoreManager.instance.levelRuns;
		Assert.True(runs > 0);
		Assert.Contains("Runs: " + runs, Show());
		Assert.Equal(runs, PlayerPrefs.GetInt("TotalRuns"));
		Assert.Equal(runs, PlayerPrefs.GetInt("EndlessModeBestRuns"));

		Run("wait 4");
		Assert.Contains("RevivePanel", Show());
		int cash = GeneralManager.instance.GetTotalCash();
		Run("press RevivePanel.ReviveCancelPressed");
		Assert.Contains("GameOverPanel", Show());
		Assert.Contains("LevelRunsText: " + runs, Show());
		Assert.Equal(cash + (int)(runs * 1.1f), GeneralManager.instance.GetTotalCash());
	}
}
