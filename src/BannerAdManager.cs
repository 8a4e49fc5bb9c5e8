/*
 * Keeps one banner ad view across scene loads and tracks whether banners should show. A coroutine
 * started in Awake polls that flag, calling LoadBannerAd every 30 seconds while it is set and
 * disposing the view once it is cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Collections.Generic;
using AudienceNetwork;

public class BannerAdManager : MonoBehaviour
{

    private AdView adView;
    [HideInInspector]
    public bool isShowingBannerAds;

    public static BannerAdManager instance = null;

    // Use this for initialization
    void Awake()
    {

        instance = this;
        DontDestroyOnLoad(this);
        StartCoroutine(RefreshBannerAd());
    }

    public void ShowBannerAd()
    {
        isShowingBannerAds = true;
    }

    public void HideBannerAd()
    {
        isShowingBannerAds = false;
        // Disposing here at once avoids waiting for the next poll of RefreshBannerAd.
        Dispose();
    }

    public void LoadBannerAd()
    {
    }


    IEnumerator RefreshBannerAd()
    {

        yield return new WaitForSeconds(5f);

        // Each pass yields at least one frame, so the endless loop does not block the game.
        while (true)
        {

            if (isShowingBannerAds)
            {

                LoadBannerAd();

                yield return new WaitForSeconds(30f);

            }
            else if (adView != null)
            {
                adView.Dispose();
                adView = null;
            }


            yield return null;
        }


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Dispose()
    {

        if (adView)
        {
            adView.Dispose();
            adView = null;
        }
    }

    void OnDestroy()
    {
        if (adView)
        {
            adView.Dispose();
        }
        Debug.Log("AdViewTest was destroyed!");
    }
}
