/*
 * Stores options, world unlocks, a best score per run with a leaderboard-reported flag, and one
 * suspended game in PreviewLabs PlayerPrefs under fixed key strings. Per-run keys are a prefix
 * followed by the run number. The setters only change stored values; save_data and clear_all_data
 * are the methods that call Flush. load_saved_data puts default options in place on the first
 * launch.
 */
using UnityEngine;
using PreviewLabs;


public class data_core : MonoBehaviour {
	
	
	private bool data_loaded_once_this_boot = false;

	public game_build.strategy strategy;

	string key_run_gc_score_reported_prefix	 		= "score_reported_run_";
	
	string key_unlocked_world_1 				= "unlock_status_world_1";
	string key_unlocked_world_2 				= "unlock_status_world_2";
	
	
	string key_run_highest_score_prefix 		= "highest_score_run_";
	
	string key_options_sfx_on 				= "options_sfx_on";
	string key_options_music_on 				= "options_music_on";

	string key_not_first_load		 		= "not_first_load";
	
	public static string key_suspend_game_level 		= "s_g_level";
	public static string key_suspend_game_score 		= "s_g_score";
	public static string key_suspend_game_time_left 	= "s_g_time_left";
	public static string key_suspend_game_saved 		= "s_g_saved";
	public static string key_suspend_game_remaining_suspends = "s_g_remaining_s";
	string key_suspend_game_run 					= "s_g_run";

	string key_post_install_restore_transactions_completed = "restore_trans_completed_once";
	
	


	public void load_saved_data(){
		
		// A repeat call only logs a warning and carries on; the seeding below has its own stored
		// guard, so it does not run twice.
		if (data_loaded_once_this_boot) {
			
			bn_engine.super_log ("$$$$ warning, you're reloading the save data more than once!");

		} 
		
		data_loaded_once_this_boot = true;
		
		
		
		
		
		// Relies on a missing key reading as false, so on first launch both sound options start
		// on; after that the player's saved choices are left as they are.
		if (!PlayerPrefs.GetBool (key_not_first_load)) { 
			
			PlayerPrefs.SetBool (key_not_first_load, true);
			
			PlayerPrefs.SetBool (key_options_sfx_on, true);
			
			PlayerPrefs.SetBool (key_options_music_on, true);				
			
		}
		
		
	}
	
	
	
	string debug_log = "";
	
	public string get_run_score_reported_key(int run){
		return key_run_gc_score_reported_prefix + run.ToString();
	}
	
	/// <summary>
	/// Run 3 maps to "highest_score_run_3", and get_run_score_reported_key builds
	/// "score_reported_run_3" the same way, giving each run a pair of keys.
	/// </summary>
	public string get_run_score_highest_key(int run){
		return key_run_highest_score_prefix + run;
	}
	
	
	public bool isWorldUnlocked(int world){
		
		// Under free_in_app, world 1 counts as unlocked with no stored flag; worlds other than 1
		// and 2 are always locked.
		if (world == 1 && strategy == game_build.strategy.free_in_app) {
			return true;
		}

		if (world == 1) {
			return PlayerPrefs.GetBool (key_unlocked_world_1);
		}
		
		if (world == 2) {
			return PlayerPrefs.GetBool(key_unlocked_world_2);
		}
		
		return false;
	}
	
	
	
	public int get_highest_score(int run){
		
		return PlayerPrefs.GetInt(get_run_score_highest_key( run ), 0);
		
	}	
	
	/// <summary>
	/// Overwrites the best score with no comparison, so a lower score would replace it;
	/// try_setting_possible_score is the path that checks first.
	/// </summary>
	public void set_highest_score(int run, int newScore){
		
		//cap high score at 7 digits
		if (newScore > 9999999) {
			newScore = 9999999;
		}
		
		PlayerPrefs.SetInt(get_run_score_highest_key ( run ), newScore);
		// a new best is reported again
		PlayerPrefs.SetBool(get_run_score_reported_key ( run ), false);
	}
	
	public void set_highest_score_reported(int run){
		
		
		string key = get_run_score_reported_key(run);
		
		PlayerPrefs.SetBool (key, true);
		
	}
	
	public bool is_highest_score_reported(int run){
		
		string key = get_run_score_reported_key(run);
		
		return PlayerPrefs.GetBool(key);
		
	}
	
	
	/// <summary>
	/// Only a strictly higher score is written, so a score that ties the best leaves the reported
	/// flag unchanged.
	/// </summary>
	public void try_setting_possible_score(int run, int score){
		
		if (score > get_highest_score (run)) {
			
			set_highest_score(run, score);
			
		}
	}
	
	
	
