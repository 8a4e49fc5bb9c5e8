/*
 * Forwards the ad panel's click and cancel actions to the MyCustomAdManager singleton, and hides
 * its own Image at start until that manager shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyAdViewPanel : MonoBehaviour {

	private Image adImage;

	// Use this for initialization
	void Start () {
		adImage = GetComponent<Image>();
		adImage.enabled = false;
	}
	
	public void MyAdClicked()
	{
		MyCustomAdManager.instance.MyAdClicked();
	}

	public void MyAdCancelled()
	{
		MyCustomAdManager.instance.MyAdCancelled();
	}

	void OnDisable () {
	}

	void OnEnable () {
	}

	void Update () {
	}
}
