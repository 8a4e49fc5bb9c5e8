/*
 * Counts down while a real-time opponent is sought, then falls back to a virtual player. OnEnable
 * restarts a 15-second countdown, and Update drives a slider and message. At zero, Update leaves
 * the room, clears isRealTimeMultiplayerOn and opens the loading screen.
 * StartRealTimeMultiplayerGame sets that flag true instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentWaitingScreen : MonoBehaviour {

	public GameObject loadingScreen;
	public Text waitingForVPText;
	public GameObject opponentSelectionScreen;
	public Slider slider;
	float totalTime;
	private float timeElapsed = 0;
	private float timeRemaining = 10;

	// Use this for initialization
	void Awake () {
		
	}

	void Start()
	{
		
	}

	void OnEnable()
	{
		slider.value = 0;
		timeRemaining = 15;
		totalTime = timeRemaining;
	}
	
	public void BackButtonPressed()
	{
		MultiplayerManager.instance.LeaveRoom();
		opponentSelectionScreen.SetActive(true);
		gameObject.SetActive (false);
	}

	public void StartRealTimeMultiplayerGame()
	{
		MultiplayerManager.instance.isRealTimeMultiplayerOn = true;
		loadingScreen.SetActive(true);

		gameObject.SetActive(false);
		opponentSelectionScreen.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		timeElapsed += Time.deltaTime;

		slider.value = (totalTime - timeRemaining) / totalTime;
		 
		// Time is removed in chunks of at least one second, so the slider and text move in roughly
		// one-second steps. For example, after three chunks of about 1.0 s, 12 seconds remain and
		// the slider reads 0.2.
		if(timeElapsed >= 1){
			timeRemaining -= timeElapsed;
			timeElapsed = 0;
		}
		
		waitingForVPText.text = "If no opponent found, Virtual player will be assigned in next "
			+ ((int)(timeRemaining)).ToString()
				+ " seconds.";
		if (timeRemaining <= 0) {
			MultiplayerManager.instance.LeaveRoom();
			MultiplayerManager.instance.isRealTimeMultiplayerOn = false;
			loadingScreen.SetActive(true);
			gameObject.SetActive (false);
		}
	}
}
