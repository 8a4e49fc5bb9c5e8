using UnityEngine;

public class DummyBallForCollision : MonoBehaviour {

	BoxCollider box;
	UnityEngine.UI.Image image;

	// Use this for initialization
	void Start () {
		image = GetComponent<UnityEngine.UI.Image>();
		box = GetComponent<BoxCollider> ();
		// Sizes the box collider to the image rectangle, so collision matches the visible ball.
		box.size = new Vector3(image.rectTransform.rect.width, image.rectTransform.rect.height, 1);
		box.center  = image.rectTransform.rect.center;
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
