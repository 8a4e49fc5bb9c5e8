// The host's part: builds the two scenes, Splash and MainScene, in code, in place of the scene files
// (which are not written). Positions are in world units (orthographic camera, size 5: the field runs
// from -8.89 to 8.89 across and -5 to 5 up). Art is missing: images are blank boxes of a size,
// animation clips and sounds have a plain length.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds both scenes from code by creating GameObjects and components and wiring their public
/// fields; the small helpers below do the creating, and the two builders call them in an order that
/// later steps rely on.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Fill compares a field's exact type against this list, so arrays, subclasses and other
	/// component types such as Button are left empty.
	/// </summary>
	static readonly Type[] leafTypes = { typeof(GameObject), typeof(Text), typeof(Image), typeof(Slider), typeof(AudioSource), typeof(RectTransform) };

	/// <summary>
	/// Links the names passed to Engine.LoadScene with their builders; Program calls this before
	/// loading Splash.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Splash", BuildSplash);
		Engine.RegisterScene("MainScene", BuildMainScene);
	}

	/// <summary>
	/// The parent is set with worldPositionStays false and x, y are then written as a local
	/// position, so they are relative to the parent: Bat at (0.8, -0.2) under Batsman at (-6.67,
	/// -2.2) sits near (-5.87, -2.4) when nothing is rotated or scaled. The active flag is set
	/// last; a child made active still stays hidden while its parent is inactive.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Screens start inactive at the parent's origin, so none shows until something activates it.
	/// </summary>
	static GameObject Panel(string name, GameObject parent)
	{
		return Make(name, parent, 0, 0, false);
	}

	/// <summary>
	/// The size goes into the Image's RectTransform sizeDelta, in the same world units as the
	/// position.
	/// </summary>
	static Image Box(string name, GameObject parent, float x, float y, float width, float height, bool active = true)
	{
		Image image = Make(name, parent, x, y, active).AddComponent<Image>();
		image.rectTransform.sizeDelta = new Vector2(width, height);
		return image;
	}

	/// <summary>
	/// The label sits at its parent's origin.
	/// </summary>
	static Text Label(GameObject parent, string name, string text)
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Fills the still-empty leaf fields that the scene shows (Text, Image, Slider, AudioSource, plain
	/// GameObject) with new child objects named after the field.
	/// </summary>
	static T Fill<T>(T component) where T : Component
	{
		// Only public instance fields are looked at. A field already set is skipped, which is why
		// builders assign the fields they care about before calling Fill, and HideInInspector
		// fields are never filled.
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (Array.IndexOf(leafTypes, field.FieldType) < 0 || field.GetValue(component) != null || field.IsDefined(typeof(HideInInspector)))
				continue;
			// The child takes the field name with its first letter raised, e.g. countDownPanel
			// becomes CountDownPanel, and goes directly under the component's object.
			GameObject child = Make(char.ToUpper(field.Name[0]) + field.Name.Substring(1), component.gameObject);
			// GameObject fields get the child itself; every other listed type gets that component
			// added to the child.
			if (field.FieldType == typeof(GameObject))
				field.SetValue(component, child);
			else if (field.FieldType == typeof(AudioSource))
			{
				AudioSource source = child.AddComponent<AudioSource>();
				// A clip with a one-second length, so code reading the source's clip length gets a
				// value.
				source.clip = new AudioClip { length = 1f };
				field.SetValue(component, source);
			}
			else
				field.SetValue(component, child.AddComponent(field.FieldType));
		}
		return component;
	}

	/// <summary>
	/// Reparents with worldPositionStays false, keeping local positions; used to nest children that
	/// Fill placed side by side under one object.
	/// </summary>
	static void Under(GameObject parent, params Component[] children)
	{
		foreach (Component child in children)
			child.transform.SetParent(parent.transform, false);
	}

	static T Place<T>(GameObject go) where T : Component
	{
		// Adds the component and at once fills every empty leaf field, for components that need
		// nothing assigned beforehand.
		return Fill(go.AddComponent<T>());
	}

	static Animation Clips(GameObject go)
	{
		// Five named clips: Idle 1 s, Shot1 and Shot3 0.8 s, Shot2 and Shot4 0.6 s.
		Animation animation = go.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { length = 1f }, "Idle");
		animation.AddClip(new AnimationClip { length = 0.8f }, "Shot1");
		animation.AddClip(new AnimationClip { length = 0.6f }, "Shot2");
		animation.AddClip(new AnimationClip { length = 0.8f }, "Shot3");
		animation.AddClip(new AnimationClip { length = 0.6f }, "Shot4");
		return animation;
	}

	static BoxCollider Collider(GameObject go, float width, float height)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		// Depth is fixed at 1; width and height follow the 2D layout.
		box.size = new Vector3(width, height, 1);
		return box;
	}

	static void BuildSplash()
	{
		// The splash scene holds just the service managers, with no camera or canvas.
		Place<SplashScreen>(Make("SplashScreen"));
		Place<GeneralManager>(Make("GeneralManager"));
		Add<AdMob>(Make("AdMob"));
		GameObject myAds = Make("MyCustomAdManager");
		Add<MyCustomAdManager>(myAds);
		// The in-house ad's view lives with its manager, so it is there from the splash on.
		GameObject adView = Box("AdViewPanel", myAds, 0, 0, 16, 9).gameObject;
		Add<MyAdViewPanel>(adView);
		Panel("AdButtons", adView);
		Add<BannerAdManager>(Make("BannerAdManager"));
		Add<AudienceNetworkInterstitialAd>(Make("AudienceNetworkInterstitialAd"));
		// DontDestroyOnLoad given the component applies to its GameObject, so the analytics object
		// outlives this scene.
		UnityEngine.Object.DontDestroyOnLoad(Add<GoogleAnalyticsV4>(Make("GoogleAnalyticsV4")));
	}

	static void BuildMainScene()
	{
		Camera cam = Add<Camera>(Make("Main Camera"));
		// An orthographic size of 5 makes the view 10 units tall, matching the -5 to 5 field.
		cam.orthographicSize = 5;

		SoundManager sound = Place<SoundManager>(Make("SoundManager"));
		// Both music sources were created by Place's Fill just above; looping is set on them here.
		sound.musicMainMenuAudiosSource.loop = true;
		sound.musicInGameAudiosSource.loop = true;

		GameObject canvas = Make("Canvas");
		// The canvas's transform is cast to RectTransform when GameManager is wired, which needs
		// this component on it.
		Add<RectTransform>(canvas);

		// Made before the field so that its Update mirrors the opponent's ball before OpponentBall moves a hit one.
		GameObject multiplayerManager = Make("MultiplayerManager");

		// The field: everything that InGamePanel shows and hides as the 3D objects.
		GameObject field = Make("InGame3DObjects", null, 0, 0, false);
		// Children of the field are made active, but they stay hidden while the field itself is
		// inactive.
		GameObject batsman = Make("Batsman", field, -6.67f, -2.2f);
		Clips(batsman);
		Add<Renderer>(batsman).boundsSize = new Vector3(1.2f, 3f, 1f);
		Place<Batsman>(batsman);
		GameObject bat = Make("Bat", batsman, 0.8f, -0.2f);
		Collider(bat, 0.5f, 3f);
		Add<Bat>(bat);
		// The tip is offset from the bat, not the batsman: near (-5.69, -1.4) in the world with no
		// rotation or scale.
		GameObject batTip = Make("BatTip", bat, 0.18f, 1f);
		GameObject stump = Make("Stump", field, -7.6f, -2.6f);
		Collider(stump, 0.4f, 2.5f);
		// StumpsToBeDown and StumpsToBeDown1 share Stump's position, (-7.6, -2.6), and have no
		// collider.
		GameObject stumpsToBeDown = Make("StumpsToBeDown", field, -7.6f, -2.6f);
		GameObject stumpsToBeDown1 = Make("StumpsToBeDown1", field, -7.6f, -2.6f);
		GameObject bigBat = Make("BigBat", field, 0, 0, false);
		Collider(bigBat, 1.5f, 4f);
		// BigBat starts hidden, with a larger 1.5 by 4 collider, and keeps a reference to the
		// normal bat's transform.
		Add<BigBat>(bigBat).originalBatTransform = bat.transform;

		GameObject ballObject = Make("Ball", field, 0, 1f);
		// The tag separates this ball from the one tagged OpponentBall in the inset.
		ballObject.tag = "PlayerBall";
		Collider(ballObject, 0.3f, 0.3f);
		Ball ball = Place<Ball>(ballObject);
		ball.ShouldDetectCollisionWithStump = true;
		GameObject testBall = Make("TestBall", field, 0, 0, false);
		DummyBallForMultiplayer dummyBall = Add<DummyBallForMultiplayer>(Make("DummyBallForMultiplayer", field, 0, 1f));
		// 17.78 units wide, the full field from -8.89 to 8.89, at the ring's height of -3.5.
		Image tuppaLine = Box("TuppaLine", field, 0, -3.5f, 17.78f, 0.05f);
		GameObject ringManager = Make("RingManager", field);
		Image ring = Box("Ring", ringManager, 0, -3.5f, 0.6f, 0.3f);

		// Boards along the edges: a hit ball crosses one before it leaves the field.
		ScoreBoard topLeft = Board(field, "ScoreBoard_2", 2, -1f, 4.3f, 3f, 1f);
		// Each board is (runs, x, y, width, height) with x, y its centre: ScoreBoard_6 at 4.95 and
		// 7.9 wide spans 1.0 to 8.9 along the top, which runs from 3.8 to 4.8; the 4 and 1 boards
		// stand at the right edge from 7.8 to 8.8, split at y 0.
		ScoreBoard six = Board(field, "ScoreBoard_6", 6, 4.95f, 4.3f, 7.9f, 1f);
		ScoreBoard four = Board(field, "ScoreBoard_4", 4, 8.3f, 1.9f, 1f, 3.8f);
		ScoreBoard one = Board(field, "ScoreBoard_1", 1, 8.3f, -1.9f, 1f, 3.8f);
		ScoreBoard bottomLeft = Board(field, "ScoreBoard_3", 3, -2f, -4.3f, 6f, 1f);
		ScoreBoard bottomRight = Board(field, "ScoreBoard_Out", 0, 4.95f, -4.3f, 7.9f, 1f);
		// The 0-run board along the bottom right is the one flagged for an out; its label reads
		// OUT.
		bottomRight.isThisForOut = true;

		GameObject wicketPoint = Box("WicketPoint", field, 6f, 3f, 1f, 1f).gameObject;
		Add<BoxCollider>(wicketPoint);
		// The WicketPoint component is handed the Image that Box created on the same object.
		Add<WicketPoint>(wicketPoint).image = wicketPoint.GetComponent<Image>();
		GameObject cashPack = Box("PowerUp_Cashpack", field, 6f, 0f, 1f, 1f, false).gameObject;
		Add<BoxCollider>(cashPack);
		PowerUp powerUp = Add<PowerUp>(cashPack);
		powerUp.image = cashPack.GetComponent<Image>();
		// The cash pack starts hidden and is marked as the cash-pack power-up.
		powerUp.powerUpType = GameManager.PowerUpType.POWERUP_CASHPACK;
		GameObject stadiumLight1 = Make("StadiumLight1", field, -6f, 4.5f);
		GameObject stadiumLight2 = Make("StadiumLight2", field, 6f, 4.5f);

		// The opponent's inset (multiplayer): a small field in the top left corner.
		GameObject opponentScreen = Make("OpponentGameScreen", field, -5.2f, 3.2f);
		// 480 by 270, the same 16:9 proportions as the 17.78 by 10 field.
		Add<RectTransform>(opponentScreen).sizeDelta = new Vector2(480, 270);
		GameObject batsmanVP = Make("OpponentBatsman", field, -6.87f, 2.65f);
		Clips(batsmanVP);
		GameObject batVP = Make("OpponentBat", batsmanVP, 0.25f, 0);
		Collider(batVP, 0.15f, 0.8f);
		Add<OpponentBat>(batVP);
		GameObject tipVP = Make("OpponentBatTip", batVP, 0.3f, 0.3f);
		GameObject sphere = Make("OpponentBatsmanSphere", batsmanVP, 0.8f, 0);
		Collider(sphere, 0.3f, 1f);
		Add<OpponentBatsmanSphereCollider>(sphere);
		GameObject ballVP = Make("OpponentBall", field, 0, 1f);
		ballVP.tag = "OpponentBall";
		Collider(ballVP, 0.1f, 0.1f);
		OpponentBall opponentBall = Place<OpponentBall>(ballVP);
		// One label shared by all four opponent boards; Popup is attached before it is
		// deactivated, so each later activation shows it for one second.
		Text opponentRuns = Label(field, "OpponentRunsAnimation", "");
		Add<Popup>(opponentRuns.gameObject);
		opponentRuns.gameObject.SetActive(false);
		// The opponent boards: same (runs, x, y, width, height) order as the main ones, all in the
		// field's top-left corner and all sharing the runs label.
		ScoreBoardForOpponent opponentTopLeft = OpponentBoard(field, 4, -5.9f, 4.2f, 2.6f, 0.5f, opponentRuns);
		ScoreBoardForOpponent opponentTopRight = OpponentBoard(field, 6, -3.9f, 4.2f, 1.4f, 0.5f, opponentRuns);
		ScoreBoardForOpponent opponentBottomRight = OpponentBoard(field, 2, -3.23f, 3.0f, 0.5f, 2.0f, opponentRuns);
		ScoreBoardForOpponent opponentBottomLeft = OpponentBoard(field, 1, -5.5f, 2.1f, 2.5f, 0.3f, opponentRuns);

		// Managers, in the order their Awake needs each other.
		GameManager game = Add<GameManager>(Make("GameManager"));
		game.cam = cam;
		game.canvasRectTransform = (RectTransform)canvas.transform;
		game.wicketPoint = wicketPoint;
		game.powerUp_Cashpack = cashPack;
		// ScoreBoard_6 fills both ScoreBoard_6Runs and TopRightRunsObject.
		game.ScoreBoard_6Runs = six.gameObject;
		game.stumps = stump;
		game.stumpsToBeDown = stumpsToBeDown;
		game.stumpsToBeDown1 = stumpsToBeDown1;
		game.TopLeftRunsObject = topLeft.gameObject;
		game.TopRightRunsObject = six.gameObject;
		game.BottomLeftRunsObject = bottomLeft.gameObject;
		game.BottomRightRunsObject = bottomRight.gameObject;
		game.TopLeftRunsObject_Opponent = opponentTopLeft.gameObject;
		game.TopRightRunsObject_Opponent = opponentTopRight.gameObject;
		game.BottomLeftRunsObject_Opponent = opponentBottomLeft.gameObject;
		game.BottomRightRunsObject_Opponent = opponentBottomRight.gameObject;

		BallManager ballManager = Add<BallManager>(Make("BallManager"));
		// The player's ball, the multiplayer dummy, the line and the inactive test object all go
		// to BallManager.
		ballManager.currentBallLeft = ball;
		ballManager.dummyBallForMultiplayer = dummyBall;
		ballManager.tuppaLine = tuppaLine;
		ballManager.testBall = testBall;
		// The RingManager component sits on the object that already parents Ring.
		Add<RingManager>(ringManager).ring = ring;

		OpponentBallManager opponentBallManager = Add<OpponentBallManager>(Make("OpponentBallManager"));
		opponentBallManager.opponentBall = opponentBall;
		opponentBallManager.numberToAnimate = opponentRuns;
		// The opponent's score label starts at 0 and sits at the inset's origin.
		opponentBallManager.runsText = Label(opponentScreen, "OpponentScore", "0");

		// These four managers get no fields set here.
		ChallengeManager challengeManager = Add<ChallengeManager>(Make("ChallengeManager"));
		MissionManager missionManager = Add<MissionManager>(Make("MissionManager"));
		InputManager inputManager = Add<InputManager>(Make("InputManager"));
		StoreManager storeManager = Add<StoreManager>(Make("StoreManager"));

		// The screens.
		MainMenu menu = Add<MainMenu>(Make("MainMenu"));
		// Made with Make, so unlike the screens built with Panel this one and TeamSelectionPanel
		// start active.
		GameObject mainMenuPanel = Make("MainMenuPanel", canvas);
		Label(mainMenuPanel, "Title", "Cricket T20");
		GameObject teamSelection = Make("TeamSelectionPanel", canvas);
		GameObject gameModePanel = Panel("GameModePanel", canvas);
		GameObject missionScreenPanel = Panel("MissionScreenPanel", canvas);
		GameObject challengeScreenPanel = Panel("ChallengeScreenPanel", canvas);
		GameObject betScreenPanel = Panel("BetScreenPanel", canvas);
		GameObject opponentSelectionPanel = Panel("OpponentSelectionPanel", canvas);
		GameObject opponentWaitingScreen = Panel("OpponentWaitingScreen", canvas);
		GameObject loadingPanel = Panel("LoadingPanel", canvas);
		GameObject gamePanel = Panel("InGamePanel", canvas);
		// Overlays under InGamePanel are hidden whenever it is.
		GameObject pauseMenuPanel = Panel("PauseMenuPanel", gamePanel);
		GameObject revivePanel = Panel("RevivePanel", gamePanel);
		GameObject freeWicketPanel = Panel("GetOneFreeWicketPanel", gamePanel);
		GameObject gameOverPanel = Panel("GameOverPanel", gamePanel);
		GameObject missionResultPanel = Panel("MissionResultPanel", gamePanel);
		GameObject challengeResultPanel = Panel("ChallengeResultPanel", gamePanel);
		GameObject multiplayerResultPanel = Panel("MultiplayerResultPanel", gamePanel);
		GameObject getCashPanel = Panel("GetCashPanel", canvas);
		GameObject unlockProModePanel = Panel("UnlockProModePanel", canvas);
		GameObject fortunePanel = Panel("FortunePanel", canvas);
		GameObject settingsPanel = Panel("SettingsPanel", canvas);
		GameObject rateUsPanel = Panel("RateUsPopUpPanel", canvas);
		GameObject exitPanel = Panel("ExitMenuPanel", canvas);
		GameObject quitScreen = Panel("QuitScreen", canvas);
		GameObject popUpPanel = Panel("PopUpPanel", canvas);
		GameObject tutorialPanel = Panel("TutorialPanel", canvas);
		GameObject dailyBonusPanel = Panel("DailyBonusPanel", canvas);
		Label(rateUsPanel, "RateUsText", "Enjoying the game? Rate us");
		Label(exitPanel, "ExitText", "Do you want to exit?");
		Label(quitScreen, "QuitText", "Thanks for playing");

		// The play screen.
		InGamePanel inGamePanel = Add<InGamePanel>(gamePanel);
		inGamePanel.cam = cam;
		inGamePanel.inGame3DObjects = field;
		// Each marker copies the position of the object it is named after: the batsman at (-6.67,
		// -2.2) and the stumps at (-7.6, -2.6).
		inGamePanel.batsmanPositionImage = Box("BatsmanPositionImage", gamePanel, -6.67f, -2.2f, 1, 1).gameObject;
		inGamePanel.stumpsPositionImage1 = Box("StumpsPositionImage1", gamePanel, -7.6f, -2.6f, 1, 1).gameObject;
		inGamePanel.stumpsPositionImage2 = Box("StumpsPositionImage2", gamePanel, -7.6f, -2.6f, 1, 1).gameObject;
		inGamePanel.stumpsPositionImage3 = Box("StumpsPositionImage3", gamePanel, -7.6f, -2.6f, 1, 1).gameObject;
		inGamePanel.bigBat = bigBat;
		foreach (GameManager.PowerUpType type in new[] { GameManager.PowerUpType.POWERUP_SPRINGBAT, GameManager.PowerUpType.POWERUP_NOWICKETS, GameManager.PowerUpType.POWERUP_MULTIPLIER })
		{
			// One hidden bar per power-up, named from the enum value, e.g.
			// PowerUpProgressBar_POWERUP_SPRINGBAT, all at (0, -4.5).
			GameObject bar = Box("PowerUpProgressBar_" + type, gamePanel, 0, -4.5f, 3, 0.3f, false).gameObject;
			Add<PowerUpProgressbar>(bar).powerUpType = type;
			if (type == GameManager.PowerUpType.POWERUP_SPRINGBAT) inGamePanel.powerUpProgressBar_SpringBat = bar;
			else if (type == GameManager.PowerUpType.POWERUP_NOWICKETS) inGamePanel.powerUpProgressBar_NoWicket = bar;
			else inGamePanel.powerUpProgressBar_2X = bar;
		}
		// Runs after the fields above are set, so only the rest get new children, including the
		// scoreboard panels that ScoreManager's labels need further on.
		Fill(inGamePanel);
		Add<InGame>(gamePanel).pauseMenulPanel = pauseMenuPanel;
		// Fill puts the countdown objects, notification texts and chase parts directly under
		// GameManager; the Under calls then nest each group in its panel or background.
		Fill(game);
		Under(game.countDownPanel, game.countdown_3.transform, game.countdown_2.transform, game.countdown_1.transform, game.countdown_GO.transform);
		Under(game.ingameNotificationBG, game.notificationtext);
		Under(game.genericNotificationBG, game.genericNotificationtext);
		Under(game.chaseObject, game.chasePersonName, game.scoreToBeChasedText, game.chasePersonPic);
		// Labels go under the Fill-made countdown, tutorial and run objects to give them text.
		Label(game.countdown_3, "Count3", "3");
		Label(game.countdown_2, "Count2", "2");
		Label(game.countdown_1, "Count1", "1");
		Label(game.countdown_GO, "CountGO", "GO");
		Label(game.tutorialObject1, "Tutorial1Text", "Tap anywhere to swing the bat when the ball comes");
		Label(game.tutorialObject2, "Tutorial2Text", "Pick a shot and use power-ups to score more");
		Label(game.animated4Runs, "Animated4RunsText", "FOUR");
		Label(game.animated6Runs, "Animated6RunsText", "SIX");
		// Popup is attached before deactivating, so each later activation shows FOUR or SIX for
		// one second.
		Add<Popup>(game.animated4Runs);
		Add<Popup>(game.animated6Runs);
		game.animated4Runs.SetActive(false);
		game.animated6Runs.SetActive(false);
		game.countDownPanel.SetActive(false);
		game.ingameNotificationBG.SetActive(false);
		game.genericNotificationBG.SetActive(false);
		game.tutorialObject1.SetActive(false);
		game.tutorialObject2.SetActive(false);

		ScoreManager score = Add<ScoreManager>(Make("ScoreManager"));
		// Needs Fill(inGamePanel) to have run, since these panels exist only from then.
		score.Endless_levelRunsText = Label(inGamePanel.scoreboardTextPanel_Endless, "Runs", "");
		score.Endless_oversNumberText = Label(inGamePanel.scoreboardTextPanel_Endless, "Overs", "");
		score.Endless_foursNumberText = Label(inGamePanel.scoreboardTextPanel_Endless, "Fours", "");
		score.Endless_sixesNumberText = Label(inGamePanel.scoreboardTextPanel_Endless, "Sixes", "");
		score.Missions_levelRunsText = Label(inGamePanel.scoreboardTextPanel_Missions, "Runs", "");
		score.Missions_oversNumberText = Label(inGamePanel.scoreboardTextPanel_Missions, "Overs", "");
		score.Missions_foursNumberText = Label(inGamePanel.scoreboardTextPanel_Missions, "Fours", "");
		score.Missions_sixesNumberText = Label(inGamePanel.scoreboardTextPanel_Missions, "Sixes", "");
		score.missionTextOnScoreBoard = Label(inGamePanel.scoreboardTextPanel_Missions, "Mission", "");
		score.missionProgressSlider = Add<Slider>(Make("MissionProgress", inGamePanel.scoreboardTextPanel_Missions));
		Add<MissionProgressText>(Label(inGamePanel.scoreboardTextPanel_Missions, "MissionProgressText", "").gameObject);
		GameObject challengeBoard = inGamePanel.scoreboardTextPanel_Challenges;
		score.Challenge_myTeamTitleText = Label(challengeBoard, "MyTeam", "");
		score.Challenge_myTeamScoreText = Label(challengeBoard, "MyTeamScore", "");
		score.Challenge_opponentTeamTitleText = Label(challengeBoard, "OpponentTeam", "");
		score.Challenge_opponentTeamScoreText = Label(challengeBoard, "OpponentTeamScore", "");
		score.Challenge_ballsNumText = Label(challengeBoard, "BallsLeft", "");
		score.Challenge_foursNumberText = Label(challengeBoard, "Fours", "");
		score.Challenge_sixesNumberText = Label(challengeBoard, "Sixes", "");
		score.challengeProgressSlider = Add<Slider>(Make("ChallengeProgress", challengeBoard));
		score.stadiumLight1 = stadiumLight1;
		score.stadiumLight2 = stadiumLight2;
		score.cameraFlashes = new Image[2];
		score.applausePosters = new Image[2];
		// i = 0 and 1: flashes at x -4 and 4 along the top, posters 2 wide at x -2 and 2 along the
		// bottom, all hidden.
		for (int i = 0; i < 2; i++)
		{
			score.cameraFlashes[i] = Box("CameraFlash" + i, field, -4 + 8 * i, 4.5f, 1, 1, false);
			Add<CameraFlash>(score.cameraFlashes[i].gameObject);
			score.applausePosters[i] = Box("ApplausePoster" + i, field, -2 + 4 * i, -4.5f, 2, 1, false);
			Add<ApplausePoster>(score.applausePosters[i].gameObject);
		}

		DotsManager dots = Add<DotsManager>(Make("DotsManager"));
		// Pause button in the top-right corner at (8, 4.5).
		dots.pauseButton = Box("PauseButton", gamePanel, 8f, 4.5f, 0.8f, 0.8f).gameObject;
		dots.mainMenuPanel = mainMenuPanel;
		dots.gamePanel = gamePanel;
		dots.rateUsPopUpPanel = rateUsPanel;
		dots.missionResult = missionResultPanel;
		dots.normalGameOver = gameOverPanel;
		dots.multiplayerGameOver = multiplayerResultPanel;
		dots.challengesGameOver = challengeResultPanel;
		dots.revivePanel = revivePanel;
		dots.getOneFreeWicketPanel = freeWicketPanel;
		dots.unlockProModePanel = unlockProModePanel;

		BatsManManager batsmanManager = Add<BatsManManager>(Make("BatsManManager"));
		batsmanManager.bat = bat;
		batsmanManager.batTip = batTip;
		batsmanManager.batsman = batsman;
		// Shot buttons 1 unit apart and 0.8 wide, leaving 0.2 between them, along the bottom left;
		// each gets a Rollover child.
		batsmanManager.Shot1 = Box("Shot1", gamePanel, -7.5f, -4.4f, 0.8f, 0.8f);
		batsmanManager.Shot2 = Box("Shot2", gamePanel, -6.5f, -4.4f, 0.8f, 0.8f);
		batsmanManager.Shot3 = Box("Shot3", gamePanel, -5.5f, -4.4f, 0.8f, 0.8f);
		batsmanManager.Shot4 = Box("Shot4", gamePanel, -4.5f, -4.4f, 0.8f, 0.8f);
		batsmanManager.shot1Rollover = Make("Shot1Rollover", batsmanManager.Shot1.gameObject);
		batsmanManager.shot2Rollover = Make("Shot2Rollover", batsmanManager.Shot2.gameObject);
		batsmanManager.shot3Rollover = Make("Shot3Rollover", batsmanManager.Shot3.gameObject);
		batsmanManager.shot4Rollover = Make("Shot4Rollover", batsmanManager.Shot4.gameObject);

		// Attached to the object created before the field; its fields point at the opponent's
		// inset objects.
		MultiplayerManager multiplayer = Add<MultiplayerManager>(multiplayerManager);
		multiplayer.mainMenu = menu;
		multiplayer.ball_VP = ballVP;
		multiplayer.batsman_VP = batsmanVP;
		multiplayer.bat_VP = batVP;
		multiplayer.tip = tipVP;
		multiplayer.opponentGameScreen = opponentScreen;

		// Menus.
		menu.loadingPanel = loadingPanel;
		menu.tutorialPanel = tutorialPanel;
		menu.gamePanel = gamePanel;
		menu.mainMenuPanel = mainMenuPanel;
		menu.pauseMenuPanel = pauseMenuPanel;
		menu.popUpPanel = popUpPanel;
		menu.fortunePanel = fortunePanel;
		menu.getCashPanel = getCashPanel;
		menu.exitMenuPanel = exitPanel;
		menu.quitScreen = quitScreen;
		menu.settingsPanel = settingsPanel;
		menu.rateUsPopUpPanel = rateUsPanel;
		menu.teamSelectionPanel = teamSelection;
		menu.gameModePanel = gameModePanel;
		menu.gameOverPanel = gameOverPanel;
		menu.gameOverPanelMissions = missionResultPanel;
		menu.gameOverPanelChallenges = challengeResultPanel;
		menu.gameOverPanelMultiplayer = multiplayerResultPanel;
		menu.revivePanel = revivePanel;
		menu.missionScreenPanel = missionScreenPanel;
		menu.challengeScreenPanel = challengeScreenPanel;
		menu.betCashPanel = betScreenPanel;
		menu.betScreenPanel = betScreenPanel;
		menu.dailyBonusPanel = dailyBonusPanel;
		menu.getOneFreeWicketPanel = freeWicketPanel;
		menu.unlockProModePanel = unlockProModePanel;
		// Found by name, so the AdViewPanel made in BuildSplash must still exist when this scene
		// is built; if Find returns null, calling GetComponent on it throws.
		menu.myAdViewImage = GameObject.Find("AdViewPanel").GetComponent<Image>();

		MainMenuPanel mainMenuScreen = Add<MainMenuPanel>(mainMenuPanel);
		mainMenuScreen.dailyBonusScreen = dailyBonusPanel;
		Fill(mainMenuScreen);

		TeamSelectionManager teams = Add<TeamSelectionManager>(teamSelection);
		teams.mainMenu = mainMenuPanel;
		teams.gameModeSelection = gameModePanel;

		GameModeSelection modes = Add<GameModeSelection>(gameModePanel);
		modes.challengeScreenPanel = challengeScreenPanel;
		modes.missionScreenPanel = missionScreenPanel;
		modes.teamSelectionScreen = teamSelection;
		modes.loadingPanel = loadingPanel;
		modes.betScreenPanel = betScreenPanel;
		Fill(modes);

		MissionScreenPanel missionScreen = Add<MissionScreenPanel>(missionScreenPanel);
		missionScreen.loadingPanel = loadingPanel;
		missionScreen.gameModeSelectionPanel = gameModePanel;
		Fill(missionScreen);

		ChallengeScreenPanel challengeScreen = Add<ChallengeScreenPanel>(challengeScreenPanel);
		challengeScreen.loadingPanel = loadingPanel;
		challengeScreen.gameModeSelectionPanel = gameModePanel;
		Fill(challengeScreen);

		BetMultiplayerScreen bet = Add<BetMultiplayerScreen>(betScreenPanel);
		bet.opponentSelectionPanel = opponentSelectionPanel;
		bet.getCashScreen = getCashPanel;
		bet.loadingScreen = loadingPanel;
		bet.gameModeSelectionSceen = gameModePanel;
		bet.unlockProModePanel = unlockProModePanel;
		Fill(bet);

		OpponentSelection opponentSelection = Add<OpponentSelection>(opponentSelectionPanel);
		opponentSelection.loadingPanel = loadingPanel;
		opponentSelection.betScreenPanel = betScreenPanel;
		opponentSelection.opponentWaitingScreen = opponentWaitingScreen;
		Fill(opponentSelection);

		OpponentWaitingScreen waiting = Add<OpponentWaitingScreen>(opponentWaitingScreen);
		waiting.loadingScreen = loadingPanel;
		waiting.opponentSelectionScreen = opponentSelectionPanel;
		Fill(waiting);
		// The waiting screen exists only now, so MultiplayerManager gets it here rather than with
		// its other fields.
		multiplayer.opponentWaitingScreen = waiting;

		Place<LoadingPanel>(loadingPanel);

		PauseMenuPanelInit pause = Place<PauseMenuPanelInit>(pauseMenuPanel);
		// myGameButton is a GameObject made by Fill; it gets an Image here.
		pause.myGameButton.AddComponent<Image>();

		RevivePanel revive = Add<RevivePanel>(revivePanel);
		revive.getCashPanel = getCashPanel;
		Fill(revive);
		GetOneFreeWicketPanel freeWicket = Add<GetOneFreeWicketPanel>(freeWicketPanel);
		freeWicket.getCashPanel = getCashPanel;
		Fill(freeWicket);
		UnlockProModePanel unlockProMode = Add<UnlockProModePanel>(unlockProModePanel);
		unlockProMode.getCashPanel = getCashPanel;
		Fill(unlockProMode);

		GameOverPanel gameOver = Add<GameOverPanel>(gameOverPanel);
		gameOver.loadingPanel = loadingPanel;
		gameOver.gamePanel = gamePanel;
		// Every result panel gets the field as Parent3DObject; ChallengeResultPanel hides it when
		// enabled.
		gameOver.Parent3DObject = field;
		Fill(gameOver);

		MissionResultPanel missionResult = Add<MissionResultPanel>(missionResultPanel);
		missionResult.challengeScreenPanel = missionScreenPanel;
		missionResult.gamePanel = gamePanel;
		missionResult.Parent3DObject = field;
		Fill(missionResult);

		ChallengeResultPanel challengeResult = Add<ChallengeResultPanel>(challengeResultPanel);
		challengeResult.challengeScreenPanel = challengeScreenPanel;
		challengeResult.gamePanel = gamePanel;
		challengeResult.Parent3DObject = field;
		Fill(challengeResult);

		GameOverPanelMultiplayer multiplayerResult = Add<GameOverPanelMultiplayer>(multiplayerResultPanel);
		multiplayerResult.loadingPanel = loadingPanel;
		multiplayerResult.gamePanel = gamePanel;
		multiplayerResult.Parent3DObject = field;
		Fill(multiplayerResult);

		Place<GetCashPanel>(getCashPanel);
		// DateMessage is assigned before Fill; Fill then makes the remaining texts and containers.
		FortunePanel fortune = Add<FortunePanel>(fortunePanel);
		fortune.dateMessageGO = Label(fortunePanel, "DateMessage", "Come back tomorrow for a new fortune and cricket fact").gameObject;
		Fill(fortune);
		// Fill made the texts and their containers as siblings; moving each text under its
		// container lets them show and hide together.
		fortune.fortuneText.transform.SetParent(fortune.fortuneGO.transform, false);
		fortune.cricketFactText.transform.SetParent(fortune.cricketFactGO.transform, false);
		Place<SettingsManager>(settingsPanel);
		Add<RateUsPopUpPanel>(rateUsPanel);
		Add<ExitPopUpPanel>(exitPanel);
		Add<PopUpManager>(popUpPanel);
		Place<DailyBonusPanel>(dailyBonusPanel);
	}

	static ScoreBoard Board(GameObject field, string name, int runs, float x, float y, float width, float height)
	{
		Image image = Box(name, field, x, y, width, height);
		Add<BoxCollider>(image.gameObject);
		ScoreBoard board = Add<ScoreBoard>(image.gameObject);
		board.AwardScore = runs;
		board.scoreBoardImage = image;
		// The 0-run board is labelled OUT; others show their run count, e.g. 6.
		board.numberToAnimate = Label(image.gameObject, "Number", runs == 0 ? "OUT" : runs.ToString());
		return board;
	}

	static ScoreBoardForOpponent OpponentBoard(GameObject field, int runs, float x, float y, float width, float height, Text numberToAnimate)
	{
		// Named from the runs, e.g. OpponentScoreBoard_4; no image field is set, and the number
		// label is the shared one passed in.
		Image image = Box("OpponentScoreBoard_" + runs, field, x, y, width, height);
		Add<BoxCollider>(image.gameObject);
		ScoreBoardForOpponent board = Add<ScoreBoardForOpponent>(image.gameObject);
		board.AwardScore = runs;
		board.numberToAnimate = numberToAnimate;
		return board;
	}

	/// <summary>
	/// Stands in for the pop-up clips (art that is missing): the object shows for a second after it is
	/// shown, then hides, as a clip that ends by hiding its object.
	/// </summary>
	public class Popup : MonoBehaviour
	{
		void OnEnable()
		{
			// Every enable starts a fresh one-second wait.
			StartCoroutine(Hide());
		}

		IEnumerator Hide()
		{
			yield return new WaitForSeconds(1f);
			gameObject.SetActive(false);
		}
	}
}
