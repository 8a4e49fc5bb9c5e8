/*
 * Shows a brief flash each time its GameObject is enabled: after a random delay of 0.1 to 0.6
 * seconds the image appears for 0.2 seconds, then the object disables itself so it can be enabled
 * again for the next flash.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraFlash : MonoBehaviour
{
  Image flashImage;

  void Awake()
  {
    flashImage = GetComponent<Image>();
    flashImage.enabled = false;
  }

  // Use this for initialization
  void Start()
  {
    
  }

  void OnEnable()
  {
    StartCoroutine(ShowFlashAnim());
  }

  /// <summary>
  /// Hides the image if the object is turned off mid-flash, because the coroutine stops with it and
  /// would not hide it.
  /// </summary>
  void OnDisable()
  {
    flashImage.enabled = false;
  }

  IEnumerator ShowFlashAnim()
  {
    float startDelay = Random.Range(0.1f,0.6f);
    yield return new WaitForSeconds(startDelay);
    flashImage.enabled = true;
    yield return new WaitForSeconds(0.2f);
    flashImage.enabled = false;
    gameObject.SetActive(false);
  }
  
  // Update is called once per frame
  void Update()
  {
  }
}
