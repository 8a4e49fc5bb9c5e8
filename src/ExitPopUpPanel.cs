using UnityEngine;

/// <summary>
/// Exit popup panel whose handlers do nothing.
/// </summary>
public class ExitPopUpPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void MoreGamesPressed()
	{
	}
	
	void OnEnable () {
	}

	// Update is called once per frame
	void Update () {
	}
}
