/*
 * Inventory button that passes its itemId to GameManager.useButtonFromInventory when clicked.
 */
using UnityEngine;

public class UseButton : MonoBehaviour {
	
	public int itemId;
	
	void OnMouseDown() {
		GameManager.instance.useButtonFromInventory(itemId);
	}
	
}
