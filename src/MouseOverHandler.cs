/*
 * Shows the linked text object while the cursor hovers, and hides it on exit or when this
 * component is disabled.
 */
using UnityEngine;

public class MouseOverHandler : MonoBehaviour {
	
	public GameObject textToTurnOn;
	
	
	void OnMouseOver() {
		textToTurnOn.SetActive(true);
	}
	
	void OnMouseExit() {
		textToTurnOn.SetActive(false);
	}
	
	
	void OnDisable() {
		if (textToTurnOn != null)
			textToTurnOn.SetActive(false);
	}
	
	
	
	
	

}
