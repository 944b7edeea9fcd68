/*
 * Runs a Unity puzzle game's top-level flow as one MonoBehaviour. Start looks up sibling
 * components and scene objects, and each Update drives the level clock, level completion and
 * preview cycling. Screens change through exit_state and enter_state on the gp enum. play_mode
 * decides whether a finished level returns to level choice, advances a marathon or steps a
 * preview. UI buttons arrive as ui_action values through send_button_message, which throttles
 * presses before process_button_message dispatches them. Score, a countdown held in act_timer, and
 * suspend saves for resuming a marathon live here and are stored through data_core.
 */
using UnityEngine;
using System.Collections;

public class gameplay_director: MonoBehaviour {
	
	 /// <summary>
	 /// Static events for other components; each is raised only after a null check, so having no
	 /// subscribers is fine.
	 /// </summary>
	 public static event System.Action memo_level_choice_screen;
	public static event System.Action memo_level_choice_screen_exit;
	public static event System.Action memo_run_choice_screen_exit;
	public static event System.Action memo_game_paused;
	 public static event System.Action memo_game_unpaused;
	
	
	//BUILD SPECIFIC
	public game_build.store build;
	/// <summary>
	/// Both are overwritten from game_build in Start, so values set on the component beforehand
	/// don't survive.
	/// </summary>
	public game_build.strategy strategy;
	
	
	
	/// <summary>
	/// Switches read in Start and process_button_message; the two clear flags wipe stored data each
	/// time Start runs while set. Start also forces FLAG_HIDE_WORLD_2 on in Amazon free_in_app
	/// builds.
	/// </summary>
	public bool DEBUG_LEVEL_FORWARD_ON;
	public bool DEBUG_CLEAR_SAVE_DATA;
	public bool DEBUG_CLEAR_UNBILL_DATA;
	public bool FLAG_HIDE_WORLD_2;
	public bool FLAG_SHOW_SAMPLE_RUN;
	
	//END BUILD SPECIFIC
	
	
	//game state variables
	//=====================
	public enum gp //(game pieces)
	{
		title,
		choose_puzzle,
		playing_puzzle,
		score
	}
	public enum play_mode
	{
		marathon,
		single_level,
		preview
	}

	/// <summary>
	/// Only enter_state and enter_state_playing_puzzle assign this.
	/// </summary>
	public gp state;
	/// <summary>
	/// Consulted by level_over, update_act_timer and gameplay_loop to decide what a finished or
	/// timed-out level leads to.
	/// </summary>
	public play_mode playMode;
	
	
	//additional game objects
	private anim_core animCore;
	private data_core dataCore;
	private ios_social_core socialCore;
	private purchase_core storeCore;
	private music_core musicCore;

	
	//preview mode section - non-interactive level selector
	//=====================================================
	int[] world_preview_levels;
	/// <summary>
	/// world_preview_levels holds flat run/level pairs, entry 2n a run and 2n+1 its level; this
	/// counter indexes pairs, not entries.
	/// </summary>
	int current_preview_level_counter;
	
	
	
	//marathon section
	//=================
	int[] sample_levels;
	/// <summary>
	/// sample_levels uses the same flat run/level pair layout. sample_run_mode makes
	/// marathon_next_level walk those pairs instead of calling level_exists, and
	/// sample_level_counter counts pairs played in the current marathon.
	/// </summary>
	public bool sample_run_mode;
	public int sample_level_counter;
	/// <summary>
	/// Reset to 2 by marathon_start_game, lowered when a suspend save is loaded, and written into
	/// each new suspend save.
	/// </summary>
	int game_suspends_left = 2; // number of times you are allowed to load the same game after death
	
	//first load variables
	//======================
	float game_load_elapsed;
	/// <summary>
	/// Update waits until game_load_elapsed passes 0.8 s, then runs check_for_suspend_save once;
	/// suspend_save_checked latches so it never runs again.
	/// </summary>
	bool suspend_save_checked;
	bool game_suspend_message_mode;
	
	//lock out ui for press trottling
	//==================================
	float input_wait_time = 0.37f; //time waited from last ui press
	/// <summary>
	/// Reset after each accepted press; send_button_message drops presses until its elapsed time
	/// exceeds input_wait_time.
	/// </summary>
	Timekeeper input_wait_timekeeper;
	
	
	/// <summary>
	/// When set, the next playing frame runs checkGameplayClears on the current level once and
	/// clears the flag.
	/// </summary>
	bool clear_check_needed;
	//game variables
	//==============
	public int current_run;
	/// <summary>
	/// 1-based; feeds the level multiplier in match_made_update_score and the floating level tag.
	/// </summary>
	public int current_level = 1;
	int jewels_touched;
	public long current_score;
	/// <summary>
	/// Snapshot taken as each later marathon level begins, so a suspend save resumes from the start
	/// of that level, not mid-level.
	/// </summary>
	public int level_start_score;
	public float level_start_time_left;
	
	
	//timing
	//======
	float default_level_time_bonus = 20f;
	
	
	
	
	//resources
	//============
	puzzle_manager puzzleManager;
	
	//timers
	//=====
	Timekeeper act_timer;
	/// <summary>
	/// pre_level_wait_mode blocks jewel touches for the first 0.5 s of a level;
	/// post_level_wait_mode blocks them in the 1.5 s after the match quota is met.
	/// </summary>
	bool pre_level_wait_mode;
	bool post_level_wait_mode;
	Timekeeper pre_level_timer; //to hold off ui till animations clear
	Timekeeper post_level_timer; //to hold off gui for a time before exiting
	Timekeeper time_since_last_match;
	/// <summary>
	/// Starts true, which keeps update_act_timer from ending the game when the clock goes negative.
	/// </summary>
	public bool DEBUG_TIMER_DISABLED = true;
	Timekeeper debug_level_elapsed; // track time per level
	Timekeeper preview_mode_timer; //track time on preview mode levels
	
	
	//pause mode
	//====================
	bool pause_mode;
	
	//ok message mode
	//===============
	bool ok_message_mode;
	
	//options
	//===========
	public bool options_sfx_on = true;
	public bool options_music_on = true;
	
	//lvl pak
	//=======
	public bool ui_lvl_pak_zoomed_in;
	/// <summary>
	/// act_timer's elapsed time captured by pause_game(true) and restored by pause_game(false).
	/// </summary>
	public float act_timer_paused_time;
	
