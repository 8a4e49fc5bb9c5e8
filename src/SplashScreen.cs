/*
 * Keeps the screen awake, targets 60 fps and holds the splash for up to about ten seconds waiting
 * for an interstitial ad. It loads MainScene only if no ad was shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    public Image splashCanvas;
    public Text loadingText;

	// Use this for initialization
	void Start ()
    {        
        StartCoroutine(LoadMainScene());

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
	}

    int i = 0;
    IEnumerator LoadMainScene()
    {
        bool isAdShown = false;
        // Polled once a second. Once the ad is shown, setting i to 100 ends the loop, and
        // MainScene is then not loaded here.
        while (i < 10)
        {
            yield return new WaitForSeconds(1);
            i++;
            if (GeneralManager.instance.IsInterstitialAdLoaded())
            {
                Debug.Log("splashCanvas made deactivate");
                GeneralManager.instance.ShowInterstitial(true);
                isAdShown = true;
                i = 100;//so that we dont execute load level below
            }
        }
        if (!isAdShown)
        {
            Application.LoadLevel("MainScene");
        }
    }
	// Update is called once per frame
	void Update ()
    {
	    
	}
}
