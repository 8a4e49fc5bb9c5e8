/*
 * A collectible on-screen power-up that the player's ball can hit after a shot. Start fits the
 * BoxCollider to the image rect. A hit by a ball in MOVING_AFTER_HIT plays a punch-and-slide
 * animation. For a cash pack, the hit also credits 2000 cash and marks the power-up active, so
 * repeat contacts are ignored until OnDisable clears the flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PowerUp : MonoBehaviour {

	public Image image;
	public GameManager.PowerUpType powerUpType;
	private bool isActive = false;

	void OnEnable()
	{

	}

	// Use this for initialization
	void Start () {

		BoxCollider collider = GetComponent<BoxCollider> ();
		collider.size = new Vector3 (image.rectTransform.rect.width, image.rectTransform.rect.height, 1);
		collider.center = image.rectTransform.rect.center;
		
	}

	void OnDisable()
	{
		SetActive(false);
	}

	void OnTriggerEnter(Collider collider)
	{
		if(  !collider.tag.Equals("PlayerBall") )return;
		if(isActive )
		{
			return;
		}
		if(BallManager.instance.currentBallLeft.ballState != BallManager.BallState.MOVING_AFTER_HIT){
			return;
		}

		StartCoroutine(ShowAnimation());

		if(powerUpType == GameManager.PowerUpType.POWERUP_CASHPACK)
		{
			GameManager.instance.ShowIngameNotification("Cash Pack credited", 2);
			SetActive(true);
			GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + 2000);
		}
	}

	IEnumerator ShowAnimation()
	{
		iTween.PunchScale(gameObject,iTween.Hash("x", 1.5f, "y",1.5f, "z", 1.5f,"time",0.5f));


		yield return new WaitForSeconds(0.6f);

		Vector3 startPos = transform.localPosition;
		// Translating out and back finds the local point 40 units along the object's own x axis
		// without leaving it moved.
		transform.Translate(40,0,0);
		Vector3 nextPos = transform.localPosition;
		transform.Translate(		-40        , 0,0);
		iTween.MoveTo(gameObject, iTween.Hash(  "position", nextPos , "time", 1d, "isLocal",true,"easetype",iTween.EaseType.easeInQuad));
		
		yield return new WaitForSeconds(1.1f);

		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return isActive;
	}

	public void SetActive(bool active)
	{
		isActive = active;
	}

	// Update is called once per frame
	void Update () {
		// PingPong keeps the scale between 1 and 1.25, with one full pulse per second.
		float value = 1+(Mathf.PingPong(Time.time*0.5f,0.25f)) ;
		gameObject.transform.localScale= new Vector3(value,value,value);
	}
}
