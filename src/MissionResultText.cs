using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a reference for the mission description text; it does nothing else.
/// </summary>
public class MissionResultText : MonoBehaviour {

    public Text missionDes;

	// Use this for initialization
	void Start () {
		
	}

    void OnEnable()
    {
        
    }

    // Update is called once per frame
    void Update () {
		
	}
}
