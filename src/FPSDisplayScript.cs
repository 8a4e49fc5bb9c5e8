using UnityEngine;

public class FPSDisplayScript : MonoBehaviour {

	private float timeA;
	public int fps;
	public int lastFPS;
	public GUIStyle textStyle;

	// Use this for initialization
	void Start () {
		timeA = Time.time;
		// Kept across scene loads; timing uses the time since the game started.
		DontDestroyOnLoad (this);
	}
	
	// Update is called once per frame
	void Update () {
		// Counts frames for about one second, then shows the count; the +1 includes the frame that
		// closes the window.
		if (Time.time - timeA <= 1) {
			fps++;
		}
		else
		{
			lastFPS = fps+1;
			timeA = Time.time;
			fps = 0;
		}
	}
	
	void OnGUI(){
		GUI.Label( new Rect(50,100,30,30),string.Empty + lastFPS);
	}
}
