using UnityEngine;

public class OpponentBatsmanSphereCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Only in offline play with no shot already running does the virtual batsman swing at an
	/// incoming ball.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(!MultiplayerManager.instance.isRealTimeMultiplayerOn && !MultiplayerManager.instance.IsPlayingAnyShot())
		{
			if(other.tag.Equals("OpponentBall"))
			{
				StartCoroutine(MultiplayerManager.instance.PlayRandomOpponentBatsmanShot());
			}
		}
	}
}
