/*
 * Animates one burst particle image from ParticlesManager.burstPos. OnEnable places the image and
 * runs Init, which picks a random direction by the manager's burstDir, picks a random speed and
 * turns fading on. FixedUpdate then runs one UpdateParticle step per physics tick, moving, fading
 * and spinning the image. When the alpha counter runs out, the particle deactivates itself and
 * sets isBurstOver.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Particle : MonoBehaviour {

	private bool isMoving = false;
	private Vector3 dir = Vector3.zero;
	private float burstSpeed = 5;
	private bool isFadingOut = false;
	private int counter;
	private int counterDecrementer;
	private Vector3 finalDir;

	public Image image;

	private float rotationAmount;

	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
	}

	void OnEnable()
	{
		rotationAmount = Random.Range(5,15);
		image.rectTransform.position = ParticlesManager.instance.burstPos;
		StartCoroutine (Init());
	}

	void OnDisable()
	{
		isMoving = false;
		counter = 0;
		StopCoroutine (UpdateParticle());
		gameObject.SetActive (false);
	}

	private float decrementFactor;

	IEnumerator Init()
	{
		isFadingOut = false;
		isMoving = true;

		counter = 100;

		ParticlesManager.instance.particleCounter++;

		if(ParticlesManager.instance.burstDir == ParticlesManager.PartclesBurstDir.UPWARDS_DOWNWADS_BOTH)
		{
			// Integer Random.Range excludes its maximum, so these components run from -10 to 9. If
			// both come out zero, dir stays zero after normalising and the particle fades in
			// place.
			dir = new Vector3(Random.Range(-10,10),Random.Range(-10,10),0);//both ways
		}
		else if(ParticlesManager.instance.burstDir == ParticlesManager.PartclesBurstDir.DOWNWARDS_ONLY)
		{
			dir = new Vector3(Random.Range(-10,10),Random.Range(-10,1),0);//down ways
		}
		else if(ParticlesManager.instance.burstDir == ParticlesManager.PartclesBurstDir.UPWARDS_ONLY)
		{
			dir = new Vector3(Random.Range(-10,10),Random.Range(1,10),0);//up ways
		}
		else if(ParticlesManager.instance.burstDir == ParticlesManager.PartclesBurstDir.RIGHT_ONLY)
		{
			dir = new Vector3(Random.Range(1,10),Random.Range(-10,10),0);//right ways
		}
		else if(ParticlesManager.instance.burstDir == ParticlesManager.PartclesBurstDir.LEFT_ONLY)
		{
			dir = new Vector3(Random.Range(-1,-10),Random.Range(-10,10),0);//left ways
		}

		dir.Normalize();
		// Speed is an integer from 2 to 34, and each step removes a hundredth of this starting
		// value.
		burstSpeed = Random.Range(2,35);
		decrementFactor = burstSpeed/100f;

		StartCoroutine(StartFadeOut());
		counterDecrementer = 0;
		yield return null;
	}

	IEnumerator StartFadeOut()
	{
		isFadingOut = true;
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator UpdateParticle()
	{
		if(isMoving){
			// Step length scales with counter as well as burstSpeed, so motion slows as the image
			// fades.
			finalDir = dir*burstSpeed*counter/100f;
			image.rectTransform.position += finalDir;

			if(burstSpeed > decrementFactor)
				burstSpeed-= decrementFactor;

			if(isFadingOut){
				Color currentColor = new Color(image.color.r,image.color.g,image.color.b,counter/100f);
				image.color = currentColor;
				
				// Counter starts at 100 and drops by 2, so alpha steps 1.0, 0.98 and onward, and
				// the particle finishes after 50 fading steps.
				counter-= 2;
				if(counter <= 0)
				{
					isFadingOut = false;
					isMoving = false;
					gameObject.SetActive(false);
					ParticlesManager.instance.isBurstOver = true;
				}


				if(rotationAmount >= 0.1f)
				{
					rotationAmount-=0.1f;
					gameObject.transform.Rotate(new Vector3(0,0,rotationAmount));
				}
			}
		}
		yield return null;
	}

	void FixedUpdate()
	{
		StartCoroutine (UpdateParticle());
	}
}
