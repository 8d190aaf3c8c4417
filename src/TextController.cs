using UnityEngine;

public class TextController : MonoBehaviour {
	
	public static TextController instance = null;
	
	public GameObject bg;
	public GameObject astronaut;
	public GameObject hunter;
	public GameObject warrior;
	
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
				//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a TextController.
			Destroy (gameObject);
		}	
	
    }
	

	/// <summary>
	/// This only turns things on. Icons shown earlier stay until TurnOff, so callers clear first.
	/// An empty or unknown name shows just the background. The icon must not be null.
	/// </summary>
	public void TurnOnWithIcon(string icon) {
		
		bg.SetActive(true);
		
		if (icon.Equals("astronaut")) {
			astronaut.SetActive(true);
		}
		else if (icon.Equals("hunter")) {
			hunter.SetActive(true);
		}
		else if (icon.Equals("warrior")) {
			warrior.SetActive(true);
		}
	}
	
	public void TurnOff() {
		bg.SetActive(false);
		astronaut.SetActive(false);
		hunter.SetActive(false);
		warrior.SetActive(false);
	}
	
}
