/*
 * Watches touches during play and reports the first touch that begins outside the pause button to
 * DotsManager. The pause button's screen rectangle is worked out in Start from its RectTransform.
 * All input is ignored while the game is paused.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    [HideInInspector]
    private Vector3 firstPos;

    [HideInInspector]
    private Vector3 lastPos;

    private Vector2 pauseButtonLeftBottom;
    private RectTransform pauseButtonRectTransform;

    public static InputManager instance = null;

    [HideInInspector]
	public bool enableInputTaking = true;

	void Awake()
	{
		instance = this;
	}

    void Start ()
    {

        pauseButtonRectTransform = DotsManager.instance.pauseButton.GetComponent<RectTransform>();

        // Bottom-left corner taken as the centre minus half the size, e.g. a 40 by 20 button at
        // (100, 50) gives (80, 40).
        pauseButtonLeftBottom.x = pauseButtonRectTransform.position.x - pauseButtonRectTransform.rect.width / 2;
        pauseButtonLeftBottom.y = pauseButtonRectTransform.position.y - pauseButtonRectTransform.rect.height / 2;
    }

    /// <summary>
    /// Uses strict comparisons: with the corner above, only points with x between 80 and 120 and y
    /// between 40 and 60, both exclusive, count as hits.
    /// </summary>
    bool CheckForClickOnPauseButton(Vector2 mousePos)
    {
        // Checking for pause button click
        if (mousePos.x > pauseButtonLeftBottom.x)
        {
            if (mousePos.x < pauseButtonLeftBottom.x + pauseButtonRectTransform.rect.width)
            {
                if (mousePos.y > pauseButtonLeftBottom.y)
                {
                    if (mousePos.y < (pauseButtonLeftBottom.y + pauseButtonRectTransform.rect.height))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    void Update ()
    {

        if (GameManager.instance.isGamePaused)
        {
            return;
        }

        // For touch inputs
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                // Only a touch outside the button while isThisFirstClick is set clears the first
                // click. The flag is then dropped, so later touches skip this.
                if (!CheckForClickOnPauseButton(touch.position) && DotsManager.instance.isThisFirstClick)
                {
                    DotsManager.instance.ClearFirstClick();

                    DotsManager.instance.isThisFirstClick = false;
                }
            }
        }
    }
}
