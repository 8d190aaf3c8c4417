/*
 * Has an empty click handler, so clicking its object does nothing.
 */
using UnityEngine;

public class Lamp : MonoBehaviour {
	
	void OnMouseDown() {
		
	}
	
}
