/*
 * Slides the two elevator door sprites apart and back together with iTween, and GameManager calls
 * it during each trip. Start records each door's starting position as its closed position, so the
 * doors must begin the scene closed. The open targets lie moveDistanceForDoors units outward on x.
 * Both tweens use GameManager's doorCloseTime as their duration, and the trip coroutine waits on
 * the same value.
 */
using UnityEngine;

public class DoorHandler : MonoBehaviour {
	
	public static DoorHandler instance = null;
	
	public SpriteRenderer elevatorLeftDoor;
	public SpriteRenderer elevatorRightDoor;
	
	private Vector3 mLeftClosed;
	private Vector3 mRightClosed;
	
	private Vector3 mLeftOpened;
	private Vector3 mRightOpened;
	
	float moveDistanceForDoors = 2.9f;



	void Awake ()
    {
        if (instance == null) {
            instance = this;
		} else if (instance != this ) {
			Destroy (gameObject);
		}
    }


	
	void Start () {
		
		// init doors
		elevatorLeftDoor.gameObject.SetActive(true);
		elevatorRightDoor.gameObject.SetActive(true);
		
		mLeftClosed = elevatorLeftDoor.transform.position;
		mRightClosed = elevatorRightDoor.transform.position;
		
		// Example: a left door closed at x=0 opens to x=-2.9, and a right door closed at x=1 opens
		// to x=3.9.
		mLeftOpened = new Vector3(mLeftClosed.x - moveDistanceForDoors, mLeftClosed.y, mLeftClosed.z);
		mRightOpened = new Vector3(mRightClosed.x + moveDistanceForDoors, mRightClosed.y, mRightClosed.z);
		
		
	}

	void Update () {
	
	}
	
	
	public void OpenDoors() {
	
		// Only the left door's tween names an oncomplete method, so one log line appears per open.
		iTween.MoveTo(elevatorLeftDoor.gameObject, iTween.Hash("x", mLeftClosed.x - moveDistanceForDoors, "time", GameManager.instance.doorCloseTime, "delay", 0, "oncomplete", "DoorOpened", "oncompletetarget", gameObject) );
		iTween.MoveTo(elevatorRightDoor.gameObject, iTween.Hash("x", mRightClosed.x + moveDistanceForDoors, "time", GameManager.instance.doorCloseTime, "delay", 0, "oncompletetarget", gameObject ));
		
	}
	
	public void DoorOpened() {
		Debug.Log("opened");
	}
	
	public void CloseDoors() {
		
		iTween.MoveTo(elevatorLeftDoor.gameObject, iTween.Hash("x", mLeftClosed.x, "time", GameManager.instance.doorCloseTime, "delay", 0, "oncomplete", "DoorClosed", "oncompletetarget", gameObject) );
		iTween.MoveTo(elevatorRightDoor.gameObject, iTween.Hash("x", mRightClosed.x, "time", GameManager.instance.doorCloseTime, "delay", 0, "oncompletetarget", gameObject ));
	}
	
	public void DoorClosed() {
		Debug.Log("closed");
	}
	
}
