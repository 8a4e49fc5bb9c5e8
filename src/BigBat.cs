using UnityEngine;

/// <summary>
/// Follows the real bat each frame and forwards its trigger hits to the Bat on that object.
/// </summary>
public class BigBat : MonoBehaviour
{
	public Transform originalBatTransform;

	// Use this for initialization
	void Start()
	{

	}

	void OnEnable () 
	{
	}

	void OnTriggerEnter(Collider c)
	{
    Debug.LogError("OnTriggerEnter:"+c.gameObject.name);
    // Requires a Bat component on originalBatTransform.
    originalBatTransform.GetComponent<Bat>().MyOnTriggerEnter(c);
  }

	// Update is called once per frame
	void Update()
	{
		this.gameObject.transform.position = originalBatTransform.position;
		this.gameObject.transform.rotation = originalBatTransform.rotation;
	}
}