	/// <summary>
	/// Writes every suspend field and the saved flag at once; the single save_suspend_ setters
	/// further down use the same keys.
	/// </summary>
	public void save_suspend_game(int run, int current_level, int score, float time_left, int suspends_left){
		
		Debug.Log ("saving suspend to hardware" + run);
		
		PlayerPrefs.SetBool (key_suspend_game_saved, true);
		PlayerPrefs.SetInt (key_suspend_game_run, run);
		PlayerPrefs.SetInt (key_suspend_game_level, current_level);
		PlayerPrefs.SetInt (key_suspend_game_score, score);
		PlayerPrefs.SetFloat (key_suspend_game_time_left, time_left);
		PlayerPrefs.SetInt (key_suspend_game_remaining_suspends, suspends_left);
		
	}
	
	public bool is_suspend_save_present(){
		
		return PlayerPrefs.GetBool (key_suspend_game_saved);
		
	}
	
	/// <summary>
	/// DeleteAll also removes the first-load flag, so the next load_saved_data puts the default
	/// options back.
	/// </summary>
	public void clear_all_data(){
		
		PlayerPrefs.DeleteAll ();
		
		PlayerPrefs.Flush ();
		
	}
	
	
	
	
	
	public void save_data(){
		
		PlayerPrefs.Flush ();
		
	}
	
	
	public void unlock_world_1(){
		
		PlayerPrefs.SetBool (key_unlocked_world_1, true);
		
	}
	
	public void unlock_world_2(){
		
		PlayerPrefs.SetBool (key_unlocked_world_2, true);
		
	}
	
	
	public void save_options_sfx(bool on){
		
		PlayerPrefs.SetBool (key_options_sfx_on, on);
		
	}
	public void save_options_music(bool on){
		
		PlayerPrefs.SetBool (key_options_music_on, on);
		
	}
	
	public bool get_options_sfx(){
		
		return PlayerPrefs.GetBool (key_options_sfx_on);
		
	}
	public bool get_options_music(){
		
		return PlayerPrefs.GetBool (key_options_music_on);
		
	}
	
	
	
	// entitlement check 	
	public bool check_unlock(unlocks ul){
		
		// The sample is always available; any other unlock value falls through to false.
		if (ul == unlocks.sample_1) {
			
			return true;
			
		}	
		
		if (ul == unlocks.world_1) {
			
			return isWorldUnlocked(1);
			
		} else 
			
		if (ul == unlocks.world_2) {
			
			return isWorldUnlocked(2);
			
		} 
		
		
		
		//default to false
		return false;
	}
	
	public bool is_restore_transactions_completed_once(){
		
		return PlayerPrefs.GetBool(key_post_install_restore_transactions_completed);
		
	}
	
	public void set_restore_transactions_completed_once(){
		
		PlayerPrefs.SetBool(key_post_install_restore_transactions_completed, true);
		
	}
	
	public void flag_suspend_save(){		
		PlayerPrefs.SetBool (key_suspend_game_saved, true);
	}
	/// <summary>
	/// Clears only the flag; the stored run, level, score, time and remaining values stay until
	/// overwritten, and is_suspend_save_present is what tells them apart from a live save.
	/// </summary>
	public void clear_suspend_save(){		
		PlayerPrefs.SetBool (key_suspend_game_saved, false);
	}
	
	
	
	
	public void save_suspend_run(int run){		
		PlayerPrefs.SetInt (key_suspend_game_run, run);
	}
	public int get_suspend_run(){		
		return PlayerPrefs.GetInt (key_suspend_game_run);
	}
	
	public void save_suspend_level(int lvl){		
		PlayerPrefs.SetInt (key_suspend_game_level, lvl);
	}
	public int get_suspend_level(){		
		return PlayerPrefs.GetInt (key_suspend_game_level);
	}
	
	public void save_suspend_time(float t){		
		PlayerPrefs.SetFloat (key_suspend_game_time_left, t);
	}
	public float get_suspend_time(){		
		return PlayerPrefs.GetFloat (key_suspend_game_time_left);
	}
	
	public void save_suspend_score(int s){		
		PlayerPrefs.SetInt (key_suspend_game_score, s);
	}
	public int get_suspend_score(){		
		return PlayerPrefs.GetInt (key_suspend_game_score);
	}
	
	public void save_suspend_remaining(int r){		
		PlayerPrefs.SetInt (key_suspend_game_remaining_suspends, r);
	}
	public int get_suspend_remaining(){		
		return PlayerPrefs.GetInt (key_suspend_game_remaining_suspends);
	}
}
