using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the active mission description. activeMission must already be set, or this throws.
/// </summary>
public class MissionTextOnMainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    void OnEnable()
    {
        GetComponent<Text>().text = MissionManager.instance.activeMission.GetMissionDescription();
    }

    // Update is called once per frame
    void Update () {
        GetComponent<Text>().text = MissionManager.instance.activeMission.GetMissionDescription();
    }
}
