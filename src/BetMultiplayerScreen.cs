/*
 * Runs the stake-selection screen for multiplayer matches. OnEnable and Update keep the cash
 * balance and the pro-mode lock icon current. Each of the three stake buttons checks the player's
 * cash and records the bet mode and overs in MultiplayerManager. It then hides this screen and
 * opens either the loading screen for a virtual opponent or the opponent-selection panel. While
 * pro mode is locked its button shows an unlock panel instead, and too little cash shows a notice
 * and starts a coin-pack purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

public class BetMultiplayerScreen : MonoBehaviour
{
  public GameObject opponentSelectionPanel;
  //coins UI
  public Text cashBalance;
  public GameObject getCashScreen;
  public GameObject loadingScreen;

  public GameObject gameModeSelectionSceen;
  public Text oversTextNovice;
  public Text oversTextSemiPro;
  public Text oversTextPro;

  public Image lockSymbol;
  public GameObject unlockProModePanel;

  void Awake()
  {

  }

  // Use this for initialization
  void Start()
  {
  }

  void OnEnable(){
    unlockProModePanel.SetActive(false);
    cashBalance.text = (GeneralManager.instance.GetTotalCash()).ToString();
    getCashScreen.SetActive(false);
    GoogleAnalyticsV4.instance.LogScreen("BetSceeen");
    // Against a virtual player the three levels play 2, 3 and 5 overs; otherwise every level shows
    // 2 overs, which matches what the buttons store.
    if(GameManager.instance.isVirtualPlayerClicked){
      oversTextNovice.text = "2 Overs";
      oversTextSemiPro.text = "3 Overs";
      oversTextPro.text = "5 Overs";
    }else{
      oversTextNovice.text = "2 Overs";
      oversTextSemiPro.text = "2 Overs";
      oversTextPro.text = "2 Overs";
    }
    if(IsProModeLocked()){
      lockSymbol.gameObject.SetActive(true);
    }else{
      lockSymbol.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Locked while the stored flag is 0 or has never been written, since the default is 0; any other
  /// stored value unlocks pro mode.
  /// </summary>
  public bool IsProModeLocked(){
    return PlayerPrefs.GetInt("IsProModeLocked",0)==0;
  }

  int count;
  
  void Update()
  {
    count++;
    // The counter must exceed 50, so the text refreshes on every 51st frame and the count then
    // restarts from zero.
    if(count > 50) //once in 50 frames
    {
      cashBalance.text = (GeneralManager.instance.GetTotalCash()).ToString();
      count=0;
    }
    // Set on every frame while this screen is active, so the flag is set again even if other code
    // clears it.
    BannerAdManager.instance.isShowingBannerAds = true;
    if(IsProModeLocked())
    {
      lockSymbol.gameObject.SetActive(true);
    }else{
      lockSymbol.gameObject.SetActive(false);
    }
  }

  public void BackButtonPressed()
  {
    gameModeSelectionSceen.SetActive(true);
    this.gameObject.SetActive(false);
  }

  public void ShowGetCashScreen()
  {
    getCashScreen.SetActive(true);
  }

  public void RemoveGetCashScreen()
  {
    getCashScreen.SetActive(false);
  }

  public void Novice_Pressed()
  {
    Debug.Log("Cash1000_Pressed");
    // The stake is only checked here, not taken; a balance of 1999, for example, goes to the store
    // instead.
    if(GeneralManager.instance.GetTotalCash() >= 2000){
      MultiplayerManager.instance.currentBetMode = MultiplayerManager.BET_MODE.BET_2000_CASH;
      SoundManager.instance.PlayButtonClickSFX();
      this.gameObject.SetActive(false);
      GoogleAnalyticsV4.instance.LogEvent("BET","NOVICE","",0);
      // A virtual opponent goes straight to the loading screen and a real one to opponent
      // selection; this level plays 2 overs either way.
      if(GameManager.instance.isVirtualPlayerClicked){
        MultiplayerManager.instance.numOfOversTobePlayed = 2;
        loadingScreen.SetActive(true);
      }else{
        opponentSelectionPanel.SetActive(true);
        MultiplayerManager.instance.numOfOversTobePlayed = 2;
      }
    }else{
      GameManager.instance.ShowGenericNotification("No enough cash",2);
      StoreManager.instance.IAP_CoinPack1_Pressed();
    }
  }

  public void SemiPro_Pressed()
  {
    Debug.Log("Cash2000_Pressed");
    if(GeneralManager.instance.GetTotalCash() >= 3000){
      MultiplayerManager.instance.currentBetMode = MultiplayerManager.BET_MODE.BET_3000_CASH;
      SoundManager.instance.PlayButtonClickSFX();
      this.gameObject.SetActive(false);
      if(GameManager.instance.isVirtualPlayerClicked){ 
        MultiplayerManager.instance.numOfOversTobePlayed = 3;
        loadingScreen.SetActive(true);
      }else{
        opponentSelectionPanel.SetActive(true);
        MultiplayerManager.instance.numOfOversTobePlayed = 2;
      }
      GoogleAnalyticsV4.instance.LogEvent("BET","SEMI_PRO","",0);
    }else{
      GameManager.instance.ShowGenericNotification("No enough cash",2);
      StoreManager.instance.IAP_CoinPack1_Pressed();
    }
  }

  public void Pro_Pressed()
  {
    // While pro mode is locked, no cash check is made and no bet is recorded; the unlock panel
    // opens instead.
    if(IsProModeLocked()){
      unlockProModePanel.SetActive(true);
    }else{
      // The pro stake needs at least 5000 cash; it plays 5 overs against a virtual player but
      // still 2 against a real opponent.
      if(GeneralManager.instance.GetTotalCash() >= 5000){
        MultiplayerManager.instance.currentBetMode = MultiplayerManager.BET_MODE.BET_5000_CASH;
        SoundManager.instance.PlayButtonClickSFX();
        this.gameObject.SetActive(false);
        if(GameManager.instance.isVirtualPlayerClicked){ 
          MultiplayerManager.instance.numOfOversTobePlayed = 5;
          loadingScreen.SetActive(true);
        }else{
          opponentSelectionPanel.SetActive(true);
          MultiplayerManager.instance.numOfOversTobePlayed = 2;
        }
        GoogleAnalyticsV4.instance.LogEvent("BET","PRO","",0);
      }else{
        GameManager.instance.ShowGenericNotification("No enough cash",2);
        StoreManager.instance.IAP_CoinPack1_Pressed();
      }
    }
  }
  
}