	//store
	//=======
	public bool all_unlocks_unlocked;
	
	
	// initialization
	void Start () {
		//device
		//=======
		hardware_set_device_resolution();
		apply_device_specific_optimizations();
		
		
		//timing
		//======
		Time.timeScale = 1f;
		
		//build
		//=====
		build = game_build.get_build();
		// strategy is read here before dataCore receives it below and before the Amazon and
		// free_in_app checks further down.
		strategy = game_build.get_strat();
		
		
		//state 
		//======
		bn_engine.super_log("game started");
		//resource lookup
		//================
		animCore = this.GetComponent<anim_core>();
		dataCore = this.GetComponent<data_core>();
		dataCore.strategy = strategy;
		
		// Runs right after dataCore is found and before new_game loads saved data, so the session
		// starts from empty saves.
		if(DEBUG_CLEAR_SAVE_DATA){dataCore.clear_all_data();}
		
		socialCore = this.GetComponent<ios_social_core>();
		
		storeCore = this.GetComponent<purchase_core>();
		
		if(DEBUG_CLEAR_UNBILL_DATA){storeCore.debug_clear_purchase_data();}
		
		
		// Found by scene object name; if the object is renamed, Find returns null and the
		// GetComponent call throws.
		musicCore = GameObject.Find("Audio_Core").GetComponent<music_core>();
		puzzleManager = GameObject.Find("Puzzle_Manager").GetComponent<puzzle_manager>();
		
		
		//create ad-hoc scripts/timers/etc
		//=========
		input_wait_timekeeper = new Timekeeper(Time.timeScale);

		
		//timers
		//=====
		act_timer = new Timekeeper(Time.timeScale);
		post_level_timer = new Timekeeper(Time.timeScale);
		pre_level_timer = new Timekeeper(Time.timeScale);
		time_since_last_match = new Timekeeper(Time.timeScale);
		debug_level_elapsed = new Timekeeper(Time.timeScale);
		preview_mode_timer = new Timekeeper (Time.timeScale); 
		
		// Amazon free_in_app builds lose the leaderboard buttons and are forced into the
		// single-world layout below.
		if(build == game_build.store.amazon && game_build.get_strat()== game_build.strategy.free_in_app) {
			show_leaderboard_buttons(false);
			FLAG_HIDE_WORLD_2 = true;
		}
		
		// Single-world layout: world 1's pak is centred at x 0 and scaled by 1.34, and the world
		// back arrow is moved 4000 units down.
		if(FLAG_HIDE_WORLD_2){
			anim_core.hide_world_2();
			bn_engine.set_local_pos_x(GameObject.Find("lvl_pak_w1"), 0);
			GameObject.Find("lvl_pak_w1").GetComponent<lvl_pak>().scale_offset = 1.34f;
			bn_engine.add_to_pos_y(GameObject.Find("back_arrow_world"),-4000);

		}
		
		
		
		// FLAG_SHOW_SAMPLE_RUN is set just before it is tested, so every free_in_app build lowers
		// both selection panels by 21.58 local units.
		if(strategy == game_build.strategy.free_in_app){
			FLAG_SHOW_SAMPLE_RUN = true;
			if(FLAG_SHOW_SAMPLE_RUN){
				GameObject.Find("Panel_Level_Select").GetComponent<ngui_show_element>().adjust_local_y(-21.58f);
				GameObject.Find("Panel_Run_Chooser").GetComponent<ngui_show_element>().adjust_local_y(-21.58f);
				
			}
		}
		
		if(aspect_helper.is_tall_screen()){
			apply_tall_screen_changes();	
		}

		// Sets all_unlocks_unlocked, which show_restore_purchases_button_if_needed reads when
		// level choice opens.
		check_all_unlocks_unlocked();
		
			
		new_game();
	}
	

	
	// this is where every logic decision resides
	void Update () {
		game_load_elapsed += Time.deltaTime;
		
		// Runs every frame in every state; it only acts in playing_puzzle or in preview mode.
		gameplay_loop();
		
		if(game_load_elapsed > 0.8f){//bypass gamecenter authentication time
			if(suspend_save_checked == false){
				suspend_save_checked = true;
				// Runs only once per session, about 0.8 s after load.
				check_for_suspend_save();
			}
		}
	}
	
	/// <summary>
	/// free_in_app builds need only world 2 unlocked; other builds need worlds 1 and 2. A false
	/// result leaves all_unlocks_unlocked as it was, so once true it stays true.
	/// </summary>
	public bool check_all_unlocks_unlocked(){
		if(game_build.get_strat() == game_build.strategy.free_in_app){
			if(dataCore.isWorldUnlocked(2)){
				all_unlocks_unlocked = true;
				return all_unlocks_unlocked;
			}
		}
		else{
			if(dataCore.isWorldUnlocked(1) && dataCore.isWorldUnlocked(2)){
				all_unlocks_unlocked = true;
				return all_unlocks_unlocked;
			}	
		}
		return false;
	}
	
	public void fresh_currentGame(){
		Debug.Log ("^^^^^^^^^Fresh Current Game Called Current Level: " + current_level);
			puzzleManager.create_fresh_current_game();
	}
	
	
	/// <summary>
	/// Per-frame driver: in playing_puzzle it ends the pre-level wait after 0.5 s, runs a pending
	/// clear check, ticks the clock and handles completion; in preview mode it advances the preview
	/// cycle.
	/// </summary>
	public void gameplay_loop(){
		if(state == gp.playing_puzzle){
			
			if(pre_level_wait_mode == true){
				if(pre_level_timer.elapsed > 0.5f)
				{
					pre_level_wait_mode =  false;
				}
			}
			
			if(clear_check_needed){
				puzzleManager.currentLevel.checkGameplayClears();
				clear_check_needed = false;
			}
			
			update_act_timer();
			
			// Completion is two-phase: the first frame that sees matches reach rules_match_count
			// starts post_level_timer and hides the match holder; a frame 1.5 s later stops the
			// level. post_level_wait_mode staying true keeps the first phase from repeating.
			if(puzzleManager.currentGame.matches >= puzzleManager.currentGame.rules_match_count)
			{
				if(post_level_wait_mode == false)
				{
					post_level_timer.Reset();
					post_level_wait_mode = true;
					post_game_ui_hides();
				}
				else {
					if(post_level_timer.elapsed > 1.5f)
					{
						stop_current_level(); // load next level (usually)				
						// level_over either leaves playing_puzzle or starts the next level, whose
						// enter_state_playing_puzzle clears post_level_wait_mode, so this branch
						// does not fire twice for one level.
						level_over();
					}
				}
			}
			
			
			

		}
		
		if(playMode == play_mode.preview){
			// load_preview_level resets preview_mode_timer, so the counter advances once per 3.5
			// s, not every frame. Length/2 is the pair count: 8 entries give previews 0 to 3, and
			// reaching 4 exits. exit_preview_mode sets playMode to marathon, which stops this
			// branch.
			if(preview_mode_timer.elapsed > 3.5f ){//cycle to next level in preview mode
				current_preview_level_counter++;
			
			if(current_preview_level_counter < world_preview_levels.Length/2)
			{
				load_preview_level(current_preview_level_counter);
			}
			else{
				exit_preview_mode();	
			}
			}
		}
	}
	
	
	//save & load
	//============
	public void save_data(){
			dataCore.save_data();
	}
	public void debug_clear_save_data(){
		dataCore.clear_all_data();
	}
	
	
	//state checks
	//============
	public gp get_state(){
		return state;
	}
	
	
	//new game
	//======
		public void new_game(){
	
		// Loaded first, because the sfx and music toggles below read their settings from it.
		dataCore.load_saved_data();
			
		options_sfx_on = dataCore.get_options_sfx();
		set_toggle_button(options_sfx_on,"Button_SFX");
		options_music_on = dataCore.get_options_music();
		set_toggle_button(options_music_on, "Button_MUSIC");
			
		if(options_music_on){
			
			//used only to ensure that the music is loaded in the first scene to speed up later scenes via deviceOptimization
			musicCore.setup_device_optimizations(); 
			musicCore.gamestart_play_track(music_core.tracks.track_1);
		}
		
		
			// Reseeds from the generator's own next value, so seeds lie in 0 to 229, as the
			// integer Random.Range excludes its upper bound.
			Random.seed = Random.Range(0,230);
			
		// The same condition makes check_for_suspend_save show the resume prompt about 0.8 s after
		// load.
		if( dataCore.is_suspend_save_present() && dataCore.get_suspend_remaining() > 0 ){
				//move title down
				anim_core.panel_show(false,"Panel_Title");
		}
			
			
		//title--------------------------------------------------------------------------------------
		GameObject title_mesh = GameObject.Find("Title_Mesh");
		Vector3 title_rotation = title_mesh.transform.eulerAngles;
		
		// The title starts turned to 111 degrees on y and eases back to its original rotation over
		// 3.4 s.
		title_mesh.transform.eulerAngles = new Vector3(title_rotation.x, 111f, title_rotation.z);
		
		iTween.RotateTo(title_mesh, iTween.Hash("rotation", title_rotation, "time", 3.4f, "delay", 0f, "easetype", iTween.EaseType.easeOutCubic) );
			
		}
	
	
	
