// Stands in for the Unity log viewer plug-in's Reporter component. OnGUI is not called by this
// engine (ReporterGUI, its only caller, is on no scene), so there is nothing to draw.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw() { }
}
