using UnityEngine;

public class game_core : MonoBehaviour {

	gameplay_director gameplayDirector;

	//temp for now
	public bool isTitle_Screen;

	void Start () {

		// Caps the frame rate at 42 frames per second.
		Application.targetFrameRate = 42;


		gameplayDirector = GetComponent<gameplay_director>();

		gameplayDirector.enter_title_screen (isTitle_Screen);

	}

	void OnApplicationQuit() {

		save ();

	}

	void OnApplicationPause(){

		//we only want to check for paused state if
		//we are using amazon.  on ios and android the game crashes
		//on loading a level.. is this a memory issue?  not sure
		if (game_build.get_build () == game_build.store.amazon) {
						
			// Saves on pause only after two seconds from start and once the director exists.
			if (Time.realtimeSinceStartup > 2) {
				
				if(gameplayDirector){
					save ();
				}	
			}
		}
				
	}

	void save(){
		
		// Sample runs write no suspend save, but other data is still saved.
		if (! gameplayDirector.sample_run_mode) {			
			gameplayDirector.app_quit_game_suspend_save();			
		}

		//note:
		//will crash at this spot on amazon app store upon
		//reentering
		gameplayDirector.save_data ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}



}
