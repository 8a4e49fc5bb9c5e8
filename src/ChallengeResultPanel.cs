/*
 * Runs when the challenge result screen is enabled: it reports success or failure, adds the
 * completion reward to cash and counts completions, hides the 3D field, and adds a score built
 * from runs and balls to the stored total. ShowLoadningOnPlayAgain shows an interstitial if one is
 * loaded, then returns to the challenge screen and hides this panel and the game panel.
 * ShareScreenshot posts a line built from the stored total runs, and Update keeps the cash text
 * current every frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End-of-game screen for challenges: shows whether the target was chased, grants the reward, adds
/// to the total score, and offers replay and share.
/// </summary>
public class ChallengeResultPanel : MonoBehaviour
{
    public GameObject challengeScreenPanel;
    public GameObject gamePanel;
    public Text totalScoreText;
    public Text totalCashText;
    public Text CashEarnedText;
    public GameObject Parent3DObject;
    public Text completionStatusText;

    IEnumerator ShowAdAndThenLoading()
    {
        if (GeneralManager.instance.IsInterstitialAdLoaded()) {
            GeneralManager.instance.ShowInterstitial(false);
            // Waits 0.05 s only when an ad was shown.
            yield return new WaitForSeconds(0.05f);
        }

        DotsManager.instance.CheckRateUsLogic();

        GoogleAnalyticsV4.instance.LogEvent("ChallengeResult", "PlayAgain", string.Empty, 0);

        challengeScreenPanel.SetActive(true);
        gameObject.SetActive(false);
        gamePanel.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();
        yield return null;
    }

    public void ShowLoadningOnPlayAgain()
    {
        StartCoroutine(ShowAdAndThenLoading());
    }

    void OnEnable()
    {
        GoogleAnalyticsV4.instance.LogScreen("ChallengeResult");

        // The reward and counter change on every enable where isChallengeDone is true.
        if (ChallengeManager.instance.isChallengeDone)
        {
            completionStatusText.color = Color.green;
            completionStatusText.text = "CHALLENGE COMPLETED";

            GoogleAnalyticsV4.instance.LogEvent("ChallengeResult", "ChallengeCompleted", string.Empty, 0);

            CashEarnedText.text = "Cash Rewarded:" + GameManager.REWARD_CASH_ON_CHALLENGE_COMPLETION;
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + GameManager.REWARD_CASH_ON_CHALLENGE_COMPLETION);
            PlayerPrefs.SetInt("ChallengeCompleteCounter", PlayerPrefs.GetInt("ChallengeCompleteCounter", 0) + 1);
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("ChallengeResult", "ChallengeFailed", string.Empty, 0);

            completionStatusText.color = Color.red;
            completionStatusText.text = "CHALLENGE NOT COMPLETED";

            CashEarnedText.text = "Cash Rewarded:0";
        }

        Parent3DObject.SetActive(false);

        // Scored as on the mission result: runs per 100 balls times runs.
        float strikeRate = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : (100.0f / ScoreManager.instance.numOfBallPlayedinSession) * ScoreManager.instance.levelRuns;
        // With 12 balls and 18 runs: strikeRate = 100 / 12 * 18 = 150, finalScore = 150 * 18 =
        // 2700; zero balls gives 0.
        float finalScore = strikeRate * ScoreManager.instance.levelRuns;

        // The fraction is dropped by the int cast before the score joins TotalScore.
        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore", 0) + (int)finalScore);
        totalScoreText.text = PlayerPrefs.GetInt("TotalScore", 0).ToString();

        GameManager.instance.UpdateGamePlayCounter();
    }

    public void ShareScreenshot()
    {
        GoogleAnalyticsV4.instance.LogEvent("ChallengeResult", "ShareFB", string.Empty, 0);
        string shareText;

        // Both texts use the stored TotalRuns, not this game's runs.
        if (!ChallengeManager.instance.isChallengeDone) {
            shareText = "My total runs are " + PlayerPrefs.GetInt("TotalRuns", 0).ToString() + ". Beat my score.";
        } else {
            shareText = "I won the challenge against " + ChallengeManager.instance.GetTeamName(ChallengeManager.instance.opponentTeam) + ": '" + ChallengeManager.instance.GetChallengeDes() + "' My Total Runs are:" + PlayerPrefs.GetInt("TotalRuns", 0);
        }

        GeneralManager.instance.ShareOnFacebook(shareText, false, true, false);

        SoundManager.instance.PlayButtonClickSFX();
    }

    void Update()
    {
        // Refreshed every frame so cash changes show while the panel is up.
        totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
    }
}
