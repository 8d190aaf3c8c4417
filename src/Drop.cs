/*
 * Loops a falling drop: it tweens local y to -0.44 after delay, then finished snaps back to the
 * start position and repeats the fall every 0.6 seconds.
 */
using UnityEngine;

public class Drop : MonoBehaviour {
	
	private Vector3 start;
	public float delay;

	void Start () {
		Debug.Log("start drop");
		start =  transform.localPosition;
		iTween.MoveTo(gameObject, iTween.Hash("y", -0.44f, "time", 1.2f, "delay", delay, "oncomplete", "finished", "islocal", true ));
	}
	
	public void finished() {
		transform.localPosition = start;
		iTween.MoveTo(gameObject, iTween.Hash("y", -0.44f, "time", 0.6f, "delay", 0, "oncomplete", "finished", "islocal", true ));
	}
}
