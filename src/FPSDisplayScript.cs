using UnityEngine;

public class FPSDisplayScript : MonoBehaviour {

	private float timeA;
	public int fps;
	public int lastFPS;
	public GUIStyle textStyle;

	// Use this for initialization
	void Start () {
		timeA = Time.timeSinceLevelLoad;
		// Kept across scene loads, though timing uses time since the current scene loaded.
		DontDestroyOnLoad (this);
	}
	
	// Update is called once per frame
	void Update () {
		// Counts frames for about one second, then shows the count; the +1 includes the frame that
		// closes the window.
		if (Time.timeSinceLevelLoad - timeA <= 1) {
			fps++;
		}
		else
		{
			lastFPS = fps+1;
			timeA = Time.timeSinceLevelLoad;
			fps = 0;
		}
	}
	
	void OnGUI(){
		GUI.Label( new Rect(50,100,30,30),string.Empty + lastFPS);
	}
}
