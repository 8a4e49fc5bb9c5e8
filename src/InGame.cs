using UnityEngine;

/// <summary>
/// Hides the pause menu every time play screens are shown, so a leftover pause menu never
/// reappears.
/// </summary>
public class InGame : MonoBehaviour
{
    public GameObject pauseMenulPanel;

    // Use this for initialization
    void OnEnable ()
    {
        pauseMenulPanel.SetActive(false);
    }
    void OnDisable()
    {
        
    }
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {

    }
}
