/*
 * Drains this Image's fillAmount from 1 to 0 over a fixed time per power-up type, tinting it from
 * green to red. When empty, it clears that power-up's GameManager state and deactivates its own
 * GameObject. OnEnable refills the bar, so re-enabling the object starts a new countdown. Nothing
 * drains while GameManager reports the game paused.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Not the same code as "ProgressBarManager.cs", this class is used to setup progressbar tr.
/// </summary>
public class PowerUpProgressbar : MonoBehaviour
{
	public GameManager.PowerUpType powerUpType;
	Image fillImage;
	float j = 0.0f;

	void Start ()
	{
	}
	
	void OnEnable ()
	{
		fillImage = this.GetComponent<Image> ();
		fillImage.fillAmount = 1.0f;
		j = 0.0f;
	}

	void Update ()
	{
		if (GameManager.instance.isGamePaused)
			return;


		switch (powerUpType) {
		case GameManager.PowerUpType.POWERUP_NOWICKETS:
			// j grows by deltaTime/40 each frame, so the bar empties after about 40 seconds of
			// unpaused play; at 20 s, j is 0.5, fill is 0.5 and the color is halfway.
			j = j + Time.deltaTime * 1 / 40;
			fillImage.fillAmount = 1.0f - j;
			fillImage.color = Color.Lerp (Color.green, Color.red, j);
			if (fillImage.fillAmount <= 0.0f) {
				fillImage.fillAmount = 1.0f;
				j = 0.0f;
				if (GameManager.instance.isNoWicketActive) { //turn back to wickets
					GameManager.instance.stumps.SetActive (true);
					GameManager.instance.stumpsToBeDown.SetActive (true);
					GameManager.instance.stumpsToBeDown1.SetActive (true);
					GameManager.instance.isNoWicketActive = false;
				}
				this.gameObject.SetActive (false);
			}
			break;
		case GameManager.PowerUpType.POWERUP_SPRINGBAT:
			j = j + Time.deltaTime * 1 / 40;
			fillImage.fillAmount = 1.0f - j;
			fillImage.color = Color.Lerp (Color.green, Color.red, j);
			if (fillImage.fillAmount <= 0.0f) {
				fillImage.fillAmount = 1.0f;
				j = 0.0f;
				if (GameManager.instance.isSpringBatActive) { //turn back to normal bat
					GameManager.instance.isSpringBatActive = false;
					// GameObject.Find only returns active objects, so the bat object must still be
					// active when this runs.
					GameObject.Find ("BigBat").SetActive (false);
				}
				this.gameObject.SetActive (false);
			}
			break;
		case GameManager.PowerUpType.POWERUP_MULTIPLIER:
			// The divisor of 30 makes the multiplier bar last about 30 seconds.
			j = j + Time.deltaTime * 1 / 30;
			fillImage.fillAmount = 1.0f - j;
			fillImage.color = Color.Lerp (Color.green, Color.red, j);
			if (fillImage.fillAmount <= 0.0f) {
				fillImage.fillAmount = 1.0f;
				j = 0.0f;
				if (GameManager.instance.is2XMultiplierActive) {
					GameManager.instance.is2XMultiplierActive = false;
				}
				this.gameObject.SetActive (false);
			}
			break;
		}
	}
}
