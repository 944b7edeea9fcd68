/*
 * Runs a level as an ordered sequence of act components. init_level tints the background and
 * starts act 0. Update, while on, drives the current act's placers, moves to the next act when the
 * current one reports completion, and runs a requested clear check once. After the last act,
 * level_completed is set and on is cleared.
 */
using UnityEngine;

public class level : MonoBehaviour {
	public puzzle_manager puzzleManager;
	public gameplay_director gameplayDirector;
	public bool loadLevelFromTxt;
	public bool on;
	public act[] acts;
	public int current_act;
	public Color bg_tint_1;
	public Color bg_tint_2;
	public bool level_completed;
	public bool clear_check_needed;
	public int temp_txt_level_id = 1;

	void Awake() {
		puzzleManager = GameObject.Find ("Puzzle_Manager").GetComponent <puzzle_manager>();
		gameplayDirector = GameObject.Find ("Game_Core").GetComponent<gameplay_director>();
	}
	void Update () {
		
		if (on) {
			update_nPlacers ();
			
			// When the last act ends, current_act equals acts.Length while on is false, so the
			// indexing here and in the clear check only runs while on.
			if (acts[current_act].is_act_completed()) {
				goto_next_act();
			}
			
			// on is checked again because goto_next_act may have just turned it off. Clearing the
			// flag right after the check makes one request produce exactly one check.
			if (on && clear_check_needed) {
				acts[current_act].check_gameplay_clears();
				clear_check_needed = false;
			}
		}
	}
	private void update_nPlacers () {
		acts[current_act].update_nPlacers ();
	}
	public act get_current_act () {
		return acts[current_act];
	}
	public void init_level () {
		level_completed = false;
		
		bn_engine.tint_background (bg_tint_1, bg_tint_2);
		
		if (loadLevelFromTxt) {
			init_from_txt_file ();
			// After a text load, the act list is re-read from the act components on this object.
			acts = gameObject.GetComponents<act>();
		}
		
		// With an empty array, current_act is left unchanged and no act starts; only a null array
		// logs the warning.
		if (acts != null) {
			if (acts.Length > 0) {
				current_act = 0;
				init_current_act(); 
			}
		}
		else {
			bn_engine.super_log ("# level has no acts!");
		}

	
		bn_engine.super_log ("# beagin level:" + gameObject.name);
	}
	public void init_from_txt_file() {
		Debug.Log ("setting level from txt"); //DEBUG
	}
	/// <summary>
	/// The finished act is de-initialised before the index moves. When the index passes the end, no
	/// act is initialised and the level stops.
	/// </summary>
	public void goto_next_act () {
		acts[current_act].de_init_act ();
		current_act++;
		if (current_act < acts.Length) {
			init_current_act ();
		}
		else {
			level_completed = true;
			on = false;
		}
	}
	public void init_current_act () {
		acts[current_act].init_act(loadLevelFromTxt);
		Debug.Log (gameplayDirector);
	}
	public void de_init_level () {
		acts[current_act].de_init_act ();
	}
	private void reset_nPlacers () {
		acts[current_act].reset_nPlacers();
	}
	public void checkGameplayClears () {
		acts[current_act].check_gameplay_clears();
	}
	public void stop_level () {
	}
}
