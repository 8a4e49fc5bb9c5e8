using UnityEngine;

public class RotateDot : MonoBehaviour {
		private bool shouldRotate;
		private Vector3 angle;
		// Use this for initialization
		void Start () {
				angle = transform.eulerAngles;
		}

		void OnEnable () {
#if UNITY_ANDROID
				int randomChance = Random.Range(1,100);
				if (randomChance < 50) shouldRotate = true;
				else shouldRotate = false;
#else
				shouldRotate = false;
#endif
		}

		// Update is called once per frame
		void Update () {
				if (shouldRotate)
				{
						angle.z += Time.smoothDeltaTime * 70;
						transform.eulerAngles = angle;
				}
	
		}
}
