/*
 * Button handlers for the multiplayer opponent-choice panel; each one routes to MultiplayerManager
 * or GeneralManager and logs an analytics event. OnEnable refreshes the cash total and hides the
 * waiting label every time the panel opens. Picking a random opponent starts a quick game and
 * hands over to the waiting screen. Back leaves the room and returns to the bet screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentSelection : MonoBehaviour {

	public Text waitingText;
	public Text totalText;
	public GameObject loadingPanel;
	public GameObject betScreenPanel;
	public GameObject opponentWaitingScreen;

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable()
	{
		totalText.text = GeneralManager.instance.GetTotalCash().ToString();
		waitingText.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void RandomPlayerPressed()
	{
		Debug.Log("RandomPlayerPressed");
		waitingText.text = "Waiting for opponent to join";
		waitingText.enabled = true;

		MultiplayerManager.instance.CreateQuickGame();

		gameObject.SetActive(false);
		opponentWaitingScreen.SetActive(true);
		GoogleAnalyticsV4.instance.LogEvent("MultiplayerMode", "RandomPlayerPressed", string.Empty, 0);
	}

	public void SignOut()
	{
		// Google Play Games calls are skipped while IsGPGSReadyToUse reports false, so these
		// buttons do nothing then.
		if(MultiplayerManager.instance.IsGPGSReadyToUse())
		{
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		}
	}

	public void OnenInbox()
	{
		if(MultiplayerManager.instance.IsGPGSReadyToUse())
		{
			MultiplayerManager.instance.AcceptFromInbox();
		}
	}

	public void PlayWithGoogleFriendsPressed()
	{
		Debug.Log("PlayWithFriendsPressed");
		waitingText.enabled = true;
		waitingText.text = "Waiting for opponent to join";

		// Unlike the random option, this leaves this panel active and does not switch to the
		// waiting screen.
		MultiplayerManager.instance.CreateQuickGameWithInviteScreen();

		GoogleAnalyticsV4.instance.LogEvent("MultiplayerMode", "PlayWithGoogleFriendsPressed", string.Empty , 0);
	}



	public void PlayWithFacebookFriendsPressed()
	{
		// Only logs; no Facebook match is started here.
		Debug.Log("PlayWithFriendsPressed");

		GoogleAnalyticsV4.instance.LogEvent("MultiplayerMode", "PlayWithFacebookFriendsPressed", string.Empty , 0);
	}

	public void BackPressed()
	{
		Debug.Log("BackPressed");
		gameObject.SetActive(false);
		betScreenPanel.SetActive(true);
		// Leaves the room a quick game from this panel may have created.
		MultiplayerManager.instance.LeaveRoom();
	}

	public void ShareOnFacebook()
	{
		SoundManager.instance.PlayButtonClickSFX();
		string description = "This is my invite. Join me here in Multiplayer 'Cricket Challenge T20 - Multiplayer' on iOS and Android.";
		GeneralManager.instance.ShareOnFacebook(description, false, false, false);
		GoogleAnalyticsV4.instance.LogEvent("MultiplayerMode", "ShareFB", string.Empty , 0);
	}

	public void InvitePeople()
	{
		SoundManager.instance.PlayButtonClickSFX();
		GeneralManager.instance.Invite();
		GoogleAnalyticsV4.instance.LogEvent("MultiplayerMode", "InviteFB", string.Empty , 0);
	}
}
