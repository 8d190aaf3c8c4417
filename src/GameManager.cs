/*
 * Holds the central game state and flow: it moves the elevator between floors, swaps the active
 * room, shows character dialogue and tracks item and story flags. Clicks reach it through
 * ButtonHandler (goToFloor), Item (collectItem) and UseButton (useButtonFromInventory). A trip
 * runs as a coroutine that closes the doors, counts floors, loads the room, opens the doors and
 * sets that floor's dialogue, and elevatorIsCurrentlyMoving blocks new trips until it ends. Item
 * use depends on currentFloor and on flags set by earlier steps, so puzzles unlock in chains until
 * endgame is set and floor 9 plays the closing scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// ButtonHandler, Item, UseButton and DoorHandler reach this object through this static field,
	/// which Awake sets.
	/// </summary>
	public static GameManager instance = null;
	
	public DoorHandler doorHandler;
	
	/// <summary>
	/// Time in seconds, used both as the door tween duration in DoorHandler and as the waits around
	/// each trip, so changing it keeps the doors and the trip timing in step.
	/// </summary>
	public int doorCloseTime = 1;
	
	/// <summary>
	/// Starts at 0 and moves one step per second during a trip; item use checks it to decide what
	/// an item does.
	/// </summary>
	public int currentFloor;
	public Text currentFloorNumberText;
	
	/// <summary>
	/// True from goToFloor until the end of the trip coroutine, so floor clicks during a trip are
	/// ignored.
	/// </summary>
	public bool elevatorIsCurrentlyMoving;
	
	private GameObject currentLoadedFloor;
	/// <summary>
	/// Rooms are indexed by floor number minus one, so floor n uses floors[n-1], and LoadRoom keeps
	/// only one of them active.
	/// </summary>
	public List<GameObject> floors = new List<GameObject>();
	
	public Text spokenText;
	
	// buttons in lobby
	public GameObject floor1Button;
	public GameObject floor2Button;
	public GameObject floor3Button;
	
	// tier 2
	public GameObject floor6Button;
	public GameObject floor7Button;
	public GameObject floor8Button;
	public GameObject floor9Button;
	public GameObject floor10Button;
	public GameObject floor11Button;
	public GameObject floor6ButtonText;
	public GameObject floor7ButtonText;
	public GameObject floor8ButtonText;
	public GameObject floor9ButtonText;
	public GameObject floor10ButtonText;
	public GameObject floor11ButtonText;
	/// <summary>
	/// Hidden when the axe is used, at the same time the tier 2 floor buttons are shown.
	/// </summary>
	public GameObject tier2panel;
	
	//inventory
	public bool lampCollected;
	public GameObject lamp;
	public GameObject lampInventory;
	
	public GameObject wecker;
	public GameObject weckerInventory;
	public bool weckerCollected;
	
	public GameObject battery;
	public GameObject batteryInventory;
	public bool batteryCollecterd;
	public GameObject batteryInserted;
	
	public GameObject axe;
	public GameObject axeInventory;
	public bool axeCollecterd;
	
	public GameObject plane;
	public bool planeGone;
	
	public GameObject oil;
	public GameObject oilInventory;
	public bool oilCollecterd;
	
	public GameObject cables;
	public GameObject cablesInventory;
	public bool cablesCollecterd;
	public GameObject cablesInserted;
	
	public GameObject bowl;
	public GameObject bowlInventory;
	public bool bowlCollecterd;
	
	public GameObject map;
	public GameObject mapInventory;
	public bool mapCollecterd;
	public GameObject batteryConnectedGO;
	public GameObject cablesConnectedGO;
	public GameObject drops;

	public GameObject oilInsertedGO;
	public GameObject bowlInsertedGO;

	/// <summary>
	/// Set when oil and bowl are both placed on floor 7, and required before the map item can be
	/// collected.
	/// </summary>
	public bool mapCreated;
	
	public bool oilInserted;
	public bool bowlInserted;

	public GameObject crane;
	public GameObject capsule;
	public GameObject batteryInCrane;
	
	/// <summary>
	/// Endgame becomes true once both capsuleRescued and astronautGuided are set, in either order.
	/// </summary>
	public bool capsuleRescued;
	public bool astronautGuided;
	public GameObject newStar;
	
	/// <summary>
	/// Set once battery and cables are both connected on floor 8, and required before the bowl can
	/// be collected.
	/// </summary>
	public bool engineRepaired;
	public bool batteryConnectedInEngine;
	public bool cablesConnectedInEngine;
	
	public bool endgame;
	
	/// <summary>
	/// Each leftRoom flag marks that a character has moved on from that floor, and it decides which
	/// dialogue later floors show.
	/// </summary>
	public bool leftRoom1;
	public bool leftRoom2;
	public bool leftRoom3;
	public bool leftRoom6;
	public bool leftRoom7;
	public bool leftRoom8;
	
	public GameObject endgameTextbg;
	public Text endgameText;
	public GameObject astronauthead;
	public GameObject warriorhead;
	
	public GameObject gameoverText;
	public GameObject gameoverblock;

	public GameObject starttext;

	public GameObject drop1;
	public GameObject drop2;
	public GameObject drop3;
	
	

	/// <summary>
	/// Empties only the dialogue line; TextController shows and hides the speaker icon.
	/// </summary>
	public void clearText() {
		spokenText.text = string.Empty;
	}
	
	// Awake is always called before any Start functions
	void Awake ()
    {
        //Check if instance already exists
        if (instance == null)
            
            //if not, set instance to this
            instance = this;
        
        //If instance already exists and it's not this:
        else if (instance != this)
		{
				//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
			Destroy (gameObject);
		}	
	
    }
	
	/// <summary>
	/// Locks tier 2, puts the elevator at floor 0 with no number shown, and shows the start screen
	/// while startseq runs.
	/// </summary>
	public void Start() {
		
		LockTier2();
		
		currentFloor = 0;
		currentFloorNumberText.text = string.Empty;
		elevatorIsCurrentlyMoving = false;
		
		// The floor 3 room (floors[2]) stays dark until the lamp is used there.
		floors[2].GetComponent<Renderer>().material.color = new Color(0.1f, 0.1f, 0.1f, 1);
		
		// An empty icon name matches no character, so only the text background turns on.
		TextController.instance.TurnOnWithIcon(string.Empty);
		starttext.SetActive(true);
		gameoverblock.SetActive(true);
		StartCoroutine(startseq());
		AudioController.PlayMusic("music", 1, 0, 0);
	}
	
	/// <summary>
	/// After 4 seconds of start screen, hides starttext and gameoverblock, shows the intro line and
	/// displays the current floor number.
	/// </summary>
	IEnumerator startseq()
	{
		
		yield return new WaitForSeconds(4f);
		spokenText.text = "being an elevator operator is a dangerous job in our mysterious house. for your own safety, never step out of the elevator and be friendly to the inhabitants.";
		starttext.SetActive(false);
		gameoverblock.SetActive(false);
		currentFloorNumberText.text =  "" + currentFloor;

	}
	
	/// <summary>
	/// Starts a trip unless one is running. The doors start closing here so they close during the
	/// coroutine's first wait. Choosing the current floor still closes and reopens the doors with
	/// zero floor steps.
	/// </summary>
	public void goToFloor(int floorNumber) {
		
		if (elevatorIsCurrentlyMoving == false) {
			elevatorIsCurrentlyMoving = true;
			
			doorHandler.CloseDoors();
			
			Debug.Log("go to floor "+floorNumber);
			StartCoroutine(goToFloorNumberInSteps(floorNumber));
		}
		
		
	}
	

		
	/// <summary>
	/// The first wait of doorCloseTime matches the door tween, so the room swap happens behind
	/// closed doors. Travel then takes one second per floor: from floor 1 to 6, stepsToTake is 5
	/// and the display ticks 2, 3, 4, 5, 6 over 5 seconds.
	/// </summary>
	IEnumerator goToFloorNumberInSteps(int floorDestination) {
		
		// delete actual text
		clearText();
		
		TextController.instance.TurnOff();
		
		AudioController.Play("doorChange");
		
		yield return new WaitForSeconds(doorCloseTime);
		
		AudioController.Play("elevatorMoving");

		
		// This is an absolute difference and the branch below picks the direction; equal floors
		// fall to the downward loop, which runs zero times.
		int stepsToTake = Mathf.Abs(currentFloor - floorDestination);
		
		Debug.Log("steps to take: "+stepsToTake);
		
		if (floorDestination > currentFloor) {
			
			for (int i = 0; i < stepsToTake; i++) {
			
				yield return new WaitForSeconds(1f);
				currentFloor++;
				currentFloorNumberText.text =  "" + currentFloor;
				
			}
			
		}
		else {
			
			for (int i = 0; i < stepsToTake; i++) {
			
				yield return new WaitForSeconds(1f);
				currentFloor--;
				currentFloorNumberText.text =  "" + currentFloor;
				
			}
			
		}
		
		
		//load room with this number:
		
		LoadRoom(floorDestination);
		

		// The new room is already active when the sound changes and OpenDoors starts.
		AudioController.Stop("elevatorMoving");
		AudioController.Play("doorChange");
		
		doorHandler.OpenDoors();
		
		
		
		
		
		// when floor is loaded, preload text:
		
		clearText();
		
		
		// Dialogue for each floor: a character speaks only while its flags place it on that floor.
		// Tier 2 floors show a character only after it left its tier 1 room. Other floor numbers
		// leave the cleared text empty.
		if (floorDestination == 1) {
			if (lampCollected == false) {
				TextController.instance.TurnOnWithIcon("hunter");
				spokenText.text = "flamingo is the name. treasure hunter my job. do not touch anything in my office. i am looking for a treasure and do not want to be disturbed!";
			}
			else if (lampCollected == true) {
				spokenText.text = "";
			}
		}
		else if (floorDestination == 2) {
		if (leftRoom2 == false) {
				TextController.instance.TurnOnWithIcon("warrior");
				spokenText.text = "zzzzzz zzzzzz zzzz";
			}
			else {
				spokenText.text = "";
			}
		}
		else if (floorDestination == 3) {
			if (leftRoom3 == false) {
				TextController.instance.TurnOnWithIcon("astronaut");
				spokenText.text = ".... .... ....";
			}
			else {
				spokenText.text = "";
			}
		}
		
		else if (floorDestination == 6) {
			// Floor 6 shows the hunter only after the lamp pickup sent them here (leftRoom1) and
			// before the map sends them on (leftRoom6).
			if (leftRoom6 == false && leftRoom1 == true) {
				TextController.instance.TurnOnWithIcon("hunter");
				spokenText.text = "i am still looking for the location of the treasure. leave me alone.";
			}
			else {
				spokenText.text = "";
			}
		}
		else if (floorDestination == 7) {
			if (leftRoom7 == false && leftRoom2 == true) {
				TextController.instance.TurnOnWithIcon("warrior");
				spokenText.text = "i need to find the ingredients for the ink to draw the maps. if i don't finish them in time, the LARPers will be raging!";
			}
			else {
				spokenText.text = "";
			}
		}
		else if (floorDestination == 8) {
			if (leftRoom8 == false && leftRoom3 == true) {
				TextController.instance.TurnOnWithIcon("astronaut");
				spokenText.text = "first i need to fix the engines. they are loosing cooling fluid. i cannot return home with the machines in this state.";
			}
			else {
				spokenText.text = "";
			}
		}
		else if (floorDestination == 9) {
			// With endgame set, every floor button is hidden so no further trip can start, and the
			// closing scene runs alongside the rest of this coroutine.
			if (endgame == true) {
				// trigger end game
				
				floor1Button.SetActive(false);
				floor2Button.SetActive(false);
				floor3Button.SetActive(false);
				
				floor6Button.SetActive(false);
				floor7Button.SetActive(false);
				floor8Button.SetActive(false);
				floor9Button.SetActive(false);
				floor10Button.SetActive(false);
				floor11Button.SetActive(false);			
				
				
				StartCoroutine(endgameSeq());
			}
		}
		else if (floorDestination == 10) {
			// The floor 10 and 11 lines appear once the character has moved there, and stop once
			// the endgame is reached.
			if (leftRoom6 == true && endgame == false) {
				TextController.instance.TurnOnWithIcon("hunter");
				spokenText.text = "if only i had a power source for the crane. the treasure is too heavy for me to lift it by myself.";
			}
			else {
				spokenText.text = "";
			}
		}
		else if (floorDestination == 11) {
			if (leftRoom8 == true && endgame == false) {
				TextController.instance.TurnOnWithIcon("astronaut");
				spokenText.text = "i wonder where i have to go? i have been away for so long that i do not recognize these stars. i wish that there could be a sign to guide me through the night.";
			}
			else {
				spokenText.text = "";
			}
		}
		
		
		// This extra wait covers the opening doors before new trips are accepted.
		yield return new WaitForSeconds(doorCloseTime);
		elevatorIsCurrentlyMoving = false;
	}
	
	
	

	
	public IEnumerator endgameSeq() 
	{
		// Waits one frame before the first line appears.
		yield return null;
		
		// The warrior and astronaut heads alternate with their lines after waits of 4, 4, 4, 5 and
		// 5 seconds, about 22 seconds in total, and then the game over screen appears.
		endgameTextbg.SetActive(true);
		warriorhead.SetActive(true);
		endgameText.text = "how did you get in here?!";
		
		yield return new WaitForSeconds(4f);
		warriorhead.SetActive(false);
		astronauthead.SetActive(true);
		endgameText.text = "i... i lived here. a long time ago.";
		
		yield return new WaitForSeconds(4f);
		warriorhead.SetActive(true);
		astronauthead.SetActive(false);
		endgameText.text = "you... how... this cannot be!";
		
		yield return new WaitForSeconds(4f);
		warriorhead.SetActive(false);
		astronauthead.SetActive(true);
		endgameText.text = "i know. i know. i never should have left. i am so sorry. all these years...";
		
		yield return new WaitForSeconds(5f);
		warriorhead.SetActive(true);
		astronauthead.SetActive(false);
		endgameText.text = "the past is the past. i am glad you are finally home, dad.";
		
		yield return new WaitForSeconds(5f);
		
		currentFloorNumberText.text =  "";
		endgameText.text = "";
		gameoverText.SetActive(true);
		gameoverblock.SetActive(true);
		
	}
	
	
	/// <summary>
	/// Deactivates the previous room and activates floors[floorNumber-1]. floorNumber must be from
	/// 1 to floors.Count, so floor 1 maps to index 0. The endgame check below only writes a log
	/// line.
	/// </summary>
	public void LoadRoom(int floorNumber) {
		
		// disable old floor
		if (currentLoadedFloor != null) {
			currentLoadedFloor.SetActive(false);
		}
		
		currentLoadedFloor = floors[floorNumber -1];
		// enable new floor
		currentLoadedFloor.SetActive(true);

		if (floorNumber == 9 &&  endgame == true) {
			Debug.Log("play endgame");
		}
		else {
			Debug.Log("no endgame yet");
		}
		
		
	}
	
	/// <summary>
	/// Hides the six tier 2 buttons and their label objects.
	/// </summary>
	public void LockTier2() {
		floor6Button.SetActive(false);
		floor7Button.SetActive(false);
		floor8Button.SetActive(false);
		floor9Button.SetActive(false);
		floor10Button.SetActive(false);
		floor11Button.SetActive(false);
		
		floor6ButtonText.SetActive(false);
		floor7ButtonText.SetActive(false);
		floor8ButtonText.SetActive(false);
		floor9ButtonText.SetActive(false);
		floor10ButtonText.SetActive(false);
		floor11ButtonText.SetActive(false);
	}
	
	/// <summary>
	/// Shows the six tier 2 buttons again; the label objects hidden by LockTier2 are not changed
	/// here.
	/// </summary>
	public void UnlockTier2() {
		floor6Button.SetActive(true);
		floor7Button.SetActive(true);
		floor8Button.SetActive(true);
		floor9Button.SetActive(true);
		floor10Button.SetActive(true);
		floor11Button.SetActive(true);
	}
	
	
	/// <summary>
	/// Handles pickups by id, following the code's comments: 1 lamp, 2 wecker, 3 battery, 4 axe, 5
	/// oil, 6 cables, 7 bowl, 8 map. Each pickup hides the scene object, shows its inventory icon
	/// and sets its flag. Ids outside 1 to 8 do nothing.
	/// </summary>
	public void collectItem(int itemId) {
		
		if (itemId == 1) {
			// lamp
			lampCollected = true;
			lamp.SetActive(false);
			// Taking the lamp darkens the floor 1 room and sends the hunter away, which turns on
			// the floor 6 dialogue.
			floors[0].GetComponent<Renderer>().material.color = new Color(0.1f, 0.1f, 0.1f, 1);
			lampInventory.SetActive(true);
			
			clearText();
			TextController.instance.TurnOnWithIcon("hunter");
			spokenText.text = "why did you do that? i cannot work in the dark! i am off to work in my hangar.";
			
			leftRoom1 = true;
			
		}
		else if (itemId == 2) {
			// wecker
			weckerCollected = true;
			wecker.SetActive(false);
			weckerInventory.SetActive(true);
		}
		else if (itemId == 3) {
			// battery
			battery.SetActive(false);
			batteryInventory.SetActive(true);
			batteryCollecterd = true;
		}
		else if (itemId == 4) {
			// axe
			axe.SetActive(false);
			axeInventory.SetActive(true);
			axeCollecterd = true;
		
		}
		else if (itemId == 5) {
			// oil
			oil.SetActive(false);
			oilInventory.SetActive(true);
			oilCollecterd = true;
		}
		else if (itemId == 6) {
			// cables
			cables.SetActive(false);
			cablesInventory.SetActive(true);
			cablesCollecterd = true;
		}
		else if (itemId == 7) {
			// bowl
			if (engineRepaired == true) {
				// The bowl can only be picked up after the engine repair on floor 8; a click
				// before that does nothing.
				bowl.SetActive(false);
				bowlInventory.SetActive(true);
				bowlCollecterd = true;
			}
		}
		else if (itemId == 8) {
			// map
			if (mapCreated == true) {
				// The map can only be picked up after oil and bowl are both used on floor 7.
				map.SetActive(false);
				mapInventory.SetActive(true);
				mapCollecterd = true;
			}
		}
 				
		
	}
	
	/// <summary>
	/// Applies an inventory item to the room the elevator is at. Each id acts only on certain
	/// floors, and on other floors the click only logs. This method never hides inventory icons, so
	/// a use can be repeated.
	/// </summary>
	public void useButtonFromInventory(int itemId) {
		Debug.Log("item used: "+itemId);
		
		
		// lamp in office of astronaut
		if (itemId == 1) {
			// On floor 3 the lamp lights the dark room and activates every child of floors[2],
			// which wakes the astronaut.
			if (currentFloor == 3) {
				
				floors[2].GetComponent<Renderer>().material.color = Color.white;
				
				
				foreach (Transform child in floors[2].transform) {
					child.gameObject.SetActive(true);
				}
				
				
				TextController.instance.TurnOnWithIcon("astronaut");
				spokenText.text = "how long have i been out? weeks? years? i cannot even remember why i entered the safety pod anymore. i better check up on the ship";
				
				leftRoom3 = true;
			}
			// lamp as a sign for the astronaut
			else if (currentFloor == 11) {
				
				newStar.SetActive(true);
				astronautGuided = true;
				Debug.Log("astronaut guided");
				
				TextController.instance.TurnOnWithIcon("astronaut");
				spokenText.text = "will you look at that! i have no idea what this object is but it feels like a sign. i will follow it and see where it goes.";
				
				// The same endgame check follows the capsule rescue, so whichever of the two steps
				// happens last sets endgame.
				if (astronautGuided == true && capsuleRescued == true) {
					Debug.Log("endgame triggered");
					endgame = true;
				}
			}
		}
		// wecker
		else if (itemId == 2) {
			// The wecker on floor 2 reveals the axe and wakes the warrior, but only while the axe
			// is not yet collected.
			if (currentFloor == 2) {
				if (axeCollecterd == false) {
					
					
					// OPEN AXE PANEL
					axe.SetActive(true); // OPEN PANEL
				
					TextController.instance.TurnOnWithIcon("warrior");
					spokenText.text = "woah, it's late. i better start working on the map for my fellow LARPers. i won't need my gear today.";
					
					leftRoom2 = true;
					
				}
			}
		}
		// battery
		else if (itemId == 3) {
			// The battery on floor 8 connects to the engine. The repair also needs the cables, in
			// either order, and completing it hides the drops and makes the bowl collectible.
			if (currentFloor == 8) {
				
				batteryInserted.SetActive(true);
				batteryConnectedInEngine = true;
				
				string spokentext = "ha! this should spark the main modules of the engine. ";
				
				if (batteryConnectedInEngine == true && cablesConnectedInEngine == true) {
					spokentext = spokentext+"all done! no more leaking cooling fluids. this should have been all. let's see where we have to go.";
					engineRepaired = true;
					engineIsReparied();
					
					leftRoom8 = true;
				}
				
				spokenText.text = spokentext;
				
			}
			else if (currentFloor == 10 && planeGone == true) {
				
				// On floor 10 the battery powers the crane only after the map removed the plane;
				// the capsule appears and lifts to y 0.75 over 2 seconds.
				TextController.instance.TurnOnWithIcon("hunter");
				spokenText.text = "hooray! let's lift this thing. i am so excited. hmmm, this looks like some sort of space debris. gotta be careful, it still seems to be hot.";
				
				//load object into crane
				
				capsule.SetActive(true);
				batteryInCrane.SetActive(true);
				capsuleRescued = true;
				Debug.Log("capsule rescued");
				
				// move
				iTween.MoveTo(capsule.gameObject, iTween.Hash("y",0.75f, "time", 2, "delay", 0 ));
			
				if (astronautGuided == true && capsuleRescued == true) {
					Debug.Log("endgame triggered");
					endgame = true;
				}
				
			}
		}
		// axe
		else if (itemId == 4) {
			
			// The axe opens the tier 2 floors from any floor unless the endgame is set.
			if (endgame == false) {

				UnlockTier2();
				tier2panel.SetActive(false);
			
			}
		}
		// oil
		else if (itemId == 5) {
			// Oil and bowl must both be placed on floor 7, in either order; whichever comes second
			// creates the map and shows it for pickup.
			if (currentFloor == 7) {
				
				oilInsertedGO.SetActive(true);
				oilInserted = true;
				TextController.instance.TurnOnWithIcon("warrior");
				
				string str = "aha! something dark and gooey - i can use this for the ink. ";
				
				if (oilInserted == true && bowlInserted == true) {
					str = str + "now i can draw some maps. i hope that i make them look real as usual.";
					leftRoom7 = true;
					mapCreated = true;
					
					map.SetActive(true);
				}
				
				
				spokenText.text = str;
				
				
			}
		}
		// cables
		else if (itemId == 6) {
			// This branch mirrors the battery branch on floor 8: whichever of battery and cables
			// comes second completes the repair.
			if (currentFloor == 8) {
				
				cablesInserted.SetActive(true);
				cablesConnectedInEngine = true;
				
				TextController.instance.TurnOnWithIcon("astronaut");
				
				string spokentext = "good. i bypassed the varkrul module. this will help for sure. ";
				
				if (batteryConnectedInEngine == true && cablesConnectedInEngine == true) {
					spokentext = spokentext+"all done! no more leaking cooling fluids. this should have been all. let's see where we have to go.";
					engineRepaired = true;
					engineIsReparied();
					
					leftRoom8 = true;
				}
				spokenText.text = spokentext;
				
				
				
			}
		}
		// bowl
		else if (itemId == 7) {
			if (currentFloor == 7) {
				
				bowlInsertedGO.SetActive(true);
				bowlInserted = true;
				TextController.instance.TurnOnWithIcon("warrior");
				string str = "excellent. i can mix the ink in this.";
				
				if (oilInserted == true && bowlInserted == true) {
					str = str + "now i can draw some maps. i hope that i make them look real as usual.";
					leftRoom7 = true;
					mapCreated = true;
					
					map.SetActive(true);
				}
				
				
				spokenText.text = str;
				
				
				
			}
		}
		// map
		else if (itemId == 8) {
			// The map on floor 6 removes the plane, shows the crane and sends the hunter on to
			// floor 10.
			if (currentFloor == 6) {
				
				
				planeGone = true;
				
				plane.SetActive(false);
				
				crane.SetActive(true);
				
				TextController.instance.TurnOnWithIcon("hunter");
				spokenText.text = "where did you find this?! this must be the location! i would have never guessed that it landed in that crater. off i go!";
				
				
				leftRoom6 = true;
				
				
			}
		}
	}
	
	/// <summary>
	/// Hides the drops object once both engine parts are connected.
	/// </summary>
	public void engineIsReparied() {
		drops.SetActive(false);
	}

}
