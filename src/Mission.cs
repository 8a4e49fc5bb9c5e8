/*
 * Holds one mission's settings, parsed from strings, and keeps its progress in PlayerPrefs under
 * keys built from the id. The current goal is saved under id+"CURRENT_GOAL", and completion under
 * "MissioneId_"+id as "1" or "0". SetId must run before any goal or completion call.
 * GetMissionDescription puts the current goal in place of '#'. The isCompleted field is separate
 * from the saved flag that IsMissionCompleted reads.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Mission{
	bool isCompleted;
	string id;
	int missionMinGoal;
	int missionMaxGoal;
	string missionDescription;
	int probability;

	bool isThisMissionDead;

	public bool IsCompleted(){
		return isCompleted;
	}

	public void SetMissionDescription(string des){
		missionDescription = des;
	}

	public string GetMissionDescription(){
		// Each '#' becomes the current goal, so "Hit # sixes" with goal 3 gives "Hit 3 sixes".
		// SetMissionDescription must run first.
		return missionDescription.Replace ("#", GetCurrentMissionGoal () + "");
	}

	public string GetId(){
		return id;
	}

	public void SetId(string id1){
		id = id1;
	}
		
	public void SetMissionMaxGoal(string goal){
		// int.Parse throws on text that is not an integer, so goal strings must be plain numbers.
		missionMaxGoal = int.Parse (goal);
	}

	public void SetMissionMinGoal(string goal){
		missionMinGoal = int.Parse (goal);
	}

	public int GetMissionMaxGoal(){
		return missionMaxGoal;
	}

	public int GetMissionMinGoal(){
		return missionMinGoal;
	}

	public void SetProbability(string p){
		probability = int.Parse (p);
	}

	public int GetProbability(){
		return probability;
	}

	/// <summary>
	/// Advances the saved goal by a per-mission step and returns it, or -1 once past the max or down
	/// to zero. With no saved goal the default is offset so the first call yields missionMinGoal,
	/// e.g. min 50: (50-10)+10 = 50.
	/// </summary>
	public int UpdateMissionGoal(){

		int nextGoal;
		if (id.Equals ("SCORE_X_RUNS_IN_A_GAME")) {
			nextGoal = PlayerPrefs.GetInt (id + "CURRENT_GOAL", missionMinGoal - 10) + 10;
		} else if (id.Equals ("SCORE_X_RUNS_TOTAL")) {
			nextGoal = PlayerPrefs.GetInt (id + "CURRENT_GOAL", missionMinGoal - 10) + 10;
		} else if (id.Equals ("SCORE_50_IN_X_BALLS")) {
			// Ball-count missions get harder downward: min 30 gives 30, then 26, 22.
			nextGoal = PlayerPrefs.GetInt (id + "CURRENT_GOAL", missionMinGoal + 4) - 4;
		} else if (id.Equals ("SCORE_100_IN_X_BALLS")) {
			nextGoal = PlayerPrefs.GetInt (id + "CURRENT_GOAL", missionMinGoal + 7) - 7;
		} else {
			nextGoal = PlayerPrefs.GetInt (id + "CURRENT_GOAL", missionMinGoal - 1) + 1;
		}
		// A rejected goal is not saved, so later calls keep returning -1. With min 30 and max 40,
		// step 4 gives 30 first. Once the goal drops to 2, the next value would be -2, so the call
		// returns -1.
		if (nextGoal <= missionMaxGoal && nextGoal > 0) {
			PlayerPrefs.SetInt (id + "CURRENT_GOAL", nextGoal);
			return nextGoal;
		}
		return -1;
	}

	public int GetCurrentMissionGoal(){
		// Before the first UpdateMissionGoal this reports missionMinGoal, the same value that call
		// stores.
		return PlayerPrefs.GetInt (id + "CURRENT_GOAL", missionMinGoal);
	}

	public void MarkCompleteStatus(bool status){
		string lockStatus;
		if (status) {
			lockStatus = "1";
		} else {
			lockStatus = "0";
		}
		PlayerPrefs.SetString ("MissioneId_" + id, lockStatus);
	}

	public bool IsMissionCompleted(){
		// A missing key or any value other than "1" counts as not completed.
		string val = PlayerPrefs.GetString ("MissioneId_" + id,"0");
		if (val.Equals ("1")) {
			return true;
		}
		return false;
	}

	void Update(){
		
	}

}