	public void check_for_suspend_save(){
		// A save counts only while its remaining-resume count is above zero.
		// game_suspend_message_mode lets the yes and no buttons in title state resume or discard
		// it.
		if( dataCore.is_suspend_save_present() && dataCore.get_suspend_remaining() > 0 ){
			int gsr = dataCore.get_suspend_remaining();
			
			//debug
			Debug.Log ("suspend save found");
			//show suspend message
			game_suspend_message_mode = true;
			anim_core.show_suspend_save_message(true, gsr);
			
			
		}
		else{
			Debug.Log("suspend save not found");
		}
	}
	
	//initial title buttons * not currently utilized in development *
			public void enter_title_screen(bool isTitleScreen){
		
			}
		
		
	
	
	
	//single specific level start - debug use, return to choose puzzle for all other use
		public void start_game_specific_run_level(int run, int level){
			// Shared by single-level, marathon-start, sample-run, preview and resume starts. It
			// sets the run, leaves the current state, enters playing_puzzle, builds the level and
			// adds that level's time bonus to act_timer; callers wanting a fresh clock reset
			// act_timer first, and load_suspend_save resets it afterwards.
			if (Debug.isDebugBuild == true) {
				Debug.Log ("start_game_specific_run_level(run " + run + ", level " + level + ")");
			}
			puzzleManager.set_current_run(run);
			exit_current_state();
			enter_state_playing_puzzle();
			
			start_new_level_from_txt(level);
			
			// The second music phase starts only on a marathon's first level; sample_level_counter
			// stays 0 until marathon_next_level raises it.
			if(playMode == play_mode.marathon && sample_level_counter == 0){
				musicCore.current_track_fade_in_part_2();
			}
			
			
			add_time(puzzleManager.currentLevel.time_bonus); //add time first level
			Debug.Log ("time_left " + get_time_left());
			
			time_since_last_match.Reset();
			// Set after the level starts; enter_state(gp.score) later uses it to look up and store
			// the run's high score.
			current_run = run;
			debug_level_elapsed.Reset();
			
		}
	
	
	
//MARATHON
//========
		public void marathon_start_game(int run){
			// Resets per-marathon state. Run 1 is played as a sample run drawn from the level
			// database; other runs start at their level 1.
			game_suspends_left = 2;
			current_level = 1;
			sample_level_counter = 0; //sample runs match current level when started
			playMode = play_mode.marathon;
			current_score = 0;
			act_timer.Reset();
			
			sample_run_mode = false;
			
			if(run == 1){
				start_sample_run(run);
			}else{
				start_game_specific_run_level(run, 1);
			}
				
		}
	
	public void start_sample_run(int run){
		if (Debug.isDebugBuild == true) {
			Debug.Log ("~starting sample run: " + run);
		}
		sample_run_mode = true;
		sample_levels = puzzleManager.levelDatabase.get_sample_levels(run);

		// marathon_start_game has just zeroed sample_level_counter, so this reads pair 0, entries
		// 0 and 1; marathon_next_level reads later pairs at counter*2.
		int select_index = sample_level_counter;
		start_game_specific_run_level(sample_levels[select_index], sample_levels[(select_index+1)]);
	}
	
		
	public void marathon_next_level(){
		
		// Both counters step together, so in sample mode sample_level_counter indexes the next
		// pair.
		current_level++;
		sample_level_counter++;
		
		bool exists = false;
		if(sample_run_mode)//if sample run mode, then special check for current index
		{
			// e.g. 10 entries hold 5 pairs, so counters 1 to 4 continue and 5 ends the marathon.
			if(sample_level_counter < sample_levels.Length/2)
			{
				exists = true;
			}
		}
		else //normal mode
		{	
			exists = level_exists(current_level);
		}
		
		if(exists)
		{
			
			exit_current_state();
			// Taken before the next level starts; app_quit_game_suspend_save stores these, so a
			// resume restarts this level with the score and clock it began with.
			level_start_score = (int)current_score; //store score in case player wants to resume later
			level_start_time_left = get_time_left();
			if(sample_run_mode){
				int select_index = sample_level_counter * 2;
				
				if (Debug.isDebugBuild == true) {
				Debug.Log ("sample marathon: attempting run: " + sample_levels[select_index] + " level: " + sample_levels[select_index + 1]);
			     }
				start_game_specific_run_level(sample_levels[select_index], sample_levels[(select_index+1)]);
			}
			else{
				if (Debug.isDebugBuild == true) {
				Debug.Log ("marathon: attempting level " + current_level);
			     }
				enter_state_playing_puzzle();
				start_new_level_from_txt(current_level);
				// start_game_specific_run_level adds the bonus itself in the sample branch
				add_time(puzzleManager.currentLevel.time_bonus);
			}
			// Shows the new level's bonus in both branches.
			show_timer_bonus(puzzleManager.currentLevel.time_bonus);
			time_since_last_match.Reset();
			debug_level_elapsed.Reset();
		
			
		}
		else{
			// No next level: remaining time turns into score, the bonus label shows it, and the
			// score screen follows.
			int timeBonusScore = final_score_calculations();
			anim_core.panel_show(true, "Score_Label_Time_Best");
			anim_core.set_label_text("Score_Label_Time_Best", "Time Bonus:\n" + timeBonusScore.ToString("n0") + "\n");
			
			marathon_over();
			
		}
	}
	
