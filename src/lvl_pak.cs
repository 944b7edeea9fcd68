/*
 * A selectable level pack on the choice screen that can be bought, opened and zoomed into. Start
 * subscribes to screen and purchase events, and the unlock state is checked on the first screen
 * load and again on each recheck event. A press is handled in this order: ignored while another
 * pack is zoomed, offline message, purchase attempt, opening the door, then zooming in. Zooming in
 * raises a static event, so every pack hides its preview button and ignores presses until the
 * zoom-out event.
 */
using UnityEngine;

public class lvl_pak : MonoBehaviour {
	
	public bool DEBUG_AUTO_UNLOCK;
	private GameObject gameplayDirector;
	public GameObject door_hinge;
	public int extra_value = 111111;
	public ui_action UI_Action;
	private bool open = false;
	public bool is_sample;
	public int sample_run_id = 1;
	public bool selected;
	public GameObject zoom_in_guide;
	public GameObject unlock_mesh;
	public ParticleSystem unlock_particles;
	private Vector3 original_position;
	private Vector3 original_scale;
	private Vector3 zoom_scale;
	private bool hidden;
	private bool unlocks_checked;
	public unlocks unlock_item;
	private bool unlocked;
	public UILabel lvl_count_label;
	public GameObject preview_button;
	private purchase_core storeCore;
	public bool others_paks_zooming;
	public Vector3 original_box_collider_center;
	public float scale_offset = 1f;
	public int run_1_id = 101;
	public int run_2_id = 102;
	public int run_3_id = 103;
	public int run_4_id = 104;
	
	
	/// <summary>
	/// These are static events shared by all packs. Every pack subscribes in Start, so the zooming
	/// pack also receives its own message and sets its own others_paks_zooming.
	/// </summary>
	public static event System.Action memo_zooming_in;
	public static event System.Action memo_zooming_out;
	
	void Start () {
		
		original_position = gameObject.transform.localPosition;
		original_scale = gameObject.transform.localScale;
		// The zoomed size is 1.7 times the start scale, so a scale of 1 grows to 1.7.
		zoom_scale = original_scale * 1.7f;
		
		
		// Stored so revert_zoom_in can restore the collider after zoom_in shifts it.
		original_box_collider_center = GetComponent<BoxCollider>().center;
		
		gameplay_director.memo_level_choice_screen += level_choice_screen_loaded;
		gameplay_director.memo_level_choice_screen_exit += level_choice_screen_exit;
		gameplay_director.memo_run_choice_screen_exit += run_choice_screen_exit;
		purchase_handler.memo_recheck_unlocks += recheck_unlocks;
		
		gameplayDirector = GameObject.Find ("Game_Core");
		// Requires a "Game_Core" object carrying purchase_core; later lookups of data_core and
		// gameplay_director also go through this object.
		storeCore = gameplayDirector.GetComponent<purchase_core>();
		
		memo_zooming_in += zooming_in_message_received;
		memo_zooming_out += zooming_out_message_received;
		
	}
	
	void Update () {
	}
	
	public void zooming_in_message_received () {
		if (preview_button != null) {
			preview_button.GetComponent<ngui_show_element>().hide();
		}
		others_paks_zooming = true;
	}
	
	public void zooming_out_message_received () {
		if (preview_button != null) {
			preview_button.GetComponent<ngui_show_element>().show();
		}
		others_paks_zooming = false;
	}
	
	private void level_choice_screen_loaded () {
		
		// Only the first screen load checks unlocks. Later changes arrive through recheck_unlocks.
		if (!unlocks_checked) {
			check_unlocks();
			unlocks_checked = true;
		}
		
		Debug.Log ("reverting zoom-in");
		revert_zoom_in ();
		
	}
	
	private void recheck_unlocks () {
		check_unlocks();		
	}
	
	/// <summary>
	/// Stops any purchase particles, then reads the unlock state. Once unlocked, the lock mesh and
	/// preview button are destroyed, and the later null checks skip them.
	/// </summary>
	private void check_unlocks () {
		
		purchase_animation_stop ();
		
		if (DEBUG_AUTO_UNLOCK) {
			unlocked = true;	
		}
		else {
			unlocked = gameplayDirector.GetComponent<data_core>().check_unlock (unlock_item);
		}
		
		if (unlocked) {
			if (unlock_mesh != null) {
				Destroy (unlock_mesh);
			}			
			if (preview_button != null) {
				Destroy (preview_button);
			}
		}
		
		if (Debug.isDebugBuild) {
			Debug.Log (name + " lvl pak checking unlocks -- is unlocked?: " + unlocked);
		}
	}
	
	private void level_choice_screen_exit () {
		iTween.Stop (gameObject);
	}
	
	private void run_choice_screen_exit () {
		iTween.Stop (gameObject);
		revert_zoom_in ();
	}
	
	private void open_pak () {

		// Swings the door hinge to 83 degrees on y over 2 seconds with a spring ease.
		iTween.RotateTo (door_hinge, iTween.Hash("y", 83f, "time", 2f, "easetype", iTween.EaseType.spring));
		open = true;
		// Sample packs zoom in as soon as they open, with no second press.
		if (is_sample) {
			zoom_in ();
		}
	}
	
	private void reset_pak_door () {
		door_hinge.transform.localEulerAngles = Vector3.zero;				
	}
	
