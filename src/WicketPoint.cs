/*
 * Wicket target that pulses in scale and, when a player ball moving after a hit enters its
 * trigger, marks the user out. Start fits the BoxCollider to the image rect; a hit plays a
 * punch-and-slide animation and then deactivates the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WicketPoint : MonoBehaviour
{
    public Image image;

    void OnEnable()
    {
    }

    IEnumerator ShowAnimation()
    {
        iTween.PunchScale(gameObject, iTween.Hash("x", 1.5f, "y", 1.5f, "z", 1.5f,
            "time", 0.5f));
        yield return new WaitForSeconds(0.6f);
        // Shifts 40 units along its own x axis and back, only to read the shifted local position
        // as the slide target.
        this.transform.Translate(40, 0, 0);
        Vector3 nextPos = this.transform.localPosition;
        this.transform.Translate(-40, 0, 0);

        iTween.MoveTo(gameObject, iTween.Hash("position", nextPos, "time", 1.0,
            "isLocal", true, "easetype", iTween.EaseType.easeInOutBack));
        yield return new WaitForSeconds(1.1f);
        gameObject.SetActive(false);
    }

    void Start()
    {
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        boxCollider.size = new Vector3(image.rectTransform.rect.width,
            image.rectTransform.rect.height, 1.0f);
        boxCollider.center = image.rectTransform.rect.center;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("PlayerBall"))
        {
            if (BallManager.instance.currentBallLeft.ballState != BallManager.BallState.MOVING_AFTER_HIT)
            {
                return;
            }
            StartCoroutine(ShowAnimation());
            GameManager.instance.ShowIngameNotification("You are out", 2f);
            BallManager.instance.currentBallLeft.UserOut();
        }
    }

    void Update()
    {
        // At t=0.5 s, PingPong returns 0.25 (scale 1.25), and at t=1 s it is back to 0, so one
        // pulse lasts a second.
        float scale = 1 + Mathf.PingPong(Time.time * 0.5f, 0.25f);
        gameObject.transform.localScale = new Vector3(scale, scale, scale);
    }
}
