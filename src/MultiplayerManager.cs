/*
 * Runs the Google Play Games side of real-time multiplayer and mirrors the opponent's game in a
 * small on-screen view. AuthenticateUser, called from Start, sets up the Play Games platform with
 * an invitation handler. Every room and invitation call first checks sign-in and passes the shared
 * listener, and SendData sends bytes to the room. ShowMultiplayerReleatedObjects measures the
 * opponent view, scales the main play area into it, charges the bet and prepares the batsman
 * animation that the shot and timing helpers use later. Update then copies the dummy ball's
 * position into that view every frame and polls invitations from time to time.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class MultiplayerManager : MonoBehaviour
{
	/// <summary>
	/// Stake for a match. ShowMultiplayerReleatedObjects deducts 2000, 3000 or 5000 from total cash
	/// according to the member, and NONE deducts nothing.
	/// </summary>
	public enum BET_MODE 
	{ 
		BET_2000_CASH, 
		BET_3000_CASH, 
		BET_5000_CASH, 
		NONE 
	};

	public enum ROLE_TYPE 
	{ 
		MAJOR, 
		MINOR, 
		NONE 
	};


	public MainMenu mainMenu;
	[HideInInspector]
	public bool isRealTimeMultiplayerOn;

	public GameObject ball_VP;//ball visual presentation

	public GameObject batsman_VP;
	public GameObject bat_VP;//bat visual presentation
	
	[HideInInspector]
	public Color opponentColor;

	public GameObject tip;
	//positioners
	public GameObject opponentGameScreen;
	/// <summary>
	/// Pixel size of the opponent view's RectTransform. It is read in
	/// ShowMultiplayerReleatedObjects and used to scale world sizes into the view.
	/// </summary>
	float opponentGameScreenWidth;
	float opponentGameScreenHeight;
	[HideInInspector]
	public Vector2 opponentGameScreenPos;

	[HideInInspector]
	public float opponentScreen_HORIZONTAL_SIZE_3D;//visible width of game screen in 3d world
	[HideInInspector]
	public float opponentScreen_VERTICAL_SIZE_3D;//visible height of game screen in 3d world

	[HideInInspector]
	public int numOfOversTobePlayed;
	//animation
	Animation batsmanAnimation;
	[HideInInspector]
	public int opponentLevelScore;

	[HideInInspector]
	public GooglePlayGames.BasicApi.Multiplayer.Participant player;
	[HideInInspector]
	public GooglePlayGames.BasicApi.Multiplayer.Participant opponent;
	/// <summary>
	/// Shared by every room call below (accept, quick game, inbox and invite screen), so room
	/// events from all of them reach this one object.
	/// </summary>
	public MyMultiplayerEventListener listener = new MyMultiplayerEventListener ();


	/// <summary>
	/// Set by OnInvitationReceived when an invitation is not auto-accepted.
	/// </summary>
	GooglePlayGames.BasicApi.Multiplayer.Invitation mIncomingInvitation;

	[HideInInspector]
	public Texture2D playerPic;
	[HideInInspector]
	public Texture2D opponentPic;
	[HideInInspector]
	public string opponentUserId;
	
	[HideInInspector]
	public ROLE_TYPE currentMultiplayerRole = ROLE_TYPE.NONE;

	[HideInInspector]
	public BET_MODE currentBetMode = BET_MODE.NONE;

	public OpponentWaitingScreen opponentWaitingScreen;
	
	/// <summary>
	/// Set in Awake to the most recently awakened manager; the methods below reach shared state
	/// through it.
	/// </summary>
	public static MultiplayerManager instance = null;
	
	/// <summary>
	/// Accepts by invitation id only when signed in; otherwise it does nothing.
	/// </summary>
	public void AcceptInvitation (GooglePlayGames.BasicApi.Multiplayer.Invitation invitation) 
	{
		if (instance.IsGPGSReadyToUse ()) 
		{
			GooglePlayGames.PlayGamesPlatform.Instance.RealTime.AcceptInvitation (invitation.InvitationId, listener);
		}
	}	
	
	void Awake ()
	{
		instance = this;
		// Keeps this manager, its listener and its room state alive across scene loads.
		DontDestroyOnLoad(this);
	}	
	
	/// <summary>
	/// Registered as the invitation delegate in AuthenticateUser. Auto-accepted invitations are
	/// accepted at once if signed in; others are only stored in mIncomingInvitation.
	/// </summary>
	public void OnInvitationReceived (GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept)
	{
		if (shouldAutoAccept) 
		{
			if (instance.IsGPGSReadyToUse ()) 
			{
				AcceptInvitation (invitation);
			}
		} else 
		{
			mIncomingInvitation = invitation;
		}
	}	

	public bool IsGPGSReadyToUse ()
	{
		return GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated ();
	}
	
	public void AuthenticateUser(){
		// The offline check comes first, so no platform setup or sign-in is tried without a
		// connection.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			
			GameManager.instance.ShowGenericNotification("No internet connection",2f);
			return;
		}
		
		// InitializeInstance, then Activate, must run before Social.localUser.Authenticate so the
		// call goes to Play Games with this config.
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new 
			GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder ().WithInvitationDelegate (OnInvitationReceived).Build ();
		
		GooglePlayGames.PlayGamesPlatform.InitializeInstance (config);
		GooglePlayGames.PlayGamesPlatform.Activate ();
		GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated ();


		// On success it loads scores and stores GPGSSignedIn as 1; a failed sign-in changes
		// nothing here.
		Social.localUser.Authenticate ((bool success) => {
			if (success) 
			{
				mainMenu.LoadScores();
				PlayerPrefs.SetInt("GPGSSignedIn",1);
			}
		});
	}
	
	/// <summary>
	/// Logs one line per pending invitation with its id, type and inviter.
	/// </summary>
	public void GetAllInvitations ()
	{
		if (instance.IsGPGSReadyToUse ()) 
		{
			GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetAllInvitations ((GooglePlayGames.BasicApi.Multiplayer.Invitation[] invites) => {
				string ids = string.Empty;
				foreach (GooglePlayGames.BasicApi.Multiplayer.Invitation invite in invites) 
				{
					ids = ids + " " + invite.InvitationId + " (" + invite.InvitationType + ") from " + invite.Inviter
						+ "\n";
				}
				Debug.Log (ids);
			});
		}
	}
	
	public void HideMultiplayerReleatedObjects ()
	{
		ball_VP.SetActive (false);
		batsman_VP.SetActive (false);
		opponentGameScreen.SetActive (false);
	}
	
	/// <summary>
	/// Linear map of value from [from1,to1] to [from2,to2], with no clamping. With from1=-5, to1=5,
	/// from2=-2, to2=2 and value 2.5: 7.5/10*4-2 = 1. Equal from1 and to1 divide by zero.
	/// </summary>
	public float Remap (float value, float from1, float to1, float from2, float to2)
	{
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}

	public void ShowMultiplayerReleatedObjects ()
	{
		ball_VP.SetActive (true);
		
		// The opponent's score restarts at zero each time the view is shown.
		opponentLevelScore = 0;
		
		batsman_VP.SetActive (true);
		
		opponentGameScreen.SetActive (true);

		Debug.Log ("opponentGameScreen:" + opponentGameScreen.GetComponent<RectTransform>().rect.width 
		           + ":" +opponentGameScreen.GetComponent<RectTransform>().rect.height+ ":" 
		           + Screen.width + ":" + Screen.height);

		//calculate opponentGameScreenHeight and opponentGameScreenWidth
		opponentGameScreenWidth = opponentGameScreen.GetComponent<RectTransform>().rect.width;
		opponentGameScreenHeight = opponentGameScreen.GetComponent<RectTransform>().rect.height;

		//calculate screen opponentGameScreenPos
		Debug.Log ("opponentScreenPos:" + opponentGameScreen.GetComponent<RectTransform>().rect.position);

		Debug.Log ("screenwithheight:" + GameManager.instance.HORIZONTAL_SIZE);

		// The view's world size is its share of the screen times the main play area's world size.
		// A 300 px wide view on a 1200 px screen with HORIZONTAL_SIZE 8 gives 2 units.
		opponentScreen_HORIZONTAL_SIZE_3D = opponentGameScreenWidth/Screen.width * GameManager.instance.HORIZONTAL_SIZE;
		opponentScreen_VERTICAL_SIZE_3D = opponentGameScreenHeight/Screen.height * GameManager.instance.VERTICAL_SIZE;

		Debug.Log ("opponentScreen_HORIZONTAL_SIZE_3D:" + opponentScreen_HORIZONTAL_SIZE_3D);
		Debug.Log ("opponentScreen_VERTICAL_SIZE_3D:" + opponentScreen_VERTICAL_SIZE_3D);

		// The view's world position. The Remap results below and in Update are offsets from it.
		opponentGameScreenPos = opponentGameScreen.GetComponent<RectTransform>().position;
		// batsmanAnimation is assigned only here, so PlayIdleAnimation, IsPlayingAnyShot, the
		// shot-time readers and both shot players need this method to have run first.
		batsmanAnimation = batsman_VP.GetComponent<Animation> ();

		// Idle loops while shots play once, so an Idle queued after a shot resumes when the shot
		// ends.
		batsmanAnimation ["Idle"].wrapMode = WrapMode.Loop;
		batsmanAnimation ["Shot1"].wrapMode = WrapMode.Once;
		batsmanAnimation ["Shot2"].wrapMode = WrapMode.Once;
		batsmanAnimation ["Shot3"].wrapMode = WrapMode.Once;
		batsmanAnimation ["Shot4"].wrapMode = WrapMode.Once;

		// Idle and Shot3 play at 0.8 speed and Shot1 at 1.2; Shot2 and Shot4 keep their default
		// speed.
		batsmanAnimation ["Idle"].speed = 0.8f;
		batsmanAnimation ["Shot1"].speed = 1.2f;
		batsmanAnimation ["Shot3"].speed = 0.8f;



		PlayIdleAnimation ();

		// Scales the real batsman's local position into the view, mapping [-H/2, H/2] onto [-h/2,
		// h/2], then adds the view position and keeps z.
		float xPos = Remap (BatsManManager.instance.batsman.gameObject.transform.localPosition.x, -GameManager.instance.HORIZONTAL_SIZE / 2f, GameManager.instance.HORIZONTAL_SIZE / 2f, -opponentScreen_HORIZONTAL_SIZE_3D / 2f, opponentScreen_HORIZONTAL_SIZE_3D / 2f);

		float yPos = Remap (BatsManManager.instance.batsman.gameObject.transform.localPosition.y, -GameManager.instance.VERTICAL_SIZE / 2f, GameManager.instance.VERTICAL_SIZE / 2f, -opponentScreen_VERTICAL_SIZE_3D / 2f, opponentScreen_VERTICAL_SIZE_3D / 2f);

		batsman_VP.transform.localPosition = new Vector3 (opponentGameScreenPos.x + xPos, opponentGameScreenPos.y + yPos, batsman_VP.transform.localPosition.z);

		OpponentBallManager.instance.runsText.text = "0";
		// Each call charges the current bet again, and NONE leaves cash untouched.
		if (instance.currentBetMode == MultiplayerManager.BET_MODE.BET_2000_CASH) 
		{
			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () - 2000);
		} 
		else if (instance.currentBetMode == MultiplayerManager.BET_MODE.BET_3000_CASH) 
		{
			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () - 3000);
		} 
		else if (instance.currentBetMode == MultiplayerManager.BET_MODE.BET_5000_CASH) 
		{
			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () - 5000);
		}		
		//load Pics
		if (isRealTimeMultiplayerOn) 
		{
			// Only the local player's avatar loads here; the opponent's loads through
			// LoadOpponentPic.
			StartCoroutine (LoadPlayerPic ());
		} 
	}
	
	public void LoadOpponentPic ()
	{
		StartCoroutine (LoadOpponentPicRoutine ());	
	}
	
	/// <summary>
	/// Requests the opponent's profile by opponentUserId and starts LoadPic for each returned user.
	/// The coroutine itself ends after one frame, and the lookup callback runs later.
	/// </summary>
	IEnumerator LoadOpponentPicRoutine ()
	{
		if (instance.IsGPGSReadyToUse ()) 
		{			
			Social.LoadUsers(new List<string>{opponentUserId}.ToArray(), (users) => {
				foreach (var user in users){
					StartCoroutine(LoadPic(user));
				}		
			});
		}
		yield return null;
	}
	
	IEnumerator LoadPlayerPic () 
	{
		
		if (instance.IsGPGSReadyToUse ()) 
		{
			// Downloads the signed-in participant's avatar, yielding each frame until the request
			// finishes. On an error, playerPic keeps its old value.
			var AvatarURL = instance.player.Player.AvatarURL;
			
			if (!string.IsNullOrEmpty(AvatarURL))
			{
				WWW www = new WWW(AvatarURL);
				while (!www.isDone)
				{
					yield return null;
				}
				
				if (www.error == null)
				{
					instance.playerPic = www.texture;
				}
				else
				{
					Debug.Log("Error downloading image: " + www.error);
				}
			}
			else 
			{
				Debug.Log("No URL found.");
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Polls the profile image once per frame for up to 400 frames and stores the first non-null
	/// one. If none arrives, opponentPic is left unchanged.
	/// </summary>
	IEnumerator LoadPic (IUserProfile userProfile) 
	{
		int counter = 0;
		Texture2D texture = userProfile.image;
		while (counter < 400) 
		{
			if (userProfile.image != null) 
			{
				instance.opponentPic = userProfile.image;
				yield break;
			}
			counter++;
			yield return null;
		}
		yield return null;
	}
	
	public void CreateQuickGame (){
		if (instance.IsGPGSReadyToUse ()) 
		{
			// Matchmaking asks for 1 to 2 opponents with variant 0, and room events go to
			// listener.
			const int MinOpponents = 1, MaxOpponents = 2, GameVariant = 0;
			GooglePlayGames.PlayGamesPlatform.Instance.RealTime.CreateQuickGame (MinOpponents, MaxOpponents,
				GameVariant, listener);
		}
	}
	
	public void AcceptFromInbox (){
		if (instance.IsGPGSReadyToUse ()) 
		{
			GooglePlayGames.PlayGamesPlatform.Instance.RealTime.AcceptFromInbox (listener);
		}
	}
	
	public void CreateQuickGameWithInviteScreen (){
		if (instance.IsGPGSReadyToUse ()) 
		{
			const int MinOpponents = 1, MaxOpponents = 2, GameVariant = 0;
			GooglePlayGames.PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen (MinOpponents, MaxOpponents,
				GameVariant, listener);
		}
	}
	
	/// <summary>
	/// Leaves the room only when signed in; role, bet and the mirror view are not reset here.
	/// </summary>
	public void LeaveRoom () 
	{
		if (instance.IsGPGSReadyToUse ()) 
		{
			GooglePlayGames.PlayGamesPlatform.Instance.RealTime.LeaveRoom ();
		}
	}
	
	public void PlayIdleAnimation ()
	{
		batsmanAnimation.Play ("Idle");
	}
	
	/// <summary>
	/// True while any of the four shot clips plays; Idle alone gives false.
	/// </summary>
	public bool IsPlayingAnyShot ()
	{
		return batsmanAnimation.IsPlaying ("Shot1") || batsmanAnimation.IsPlaying ("Shot2") ||
			batsmanAnimation.IsPlaying ("Shot3") || batsmanAnimation.IsPlaying ("Shot4");
	}

	void Start ()
	{
		// Sign-in is attempted on start, and room calls made before it succeeds do nothing because
		// they check IsGPGSReadyToUse.
		AuthenticateUser ();
	}
	
	public IEnumerator PlayRandomOpponentBatsmanShot () 
	{
		// Random.Range with int arguments yields 1 to 999, so Shot1 gets 49 values (about 5%),
		// Shot2 gets 100 (10%), Shot3 gets 450 (45%) and Shot4 gets 400 (40%). Each branch also
		// records the shot on OpponentBat.
		float rand = Random.Range (1, 1000);
		if (rand < 50) 
		{
			OpponentBat.instance.currentShot = OpponentBat.ShotType.GROUNDED_SHOT;
			batsmanAnimation.Play ("Shot1");
		} 
		else if (rand < 150) 
		{
			OpponentBat.instance.currentShot = OpponentBat.ShotType.SHOT_2;
			batsmanAnimation.Play ("Shot2");
		} 
		else if (rand < 600) 
		{
			OpponentBat.instance.currentShot = OpponentBat.ShotType.SHOT_3;
			batsmanAnimation.Play ("Shot3");
		} 
		else 
		{

			OpponentBat.instance.currentShot = OpponentBat.ShotType.SHOT_4;
			batsmanAnimation.Play ("Shot4");
		}
		// Queues Idle to start when the shot clip ends; the coroutine finishes after one frame.
		batsmanAnimation.PlayQueued ("Idle");
		yield return null;
	}
	
	/// <summary>
	/// Plays the clip for a received shot number without changing OpponentBat's current shot. Any
	/// number other than the first three shot types plays Shot4.
	/// </summary>
	public void PlaySpecificOpponentBatsmanShot (int shotType)
	{
		if ((OpponentBat.ShotType)shotType == OpponentBat.ShotType.GROUNDED_SHOT) 
		{
			batsmanAnimation.Play ("Shot1");
		} 
		else if ((OpponentBat.ShotType)shotType == OpponentBat.ShotType.SHOT_2) 
		{
			
			batsmanAnimation.Play ("Shot2");
		} 
		else if ((OpponentBat.ShotType)shotType == OpponentBat.ShotType.SHOT_3) 
		{
			batsmanAnimation.Play ("Shot3");
		} 
		else 
		{
			
			batsmanAnimation.Play ("Shot4");
		}
		batsmanAnimation.PlayQueued ("Idle");
	}

	/// <summary>
	/// Frame counter for invitation polling in Update.
	/// </summary>
	int counter;

	void Update ()
	{
		// Mirrors the dummy ball only in multiplayer mode, while in game, with the view active and
		// the ball moving. It uses the same mapping as the batsman in
		// ShowMultiplayerReleatedObjects.
		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER &&
		    GameManager.instance.isInGame &&
		    opponentGameScreen.activeSelf &&
		    BallManager.instance.dummyBallForMultiplayer.ballState == DummyBallForMultiplayer.DummyBallState.MOVING) {
			//update ball position also
			float xPos = Remap (BallManager.instance.dummyBallForMultiplayer.gameObject.transform.localPosition.x, -GameManager.instance.HORIZONTAL_SIZE / 2f, GameManager.instance.HORIZONTAL_SIZE / 2f, -opponentScreen_HORIZONTAL_SIZE_3D / 2f, opponentScreen_HORIZONTAL_SIZE_3D / 2f);
			
			float yPos = Remap (BallManager.instance.dummyBallForMultiplayer.gameObject.transform.localPosition.y, -GameManager.instance.VERTICAL_SIZE / 2f, GameManager.instance.VERTICAL_SIZE / 2f, -opponentScreen_VERTICAL_SIZE_3D / 2f, opponentScreen_VERTICAL_SIZE_3D / 2f);			
			ball_VP.transform.localPosition = new Vector3 (opponentGameScreenPos.x + xPos, opponentGameScreenPos.y + yPos, ball_VP.transform.localPosition.z);
		}
		// The counter starts at 0, so the first poll happens on frame 102 and later polls every
		// 100 frames.
		if (counter > 100) 
		{
			GetAllInvitations ();
			counter = 0;
		}
		counter++;
	}
	
	public bool GetCurrentAnimationIdle ()
	{
		return batsmanAnimation.IsPlaying ("Idle");
	}
	
	/// <summary>
	/// Current playback time of each shot clip, read from its AnimationState.
	/// </summary>
	public float GetShot1Time ()
	{
		return batsmanAnimation ["Shot1"].time;
	}
	
	public float GetShot2Time ()
	{
		return batsmanAnimation ["Shot2"].time;
	}
	
	public float GetShot3Time ()
	{
		return batsmanAnimation ["Shot3"].time;
	}
	
	public float GetShot4Time ()
	{
		return batsmanAnimation ["Shot4"].time;
	}

	void OnEnable ()
	{
	}

	void OnDisable ()
	{
	}
	
	public void SendData(byte[] data)
	{
		// The first argument false asks for unreliable delivery to every other participant, so
		// messages may be lost or reordered. No sign-in check is made here.
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, data);
	}
}
