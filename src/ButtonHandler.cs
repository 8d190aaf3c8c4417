/*
 * Elevator floor button that turns red while hovered and white on exit, and on click asks
 * GameManager to travel to floorNumberOnButton.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour {
	
	public Renderer rend;
	public int floorNumberOnButton;
	
	void Start () {
		rend = GetComponent<Renderer>();
	}

	void Update () {
	
	}
	
	void OnMouseOver()
	{
		rend.material.color = Color.red;
	}
	
	void OnMouseExit()
	{
		rend.material.color = Color.white;
	}
	
	void OnMouseDown() {
		GameManager.instance.goToFloor(floorNumberOnButton);
	}
	
}
