using UnityEngine;
using System;

/// <summary>
/// Class holding refernce to most of the textures used in Reporter
/// </summary>
[Serializable]
public class Images
{
	/// <summary>
	/// Texture used to mark the Clear button.
	/// </summary>
	public Texture2D clearImage;

	/// <summary>
	/// Texture used to mark the Collapse button.
	/// </summary>
	public Texture2D collapseImage;

	/// <summary>
	/// Texture used to mark the ClearOnNewScene button.
	/// </summary>
	public Texture2D clearOnNewSceneImage;

	/// <summary>
	/// Texture used to mark the ShowTime button.
	/// </summary>
	public Texture2D showTimeImage;

	/// <summary>
	/// Texture used to mark the ShowScene button.
	/// </summary>
	public Texture2D showSceneImage;

	/// <summary>
	/// Texture used to mark the User label
	/// </summary>
	public Texture2D userImage;

	/// <summary>
	/// Texture used to mark the ShowMemory button.
	/// </summary>
	public Texture2D showMemoryImage;

	/// <summary>
	/// Texture used to mark the Software label.
	/// </summary>
	public Texture2D softwareImage;

	/// <summary>
	/// Texture used to mark the Date label.
	/// </summary>
	public Texture2D dateImage;

	/// <summary>
	/// Texture used to mark the ShowFps button.
	/// </summary>
	public Texture2D showFpsImage;

	/// <summary>
	/// Texture used to mark the ShowGraph button.
	/// </summary>
	public Texture2D showGraphImage;

	/// <summary>
	/// Texture used to mark FpsGraph.
	/// </summary>
	public Texture2D graphImage;

	/// <summary>
	/// Texture used to mark the Info label.
	/// </summary>
	public Texture2D infoImage;

	/// <summary>
	/// Texture used to mark the Search Field.
	/// </summary>
	public Texture2D searchImage;

	/// <summary>
	/// Texture used to mark the Close button.
	/// </summary>
	public Texture2D closeImage;

	/// <summary>
	/// Texture used to mark the BuildFrom label.
	/// </summary>
	public Texture2D buildFromImage;

	/// <summary>
	/// Texture used to mark the System Info button.
	/// </summary>
	public Texture2D systemInfoImage;

	/// <summary>
	/// Texture used to mark the Graphics Info button.
	/// </summary>
	public Texture2D graphicsInfoImage;

	/// <summary>
	/// Texture used to mark the Back button.
	/// </summary>
	public Texture2D backImage;

	/// <summary>
	/// Texture used to mark the Camera button.
	/// </summary>
	public Texture2D cameraImage;

	/// <summary>
	/// Texture used to mark the Log log type.
	/// </summary>
	public Texture2D logImage;
	
	/// <summary>
	/// Texture used to mark the Warning log type.
	/// </summary>
	public Texture2D warningImage;
	
	/// <summary>
	/// Texture used to mark the Error log type.
	/// </summary>
	public Texture2D errorImage;

	/// <summary>
	/// Texture used to mark the two bars in the GraperButton
	/// </summary>
	public Texture2D barImage;

	/// <summary>
	///  Texture used to mark the clicked buttons in Graper 
	/// </summary>
	public Texture2D button_activeImage;

	/// <summary>
	/// Texture used to Mark even logs
	/// </summary>
	public Texture2D even_logImage;
	
	/// <summary>
	/// Texture used to Mark Odd logs
	/// </summary>
	public Texture2D odd_logImage;
	
	
	/// <summary>
	/// Texture used to Mark selected log.
	/// </summary>
	public Texture2D selectedImage;
	
	//GUISkin that changes scrollers width/height
	public GUISkin reporterScrollerSkin;
};
