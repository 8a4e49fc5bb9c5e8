/*
 * Fills the challenge briefing each time the panel is enabled: it resets the score, copies the
 * selected team into ChallengeManager and calls SetChallenge. Only when the manager's update flag
 * was set does it draw new base runs and an opponent; it then writes both teams' lines and the
 * challenge text. The base runs stay in this component between showings, so a repeated challenge
 * shows the same totals. Continue and Back only swap which panel is active. Update polls each
 * frame whether a rewarded video is loaded to show the indicator, the skip button makes the same
 * check, and Awake publishes the component as the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Challenge briefing screen: the chosen team's innings so far against the opponent's total, with
/// continue, back, and skip by rewarded video.
/// </summary>
public class ChallengeScreenPanel : MonoBehaviour {

    public GameObject loadingPanel;
    public GameObject gameModeSelectionPanel;
    public Text team1NameText;
    public Text team1ScoreText;
    public Text team2NameText;
    public Text team2ScoreText;
    public Text challengeDesText;
    public GameObject indicator;

    [HideInInspector]
    public int baseRunsByCurrentTeam;
    [HideInInspector]
    public int baseWicketsByCurrentTeam;

    public static ChallengeScreenPanel instance = null;

    void Awake()
    {
       instance = this;
    }

    void OnEnable()
    {
        GoogleAnalyticsV4.instance.LogScreen("Challenge Display Panel");

        ConfigureChallenge();
    }

    /// <summary>
    /// The base runs and the opponent are drawn only with a new target, so a failed chase is
    /// played again against the same totals. The opponent's total is one run short of the target.
    /// </summary>
    public void ConfigureChallenge()
    {
        // The flag is read before SetChallenge runs, so anything that call does to it cannot
        // change whether new totals are drawn below.
        bool isNewChallenge = ChallengeManager.instance.shouldUpdateChallenge;

        ScoreManager.instance.Reset();
        ChallengeManager.instance.currentTeam = TeamSelectionManager.instance.currentTeam;
        ChallengeManager.instance.SetChallenge();

        if (isNewChallenge) {
            // Unity's integer Random.Range excludes the upper bound, so the base runs fall between
            // 80 and 149.
            baseRunsByCurrentTeam = Random.Range(80, 150);
            do {
                // The draw is repeated until the opponent differs from the current team.
                ChallengeManager.instance.opponentTeam = (TeamSelectionManager.TEAM)Random.Range(0, System.Enum.GetValues(typeof(TeamSelectionManager.TEAM)).Length);
            } while (ChallengeManager.instance.opponentTeam == ChallengeManager.instance.currentTeam);
        }
        // For example, a currentChallengeWickets of 3 makes the score line read runs/7.
        baseWicketsByCurrentTeam = 10 - ChallengeManager.instance.currentChallengeWickets;

        team1NameText.text = ChallengeManager.instance.GetTeamName(ChallengeManager.instance.currentTeam);
        team1ScoreText.text = baseRunsByCurrentTeam.ToString() + "/" + baseWicketsByCurrentTeam.ToString();
        team2NameText.text = ChallengeManager.instance.GetTeamName(ChallengeManager.instance.opponentTeam);
        // For example, base runs of 120 and currentChallengeRuns of 30 give 149, so the chase
        // needs 30 more runs to pass it.
        team2ScoreText.text = (baseRunsByCurrentTeam + ChallengeManager.instance.currentChallengeRuns - 1).ToString();
        challengeDesText.text = ChallengeManager.instance.GetChallengeDes();
    }

    public void ChallengeScreenContinuePressed () {
        loadingPanel.SetActive(true);
        gameObject.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();

        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "Continue", string.Empty, 0);
    }

    public void ChallengeScreenBackPressed () {
        gameModeSelectionPanel.SetActive(true);
        gameObject.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();

        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "Back", string.Empty, 0);
    }

    public void SkipChallengeByVideo()
    {
        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "SkipByVideoPressed", string.Empty, 0);

        if (AdMob.instance.IsRewardedVideoLoaded()) {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.SKIP_CHALLENGE);
            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "ChallengeSkip", string.Empty, 0);
        } else
        {
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2f);

            // The notification above is shown either way; connectivity only picks the analytics
            // category.
            if (GeneralManager.instance.IsInternetConnectionAvailable()) {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "ChallengeSkip", string.Empty, 0);
            } else {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "ChallengeSkip", string.Empty, 0);
            }
        }
    }

    void Update () {
        if (AdMob.instance.IsRewardedVideoLoaded()) {
            indicator.SetActive(true);
        } else {
            indicator.SetActive(false);
        }
    }
}
