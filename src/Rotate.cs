using UnityEngine;

public class Rotate : MonoBehaviour {
	private Vector3 angle;
	// Use this for initialization
	void Start () {
		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
	
		// 70 degrees per second about z, about 1.17 per frame at 60 fps.
		angle.z += Time.smoothDeltaTime * 70;
		transform.eulerAngles = angle;
	}
}
