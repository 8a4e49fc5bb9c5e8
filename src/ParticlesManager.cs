/*
 * Triggers a one-shot visual burst at a screen position. Burst first runs StartBurst, which stores
 * the position, mode and counter and activates either the plain particles or the star particles.
 * It then fades a pair of star images for a perfect hit, or a pair of circle images otherwise.
 * Particle objects read burstPos and burstDir from the singleton, increment particleCounter and
 * set isBurstOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ParticlesManager : MonoBehaviour {

	public GameObject[] particles;
	public GameObject[] particleStars;

	public bool isBurstOver = false;
	private List<Particle>particlesComponents;
	private List<RectTransform> particlesRectTransforms;
	[HideInInspector]
	public Vector3 burstPos;



	public static ParticlesManager instance = null;
	public enum PartclesBurstDir{RIGHT_ONLY,LEFT_ONLY,UPWARDS_ONLY,DOWNWARDS_ONLY,UPWARDS_DOWNWADS_BOTH};

	public PartclesBurstDir burstDir = ParticlesManager.PartclesBurstDir.UPWARDS_DOWNWADS_BOTH;

	public Image burstStar1;
	public Image burstStar2;

	public Image burstCircle1;
	public Image burstCircle2;

	[HideInInspector]
	public int particleCounter = 0;
	[HideInInspector]
	public bool isBurstMultiColor = false;


	void Awake()
	{
		instance = this;
		Debug.LogError("particles:" + gameObject.name);
		particlesComponents = new List<Particle>();

		burstStar1.enabled = false;
		burstStar2.enabled = false;
		burstCircle1.enabled = false;
		burstCircle2.enabled = false;
	}

	// Use this for initialization
	void Start () {
		for(int i = 0;i<particles.Length;i++)
		{
			particles[i].SetActive(false);
			// particleStars is indexed with the particles count, so it must hold at least as many
			// entries.
			particleStars[i].SetActive(false);
		}
	}

	IEnumerator StartBurst(Vector3 pos, bool isMultiColor, bool isThisPerfect)
	{
		// burstPos is written before any particle is activated, because particles read it in
		// OnEnable to place themselves.
		burstPos = pos;
		particleCounter = 0;
		isBurstMultiColor = isMultiColor;
		int i = 0;
		while(i < particles.Length)
		{
			if(!isThisPerfect){
				particles[i].SetActive(true);
			}
			else{
				particleStars[i].SetActive(true);
			}

			i++;
		}

		yield return null;

	}

	IEnumerator ShowCircle(Vector3 pos)
	{
		burstCircle1.enabled = true;
		burstCircle2.enabled = true;
		Color color1 = new Color(1,1,1,0.2f);
		burstCircle1.color = color1;
		burstCircle2.color = color1;

		burstCircle1.rectTransform.position = ParticlesManager.instance.burstPos;
		burstCircle2.rectTransform.position = ParticlesManager.instance.burstPos;

		
		// Alpha starts at 0.2 and falls 0.025 every 0.025 s, so the circles fade in about eight or
		// nine steps, roughly a fifth of a second, before being hidden.
		while(burstCircle1.color.a >= 0)
		{
			float currentAlpha = (burstCircle1.color.a - 0.025f);

			Color color = new Color(1,1,1,currentAlpha);
			burstCircle1.color = color;
			burstCircle2.color = color;
			
			yield return new WaitForSeconds(0.025f);
		}
		
		burstCircle1.enabled = false;
		burstCircle2.enabled = false;
	}

	IEnumerator ShowStar(Vector3 pos)
	{
		burstStar1.enabled = true;
		burstStar2.enabled = true;
		Color color1 = new Color(1,1,1,0.2f);
		burstStar1.color = color1;
		burstStar2.color = color1;

		burstStar1.rectTransform.position = ParticlesManager.instance.burstPos;
		burstStar2.rectTransform.position = ParticlesManager.instance.burstPos;

		
		// Same fade as the circles: from 0.2 alpha down past zero in 0.025 steps, then the stars
		// are hidden.
		while(burstStar1.color.a >= 0)
		{
			float currentAlpha = (burstStar1.color.a - 0.025f);

			Color color = new Color(1,1,1,currentAlpha);
			burstStar1.color = color;
			burstStar2.color = color;
			
			yield return new WaitForSeconds(0.025f);
		}
		
		burstStar1.enabled = false;
		burstStar2.enabled = false;
	}

	public void Burst(Vector3 pos, bool isMultiColor, bool isThisPerfect)
	{
		// StartCoroutine runs StartBurst up to its first yield immediately, so burstPos is already
		// set when ShowStar or ShowCircle place their images; their pos argument is not read.
		StartCoroutine(StartBurst(pos, isMultiColor, isThisPerfect));
		if(isThisPerfect){
			StartCoroutine(ShowStar(pos));
		}
		else{
			StartCoroutine(ShowCircle(pos));
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
