/*
 * Drives the team picker panel. It hides itself in Awake, then shows a banner ad and logs a screen
 * view each time it is opened, and it hands off either back to the main menu or forward to the
 * game mode panel. Every TeamSelected_ handler records the chosen TEAM in currentTeam, swaps this
 * panel for gameModeSelection, logs an analytics event with the team name and plays the click
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamSelectionManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake before the panel deactivates itself, so the hidden panel is still
    /// reachable through this field.
    /// </summary>
    public static TeamSelectionManager instance = null;
    public GameObject mainMenu;

    /// <summary>
    /// Set only by the TeamSelected_ handlers; nothing resets it, so it keeps the last chosen team
    /// across later openings of the panel.
    /// </summary>
    [HideInInspector]
    public TEAM currentTeam;
    public GameObject gameModeSelection;

    /// <summary>
    /// Declaration order fixes the underlying values, INDIA = 0 through SCOTLAND = 15, so inserting
    /// or reordering entries changes any stored or compared integer.
    /// </summary>
    public enum TEAM
    {
        INDIA,
        PAKISTAN,
        AUSTRALIA,
        ENGLAND,
        WESTINDIES,
        SRILANKA,
        BANGLADESH,
        NEWZEALAND,
        SOUTHAFRICA,
        IRELAND,
        ZIMBABWE,
        OMAN,
        HONGKONG,
        AFGHANISTAN,
        NETHERLANDS,
        SCOTLAND
    };

    // Use this for initialization
    void Awake()
    {
        instance = this;
        // Awake runs only on an active GameObject, so the panel must start active in the scene; it
        // then hides itself until another script activates it.
        gameObject.SetActive(false);

    }
    void OnEnable()
    {
        GoogleAnalyticsV4.instance.LogScreen("Team Selection");
        // Each opening frees assets that are no longer referenced before it shows the banner.
        Resources.UnloadUnusedAssets();
        BannerAdManager.instance.ShowBannerAd();
    }
    public void BackPressed()
    {
        // The method keeps running after its own GameObject is deactivated, so the sound, banner
        // and menu steps still execute.
        gameObject.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();
        BannerAdManager.instance.HideBannerAd();
        if (!mainMenu.activeSelf)
        {
            mainMenu.SetActive(true);
        }
    }

    void Update()
    {
        // Update runs only while this panel is active, so the flag is forced true on every frame
        // the picker is on screen, overriding any other script that clears it in between.
        BannerAdManager.instance.isShowingBannerAds = true;// dont remove the coin button appearance from main menu
    }

    /// <summary>
    /// Here and in TeamSelected_Pakistan, currentTeam is assigned after gameModeSelection is
    /// activated, so any OnEnable on that panel still sees the previous team; the other handlers
    /// assign the team first.
    /// </summary>
    public void TeamSelected_India()
    {
        gameObject.SetActive(false);
        gameModeSelection.SetActive(true);
        currentTeam = TEAM.INDIA;
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "INDIA", "",0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Pakistan()
    {
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        currentTeam = TEAM.PAKISTAN;
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "PAKISTAN", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Australia()
    {
        currentTeam = TEAM.AUSTRALIA;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "AUSTRALIA", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_England()
    {
        currentTeam = TEAM.ENGLAND;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "ENGLAND", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_WESTINDIES()
    {
        currentTeam = TEAM.WESTINDIES;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "WESTINDIES", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Srilanka()
    {
        currentTeam = TEAM.SRILANKA;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "SRILANKA", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Bangladesh()
    {
        currentTeam = TEAM.BANGLADESH;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "BANGLADESH", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Newzealand()
    {
        currentTeam = TEAM.NEWZEALAND;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "NEWZEALAND", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_SouthAfrica()
    {
        currentTeam = TEAM.SOUTHAFRICA;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "SOUTHAFRICA", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Ireland()
    {
        currentTeam = TEAM.IRELAND;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "IRELAND", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Zimbabwe()
    {
        currentTeam = TEAM.ZIMBABWE;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "ZIMBABWE", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Oman()
    {
        currentTeam = TEAM.OMAN;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "OMAN", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Hongkong()
    {
        currentTeam = TEAM.HONGKONG;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        // This event label is "Hongkong", not the upper-case enum name that the other handlers
        // send.
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "Hongkong", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Afghanistan()
    {
        currentTeam = TEAM.AFGHANISTAN;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "AFGHANISTAN", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void TeamSelected_Netherlands()
    {
        currentTeam = TEAM.NETHERLANDS;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "NETHERLANDS", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }
    public void TeamSelected_Scotland()
    {
        currentTeam = TEAM.SCOTLAND;
        gameModeSelection.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("TeamSelection", "SCOTLAND", "", 0);
        SoundManager.instance.PlayButtonClickSFX();
    }
}