	public void marathon_over(){
		exit_state(gp.playing_puzzle);
		enter_state(gp.score);
	}
	
	public bool level_exists(int lvl){
		return puzzleManager.check_if_level_exists(lvl);
	}
	
	/// <summary>
	/// single_level returns to level choice; marathon moves to the next level or the score screen.
	/// Any other play mode does nothing here.
	/// </summary>
	public void level_over(){
		if (Debug.isDebugBuild == true) {
			Debug.Log("@ level_completed");
		}
		
		if(playMode == play_mode.single_level){	//single level mode
			exit_state(gp.playing_puzzle);
			enter_state(gp.choose_puzzle);	
		}
		else if(playMode == play_mode.marathon){ //marathon mode
			exit_state(gp.playing_puzzle);
			marathon_next_level();
		}

	}
	
	
	//helper methods
	//*
	//*
	//******************************************************************************************************
	
	// methods naming convention: exit_state(gp state) is for general exiting and entering_state(gp state) is for initialization specifically

			public void exit_current_state(){
		exit_state(state);
	}

	//enter states

	
	public void enter_state(gp state_to_enter){
		
		
		// Set first, so every step below, including memo_level_choice_screen handlers, runs with
		// state already holding the new screen.
		state = state_to_enter;
		
		//entering choose_puzzle
		if(state_to_enter == gp.choose_puzzle){
			//catchups
			bn_engine.set_camera_depths_default();
			
			if(memo_level_choice_screen != null)
			{
				memo_level_choice_screen();
			}
			
			//test store restore - early transaction or manual retry
			storeCore.handle_first_time_restore_transactions_if_needed();
			
			show_leaderboard_icons_if_connected_to_gamecenter();
			
			show_restore_purchases_button_if_needed();
			
			//turn off zoom if necessary
			animCore.digit_camera_revert();	
			bn_engine.camera_enable("Digits_Camera", false);
			GameObject.Find("score_digits_object").GetComponent<digit>().reset();
			
			
			//turn off world twolvl pak zoom flag	
			ui_lvl_pak_zoomed_in = false;
			
			
			//turn off ui
			animCore.panel_show_gameplay_ui(false);
			
			//turn on choose_puzzle ui
			animCore.ui_element_show("Panel_Level_Select");
			animCore.ui_element_show("Panel_Run_Chooser");
			
			//reset run select panel position to off screen
			Vector3 cur_pos = GameObject.Find("Panel_Run_Chooser").transform.localPosition;
			// Parks the run chooser at x 400, keeping its y; show_run_choose_ui later tweens it
			// back to its original local position.
			GameObject.Find("Panel_Run_Chooser").transform.localPosition = new Vector3(400f, cur_pos.y, -90f);
			
			
			//clear log
			bn_engine.clear_log();
			
			
			bn_engine.super_log("state: choose puzzle");
			
			//camera
			bn_engine.cam_back_to_default();
			
				animCore.background_set_default_tinting();
			
			
			
			// With world 2 hidden, delay_lvl_pak_zoom_in acts on the world 1 pak 0.3 s after the
			// screen opens.
			if( FLAG_HIDE_WORLD_2){
				StartCoroutine(delay_lvl_pak_zoom_in(0.3f));
			}

		}
		
		//entering score screen
		if(state_to_enter == gp.score){

			bn_engine.set_camera_depths_score_mode();
			
			bn_engine.clear_log();
			 
			 show_leaderboard_icons_if_connected_to_gamecenter();
			
			 bn_engine.set_score_digit_material("mat_digits_score_screen");
			
			// Only non-Amazon builds reset the best-score label's x.
			if(build != game_build.store.amazon){
				GameObject.Find("Score_Label_Time_Best").GetComponent<ngui_show_element>().reset_local_x(0);
			}
			  
			
			bn_engine.camera_fade_out(2f);
			animCore.digit_camera_zoom_in();
			animCore.ui_element_hide("Label_New_Record");
			// Runs before the tally panel appears, so the new-record label hidden just above
			// returns only for a real record.
			save_and_report_score_if_highest(current_run, current_score);
			
			bn_engine.camera_enable("Digits_Camera", true);
			animCore.ui_element_show("Panel_Score_Tally");
			
			int current_run_high_score = dataCore.get_highest_score(current_run);
			
			//optional save and leaderboard
			
			bool leaderboard_bool = true;
			// The post-game leaderboard shows only in Amazon builds outside sample runs.
			if(sample_run_mode  || build != game_build.store.amazon) {
				leaderboard_bool = false;
			}
				anim_core.panel_show(leaderboard_bool, "post_game_leaderboard");
			
			
			// Saves after the high score has been recorded.
			dataCore.save_data();
		}
	}
	
	
	//exit state functions
	
	public void exit_state(gp state_to_exit){
		
		// A gp value matches one branch only, so each call tears down exactly one screen.
		if(state_to_exit == gp.title){
			GameObject.Find("Title Camera").GetComponent<Camera>().enabled = false;
			
			animCore.ui_element_hide("Panel_Title");
		
		}
		
		if(state_to_exit == gp.playing_puzzle){
		
			bn_engine.camera_enable("Digits_Camera", false);
		
			
			//post_game_cleanup
			
				GameObject.Find("Match_Holder").GetComponent<match_holder>().flush_holder();
			
		
		animCore.ui_element_hide("Panel_Gameplay_UI");

		}
			
		// Clears the best-score label and the camera fade that enter_state(gp.score) created, and
		// returns music to title volumes.
		if(state_to_exit == gp.score){

			animCore.ui_element_hide("Panel_Score_Tally");
			anim_core.panel_show(false, "Score_Label_Time_Best");
			iTween.CameraFadeDestroy();
			Debug.Log ("exiting score state");
			
			musicCore.set_volumes_title_mode();
			
			anim_core.set_label_text("Score_Label_Time_Best", "");
			
			
		}
		
		if(state_to_exit == gp.choose_puzzle){
			
			//off level select
			if(memo_level_choice_screen_exit != null)
			{
				memo_level_choice_screen_exit();
			}
			
			
			//off run select
			iTween.Stop(GameObject.Find("Panel_Run_Chooser"));
			// Called on leaving level choice too, so the restore button follows
			// all_unlocks_unlocked.
			show_restore_purchases_button_if_needed();
			
			animCore.ui_element_hide("Panel_Run_Chooser");
		}
	}
	
		
	
