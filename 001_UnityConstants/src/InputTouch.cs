/*
 * Forwards pointer events on this element to a ControllerLook. A press disables that component,
 * sets its UseAnotherUpdate flag and calls FindFingerID. A drag calls TouchUpdate, and a release
 * calls TouchDeactive.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TalteBex;

public class InputTouch : CacheBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	public ControllerLook controllerLook;

	public void OnDrag(PointerEventData eventData)
	{
		controllerLook.TouchUpdate();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if(controllerLook.enabled)
		{
			controllerLook.enabled = false;
		}
		if(!controllerLook.UseAnotherUpdate)
			controllerLook.UseAnotherUpdate = true;
		controllerLook.FindFingerID();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		controllerLook.TouchDeactive();
	}
}
