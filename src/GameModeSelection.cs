/*
 * Handles the mode-selection screen. Each button handler plays the click sound, stores the chosen
 * mode in GeneralManager, logs it to analytics, hides this panel and opens the next screen. The
 * cash label is refreshed on enable and then every 21 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeSelection : MonoBehaviour
{
    public GameObject challengeScreenPanel;
    public GameObject missionScreenPanel;
    public GameObject teamSelectionScreen;
	public GameObject loadingPanel;
	public GameObject betScreenPanel;

	public Text totalCashText;

	void Start()
    {
    }

	/// <summary>
	/// Throttles the cash label refresh: the text is rebuilt on every 21st frame rather than every
	/// frame.
	/// </summary>
	int counter = 0;
    void Update()
    {
		counter++;
		if (counter > 20)
		{
			totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
			counter = 0;
		}
	}

	void OnEnable()
	{
        GoogleAnalyticsV4.instance.LogScreen("Mode Selection");
        // The sub-screens are closed whenever this screen appears, so coming back never shows a
        // stale challenge or mission panel.
        missionScreenPanel.SetActive(false);
        challengeScreenPanel.SetActive(false);
		totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
	}
    public void GameModeBackPressed()
    {
		SoundManager.instance.PlayButtonClickSFX();
		Debug.Log("GameModeBackPressed");
        gameObject.SetActive(false);
        teamSelectionScreen.SetActive(true);
    }

    public void EndlessBattingModeSelection()
    {
		SoundManager.instance.PlayButtonClickSFX();
		GeneralManager.instance.currentGameMode         = GeneralManager.GameMode.GAMEMODE_ENDLESS;
		gameObject.SetActive(false);
		GoogleAnalyticsV4.instance.LogEvent("GameMode", "Endless", string.Empty, 0);
		// Endless mode has no setup screen and goes straight to loading.
		loadingPanel.SetActive(true);
	}
	public void MultiplayerModeSelection()
	{
		// Without Play Games, the press only starts sign-in and the player stays on this screen
		// until pressing again.
		if (MultiplayerManager.instance.IsGPGSReadyToUse())
		{
			// Both this and the virtual-player path use the multiplayer mode, so this flag is what
			// tells them apart later.
			GameManager.instance.isVirtualPlayerClicked = false;
			SoundManager.instance.PlayButtonClickSFX();
			GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MULTIPLAYER;
			gameObject.SetActive(false);
			betScreenPanel.SetActive(true);

			GoogleAnalyticsV4.instance.LogEvent("GameMode", "Multiplayer", string.Empty, 0);
		}
		else
		{
			MultiplayerManager.instance.AuthenticateUser();
		}
	}
	public void VirtualPlayerModeSelection()
	{
		GameManager.instance.isVirtualPlayerClicked = true;
		SoundManager.instance.PlayButtonClickSFX();
		GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MULTIPLAYER;
		gameObject.SetActive(false);
		// The virtual player needs no Play Games check and turns real-time multiplayer off before
		// the bet screen opens.
		MultiplayerManager.instance.isRealTimeMultiplayerOn = false;
		betScreenPanel.SetActive(true);
		GoogleAnalyticsV4.instance.LogEvent("GameMode", "VirtualPlayer", string.Empty, 0);
	}
	public void ChallengesModeSelection()
    {
        SoundManager.instance.PlayButtonClickSFX();
        Debug.Log("ChallengesModeSelection");
        GeneralManager.instance.currentGameMode         = GeneralManager.GameMode.GAMEMODE_CHALLENGES;
        gameObject.SetActive(false);
        challengeScreenPanel.SetActive(true);

        GoogleAnalyticsV4.instance.LogEvent("GameMode", "Challenges", string.Empty, 0);
    }
    public void MissionsModeSelection()
    {
		SoundManager.instance.PlayButtonClickSFX();
		GeneralManager.instance.currentGameMode         = GeneralManager.GameMode.GAMEMODE_MISSIONS;
		gameObject.SetActive(false);

		GoogleAnalyticsV4.instance.LogEvent("GameMode", "Missions", string.Empty, 0);
		missionScreenPanel.SetActive(true);
	}
}
