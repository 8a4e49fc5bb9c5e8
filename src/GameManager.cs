/*
 * Runs the in-game controller that other scripts reach through the static instance. Awake works
 * out the playfield size in world units from the orthographic camera, and the batsman, ring,
 * power-up and wicket-point positions are all placed from those sizes. Coroutines drive the timed
 * UI: a four-step countdown that unpauses play, notification banners that hide after a given
 * delay, and a loop that offers a cash pack at random intervals for 30 seconds at a time. For the
 * chase panel, LoadAllGPGSUser fills GPGSusers one leaderboard entry at a time, and
 * UpdateChaseObject picks the rival to beat from that list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public enum PowerUpType
	{
		POWERUP_NOWICKETS,
		POWERUP_CASHPACK,
		POWERUP_MULTIPLIER,
		POWERUP_SPRINGBAT
	};

	public enum Themes
	{
		/// <summary>
		/// Numbering starts at 1 so that the PlayerPrefs default of 1 in GetCurrentTheme maps to
		/// THEME_1.
		/// </summary>
		THEME_1 = 1,
		THEME_2,
		THEME_3,
		THEME_4,
		THEME_5,
		THEME_6,
		THEME_7,
		THEME_8,
		THEME_9,
		THEME_10
	};

	public const int REWARD_CASH_PER_VIDEO_AD                       = 500;
	public const int REWARD_CASH_ON_MISSION_COMPLETION              = 500;
	public const int REWARD_CASH_ON_CHALLENGE_COMPLETION            = 1000;
	public const int CASH_FOR_REVIVE                                = 500;
	/// <summary>
	/// Assigned in Awake, so other scripts must not read it before this object has awakened.
	/// </summary>
	public static GameManager instance = null;
	public RectTransform canvasRectTransform;
	public Camera cam;
	[HideInInspector] public Themes currentTheme                    = Themes.THEME_1;
	[HideInInspector] public Color currentThemeColor_BG;
	[HideInInspector] public Image currentThemeBall;
	[HideInInspector] public Image currentThemeDot;
	public GameObject countDownPanel;
	public GameObject countdown_3;
	public GameObject countdown_2;
	public GameObject countdown_1;
	public GameObject countdown_GO;

	/// <summary>
	/// World-unit extents of the camera view, filled in Awake and read by every placement method
	/// below.
	/// </summary>
	[HideInInspector] public float VERTICAL_SIZE;
	[HideInInspector] public float HORIZONTAL_SIZE;
	[HideInInspector] public float BATSMAN_X_POS;
	[HideInInspector] public float RING_ORIGINAL_X_POS;
	public Image ingameBGPanelImage;
	public GameObject ingameNotificationBG;
	public Text notificationtext;
	public GameObject genericNotificationBG;
	public Text genericNotificationtext;
	[HideInInspector] public bool isVirtualPlayerClicked            = false;
	public GameObject wicketPoint;

	public GameObject powerUp_Cashpack;
	public bool isSpringBatActive;
	public bool isNoWicketActive;
	public bool is2XMultiplierActive;
	public GameObject ScoreBoard_6Runs;
	public GameObject stumps;
	public GameObject stumpsToBeDown;
	public GameObject stumpsToBeDown1;

	public GameObject TopLeftRunsObject;
	public GameObject BottomLeftRunsObject;
	public GameObject TopRightRunsObject;
	public GameObject BottomRightRunsObject;
	public GameObject TopLeftRunsObject_Opponent;
	public GameObject BottomLeftRunsObject_Opponent;
	public GameObject TopRightRunsObject_Opponent;
	public GameObject BottomRightRunsObject_Opponent;

	public GameObject animated6Runs;
	public GameObject animated4Runs;
	[HideInInspector] public bool isInGame                          = false;
	public GameObject tutorialObject1;
	public GameObject tutorialObject2;
	public GameObject chaseObject;
	public Text chasePersonName;
	public Text scoreToBeChasedText;
	public Image chasePersonPic;
	public long scoreToBeChased;
	/// <summary>
	/// LoadAllGPGSUser reads this by index, so it must be assigned before that coroutine starts.
	/// </summary>
	[HideInInspector] public List<IScore> GPGSUserScores;
	public List<UserProfile> GPGSusers                              = new List<UserProfile>();
	private int GPGSUserIndex                                       = -1;
	/// <summary>
	/// Starts paused; only the end of the countdown sets this to false.
	/// </summary>
	[HideInInspector] public bool isGamePaused                      = true;

	/// <summary>
	/// Pairs a loaded player profile with the leaderboard score that was requested for that player.
	/// </summary>
	public struct UserProfile
	{
		public IUserProfile iUserProfile;
		public long score;
	}

	public void RateUsNow()
	{
		Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
	}

	public Themes GetCurrentTheme()
	{
		return (Themes)PlayerPrefs.GetInt("CURRENT_THEME", 1);
	}

	public bool isMusicEnabled()
	{
		// A missing key counts as enabled, so a fresh install has music on; isSFXEnabled follows
		// the same rule.
		if (PlayerPrefs.GetInt("MUSIC", 1) == 1)
			return true;
		else
			return false;
	}

	public bool isSFXEnabled()
	{
		if (PlayerPrefs.GetInt("SFX", 1) == 1)
			return true;
		else
			return false;
	}

	public void RemoveStumps()
	{
		stumps.SetActive(false);
		stumpsToBeDown.SetActive(false);
		stumpsToBeDown1.SetActive(false);
	}

	void OnEnable()
	{
	}

	public void StartShowingCountDown()
	{
		// A countdown that is already running is stopped before the new one starts.
		StopCoroutine("ShowCountDown");
		// StopCoroutine(string) only stops coroutines that were started by name, which is why both
		// calls use the string form.
		StartCoroutine("ShowCountDown");
	}

	IEnumerator ShowCountDown()
	{
		Debug.Log("ShowCountDown");
		// All digits are hidden first, so a countdown restarted midway doesn't leave a digit from
		// the stopped run on screen.
		countdown_3.SetActive(false);
		countdown_2.SetActive(false);
		countdown_1.SetActive(false);
		countdown_GO.SetActive(false);
		isGamePaused = true;
		countDownPanel.SetActive(true);
		countdown_3.SetActive(true);
		yield return new WaitForSeconds(1f);
		countdown_3.SetActive(false);
		countdown_2.SetActive(true);
		yield return new WaitForSeconds(1f);
		countdown_2.SetActive(false);
		countdown_1.SetActive(true);
		yield return new WaitForSeconds(1f);
		countdown_1.SetActive(false);
		countdown_GO.SetActive(true);
		yield return new WaitForSeconds(1f);
		countdown_3.SetActive(false);
		countdown_2.SetActive(false);
		countdown_1.SetActive(false);
		countdown_GO.SetActive(false);
		countDownPanel.SetActive(false);
		// Play resumes only after about four seconds, once "GO" has been shown for its full
		// second.
		isGamePaused = false;
		Debug.Log("ShowCountDown end");
	}

	void Awake()
	{
		instance            = this;
		// As this is an orthographic camera, we can use its size and aspect ratio to work out its bounds.
		VERTICAL_SIZE       = cam.orthographicSize * 2f;
		// The horizontal size is the horizontal resolution divided by the vertical resolution, multiplied by the vertical size.
		HORIZONTAL_SIZE     = (float)cam.pixelWidth / (float)cam.pixelHeight * VERTICAL_SIZE;

		Debug.Log("Camera.main.pixelHeight:" + cam.pixelHeight + ":"+cam.pixelWidth+":" + HORIZONTAL_SIZE);
		// Places the batsman one eighth of the width in from the left edge; with a 17.78-wide view
		// this gives -8.89 + 2.22 = -6.67.
		BATSMAN_X_POS       = -(HORIZONTAL_SIZE / 2f) + HORIZONTAL_SIZE / 8f;

		Debug.Log("BATSMAN_X_POS:" + BATSMAN_X_POS + ":" + -BATSMAN_X_POS / 2f);
		// Puts the ring halfway between the batsman and the centre: from -6.67 this gives -3.33.
		RING_ORIGINAL_X_POS = -(-BATSMAN_X_POS / 2f);

		isGamePaused        = true;
	}

	public void UpdateGamePlayCounter()
	{
		// The stored count is incremented first, so the analytics event carries the new total.
		PlayerPrefs.SetInt("GamePlayCounter", PlayerPrefs.GetInt("GamePlayCounter", 0) + 1);
		GoogleAnalyticsV4.instance.LogEvent("GamePlayCounter", PlayerPrefs.GetInt("GamePlayCounter", 0).ToString(), string.Empty, 0);
	}

	public void ShowGenericNotification(string txt, float seconds)
	{
		StartCoroutine(ShowGenericNotifications(txt, seconds));
	}

	IEnumerator ShowGenericNotifications(string txt, float seconds)
	{
		instance.genericNotificationBG.SetActive(true);
		instance.genericNotificationtext.text = txt;
		yield return new WaitForSeconds(seconds);
		instance.genericNotificationBG.SetActive(false);
	}

	public void ShowIngameNotification(string txt, float seconds)
	{
		StartCoroutine(ShowNotifications(txt, seconds));
	}

	IEnumerator ShowNotifications(string txt, float seconds)
	{
		instance.ingameNotificationBG.SetActive(true);
		instance.notificationtext.text = txt;
		yield return new WaitForSeconds(seconds);
		instance.ingameNotificationBG.SetActive(false);
	}

	public IEnumerator GeneratePowerUp()
	{
		// Waits one frame before the first interval starts.
		yield return null;
		while (gameObject.activeSelf)
		{
			// Both bounds are ints, so the integer overload applies and the wait is a whole number
			// of seconds from 50 to 89.
			yield return new WaitForSeconds(Random.Range(50, 90));
			// Spawns only when no cash pack is visible and its PowerUp component reports inactive,
			// so packs never stack.
			if (powerUp_Cashpack.activeSelf == false && powerUp_Cashpack.GetComponent<PowerUp>().IsActive() == false)
				StartCoroutine(ActivatePowerUp(powerUp_Cashpack));
		}
	}

	IEnumerator ActivatePowerUp(GameObject powerUp)
	{
		// Keeps y at least 3 units inside the top and bottom edges and x between 5 and 2 units
		// short of the right edge; in a 10 by 17.78 view that gives y in [-2, 2] and x in [5,
		// 6.89].
		float yRand = Random.Range(-(VERTICAL_SIZE / 2f - 3), VERTICAL_SIZE / 2f - 3);
		float xRand = Random.Range(5, HORIZONTAL_SIZE / 2f - 2);

		powerUp.SetActive(true);
		powerUp.transform.position = new Vector3(xRand, yRand, powerUp_Cashpack.transform.position.z);

		yield return new WaitForSeconds(30); //will be destroyed in 30 seconds
		powerUp.SetActive(false);
	}


	public void RepositionWicketPoint()
	{
		wicketPoint.SetActive(true);
		// The integer overload returns 1 to 999, so each of the three edges gets about a third:
		// below 333 is top, below 666 is right, and the rest is bottom. For example, 500 puts the
		// point on the right edge at x = 6.89 in a 17.78-wide view.
		float byPosition = Random.Range(1, 1000);
		if (byPosition < 333)
		{
			float fY = VERTICAL_SIZE / 2.0f - 2;
			float fX = Random.Range(5, HORIZONTAL_SIZE / 2.0f - 2);
			wicketPoint.transform.position = new Vector3(fX, fY, wicketPoint.transform.position.z);
		}
		else if (byPosition < 666)
		{
			float fY = Random.Range(-(VERTICAL_SIZE / 2.0f - 3), VERTICAL_SIZE / 2.0f - 3);
			float fX = HORIZONTAL_SIZE / 2.0f - 2;
			wicketPoint.transform.position = new Vector3(fX, fY, wicketPoint.transform.position.z);
		}
		else
		{
			float fY = -(VERTICAL_SIZE / 2.0f - 2);
			float fX = Random.Range(5, HORIZONTAL_SIZE / 2.0f - 2);
			wicketPoint.transform.position = new Vector3(fX, fY, wicketPoint.transform.position.z);
		}

		// With the spring bat active, the point always ends on the bottom edge, whichever branch
		// ran above.
		if (isSpringBatActive)
		{
			float fY = -(VERTICAL_SIZE / 2.0f - 2);
			float fX = Random.Range(5, HORIZONTAL_SIZE / 2.0f - 2);
			wicketPoint.transform.position = new Vector3(fX, fY, wicketPoint.transform.position.z);
		}
	}

	/// <summary>
	/// Without Play Games the player chases their own endless best, and the panel is hidden when no
	/// best exists yet; with it, the rival comes from the loaded leaderboard users, and the panel is
	/// hidden while none is loaded.
	/// </summary>
	IEnumerator UpdateChaseObjectCoroutine()
	{
		Debug.Log("UpdateChaseObject");
		// The panel is shown first and hidden again on either early exit.
		chaseObject.SetActive(true);
		if (!MultiplayerManager.instance.IsGPGSReadyToUse())
		{
			if (PlayerPrefs.GetInt("EndlessModeBestRuns", 0) == 0)
			{
				chaseObject.SetActive(false);
				yield break;
			}

			chasePersonName.text = "You";
			scoreToBeChased = PlayerPrefs.GetInt("EndlessModeBestRuns", 0);
			// Shows the runs still needed; for a best of 120 and 45 runs so far, it shows 75.
			scoreToBeChasedText.text = (instance.scoreToBeChased - ScoreManager.instance.levelRuns).ToString();
		}
		else if (MultiplayerManager.instance.IsGPGSReadyToUse())
		{
			if (GPGSusers.Count == 0)
			{
				chaseObject.SetActive(false);
				yield break;
			}
			UserProfile GPGSuser = GetNextGPGSUser();
			chasePersonName.text = GPGSuser.iUserProfile.userName;
			scoreToBeChased = GPGSuser.score;
			scoreToBeChasedText.text = (instance.scoreToBeChased - ScoreManager.instance.levelRuns).ToString();

			Texture2D TXPic = GPGSuser.iUserProfile.image;
			// The sprite covers the whole profile texture with a bottom-left pivot.
			Sprite sp = Sprite.Create(TXPic, new Rect(0, 0, TXPic.width, TXPic.height), Vector2.zero);
			chasePersonPic.GetComponent<Image>().sprite = sp;
		}
		yield return null;
	}

	public void UpdateChaseObject()
	{
		StartCoroutine(UpdateChaseObjectCoroutine());
	}

	/// <summary>
	/// Requests users one at a time: goNext blocks the next LoadUsers call until the callback for
	/// the current one sets it back and advances i. The loop yields every frame while it waits.
	/// </summary>
	public IEnumerator LoadAllGPGSUser()
	{
		List<string> userIds            = new List<string>();

		bool goNext                     = true;
		int i                           = 0;
		while (true)
		{
			if (goNext && i < GPGSUserScores.Count)
			{
				// The score is copied into a variable scoped to this request, so the callback
				// stores the score that belongs to this user even though i has moved on.
				long score              = GPGSUserScores[i].value;
				userIds.Clear();
				userIds.Add(GPGSUserScores[i].userID);
				goNext                  = false;
				Social.LoadUsers(userIds.ToArray(), (users)=>
				{
					foreach(IUserProfile user in users)
					{
						UserProfile newUser = new UserProfile();
						newUser.iUserProfile = user;
						newUser.score = score;
						Texture2D image = user.image;
						GPGSUserIndex++;
						GPGSusers.Add(newUser);
						goNext = true;
						i++;
					}
				});
			}
			yield return null;
		}
	}

	/// <summary>
	/// Scans from the end and returns the last entry whose score is above the current runs. For the
	/// scores 300, 200, 100 in that order and 150 runs, it skips 100 and returns 200. If no entry
	/// is ahead, it returns the first one, so the list must not be empty;
	/// UpdateChaseObjectCoroutine checks the count before calling.
	/// </summary>
	public UserProfile GetNextGPGSUser()
	{
		for (int i=GPGSusers.Count-1; i>=0; i--)
		{
			if (GPGSusers[i].score > ScoreManager.instance.levelRuns)
				return GPGSusers[i];
		}
		return GPGSusers[0];
	}

	void Start()
	{

	}

	void Update()
	{

	}
}
