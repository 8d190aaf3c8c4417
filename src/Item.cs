/*
 * Clickable scene item that sends its itemId to GameManager.collectItem.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	
	
	public int itemId;
	
	void OnMouseDown() {
		Debug.Log("item collected: "+itemId);
		GameManager.instance.collectItem(itemId);
	}
}
