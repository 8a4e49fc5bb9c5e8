/*
 * Holds the current run-chase challenge across scene loads. SetChallenge picks a random target of
 * runs, wickets and balls, GetChallengeDes turns it into text, and in challenge mode Update ends
 * the game through DotsManager once ScoreManager's runs reach the target. After a win, the next
 * SetChallenge call draws a fresh target; otherwise the same target is kept.
 */
using UnityEngine;

public class ChallengeManager : MonoBehaviour {

  public static ChallengeManager instance = null;
  [HideInInspector]
  public int currentChallengeRuns;
  [HideInInspector]
  public int currentChallengeBalls;
  [HideInInspector]
  public int currentChallengeWickets;
  [HideInInspector]

  public bool isChallengeDone;
  [HideInInspector]
  public TeamSelectionManager.TEAM currentTeam;
  [HideInInspector]
  public TeamSelectionManager.TEAM opponentTeam;
  [HideInInspector]
  public bool shouldUpdateChallenge = true;

  // Use this for initialization
  void Awake()
  {
    // A copy made by loading the scene again gives way to the one kept from the first load.
    if (instance != null && instance != this) {
      // Destroys only this component, not its GameObject.
      Destroy(this);
      return;
    }
    DontDestroyOnLoad(this);
    instance = this;
  }
  
  /// <summary>
  /// Returns the upper-case name for each listed team, or null for any other value.
  /// </summary>
  public string GetTeamName(TeamSelectionManager.TEAM team){
    if(team == TeamSelectionManager.TEAM.INDIA)
      return "INDIA";
    else if (team == TeamSelectionManager.TEAM.PAKISTAN)
      return "PAKISTAN";
    else if (team == TeamSelectionManager.TEAM.AUSTRALIA)
      return "AUSTRALIA";
    else if (team == TeamSelectionManager.TEAM.ENGLAND)
      return "ENGLAND";
    else if (team == TeamSelectionManager.TEAM.WESTINDIES)
      return "WESTINDIES";
    else if (team == TeamSelectionManager.TEAM.SRILANKA)
      return "SRILANKA";
    else if (team == TeamSelectionManager.TEAM.BANGLADESH)
      return "BANGLADESH";
    else if (team == TeamSelectionManager.TEAM.NEWZEALAND)
      return "NEWZEALAND";
    else if (team == TeamSelectionManager.TEAM.SOUTHAFRICA)
      return "SOUTHAFRICA";
    else if (team == TeamSelectionManager.TEAM.IRELAND)
      return "IRELAND";
    else if (team == TeamSelectionManager.TEAM.ZIMBABWE)
      return "ZIMBABWE";
    else if (team == TeamSelectionManager.TEAM.OMAN)
      return "OMAN";
    else if (team == TeamSelectionManager.TEAM.HONGKONG)
      return "HONGKONG";
    else if (team == TeamSelectionManager.TEAM.AFGHANISTAN)
      return "AFGHANISTAN";
    else if (team == TeamSelectionManager.TEAM.NETHERLANDS)
      return "NETHERLANDS";
    else if (team == TeamSelectionManager.TEAM.SCOTLAND)
      return "SCOTLAND";

    return null;
  }

  public string GetChallengeDes(){
    // For example, runs 80, wickets 4 and balls 28 give "Need 80 with 4 wickets in hand & in 28
    // balls."
    return "Need "+currentChallengeRuns.ToString() + " with "+ currentChallengeWickets.ToString() +" wickets in hand & in "+ currentChallengeBalls.ToString() +" balls.";
  }

  public void SetChallenge()
  {
    // The wickets counter resets on every call, even when the target is kept.
    ScoreManager.instance.wicketsDownSinceChallengeStarted = 0;
    isChallengeDone = false;
    if(shouldUpdateChallenge)
    {
      shouldUpdateChallenge = false;

      // Integer Random.Range excludes its upper bound, so runs fall from 50 to 99 and wickets from
      // 3 to 6. Balls are runs times a factor from 0.300 to 0.370, truncated, so 80 runs with a
      // factor of 0.35 gives 28 balls.
      currentChallengeRuns = Random.Range(50,100);
      currentChallengeWickets = Random.Range(3,7);
      currentChallengeBalls = (int)(currentChallengeRuns*(Random.Range(300f,370f)/1000.0f));
    }
  }

  //for challenge mode
  void Update()
  {
    // isChallengeDone makes the game over fire once per challenge rather than on every frame after
    // the target is reached.
    if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES && ScoreManager.instance.levelRuns >= currentChallengeRuns && !isChallengeDone)
    {
      shouldUpdateChallenge = true;
      isChallengeDone = true;
      DotsManager.instance.GameOver();
    }
  }
}