	/// <summary>
	/// Resets per-level flags before the level is built: pre_level_wait_mode with a fresh timer
	/// holds input for 0.5 s, post_level_wait_mode is cleared, and fresh_currentGame gives
	/// puzzleManager a new currentGame. Callers build the level afterwards.
	/// </summary>
	public void enter_state_playing_puzzle(){
		
		if(Debug.isDebugBuild == true) {
			Debug.Log ("enter_state_playing_puzzle()");
		}
		state = gp.playing_puzzle;
		
			//init!!!
			pre_level_wait_mode = true;
			pre_level_timer.Reset();
			post_level_wait_mode = false;

		

		fresh_currentGame();
		
		
		//prep digits
		bn_engine.set_score_digit_material("mat_digits_normal");
		
		bn_engine.camera_enable("Digits_Camera", true);
		
		
		jewels_touched = 0;
		//ui's
		animCore.panel_show_gameplay_ui(true);
		
		
		
		//pre-match holder init
		//=====================
		
		pre_game_ui_shows();
		
		bn_engine.camera_fade_in(0.8f);
		
		
		animCore.ui_element_hide("Panel_Debug_Hide");
		animCore.ui_element_hide("Panel_Level_Select");
		
		
		//show floating level tag;
		anim_core.show_level_tag(current_level, 1.5f, 1f);
		
	}
	
	

	/// <summary>
	/// Used by button_yes instead of exit_state(gp.playing_puzzle); it also hides the quit prompt
	/// while flushing the match holder.
	/// </summary>
	public void exit_state_playing_puzzle(){
		anim_core.panel_show(false, "Panel_Quit_Current");
			GameObject.Find("Match_Holder").GetComponent<match_holder>().flush_holder();
	}
	
	
	
	
	/// <summary>
	/// Raising startTime is how time is granted; get_time_left then reads more time left.
	/// </summary>
	public void add_time(float time_addition){
		act_timer.startTime += time_addition;
	}
	
	
	/// <summary>
	/// Negates act_timer.normalized; a value below zero means time is up.
	/// </summary>
	public float get_time_left(){
		float time_left = act_timer.normalized * -1;
		return time_left;
	}
	
	public void update_act_timer(){
		float time_left = get_time_left();
		anim_core.set_label_text("Label_ActTimer", time_left.ToString("n1"));
		//end the game when time runs out
		if(time_left < 0 && !(DEBUG_TIMER_DISABLED) && !(pause_mode) && !(playMode == play_mode.preview) ){
			puzzleManager.de_init_current_level();
			anim_core.set_label_text("Label_ActTimer", "");
			
			// Used for every non-preview mode, so a single level that times out also goes to the
			// score screen.
			marathon_over();
		}
	}
	
	
	/// <summary>
	/// Drops presses arriving within input_wait_time (0.37 s) of the last accepted one, and returns
	/// true only when the action was processed. The reset follows processing, so the window starts
	/// once the handler finishes.
	/// </summary>
	public bool send_button_message(ui_action action, int extra_value){
		if(input_wait_timekeeper.elapsed > input_wait_time){
			process_button_message(action, extra_value);
			input_wait_timekeeper.Reset();
			return true;
		}
		return false;
	}
	
	public void process_button_message(ui_action action, int extra_value)
	{

			// Actions are compared in turn; unknown ones reach the final else and are only logged.
			// extra_value means a level, world, run or option number depending on the action.
			if(action == ui_action.debug_gc_test_level)
			{
				
			}
			
			else if(action == ui_action.choose_puzzle_NEW) //start_new_level
			{
				// One level of the current run, on a fresh clock and score; level_over returns to choose_puzzle.
				playMode = play_mode.single_level;
				current_level = extra_value;
				current_score = 0;
				act_timer.Reset();
				start_game_specific_run_level(puzzleManager.run_id, extra_value);
			}
			
			else if(action == ui_action.preview_mode){
				// extra_value is the world whose preview list is loaded.
				start_preview_mode(extra_value);
			}
			
			else if(action == ui_action.quit_preview){
				exit_preview_mode();
			}
			
			else if(action == ui_action.back){
				// These are separate ifs and enter_state changes state, so a back press on the
				// score screen also runs the choose_puzzle branch below and hides the run chooser
				// in the same call.
				if(state == gp.playing_puzzle){
					
					pause_game(true);
						anim_core.panel_show(true, "Panel_Quit_Current");
						anim_core.panel_show(false, "Panel_Gameplay_UI");
					anim_core.show_ui_jewel_holder(false);
					
				}
				
				if(state == gp.score){
					
					exit_current_state();
					enter_state(gp.choose_puzzle);
				}
				if(state == gp.choose_puzzle){
					
					hide_run_choose_ui();
				}
			}
			
			
			else if(action == ui_action.debug_url_test){
				
			
			}
			
			else if(action == ui_action.clear_current_match){
				
				//remove the partial match
				puzzleManager.currentGame.current_match_cancelled();
				
			}
			
			
			else if(action == ui_action.choose_level){
				if(state == gp.title){
					exit_current_state();
					enter_state(gp.choose_puzzle);
				}
			}
			
			else if(action == ui_action.play_marathon){
				// Starts a marathon only from level choice; extra_value is the run, also handed to
				// the leaderboard object.
				if(state == gp.choose_puzzle){
					marathon_start_game(extra_value);
					bn_engine.set_run_id(GameObject.Find("score_leader_board"), extra_value);
				}
			}
			
			
			else if(action == ui_action.leaderboard_view){
				
			}
			
			
			//store----------------------
			else if(action == ui_action.storekit_restore_purchases){
				// A restore needs both level choice and a store connection; without a connection
				// the offline message shows in any state.
				if (state == gp.choose_puzzle  && storeCore.connected_to_store()){
					Debug.Log("trying restore any purchases: " + extra_value);
					storeCore.restore_purchases();
				}
				else if(!(storeCore.connected_to_store())){
					anim_core.ok_message_show_inApp_Not_Online();
				}
			}
			
			//button_no
			else if(action == ui_action.button_no){
				// "No" on the quit prompt resumes play and saves; on the title resume prompt it
				// discards the suspend save.
				if(state == gp.playing_puzzle){
					//unhide gameplay ui
					anim_core.panel_show(true, "Panel_Gameplay_UI");
					anim_core.panel_show(false, "Panel_Quit_Current");
					
						//unpause the game again
						pause_game(false);
					anim_core.show_ui_jewel_holder(true);
				
				dataCore.save_data();
					
					
				}
				if(state == gp.title){
					
					if( game_suspend_message_mode == true){
						game_suspend_message_mode = false;
						anim_core.show_suspend_save_message(false, 0);
						dataCore.clear_suspend_save();
					}
					
				}

			}
			
			//button_yes
			else if(action == ui_action.button_yes){

				// "Yes" on the quit prompt unpauses first, restoring act_timer, then ends the
				// level and opens the score screen; on the title prompt it loads the suspend save.
				if(state == gp.playing_puzzle){
					
					//set states
					pause_game(false);
					stop_current_level();
					exit_state_playing_puzzle();
					enter_state(gp.score);
					
					dataCore.save_data();
					
				}
				
				if(state == gp.title){
					
					if( game_suspend_message_mode == true){
						game_suspend_message_mode = false;
						anim_core.show_suspend_save_message(false, 0);
						load_suspend_save();
					}
					
				}

			}
			
			//debug
			
			else if(action == ui_action.debug_forward_next_level){
				// Takes the same stop and level_over path as a completed level, only while
				// DEBUG_LEVEL_FORWARD_ON is set.
				if(state == gp.playing_puzzle && DEBUG_LEVEL_FORWARD_ON){

					stop_current_level(); // load next level (usually)				
					level_over();
				}
			}
			
			
			else if(action == ui_action.button_ok){
				anim_core.ok_message_hide();
				ok_message_mode = false;
				
				if(state == gp.score){
					bn_engine.set_camera_depths_score_mode();
				
				}
				
				dataCore.save_data();
					
			}
			
			else if(action == ui_action.options_on){
				// extra_value 1 is sound effects and 2 is music; each change is saved at once.
				if(extra_value == 1){
					//enable sfx
					options_sfx_on = true;
					
					dataCore.save_options_sfx(options_sfx_on);
				}
				
				if(extra_value == 2){
					options_music_on = true;
					
					musicCore.music_on_gameplay_mode();
					
					dataCore.save_options_music(options_music_on);
				}
				
			}
			
			else if(action == ui_action.options_off){
				if(extra_value == 1){
					options_sfx_on = false;
					dataCore.save_options_sfx(options_sfx_on);
				}
				if(extra_value == 2){
					
					musicCore.current_track_stop();
					
					options_music_on = false;
					
					dataCore.save_options_music(options_music_on);
				}
				
			}
			
			else{
				Debug.Log("$ message to gamedirector not understood: " + action);
			}
	
	}
	
	
	private void start_new_level(int lvl){
		
		// Uses a prebuilt scene object named lvl_ plus the number, e.g. lvl_7;
		// start_new_level_from_txt instead has puzzleManager generate the level.
		s_level act_level = GameObject.Find("lvl_" + lvl).GetComponent<s_level>();
		
		if(act_level != null){
			act_level.on = true;
			puzzleManager.currentLevel = act_level;
			puzzleManager.play_current_level();		
		}	
		
	}
	