	void OnPress (bool isPressed) {
		if (isPressed) {
			
			if (others_paks_zooming) {
				return;
			}
			
			// The store check comes first, so a locked pack pressed while offline shows a message
			// instead of attempting a purchase.
			if (!storeCore.connected_to_store() && !unlocked) {
				Debug.Log ("storeCore.not_connected_to_store");
				anim_core.ok_message_show_inApp_Not_Online ();
			}
			else if (!unlocked) {
				Debug.Log ("trying to buy item: " + unlock_item);
				storeCore.buy_unlock (unlock_item);	
			}				
			else if (!open && unlocked) {
				open_pak ();
			}
			else if (open && !gameplayDirector.GetComponent<gameplay_director>().ui_lvl_pak_zoomed_in) {
				gameplayDirector.GetComponent<gameplay_director>().ui_lvl_pak_zoomed_in = true;
				selected = true;
				zoom_in ();
			}
			
		}
	}
	
	public bool is_opened () {
		return open;
	}
	
	/// <summary>
	/// Replays a press through the same branches as a real touch.
	/// </summary>
	public void fake_touch () {
		OnPress (true);	
	}
	
	public void zoom_in () {
		
		
		if (memo_zooming_in != null) {
			memo_zooming_in();	
		}
		
		// Running tweens are stopped first so the new move and scale tweens do not compete with
		// them.
		iTween.Stop(gameObject);
			
		iTween.MoveTo(gameObject, iTween.Hash (
			"position", zoom_in_guide.transform.position, 
			"time", 1.5f,
			"easetype", iTween.EaseType.easeInOutCubic
		));
		
		iTween.ScaleTo(gameObject, iTween.Hash (
			"scale", zoom_scale, 
			"time", 1.5f,
			"easetype", iTween.EaseType.easeInOutCubic
		));
		
		
		// Moves the collider box 200 local units along negative x until revert_zoom_in restores
		// the stored center.
		GetComponent<BoxCollider>().center = new Vector3(-200f,0f,0f); //horid hack hardcoded for dimensions
		
		// Regular packs ask the director for the run chooser, while sample packs pass
		// sample_run_id to the director's delayed sample load.
		if (!is_sample) {
			gameplayDirector.GetComponent<gameplay_director>().show_run_choose_ui (0, 1.5f);
		}
		else if (is_sample) {
			gameplayDirector.GetComponent<gameplay_director>().delayed_sample_run_load (sample_run_id, 2f);
		}
		
		load_run_ui_values ();
		
		lvl_count_label.alpha = 0;
		
		show_restore_purchase_button(false);
	}
	
	/// <summary>
	/// Snaps back at once with no tween. Position, scale (through apply_scale_offset), collider and
	/// label alpha are restored, and the director's zoom flag is released.
	/// </summary>
	public void revert_zoom_in () {
		
		if (memo_zooming_out != null) {
			memo_zooming_out();	
		}
	
		iTween.Stop(gameObject);
		
		selected = false;
		
		gameObject.transform.localPosition = original_position;
		
		apply_scale_offset();		
		
		GetComponent<BoxCollider>().center = original_box_collider_center;
		
		lvl_count_label.alpha = 1f;
		gameplayDirector.GetComponent<gameplay_director>().show_restore_purchases_button_if_needed ();
		
		gameplayDirector.GetComponent<gameplay_director>().ui_lvl_pak_zoomed_in = false;
	}  
	
	
	public void sendButtonMessage() {
		Debug.Log ("sent message: " + UI_Action); //DEBUG
		gameplayDirector.GetComponent<gameplay_director>().send_button_message (UI_Action, extra_value);
	}
	
	/// <summary>
	/// Pushes the four run ids into labels and leaderboards found by fixed scene names, so those
	/// objects must exist in the scene.
	/// </summary>
	public void load_run_ui_values () {
		
		bn_engine.set_run_id (GameObject.Find ("Label_Run_1"), run_1_id);	
		bn_engine.set_run_id (GameObject.Find ("Label_Run_2"), run_2_id);
		bn_engine.set_run_id (GameObject.Find ("Label_Run_3"), run_3_id);
		bn_engine.set_run_id (GameObject.Find ("Label_Run_4"), run_4_id);
		
		bn_engine.set_run_id (GameObject.Find ("leader_board_1"), run_1_id);	
		bn_engine.set_run_id (GameObject.Find ("leader_board_2"), run_2_id);
		bn_engine.set_run_id (GameObject.Find ("leader_board_3"), run_3_id);
		bn_engine.set_run_id (GameObject.Find ("leader_board_4"), run_4_id);
		
	}
	
	public void show_restore_purchase_button (bool show) {
		anim_core.panel_show (show, "Restore Previous Purchases");		
	}

	public void hide_lvl_pak ()
	{
		hidden = false;
		// Only the stored rest position changes, shifted 1000 units on x. The pack moves there the
		// next time revert_zoom_in restores the position.
		original_position = new Vector3 (original_position.x+1000, original_position.y, original_position.z);
	}
	
	public void apply_scale_offset () {
		// The rest scale is original_scale times scale_offset, so the default of 1 keeps the start
		// scale.
		transform.localScale = original_scale * scale_offset;
	}
	
	public void purchase_animation_start () {
		if (unlock_particles != null) {
			unlock_particles.Play();
		}
	}
	
	public void purchase_animation_stop () {
		if (unlock_particles != null) {
			unlock_particles.Stop();
		}
	}
}
