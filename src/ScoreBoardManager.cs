using UnityEngine;

/// <summary>
/// Shuffles the scoreboards @ pith middle which detect the colisions with ball and awards the points.
/// </summary>
public class ScoreBoardManager : MonoBehaviour
{
	public GameObject scoreBoardPanelRight1;
	public GameObject scoreBoardPanelRight2;
	public GameObject scoreBoardPanelRight3;

	public static ScoreBoardManager instance = null;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
	}

	public void ShuffleScoreBoardsRight ()
	{
		scoreBoardPanelRight1.SetActive (false);
		scoreBoardPanelRight2.SetActive (false);
		scoreBoardPanelRight3.SetActive (false);

		// With integer bounds this picks 1 to 299, so each of the three panels gets about a third.
		float randomNum = Random.Range (1, 300);

		if (randomNum < 100) {
			scoreBoardPanelRight1.SetActive (true);
		} else if (randomNum < 200) {
			scoreBoardPanelRight2.SetActive (true);
		} else if (randomNum < 300) {
			scoreBoardPanelRight3.SetActive (true);
		}


	}

	void Update ()
	{
	}
}
