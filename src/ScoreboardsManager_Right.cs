/*
 * A MonoBehaviour whose Start, OnEnable and Update are all empty.
 */
using UnityEngine;

public class ScoreboardsManager_Right : MonoBehaviour
{
	void Start ()
	{
	}

	void OnEnable ()
	{
	
	}
	
	void Update ()
	{
	}
}
