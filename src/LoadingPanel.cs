/*
 * Shows a timed loading bar that fills over two seconds and then starts gameplay by the same path
 * as the Go button. Each enable restarts the timer. In a real-time multiplayer match the
 * opponent's name is shown too.
 */
using UnityEngine;
using Utils;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;

public class LoadingPanel : MonoBehaviour {

    public Slider slider;
    public Text loadingPercentText;
    public GameObject GoButton;
    public Text opponentDetailsText;

    float time;

    void OnEnable()
    {
        time = 0;
        slider.value = 0;
        loadingPercentText.gameObject.SetActive(true);
        slider.gameObject.SetActive(true);
        GoButton.SetActive(false);
        opponentDetailsText.gameObject.SetActive(false);

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER && MultiplayerManager.instance.isRealTimeMultiplayerOn)
        {
            opponentDetailsText.gameObject.SetActive(true);
            opponentDetailsText.text = MultiplayerManager.instance.opponent.DisplayName + " has joined against you. All the best!!";
        }
    }
    void OnDisable()
    {
        BannerAdManager.instance.HideBannerAd();
    }
    // Use this for initialization
    void Start ()
    {

        loadingPercentText.text = "0%";
    }
    public void GoButtonPressed()
    {
        BannerAdManager.instance.HideBannerAd();
        gameObject.SetActive(false);
        MainMenu.instance.StartGamePlay();
        SoundManager.instance.PlayButtonClickSFX();
    }

        // Update is called once per frame
        void Update ()
    {
        time += Time.deltaTime;
        // Two seconds map to 100%, e.g. after 1 s the value is 0.5 and the text reads '50%'.
        float percent = time / 2;
        slider.value = percent;

        loadingPercentText.text = ((int)(percent * 100)).ToString() + "%";
        // At 100% the bar and text are hidden and GoButtonPressed hides the panel and starts play.
        // Update then stops running, so this happens once per enable.
        if (percent >= 1.0f)
        {
            slider.gameObject.SetActive(false);

            // Hide Percentage and start the game
            loadingPercentText.gameObject.SetActive(false);
            GoButtonPressed();
        }      
    }
 }
