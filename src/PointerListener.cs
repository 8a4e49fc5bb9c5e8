/*
 * Logs its object's name when a pointer is released over it; presses do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public void OnPointerDown(PointerEventData eventData){
	}
	public void OnPointerUp(PointerEventData eventData){
		Debug.Log ("OnPoointerUp:" + gameObject.name);
	}
}
