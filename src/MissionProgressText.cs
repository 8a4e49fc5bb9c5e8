using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors the mission's progress text into the attached Text every frame.
/// </summary>
public class MissionProgressText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    void OnEnable()
    {
        GetComponent<Text>().text = MissionManager.instance.GetProgressText();
    }
    // Update is called once per frame
    void Update () {
        GetComponent<Text>().text = MissionManager.instance.GetProgressText();
    }
}