		private void start_new_level_from_txt(int lvl){
		Debug.Log("starting new level: " + lvl);
		
		
		s_level act_level =  puzzleManager.generate_new_level(lvl);
		if(act_level != null){
			act_level.on = true;
			puzzleManager.play_current_level();
		}
		else{
			// A null level is only logged; the state and timer changes made by the caller stay in
			// place.
			Debug.Log ("**********  level null: " + lvl);
		}
	}
	
	
	private void stop_current_level(){
		
		// The level is de-initialised first, so assets it no longer references can be freed by the
		// unload.
		puzzleManager.de_init_current_level();
		
		//free unused objects/assets
		Resources.UnloadUnusedAssets(); //cleans unused
		
	}
	//***				End: helper methods								***//
	//****************************************************************************************************
	
	//game_control_methods
	//*
	//*
	
	public void jewel_touched(jewel j){
		
		
		// Touches are ignored while paused and during the pre- and post-level waits.
		if(pause_mode == false && post_level_wait_mode == false && pre_level_wait_mode == false ){ 
			
			j.selected = true;
			jewels_touched++;
			//check color, unmatched, orientation, etc
			apply_game_rules(j);
			
		}
		
	}
	
	public void apply_game_rules(jewel j){
		// Preview levels still mark touched jewels selected but apply no game rules.
		if(playMode != play_mode.preview){
			
			puzzleManager.currentGame.apply_rules_jewel_touch(j);
		}
		
		
	}
	
	
	//show run select ui
	public void show_run_choose_ui(float delay, float speed){
		GameObject w_ui = GameObject.Find("Panel_Run_Chooser");
		
		// Tweens to the position ngui_show_element recorded, undoing the x 400 parking done on
		// entering level choice and in hide_run_choose_ui.
		Vector3 dest = GameObject.Find("Panel_Run_Chooser").GetComponent<ngui_show_element>().get_original_local_position();
		
		iTween.MoveTo(w_ui, iTween.Hash("position", dest, "time", speed, "delay", delay, "easetype", iTween.EaseType.easeOutCubic, "islocal", true ));
		
		
	}
	
	public void hide_run_choose_ui(){
		
		if(memo_run_choice_screen_exit != null){memo_run_choice_screen_exit();}
		
		//stop possible iTween move to
		iTween.Stop(GameObject.Find("Panel_Run_Chooser"));
		// Unlike the parking in enter_state, this also forces y to 0.
		GameObject.Find("Panel_Run_Chooser").transform.localPosition = new Vector3(400f, 0f, -90f);
		
	}
	
	/// <summary>
	/// Points per match are 250 × current_level × 0.6 × time_bonus ÷ seconds since the last match.
	/// e.g. level 3, bonus 20, 4 s: 250 × 3 × 3 = 2250; faster matches score more. The fraction is
	/// truncated when added.
	/// </summary>
	public void match_made_update_score(){
		float score_to_add = 250;
		float level_mulitplier = current_level;
		float time_mulitplier = puzzleManager.currentLevel.time_bonus/time_since_last_match.elapsed;
		
		time_mulitplier *= 0.6f;
		
		score_to_add *= level_mulitplier;
		score_to_add *= time_mulitplier;
		
		
		
		current_score += (long)score_to_add;
		
		time_since_last_match.Reset();
	}
	
	/// <summary>
	/// Clamps to seven digits, 9,999,999.
	/// </summary>
	public void cap_score(){
		if(current_score > 9999999){
				current_score = 9999999;
		}
	}
	
	
	//store score if highest
	//=====================
	public void save_and_report_score_if_highest(int run, long newScore){
		
		Debug.Log ("checking if highest score...");
		int cur_highest = dataCore.get_highest_score(run);
		
		// Only a strictly higher score is stored, cast to int; a lower non-zero score shows the
		// stored best instead, and zero shows nothing.
		if(newScore > cur_highest){
			animCore.ui_element_show("Label_New_Record");
			Debug.Log ("new record!");
			dataCore.set_highest_score(run, (int)newScore);
			
		}
		else if(newScore != 0){

			anim_core.panel_show(true, "Score_Label_Time_Best");
			anim_core.add_label_text("Score_Label_Time_Best", "Best Score:\n" + cur_highest.ToString("n0"));
		}

		
	}
	
