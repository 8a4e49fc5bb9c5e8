/*
 * Places this object once at start at the batsman's x constant and the batsman's height, 14 units
 * lower on z.
 */
using UnityEngine;

public class LightInit : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        gameObject.transform.localPosition = new Vector3(GameManager.instance.BATSMAN_X_POS, BatsManManager.instance.batsman.transform.localPosition.y, BatsManManager.instance.batsman.transform.localPosition.z - 14f);
    }

    void Update ()
    {
    }
}
