/*
 * Shows a downloaded custom ad image on the AdViewPanel object and handles its two outcomes.
 * IsMyAdReady checks the network, the image held by GeneralManager and two stored PlayerPrefs
 * links. ShowMyAd fills and shows the panel. MyAdClicked or MyAdCancelled then hides it, logs an
 * analytics event and hands control back through ShowNextStateAfterAd.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyCustomAdManager : MonoBehaviour {

	[HideInInspector]
	public Image myAdView;
	
	public static MyCustomAdManager instance = null;

	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad(this);
	}

	// Use this for initialization
	void Start () {
	}

	public void ShowMyAd ()
	{
		if (GeneralManager.instance.myAdDownloadedImage != null) 
		{
			// The panel is found by name on each call, and child 0 is turned on together with the
			// Image.
			myAdView = GameObject.Find("AdViewPanel").GetComponent<Image>();
			GameObject.Find ("AdViewPanel").transform.GetChild (0).gameObject.SetActive (true);
			myAdView.enabled = true;

			// The sprite covers the whole texture, with its pivot at the bottom-left corner (0,0).
			Sprite s = Sprite.Create(GeneralManager.instance.myAdDownloadedImage, 
			                  new Rect(0,0,GeneralManager.instance.myAdDownloadedImage.width, GeneralManager.instance.myAdDownloadedImage.height), new Vector2(0,0));
			myAdView.sprite = s;
			GoogleAnalyticsV4.instance.LogScreen ("MyCustomAd");
		}
	}

	public bool IsMyAdReady()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) 
		{
			if (GeneralManager.instance.myAdDownloadedImage != null &&
			    PlayerPrefs.HasKey("MyAdImageLink") &&
			    PlayerPrefs.HasKey("MyAdNavigateLink")) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Needs ShowMyAd to have run first, since it uses myAdView.
	/// </summary>
	public void MyAdCancelled()
	{
		myAdView.enabled = false;
		myAdView = null;
		GameObject.Find ("AdViewPanel").transform.GetChild (0).gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent("MyCustomAdEvent", "Cancelled", string.Empty , 0);
		GeneralManager.instance.ShowNextStateAfterAd ();
	}

	public void MyAdClicked()
	{
		Application.OpenURL (PlayerPrefs.GetString ("MyAdNavigateLink"));
		myAdView.enabled = false;
		myAdView = null;
		GameObject.Find ("AdViewPanel").transform.GetChild (0).gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent("MyCustomAdEvent", "Clicked", string.Empty , 0);
		GeneralManager.instance.ShowNextStateAfterAd ();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