	//store restore update status
	//============================
	
	public void restore_message(string m){
		anim_core.set_label_text("Label_Restore_Purchases", m);	
	}
	
	public void post_game_ui_hides(){
		animCore.match_holder_hide();
	}
	
	public void pre_game_ui_shows(){
		animCore.match_holder_show();
	}
	
	
	/// <summary>
	/// Pausing stores act_timer's elapsed time and restarts the timer with a fixed elapsed value;
	/// unpausing restarts it from the stored value, so the clock resumes where it stopped.
	/// Unpausing also sets Time.timeScale and the timer's scale to 1.
	/// </summary>
	public void pause_game(bool pause){
		if(pause){
			pause_mode = true;
			
			if(memo_game_paused !=null)
			{
					memo_game_paused();
			}
			
			
			act_timer_paused_time = act_timer.elapsed;
			act_timer.Restart_With_Specified_Elapsed_Time(-78000);
		}
		else{
			pause_mode = false;
			
			Time.timeScale = 1;
			
			if(memo_game_unpaused !=null)
			{	
				memo_game_unpaused();
			}
			
			act_timer.scale = 1;
			
			act_timer.Restart_With_Specified_Elapsed_Time(act_timer_paused_time);
		}
	}
	
	public bool isPaused(){
		return pause_mode;
	}
	
	
	//device tweaks
	//*
	//*
	//***********************************************************************
	
	//device class specific optimizations
	public void apply_device_specific_optimizations(){
		
	}
	
	
	public void hardware_set_device_resolution(){
	screen_helper.resolution_change_if_applicable();	
	}
	
	//temp help
	public void show_message_inApp_Not_Online(){
		// button_ok clears this flag again.
		ok_message_mode = true;
		anim_core.ok_message_show_inApp_Not_Online();
	}
	
	
	//hack for toggle_mode start positions
	//=====================
	public void set_toggle_button(bool on, string button_name){
		// Forces toggle mode and applies the stored setting so the buttons start matching saved
		// options.
		ngui_button_send_message toggle_button = GameObject.Find(button_name).GetComponent<ngui_button_send_message>();
		if(toggle_button != null){
			toggle_button.toggle_mode = true;
			toggle_button.toggle_on = on;
			toggle_button.apply_toggle_visuals();
		}	
	}
	
	
	public void show_leaderboard_icons_if_connected_to_gamecenter(){
				bool show_it = true;
		// Visibility depends only on the build store: Amazon builds show the buttons and all
		// others hide them.
		if(build != game_build.store.amazon)
			{
				show_it = false;	
			}
		
				show_leaderboard_buttons(show_it);
		
	}
	
	public void show_leaderboard_buttons(bool show){
		anim_core.panel_show(show, "leader_board_1");
		anim_core.panel_show(show, "leader_board_2");
		anim_core.panel_show(show, "leader_board_3");
		anim_core.panel_show(show, "leader_board_4");
		anim_core.panel_show(show, "post_game_leaderboard");
	}
	
	
	//timing functions
	//================
	
	public void show_timer_bonus(float bonus){
		anim_core.show_timer_bonus(bonus, 2.5f, 1f);
	}
	
	
	//store restore hide conditions
	//=============================
	public void show_restore_purchases_button_if_needed(){
		// Hidden once every unlock is owned or while world 2 is hidden.
		if(all_unlocks_unlocked || FLAG_HIDE_WORLD_2){
			anim_core.panel_show(false, "Restore Previous Purchases");
		}
		else{
			anim_core.panel_show(true, "Restore Previous Purchases");	
		}
	}
	
	public void apply_match_time_bonus(){
		// A match earns a third of the level's time bonus, e.g. 20 s gives 6.6 s.
		float time_bonus = puzzleManager.currentLevel.time_bonus * 0.33f;
		
		add_time(time_bonus);
		if (Debug.isDebugBuild == true) {
			Debug.Log("time: " + get_time_left() + " +bonus" + time_bonus);
		}
		
		show_timer_bonus(time_bonus);
	}
	
	//score bonus functions

	
	public int get_score_bonus_level_clear(int cleared_level){
		int bonus_base = 300;
		int bonus = 0;
		int multiplier = 1;
		// The tests aren't else-ifs, so the last true one wins: levels below 12 get multiplier 4
		// and 12 or above keep 1. e.g. level 5: 300 × 4 × 5 = 6000; level 12: 300 × 1 × 12 = 3600.
		if(cleared_level < 3){
			multiplier = 2;
		}
		if(cleared_level < 6){
			multiplier = 2;
		}
		
		
		if(cleared_level < 9){
			multiplier = 3;
		}
		
		if(cleared_level <12){
			multiplier = 4;
		}
		
		bonus = bonus_base * multiplier * cleared_level;
		
		Debug.Log("$$ " + cleared_level + " Level clear bonus: " + bonus);
		return bonus;
	}
	
	public int final_score_calculations(){
		float time_left = get_time_left();
		
		// Each remaining second is worth 300 points, truncated; e.g. 12.5 s gives 3750, added to
		// current_score and displayed before being returned for the label.
		int scored_bonus_time = (int)(time_left * 300);
		
		current_score += scored_bonus_time;
		
		Debug.Log ("time bonus score: " + scored_bonus_time);
		bn_engine.display_score((int)current_score);

		return scored_bonus_time;
	}
	
	
	//suspend save on app quit
	//========================
	public void app_quit_score_save(){
		//save high score if on playing state
		if(state == gp.playing_puzzle){
			// Only while playing; the run's best is raised if the live score beats it.
			if(current_score > dataCore.get_highest_score(current_run)){
				dataCore.set_highest_score(current_run, (int)current_score);
				Debug.Log ("score highest, saving");	
			}
			else{
				Debug.Log("score not highest");
			}
		}
	}
	
	public void app_quit_game_suspend_save(){
		
		// Only marathon games past level 1 are suspended. The stored score and time are the
		// level-start snapshot from marathon_next_level, and the remaining count caps future
		// resumes.
		if(state == gp.playing_puzzle && playMode == play_mode.marathon && current_level != 1){
			//save suspended game state
			dataCore.save_suspend_run(current_run);
			dataCore.save_suspend_level(current_level);
			dataCore.save_suspend_time(level_start_time_left);
			dataCore.save_suspend_score(level_start_score);
			dataCore.save_suspend_remaining(game_suspends_left); //tie to game over limit
			//flag
			dataCore.flag_suspend_save();
		}
		
	}
	
