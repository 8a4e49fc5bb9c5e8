/*
 * Drives the player's batsman: it owns the batsman's Animation, sets up the idle and four shot
 * clips in Awake, and turns shot-button presses into a chosen shot and a highlighted rollover. In
 * multiplayer, each press also sends a two-byte message to all peers. During play, a tap elsewhere
 * on screen runs the Hit coroutine, which replays the chosen shot, marks the bat as HIT and queues
 * Idle after it; ResetBat later returns the bat to READY_TO_HIT. Other code reads the shot clips'
 * playback times and whether Idle is playing, and asks for shirt colours for the player's team or
 * a random opponent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

public class BatsManManager : MonoBehaviour
{
  public enum ShotType
  {
    GROUNDED_SHOT,
    SHOT_2,
    SHOT_3,
    SHOT_4,
    NONE
  };

  public enum BatState
  {
    READY_TO_HIT,
    HIT,
    NONE
  };

  /// <summary>
  /// Set by the SelectShot methods; it is NONE until a shot is picked, and Hit treats NONE as shot
  /// 2.
  /// </summary>
  public ShotType currentShot;
  /// <summary>
  /// Only Hit and ResetBat change this, so it stays NONE until one of them runs.
  /// </summary>
  public BatState batState = BatState.NONE;
  public GameObject bat;
  public GameObject batTip;
  float rotationAngle;
  public GameObject batsman;
  Animation animation;
  //controlls
  public GameObject shot1Rollover;
  public GameObject shot2Rollover;
  public GameObject shot3Rollover;
  public GameObject shot4Rollover;
 
  public Image Shot1;
  public Image Shot2;
  public Image Shot3;
  public Image Shot4;

  /// <summary>
  /// Assigned in Awake with no duplicate check, so other code reaches whichever BatsManManager woke
  /// last.
  /// </summary>
  public static BatsManManager instance = null;

  void Awake()
  {
    instance = this;
    animation = batsman.GetComponent<Animation>();

    currentShot = ShotType.NONE;

    // Shot clips play once and stop; Update and Hit's queued Idle then put the batsman back into
    // the looping Idle clip.
    animation["Idle"].wrapMode = WrapMode.Loop;

    animation["Shot1"].wrapMode = WrapMode.Once;
    animation["Shot2"].wrapMode = WrapMode.Once;
    animation["Shot3"].wrapMode = WrapMode.Once;
    animation["Shot4"].wrapMode = WrapMode.Once;
    // These are speed multipliers: Idle and Shot3 run at 0.8 of normal and Shot1 at 1.2, so a 1 s
    // clip takes 1.25 s or about 0.83 s; Shot2 and Shot4 keep the default speed.
    animation["Idle"].speed = 0.8f;
    animation["Shot1"].speed = 1.2f;
    animation["Shot3"].speed = 0.8f;
    
    PlayIdleAnimation();
    DeselectOtherShots();
    // Highlights shot 2 at start, which matches Hit treating NONE as shot 2.
    shot2Rollover.SetActive(true);
  }

  /// <summary>
  /// Returns one of a few fixed opaque colours, picked at random on every call, so repeated calls
  /// can give different colours.
  /// </summary>
  public Color GetOpponentBatsManColor(){
    int randNum = Random.Range(0,5);
    switch(randNum)
    {
      case 1:return new Color(120/255.0f,0,0,255/255.0f);
      case 2:return new Color(0,101/255.0f,0,255/255.0f);
      case 3:return new Color(60/255.0f,60/255.0f,60/255.0f,255/255.0f);
      case 4:return new Color(0,122/255.0f,203/255.0f,255/255.0f);
      case 5:return new Color(1,99/255.0f,66/255.0f,255/255.0f);
      default:return new Color(0,122/255.0f,203/255.0f,255/255.0f);
    }
  }

  /// <summary>
  /// Maps the team chosen in TeamSelectionManager to a fully opaque shirt colour; several teams
  /// share the same value.
  /// </summary>
  public Color GetBatsManColor(){
    switch(TeamSelectionManager.instance.currentTeam)
    {
      case TeamSelectionManager.TEAM.INDIA:
      case TeamSelectionManager.TEAM.SRILANKA:
      case TeamSelectionManager.TEAM.AFGHANISTAN:
      return new Color(0,122/255.0f,203/255.0f,255/255.0f);
      case TeamSelectionManager.TEAM.PAKISTAN:
      return new Color(0,170/255.0f,0,255/255.0f);
      case TeamSelectionManager.TEAM.AUSTRALIA:
      case TeamSelectionManager.TEAM.HONGKONG:
      return new Color(80/255.0f,80/255.0f,80/255.0f,255/255.0f);
      case TeamSelectionManager.TEAM.ENGLAND:
      return new Color(1,99/255.0f,66/255.0f,255/255.0f);
      case TeamSelectionManager.TEAM.BANGLADESH:
      return new Color(2/255.0f,101/255.0f,47/255.0f,255/255.0f);
      case TeamSelectionManager.TEAM.SOUTHAFRICA:
      return new Color(0,101/255.0f,0,255/255.0f);
      case TeamSelectionManager.TEAM.IRELAND:
      return new Color(230/255.0f,0,0,255/255.0f);
      case TeamSelectionManager.TEAM.ZIMBABWE:
      return new Color(170/255.0f,0,0,255/255.0f);
      case TeamSelectionManager.TEAM.WESTINDIES:
      return new Color(120/255.0f,0,0,255/255.0f);
      case TeamSelectionManager.TEAM.OMAN:
      return new Color(195/255.0f,0,0,255/255.0f);
      case TeamSelectionManager.TEAM.NEWZEALAND:
      return new Color(60/255.0f,60/255.0f,60/255.0f,255/255.0f);
      case TeamSelectionManager.TEAM.NETHERLANDS:
      return new Color(219/255.0f,101/255.0f,0,255/255.0f);
      case TeamSelectionManager.TEAM.SCOTLAND:
      return new Color(0,0,190/255.0f,255/255.0f);
      // A team with no case logs an error and gets new Color(), which is all zeros and so fully
      // transparent black.
      default:
      Debug.LogError("It should not come here");
      return new Color();
    }
  }

  void OnEnable()
  {
    PlayIdleAnimation();
  }

  public void PlayIdleAnimation()
  {
    animation.Play("Idle");
  }

  /// <summary>
  /// Each GetShotNTime returns the current playback position, in seconds, of that shot's animation
  /// state.
  /// </summary>
  public float GetShot1Time()
  {
    return animation["Shot1"].time;
  }

  public float GetShot2Time()
  {
    return animation["Shot2"].time;
  }
  
  public float GetShot3Time()
  {
    return animation["Shot3"].time;
  }

  public float GetShot4Time()
  {
    return animation["Shot4"].time;
  }

  /// <summary>
  /// True while the Idle clip is playing, including when Update started it or it was queued after a
  /// hit.
  /// </summary>
  public bool GetCurrentAnimationIdle()
  {
    return animation.IsPlaying("Idle");
  }

  /// <summary>
  /// Clears all four highlights so that a SelectShot method can then turn on exactly one.
  /// </summary>
  void DeselectOtherShots(){
    shot1Rollover.SetActive(false);
    shot2Rollover.SetActive(false);
    shot3Rollover.SetActive(false);
    shot4Rollover.SetActive(false);
  }

  /// <summary>
  /// Picks the grounded shot and starts its clip at once, so one press both plays the swing and, in
  /// an active multiplayer game, tells the opponent which shot was chosen.
  /// </summary>
  public void SelectShot1()
  {
    currentShot = ShotType.GROUNDED_SHOT;
    // Only this method also sets the default clip, so a later animation.Play() with no name would
    // replay Shot1.
    animation.clip = animation.GetClip("Shot1");
    animation.Play("Shot1");
    DeselectOtherShots();
    shot1Rollover.SetActive(true);
    if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
    {
      // Byte 0 is the message type and byte 1 is the shot index, 0 to 3 for shots 1 to 4; the
      // false argument to SendMessageToAll sends it unreliably.
      data[0] = (byte)Constants.DATA_TYPE.OPPONENT_BATSMAN_SHOT;
      data[1] = 0;
      if(MultiplayerManager.instance.isRealTimeMultiplayerOn){
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, data);
      }
    }
  }

  public void SelectShot2()
  {
    currentShot = ShotType.SHOT_2;
    animation.Play("Shot2");
    DeselectOtherShots();
    shot2Rollover.SetActive(true);
    if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
    {
      data[0] = (byte)Constants.DATA_TYPE.OPPONENT_BATSMAN_SHOT;
      data[1] = 1;
      if(MultiplayerManager.instance.isRealTimeMultiplayerOn){
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, data);
      }
    }
  }
  
  public void SelectShot3()
  {
    currentShot = ShotType.SHOT_3;
    animation.Play("Shot3");
    DeselectOtherShots();
    shot3Rollover.SetActive(true);
    if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
    {
      data[0] = (byte)Constants.DATA_TYPE.OPPONENT_BATSMAN_SHOT;
      data[1] = 2;
      if(MultiplayerManager.instance.isRealTimeMultiplayerOn){
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, data);
      }
    }
  }

  public void SelectShot4()
  {
    currentShot = ShotType.SHOT_4;
    animation.Play("Shot4");
    DeselectOtherShots();
    shot4Rollover.SetActive(true);
    if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
    {
      data[0] = (byte)Constants.DATA_TYPE.OPPONENT_BATSMAN_SHOT;
      data[1] = 3;
      if(MultiplayerManager.instance.isRealTimeMultiplayerOn){
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, data);
      }
    }
  }


  /// <summary>
  /// A shared two-byte buffer reused by all four SelectShot methods; each send overwrites it first.
  /// </summary>
  byte[] data = new byte[2];

  /// <summary>
  /// Stopping first lets the chosen shot restart from its first frame even if it is already
  /// playing. The SelectShot call then replays it and sends the multiplayer message again, and
  /// PlayQueued makes Idle start as soon as that shot clip ends.
  /// </summary>
  public IEnumerator Hit() 
  {
    animation.Stop();
    if (currentShot == ShotType.GROUNDED_SHOT)
    {
      SelectShot1();     
    }
    else if (currentShot == ShotType.NONE ||
    currentShot == ShotType.SHOT_2)
    {
      SelectShot2();      
    }
    else if (currentShot == ShotType.SHOT_3)
    {
      SelectShot3();      
    }
    else if (currentShot == ShotType.SHOT_4)
    {
      SelectShot4();      
    }
    
    batState = BatState.HIT;
    animation.PlayQueued ("Idle");
    // Yields for a single frame only; all the work happens before the yield.
    yield return null;
  }
  
  /// <summary>
  /// Ignored while the game is paused, so no swing starts then.
  /// </summary>
  public void HitShot()
  {
      if(!GameManager.instance.isGamePaused)
      {
        StartCoroutine (Hit());
      }
  }
  
  /// <summary>
  /// Sets READY_TO_HIT; Hit alone sets HIT, so the bat state moves between the two only through
  /// these two methods.
  /// </summary>
  public void ResetBat()
  {
    batState = BatState.READY_TO_HIT;
  }

  // Use this for initialization
  void Start()
  {
    // Places the batsman at the x position GameManager supplies, keeping its y and z.
    batsman.transform.localPosition = new Vector3(GameManager.instance.BATSMAN_X_POS, batsman.transform.localPosition.y, batsman.transform.localPosition.z);
  }

  // Update is called once per frame
  void Update()
  {
    // Runs before the pause check, so the batsman falls back to Idle even while paused once a
    // play-once shot clip has ended.
    if(!animation.isPlaying){
      animation.Play("Idle");
    }
    if(GameManager.instance.isGamePaused){
      return;
    }

    // Only a fresh left-button press or tap counts, and only while a game is in progress.
    if(Input.GetMouseButtonDown(0) && GameManager.instance.isInGame){
      // A tap inside a shot button selects a shot and must not also swing the bat.
      Camera cam = GameManager.instance.cam;
      if(RectTransformUtility.RectangleContainsScreenPoint(Shot1.rectTransform, Input.mousePosition, cam) || RectTransformUtility.RectangleContainsScreenPoint(Shot2.rectTransform, Input.mousePosition, cam) || RectTransformUtility.RectangleContainsScreenPoint(Shot3.rectTransform, Input.mousePosition, cam) || RectTransformUtility.RectangleContainsScreenPoint(Shot4.rectTransform, Input.mousePosition, cam)){
        return;
      }
      HitShot();
    }
    
  }

  /// <summary>
  /// Copies the world-space x of the given image's RectTransform onto the batsman's local x,
  /// leaving y and z unchanged; the object passed in must carry an Image component.
  /// </summary>
  public void SetBatsmanPosition(GameObject positionImage)
  {
    batsman.transform.localPosition = new Vector3(positionImage.GetComponent<Image>().rectTransform.position.x, batsman.transform.localPosition.y, batsman.transform.localPosition.z);
  }
}
