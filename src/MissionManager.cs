/*
 * Holds the mission definitions read from an XML resource, picks the active mission by weighted
 * random draw, and reports its progress and completion. Progress counters live in two places:
 * PlayerPrefs keys for counts that persist across sessions, and plain fields for games played,
 * play time and six starts, which last only while this object does. A round starts with
 * UpdateNextMission or ChangeMission, which choose the mission and call InitOnMissionStart to zero
 * its counter. At game end CheckForMissionCompletion sets a saved completed flag, and the next
 * UpdateNextMission reads that flag to decide whether to draw a new mission.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Size of missions. GetNextMissionType reads every slot up to this count, so the XML resource
    /// must fill all of them, and ReadMissionXML can take no more Mission elements than this.
    /// </summary>
    public const int TOTAL_MISSIONS = 7;
    public Mission[] missions;
    int activeMissionIndex;
    public Mission activeMission;

    /// <summary>
    /// These counters feed the PLAY_X_GAMES, PLAY_X_SECONDS_IN_A_GAME and GET_X_SIX_STARTS cases.
    /// Unlike the PlayerPrefs counters they are not saved, and InitOnMissionStart zeroes each one
    /// only for its own mission type.
    /// </summary>
    public int numOfGamesPlayed;
    public float startTime;
    public float totalTimeUsed;
    public int sixStartCounter;

    [HideInInspector]
    public bool isActiveMissionCompleted;
    [HideInInspector]
    public bool isThisFirstBall = true;
    [HideInInspector]
    public string prevMissionID = "GET_X_SIX_IN_A_ROW";

    public static MissionManager instance = null;

    void Awake()
    {
        instance = this;

        // The array must exist before ReadMissionXML, which fills it by position.
        missions = new Mission[TOTAL_MISSIONS];
        ReadMissionXML();

       // Keeps this object and its in-memory counters across scene loads.
       DontDestroyOnLoad(this);

       numOfGamesPlayed = 0;
       sixStartCounter = 0;
    }

    public int GetCurrentMissionNumber()
    {
        return PlayerPrefs.GetInt("currentMissionNumber", 1);
    }

    public void SetCurrentMissionNumber(int index)
    {
        PlayerPrefs.SetInt("currentMissionNumber", index);
    }

    /// <summary>
    /// Returns progress toward the active mission's goal as a percentage, with no clamp, so it can
    /// pass 100. Most cases divide 100 by the goal and multiply by the counter: a goal of 4 sixes
    /// with 3 hit gives 25 * 3 = 75. The two fixed run targets scale runs instead, 2 per run for 50
    /// and 1 per run for 100. An unknown id logs and returns 0.
    /// </summary>
    public float GetProgressInPercentage()
    {
        switch(activeMission.GetId())
        {
            case "SCORE_50_IN_X_BALLS":
            return (2 * ScoreManager.instance.levelRuns);

            case "SCORE_100_IN_X_BALLS":
            return (1 * ScoreManager.instance.levelRuns);

            case "GET_X_SIX_IN_A_GAME":
            return (100f/activeMission.GetCurrentMissionGoal()) * PlayerPrefs.GetInt("numOfSIXInAGame", 0);

            case "GET_X_FOURS_IN_A_GAME":
            return (100f/activeMission.GetCurrentMissionGoal()) * PlayerPrefs.GetInt("numOfFOURInAGame", 0);

            case "GET_X_SIX_IN_A_ROW":
            return (100f/activeMission.GetCurrentMissionGoal()) * PlayerPrefs.GetInt("numOfSIXInARow", 0);

            case "GET_X_SIX_STARTS":
            return (100f/activeMission.GetCurrentMissionGoal()) * sixStartCounter;

            case "SCORE_X_RUNS_IN_A_GAME":
            return (100f/activeMission.GetCurrentMissionGoal()) * ScoreManager.instance.levelRuns;

            case "PLAY_X_GAMES":
            return (100f/activeMission.GetCurrentMissionGoal()) * numOfGamesPlayed;

            case "PLAY_X_SECONDS_IN_A_GAME":
            return (100f/activeMission.GetCurrentMissionGoal()) * instance.totalTimeUsed;

            case "SCORE_X_RUNS_TOTAL":
            return 100f/activeMission.GetCurrentMissionGoal() * PlayerPrefs.GetInt("TotalRunsForMissions", 0);

            case "GET_X_PERFECT_HITS_TOTAL":
            return (100f/activeMission.GetCurrentMissionGoal()) * PlayerPrefs.GetInt("numOfPerfectHitsTotal", 0);

            default:
            Debug.Log("It should not come here");
            break;
        }

        return 0;
    }


    /// <summary>
    /// Formats the active mission's counter as current / goal, reading the same sources as
    /// GetProgressInPercentage. The fixed run targets print their constant target with no spaces
    /// around the slash. Play time is truncated, so 12.7 seconds shows as 12. An unknown id returns
    /// an empty string.
    /// </summary>
    public string GetProgressText()
    {
        switch(activeMission.GetId())
        {
            // Always use match of current to goal 20/50
            case "SCORE_100_IN_X_BALLS":
            return ScoreManager.instance.levelRuns.ToString() + "/" + "100";
            case "SCORE_50_IN_X_BALLS":
            return ScoreManager.instance.levelRuns.ToString() + "/" + "50";

            case "GET_X_SIX_IN_A_GAME":
            return PlayerPrefs.GetInt("numOfSIXInAGame", 0).ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

            case "GET_X_FOURS_IN_A_GAME":
            return PlayerPrefs.GetInt("numOfFOURInAGame", 0).ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

            case "GET_X_SIX_IN_A_ROW":
            return PlayerPrefs.GetInt("numOfSIXInARow", 0).ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

            case "GET_X_SIX_STARTS":
            return sixStartCounter.ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

            case "SCORE_X_RUNS_IN_A_GAME":
            return ScoreManager.instance.levelRuns.ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

            case "PLAY_X_GAMES":
            return numOfGamesPlayed.ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

            case "GET_X_PERFECT_HITS_TOTAL":
            return PlayerPrefs.GetInt("numOfPerfectHitsTotal", 0).ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

            case "PLAY_X_SECONDS_IN_A_GAME":
            return ((int)instance.totalTimeUsed).ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

            case "SCORE_X_RUNS_TOTAL":
            return PlayerPrefs.GetInt("TotalRunsForMissions", 0).ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

            default:
            Debug.Log("It should not come here");
            break;
        }

        return string.Empty;
    }

    /// <summary>
    /// Loads the GD_Missions text asset and copies each Mission element's UniqueId, MissionDes,
    /// MinGoal, MaxGoal and Probability children into missions by position. A Mission is created
    /// only for an empty slot, so existing objects are reused. A Mission element missing any of
    /// these children makes SelectSingleNode return null, and reading InnerText then throws.
    /// </summary>
    public void ReadMissionXML()
    {
       TextAsset missionXMLText = (TextAsset)Resources.Load("GD_Missions", typeof(TextAsset));
       XmlDocument doc = new XmlDocument();
       // With no resolver, the parser fetches no external DTDs or entities referenced by the text.
       doc.XmlResolver = null;
       doc.LoadXml(missionXMLText.text);
       XmlNodeList levelsList = doc.GetElementsByTagName("Mission");
       for(int i = 0; i < levelsList.Count; i++) 
       {
            if (missions[i] == null) {
                missions[i] = new Mission();
            }

            XmlNode levelInfo = levelsList[i];

            XmlNode att0 = levelInfo.SelectSingleNode("UniqueId");
            missions[i].SetId(att0.InnerText);

            XmlNode att1 = levelInfo.SelectSingleNode("MissionDes");
            missions[i].SetMissionDescription(att1.InnerText);

            XmlNode att2 = levelInfo.SelectSingleNode("MinGoal");
            missions[i].SetMissionMinGoal(att2.InnerText);

            XmlNode att3 = levelInfo.SelectSingleNode("MaxGoal");
            missions[i].SetMissionMaxGoal(att3.InnerText);

            XmlNode att4 = levelInfo.SelectSingleNode("Probability");
            missions[i].SetProbability(att4.InnerText);

            if (PlayerPrefs.HasKey(missions[i] + "CURRENT_GOAL")) {
                PlayerPrefs.SetInt(missions[i] + "CURRENT_GOAL", missions[i].GetMissionMinGoal());
            }
        }
    }

    /// <summary>
    /// Clears the completed flag in memory and in PlayerPrefs, then zeroes only the counter the
    /// active mission reads. The per-game run count is not touched here; every caller in this file
    /// resets ScoreManager right after.
    /// </summary>
    public void InitOnMissionStart()
    {
        isActiveMissionCompleted = false;
        PlayerPrefs.SetInt("isActiveMissionCompleted", 0);

        switch(activeMission.GetId())
        {
            case "SCORE_50_IN_X_BALLS":
            // NO change
            break;

            case "SCORE_100_IN_X_BALLS":
            //NO change
            break;

            case "SCORE_X_RUNS_TOTAL":
            PlayerPrefs.SetInt("TotalRunsForMissions", 0);
            break;

            case "SCORE_X_RUNS_IN_A_GAME":
            // NO change
            break;

            case "PLAY_X_SECONDS_IN_A_GAME":
            // Both the timer origin and the accumulated time go to zero; this class never advances
            // totalTimeUsed itself.
            totalTimeUsed = 0.0f;
            startTime = 0.0f;
            Debug.Log("totalTimeUsed:" + totalTimeUsed + ":" + startTime);
            break;

            case "PLAY_X_GAMES":
            numOfGamesPlayed = 0;
            break;

            case "GET_X_PERFECT_HITS_TOTAL":
            PlayerPrefs.SetInt("numOfPerfectHitsTotal", 0);
            break;

            case "GET_X_SIX_IN_A_GAME":
            PlayerPrefs.SetInt("numOfSIXInAGame", 0);
            break;

            case "GET_X_FOURS_IN_A_GAME":
            PlayerPrefs.SetInt("numOfFOURInAGame", 0);
            break;

            case "GET_X_SIX_STARTS":
            sixStartCounter = 0;
            break;

            case "GET_X_SIX_IN_A_ROW":
            PlayerPrefs.SetInt("numOfSIXInARow", 0);
            break;

            default:
            Debug.Log("It should not come here");
            break;
        }

    }

    // Can be checked at the end of game only
    // Repeateltly checking it will reustl in premature checking.
    public bool CheckForMissionCompletion() 
    {
        // Compares the active mission's counter against its current goal. On success, counters
        // kept in PlayerPrefs and sixStartCounter are zeroed so the next mission of that type
        // starts from nothing. Run, game and time counters are left for InitOnMissionStart.
        bool isMissionComplete = false;

        switch(activeMission.GetId())
        {
            case "SCORE_50_IN_X_BALLS":
            // Here the goal is a ball limit, not a run target. With a goal of 30, 52 runs off 28
            // balls completes, while 52 off 31 does not.
            if (ScoreManager.instance.levelRuns >= 50 && ScoreManager.instance.numOfBallPlayedinSession <= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;
            }
            break;

            case "SCORE_100_IN_X_BALLS":
            if (ScoreManager.instance.levelRuns >= 100 && ScoreManager.instance.numOfBallPlayedinSession <= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;
            }
            break;

            // If more than we can treat it as completed. The requirementis dynamic
            case "GET_X_SIX_IN_A_GAME":
            if (PlayerPrefs.GetInt("numOfSIXInAGame", 0) >= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;
                PlayerPrefs.SetInt("numOfSIXInAGame", 0);
            }
            break;

            // If more than we can treat it as completed. The requirementis dynamic
            case "GET_X_FOURS_IN_A_GAME":
            if (PlayerPrefs.GetInt("numOfFOURInAGame", 0) >= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;
                PlayerPrefs.SetInt("numOfFOURInAGame", 0);
            }
            break;

            // If more than we can treat it as completed. The requirementis dynamic
            case "GET_X_SIX_IN_A_ROW":
            if (PlayerPrefs.GetInt("numOfSIXInARow", 0) >= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;
                PlayerPrefs.SetInt("numOfSIXInARow", 0);
            }
            break;

            // If more than we can treat it as completed. The requirementis dynamic
            case "GET_X_SIX_STARTS":
            if (sixStartCounter >= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;
                sixStartCounter = 0;
            }
            break;

            case "SCORE_X_RUNS_IN_A_GAME":
            if (ScoreManager.instance.levelRuns >= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;
            }
            break;

            case "PLAY_X_GAMES":
            if (MissionManager.instance.numOfGamesPlayed >= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;
            }
            break;

            // If more than we can treat it as completed. The requirement is dynamic
            case "GET_X_PERFECT_HITS_TOTAL":
            if (PlayerPrefs.GetInt("numOfPerfectHitsTotal", 0) >= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;

                // Reset this
                PlayerPrefs.SetInt("numOfPerfectHitsTotal", 0);
            }
            break;

            case "PLAY_X_SECONDS_IN_A_GAME":
            if (totalTimeUsed >= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;
            }
            break;

            case "SCORE_X_RUNS_TOTAL":
            if (PlayerPrefs.GetInt("TotalRunsForMissions", 0) >= activeMission.GetCurrentMissionGoal()) {
                isMissionComplete = true;
                PlayerPrefs.SetInt("TotalRunsForMissions", 0);
            }
            break;

            default:
            Debug.Log("It should not come here");
            break;
        }

        // On success the flag is saved so the next UpdateNextMission draws a new mission, and the
        // stored mission number goes up by one.
        if (isMissionComplete) {
            isActiveMissionCompleted = true;
            PlayerPrefs.SetInt("isActiveMissionCompleted", 1);
            activeMission.MarkCompleteStatus(true);
            instance.SetCurrentMissionNumber(instance.GetCurrentMissionNumber() + 1);
            return true;
        }
        

        return false;
    }

    // Randomness is based on the missinn  probability varible only.
    // It would never gurantees tht evey mission will be assigned.

    public Mission GetNextMissionType()
    {
        List<string> ids = new List<string>();
        List<int> probabilityList = new List<int>();
        int totalProbability = 0; 
        int i;

        for (i = 0; i < TOTAL_MISSIONS; i++) {
            if (!prevMissionID.Equals(missions[i].GetId())) {
                ids.Add(missions[i].GetId());
                probabilityList.Add(missions[i].GetProbability());
                totalProbability = totalProbability + missions[i].GetProbability();
            }
        }

        // Weights are rescaled so the candidates together span 100. If the remaining weights total
        // 80, the factor is 1.25, and a mission of weight 20 covers 25 points of the cumulative
        // range.
        float multiplicationFactor = (100 / (float)totalProbability);
        // With int arguments the draw is a whole number from 1 to 99, because the upper bound is
        // exclusive. The first candidate whose cumulative bound reaches it is chosen and
        // remembered in prevMissionID.
        float randomResult = UnityEngine.Random.Range(1, 100);
        float sum = 0;

        for (i = 0; i < ids.Count; i++) {
            sum = sum + (probabilityList[i] * multiplicationFactor);

            if (randomResult <= sum) {
                prevMissionID = ids[i];
                return GetMission(ids[i]);
            }
        }

        // Reached only if no cumulative bound reaches the draw, in which case the caller gets
        // null.
        Debug.LogError("IT should not come here");
        return null;
    }

    /// <summary>
    /// Linear search by id. An id not in the list logs an error and returns the first mission
    /// instead of null.
    /// </summary>
    Mission GetMission(string id)
    {
        for (int i = 0; i < missions.Length; i++) {
            if (id.Equals(missions[i].GetId())) {
                return missions[i];
            }
        }

        Debug.LogError("IT should not come here:GetMission:" + id);
        return missions[0];
    }

    /// <summary>
    /// Draws a fresh mission when the saved completed flag is 1 or no mission id has ever been
    /// saved, then saves its id and goal so a later session can restore it. Otherwise it looks up
    /// the saved id and writes the saved goal back under that mission's id plus CURRENT_GOAL.
    /// Either path ends by resetting the mission's counter and the score.
    /// </summary>
    public void UpdateNextMission()
    {
        if (PlayerPrefs.GetInt("isActiveMissionCompleted", 0) == 1 || !PlayerPrefs.HasKey("ActiveMissionId")) {
            // Change mission to next type
            activeMission = GetNextMissionType();
            activeMission.UpdateMissionGoal();


            PlayerPrefs.SetString("ActiveMissionId", activeMission.GetId());
            PlayerPrefs.SetInt("ActiveMissionGoal", activeMission.GetCurrentMissionGoal());

            GoogleAnalyticsV4.instance.LogEvent("MissionCompleted", GetCurrentMissionNumber().ToString(), string.Empty, 0);

            GeneralManager.instance.PostCompletedMissionsCount();

            
            InitOnMissionStart();
            ScoreManager.instance.Reset();
        } else { // Use old mission if it is not complited
            activeMission = GetMission(PlayerPrefs.GetString("ActiveMissionId"));
            PlayerPrefs.SetInt(activeMission.GetId() + "CURRENT_GOAL", PlayerPrefs.GetInt("ActiveMissionGoal"));

            InitOnMissionStart();
            ScoreManager.instance.Reset();
        }
    }

    /// <summary>
    /// Replaces the active mission whether or not it was completed, and leaves the stored mission
    /// number unchanged.
    /// </summary>
    public void ChangeMission()
    {
        activeMission = GetNextMissionType();
        activeMission.UpdateMissionGoal();
        PlayerPrefs.SetString("ActiveMissionId", activeMission.GetId());
        PlayerPrefs.SetInt("ActiveMissionGoal", activeMission.GetCurrentMissionGoal());

        InitOnMissionStart();
        ScoreManager.instance.Reset();

        GoogleAnalyticsV4.instance.LogEvent("MissionSkipped", "Success", string.Empty, 0);
    }

    void Update()
    {
    }

}