	//loading supend save if present #open marathon
	///==============================
	public void load_suspend_save(){
	//auto open suspend game save if present
		
		if( dataCore.is_suspend_save_present()){
			
			int sr = dataCore.get_suspend_run();
			int sl = dataCore.get_suspend_level();
			float st = dataCore.get_suspend_time();
			int ss = dataCore.get_suspend_score();
			int gsr = dataCore.get_suspend_remaining();
			
			//set num remaining
			dataCore.save_suspend_remaining(gsr--);
			// The post-decrement above stores the count as read, e.g. 2, and only then lowers gsr,
			// so game_suspends_left becomes 1.
			game_suspends_left = gsr;
			
			//load save data into members
			level_start_score = ss;
			level_start_time_left = st;
			// Set before the level starts so start_game_specific_run_level's music check and level
			// tag see marathon mode and the saved level.
			playMode = play_mode.marathon;
			//
			//disable digit zoom and re-enable normal mode
			animCore.digit_camera_revert();
			
			//current level
			current_level = sl;
			//current score
			current_score = ss;
					//starts the game ar the specified run and level
			start_game_specific_run_level(sr, sl);
			
			//reset clock and reset time
			act_timer.Reset();
			// start_game_specific_run_level already added one time bonus; the reset discards it,
			// so the clock ends as the saved time plus one bonus.
			add_time(st);
			add_time(puzzleManager.currentLevel.time_bonus); 
			
			//clear saved data 
			dataCore.clear_suspend_save();


		}
	}
	
	
	//preview mode - cycle through selected or world levels
	//=======================================
	public void start_preview_mode(int world){
		
		// The world's list comes back as flat run/level pairs.
		world_preview_levels = puzzleManager.levelDatabase.get_world_preview(world);
		
		playMode = play_mode.preview;
		
		//catch latest level in case of reentrance
		current_preview_level_counter = 0;
		
		//cycle through
		//start from beginning
		load_preview_level(current_preview_level_counter);
	}
	/// <summary>
	/// Stops any level still loaded, e.g. on re-entering preview, then starts the pair at entries
	/// counter*2 and counter*2+1 and hides gameplay UI and digits for the non-interactive view.
	/// </summary>
	public void load_preview_level(int counter){
		
		//compensate for exiting and entering from preview mode
			if(puzzleManager.currentLevel != null){
				stop_current_level();
			}
		preview_mode_timer.Reset();
		
		int select_index = counter * 2;
		
		start_game_specific_run_level(world_preview_levels[select_index], world_preview_levels[(select_index+1)]);
		
		//initial setup adjustments - post start_game setup
		animCore.panel_show_gameplay_ui(false);
		bn_engine.camera_enable("Digits_Camera", false);
		
		
		anim_core.panel_show(true, "Panel_Quit_Preview");
	}
	
	
	/// <summary>
	/// Setting playMode back to marathon ends the preview cycle in gameplay_loop.
	/// </summary>
	public void exit_preview_mode(){
		if(puzzleManager.currentLevel != null){
				stop_current_level();
			}
		//unlock ui
		playMode = play_mode.marathon;
		
		anim_core.panel_show(false, "Panel_Quit_Preview");
		
		exit_current_state();
		enter_state(gp.choose_puzzle);
		
		musicCore.set_volumes_title_mode();
	}
	
	
	//alll devices - test case devices
	//===============
	public void apply_tall_screen_changes(){
		//adjust screen size
		GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize = 11.53f;
		
		Debug.Log ("position: " + GameObject.Find("UI Root (2D)").transform.InverseTransformPoint(GameObject.Find("Match_Holder").transform.position));
		
		bn_engine.set_local_pos_x(GameObject.Find("Match_Holder"), -66);
		GameObject.Find("Match_Holder").transform.localScale *= 0.85f; 
		// Called after the 0.85 shrink so the holder keeps the reduced scale as its stored
		// reference.
		GameObject.Find("Match_Holder").GetComponent<match_holder>().store_local_scale();
		
		
		GameObject.Find("Match_Counter").transform.localScale *= 0.85f; 
		bn_engine.set_local_pos_y(GameObject.Find("Match_Holder"), -168);
		bn_engine.set_local_pos_y(GameObject.Find("match_holder_touch_mask"), -6.94f);
		GameObject.Find("match_holder_touch_mask").transform.localScale = new Vector3(0.88f, 0.7f, 1);
		
		//move over ui with x values
		Vector3 pos_offset = new Vector3(0.032f,0f,0f);
		bn_engine.add_to_pos(GameObject.Find("Background_Time"), pos_offset);
		bn_engine.add_to_pos(GameObject.Find("Background_Time_Bonus"), pos_offset);
		bn_engine.add_to_pos(GameObject.Find("Background_Level_Tag"), pos_offset);
		
		bn_engine.add_to_pos(GameObject.Find("Label_ActTimer"), pos_offset);
		bn_engine.add_to_pos(GameObject.Find("Label_ActTimer_Bonus"), pos_offset);
		bn_engine.add_to_pos(GameObject.Find("Label_Level_Title"), pos_offset);
		
		
		//move title mesh over
		bn_engine.set_local_pos_x(GameObject.Find("Title_Mesh"), 1.03f);
		//shrink
		GameObject.Find("Title_Mesh").transform.localScale = new Vector3(0.94f, 0.94f, 0.94f);
		
		//move option buttons over locally on x axis
		GameObject.Find("Button_MUSIC").GetComponent<ngui_show_element>().adjust_local_x(-25f);
		GameObject.Find("Button_SFX").GetComponent<ngui_show_element>().adjust_local_x(25f);

	}
	
	private IEnumerator delay_lvl_pak_zoom_in(float delay)
    {
        yield return new WaitForSeconds(delay);

        	//zoom in to lock out touch
			lvl_pak pak_view =GameObject.Find("lvl_pak_w1").GetComponent<lvl_pak>();
			// Acts only if the pak is open when the delay ends.
			if(pak_view.is_opened())
			{
				pak_view.fake_touch();
			}
			
			
    }
	
	/// <summary>
	/// Goes straight to process_button_message, bypassing the input throttle; play_marathon still
	/// acts only in choose_puzzle state.
	/// </summary>
	public void delayed_sample_run_load(int sample_run_id, float delay){
		StartCoroutine(sample_lvl_pak_load(sample_run_id, delay));
	}
	private IEnumerator sample_lvl_pak_load(int sample_run_id, float delay)
    {
        yield return new WaitForSeconds(delay);
        
        process_button_message(ui_action.play_marathon, sample_run_id);
    }
}
