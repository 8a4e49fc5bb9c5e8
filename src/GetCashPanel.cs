/*
 * Drives the cash shop panel. On enable it fills six coin-pack price and title labels from the
 * store manager, and each buy button forwards to the matching store call and logs an analytics
 * event. Every frame it refreshes the cash total and shows the indicator while a rewarded video is
 * loaded. The remaining buttons play a rewarded video for cash, share or invite through
 * GeneralManager, or close the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetCashPanel : MonoBehaviour
{

    public Text TotalCash;
    public Text CashPack20000PriceText;
    public Text CashPack30000PriceText;
    public Text CashPack40000PriceText;
    public Text CashPack50000PriceText;
    public Text CashPack75000PriceText;
    public Text CashPack100000PriceText;

    public Text CashPack20000TitleText;
    public Text CashPack30000TitleText;
    public Text CashPack40000TitleText;
    public Text CashPack50000TitleText;
    public Text CashPack75000TitleText;
    public Text CashPack100000TitleText;

    /// <summary>
    /// Shown only while a rewarded video is loaded; Update sets it every frame.
    /// </summary>
    public GameObject indicator;

    /// <summary>
    /// Labels are filled only if the store is already initialised. Otherwise they keep the text the
    /// scene gave them, and they are not refilled if the store finishes while the panel stays open.
    /// </summary>
    void OnEnable()
    {
        GoogleAnalyticsV4.instance.LogScreen("GetCashPanel");

        if (StoreManager.instance.isInitialised)
        {
                CashPack20000PriceText.text = StoreManager.instance.iap_CoinPack1_Cost;

                CashPack20000TitleText.text = StoreManager.instance.iap_CoinPack1_Title;

                CashPack30000PriceText.text = StoreManager.instance.iap_CoinPack2_Cost;

                CashPack30000TitleText.text = StoreManager.instance.iap_CoinPack2_Title;

                CashPack40000PriceText.text = StoreManager.instance.iap_CoinPack3_Cost;

                CashPack40000TitleText.text = StoreManager.instance.iap_CoinPack3_Title;

                CashPack50000PriceText.text = StoreManager.instance.iap_CoinPack4_Cost;

                CashPack50000TitleText.text = StoreManager.instance.iap_CoinPack4_Title;

                CashPack75000PriceText.text = StoreManager.instance.iap_CoinPack5_Cost;

                CashPack75000TitleText.text = StoreManager.instance.iap_CoinPack5_Title;

                CashPack100000PriceText.text = StoreManager.instance.iap_CoinPack6_Cost;

                CashPack100000TitleText.text = StoreManager.instance.iap_CoinPack6_Title;
        }
    }

    /// <summary>
    /// The buy buttons map in order to coin packs 1 to 6; StoreManager handles the purchase itself.
    /// </summary>
    public void CashPack20000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack1_Pressed();
        GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack20000_Pressed", string.Empty, 0L);
    }

    public void CashPack30000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack2_Pressed();
        GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack30000_Pressed", string.Empty, 0L);
    }

    public void CashPack40000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack3_Pressed();
        GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack40000_Pressed", string.Empty, 0L);
    }

    public void CashPack50000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack4_Pressed();
        GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack50000_Pressed", string.Empty, 0L);
    }

    public void CashPack75000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack5_Pressed();
        GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack750000_Pressed", string.Empty, 0L);
    }

    public void CashPack100000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack6_Pressed();
        GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack100000_Pressed", string.Empty, 0L);
    }

    void OnDisable()
    {

    }

    /// <summary>
    /// Polled every frame, so cash changes from purchases or rewards show without reopening the
    /// panel.
    /// </summary>
    void Update()
    {
        TotalCash.text = GeneralManager.instance.GetTotalCash().ToString();

        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            indicator.SetActive(true);
        }
        else
        {
            indicator.SetActive(false);
        }
    }

    /// <summary>
    /// With a loaded video it plays one using the cash reward type. Otherwise it logs whether the
    /// device had a network and shows a two-second notice.
    /// </summary>
    public void WatchAndEarnPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
        GoogleAnalyticsV4.instance.LogEvent("GetCashPanel", "Watch&Earn", string.Empty, 0L);
        if (AdMob.instance.IsRewardedVideoLoaded() == true)
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.CASH);
            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "GetCashPanel", string.Empty, 0L);
        }
        else
        {
            if (GeneralManager.instance.IsInternetConnectionAvailable() == true)
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "GetCashPanel", string.Empty, 0L);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "GetCashPanel", string.Empty, 0L);
            }

            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2.0f);
        }
    }

    /// <summary>
    /// No mode flags are passed, so GeneralManager picks one of the two default share images at
    /// random.
    /// </summary>
    public void ShareOnFacebook()
    {
        SoundManager.instance.PlayButtonClickSFX();
        string message = "This is my invite. Join me here in Multiplayer 'Cricket Challenge T20 - Multiplayer' on iOS and Android.";
        GeneralManager.instance.ShareOnFacebook(message);
        GoogleAnalyticsV4.instance.LogEvent("GetCashPanel", "ShareFB", string.Empty, 0L);
    }

    public void InvitePeople()
    {
        SoundManager.instance.PlayButtonClickSFX();
        GeneralManager.instance.Invite();
        GoogleAnalyticsV4.instance.LogEvent("GetCashPanel", "InviteFB", string.Empty, 0L);
    }

    /// <summary>
    /// Only hides the panel; OnDisable has no cleanup to run.
    /// </summary>
    public void ReviveCancelPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
        GoogleAnalyticsV4.instance.LogEvent("GetCashPanel", "Cancel", string.Empty, 0L);
        gameObject.SetActive(false);
    }
}
