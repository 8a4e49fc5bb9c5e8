/*
 * Settings panel that toggles the music and sound-effect flags stored in PlayerPrefs under MUSIC
 * and SFX, where a missing key counts as 1. Each toggle flips the stored value, then asks
 * GameManager's isMusicEnabled or isSFXEnabled which icon to show. Toggling music also starts or
 * stops the menu music. OnEnable syncs the icons whenever the panel opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
	public Image musicTick;
	public Image musicCross;
	public Image sfxTick;
	public Image sfxCross;


	public static SettingsManager instance = null;

	void Awake ()
	{
		instance = this;
	}

	void OnEnable ()
	{
		if (GameManager.instance.isMusicEnabled ()) {
			musicTick.enabled = true;
			musicCross.enabled = false;
		} else {
			musicTick.enabled = false;
			musicCross.enabled = true;
		}

		if (GameManager.instance.isSFXEnabled ()) {
			sfxTick.enabled = true;
			sfxCross.enabled = false;
		} else {
			sfxTick.enabled = false;
			sfxCross.enabled = true;
		}
	}

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}


	public void MusicButtonToggled ()
	{
		// Any stored value other than 1 is treated as off and becomes 1.
		if (PlayerPrefs.GetInt ("MUSIC", 1) == 1) {
			PlayerPrefs.SetInt ("MUSIC", 0);
		} else {
			PlayerPrefs.SetInt ("MUSIC", 1);
		}

		if (GameManager.instance.isMusicEnabled ()) {
			musicTick.enabled = true;
			musicCross.enabled = false;
			SoundManager.instance.PlayMainMenuMusic ();
		} else {
			musicTick.enabled = false;
			musicCross.enabled = true;
			SoundManager.instance.StopMainMenuMusic ();
		}

		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void SFXButtonToggled ()
	{
		// Same flip as for music: an unset key reads as 1 and becomes 0.
		if (PlayerPrefs.GetInt ("SFX", 1) == 1) {
			PlayerPrefs.SetInt ("SFX", 0);
		} else {
			PlayerPrefs.SetInt ("SFX", 1);
		}

		if (GameManager.instance.isSFXEnabled ()) {
			sfxTick.enabled = true;
			sfxCross.enabled = false;
		} else {
			sfxTick.enabled = false;
			sfxCross.enabled = true;
		}

		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void SettingsBackButtonPressed ()
	{
		this.gameObject.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
	}
}
