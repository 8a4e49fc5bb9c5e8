/*
 * Pulses the object's scale from 1 to 1.5 and back, one full cycle every 20 seconds.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour
{

    void Start()
    {
    }

    void OnEnable()
    {
    }

    void Update()
    {
        float scale = 1 + Mathf.PingPong(Time.time * 0.05f, 0.5f);
        gameObject.transform.localScale=(new Vector3(scale, scale, scale));

    }
}
