using UnityEngine;

using sa_octal;

public class anim_core : MonoBehaviour 
{
	string mainCamName = "Main Camera";


	// Use this for initialization
	void Start () 
	{

	
	}


	public void move_and_parent(GameObject child, GameObject parent) 
	{
		child.transform.position = parent.transform.position;
		// The position is set before parenting, so the child lands on the parent's origin and
		// keeps its world rotation and scale.
		child.transform.parent = parent.transform;
	}

	public void move_and_rotate_to_guide(GameObject child, GameObject guide) 
	{
		child.transform.position = guide.transform.position;
		child.transform.rotation = guide.transform.rotation;
	}

	public void move_cam(GameObject guide) 
	{
		bn_engine.move_cam(guide);
	}

	public static void set_label_text(string name, string txt) 
	{
		GameObject txt_holder = GameObject.Find(name);
		// GameObject.Find only sees active objects, so the named label must be active or this
		// throws.
		txt_holder.GetComponent<UILabel>().text = txt;
	}

	public static void add_label_text(string name, string txt) 
	{
		GameObject txt_holder = GameObject.Find(name);
		txt_holder.GetComponent<UILabel>().text += txt;
	}

	//mobile optimized. non physics engine controlled rotation of a gameobject
	public void rotate_gameobject_y( GameObject gObject, float value ) 
	{
		Vector3 hold_rot = gObject.transform.localEulerAngles;
		// Only the local y angle is replaced; x and z are kept as they are.
		gObject.transform.localEulerAngles = new Vector3(hold_rot.x,value, hold_rot.z);
	}

	//rotates the picap camera which complements the digit branches rotations
	public void camera_y( float value ) 
	{
		rotate_gameobject_y(GameObject.Find(mainCamName), value);
	}

	public void camera_rotation( Vector3 rotation ) 
	{
		GameObject.Find(mainCamName).transform.localEulerAngles = rotation;
	}

	public void ui_element_show( string title ) 
	{
		GameObject.Find(title).GetComponent<ngui_show_element>().show(); 
	}
	
	public void ui_element_hide( string title ) 
	{
		GameObject.Find(title).GetComponent<ngui_show_element>().hide();
	}
	
	public void ui_element_toggle( string title ) 
	{ 
		GameObject.Find(title).GetComponent<ngui_show_element>().toggle(); 
	}

	public static void panel_show( bool show, string title ) 
	{
		// Panels must stay active and carry an ngui_show_element; the hide is done through that
		// component, not by deactivating the object, so later Find calls keep working.
		GameObject ui_obj = GameObject.Find(title);//quick and dirty, if no ui component crash with null exception
		
		if (show) { ui_obj.GetComponent<ngui_show_element>().show(); }
		if (!show) { ui_obj.GetComponent<ngui_show_element>().hide(); }
	}

	public void panel_show_gameplay_ui( bool show ) 
	{
		panel_show(show, "Panel_Gameplay_UI");
	}

	public void panel_show_puzzle_choice( bool show ) 
	{
		panel_show(show, "Panel_Puzzle_Pick");
	}



	
	public void play_tweener( string gameObjectName ) 
	{
		anim_tweener tweener = GameObject.Find(gameObjectName).GetComponent<anim_tweener>();
		tweener.play();
	}

	public void revert_tweener( string gameObjectName ) 
	{
		anim_tweener tweener = GameObject.Find(gameObjectName).GetComponent<anim_tweener>();
		tweener.revert_and_stop();
	}


	public void background_set_default_tinting() 
	{
		bn_engine.tint_background(Color.red, Color.black);
	}

	
	
	public void match_holder_hide( ) 
	{
		match_holder_squish_y(0,1,0);
	}

	public void match_holder_show( ) 
	{
		// Restores the height saved on match_holder, growing over 1 second after a 0.5 second
		// delay.
		float value = GameObject.Find("Match_Holder").GetComponent<match_holder>().original_local_scale.y;
		match_holder_squish_y(value,1,0.5f);
	}
	
	public void match_holder_squish_y( float y, float time, float delay ) 
	{
		GameObject match_holder = GameObject.Find("Match_Holder");
		
		// x and z are kept so only the height changes.
		Vector3 orgScale = match_holder.transform.localScale;
		
		// Stops any running tweens on the holder first, so a show and a hide cannot both run on
		// it.
		iTween.Stop (match_holder);
		iTween.ScaleTo(match_holder, iTween.Hash(
			"scale", new Vector3(orgScale.x, y, orgScale.z),
			"time", time,
			"delay", delay,
			"easetype", iTween.EaseType.easeOutCubic
			)
		);
	}


	//trigger the pull back animation of the main menu's digit camera
	public void digit_camera_zoom_in() 
	{
		play_tweener("Digits_Camera_Zoom_In_Guide");
	}

	//revert back to original digit camera position and stop it ruddy tweening
	public void digit_camera_revert() 
	{
		GameObject digit_cam = GameObject.Find("Digits_Camera");//store object
		// Tweens are stopped before snapping to the default guide, or a running tween would move
		// the camera off it again.
		iTween.Stop(digit_cam);
		move_and_rotate_to_guide(digit_cam, GameObject.Find("Digits_Camera_Default_Pos"));
	}

	//
	//common ok message and inapp functionality revolves here because of numerous uses
	//keep even simple messy code in one place to keep interactions consitsent

	public static void ok_message_show(bool show, string message) 
	{
		set_label_text("Label_OK_Message", message);
		panel_show(show, "Panel_OK_Message");
	}

	public static void ok_message_hide( ) 
	{
		panel_show(false, "Panel_OK_Message");
	}

	public static void ok_message_show_inApp_Not_Online( ) 
	{
		ok_message_show(true, "For In-App Purchases\nYour Device Needs\nTo Be Online");
	}

	public static void ok_message_show_GameCenter_Not_Signed_In( ) 
	{
		ok_message_show(true, "Please Sign Into\nThe Gamecenter\nApp To See Scores");
	}

	//for use with a message fader.
	public static void show_timer_bonus( float bonus, float tween_delay, float tween_speed ) 
	{
		// The bonus is formatted with no decimals, so 15.6 shows as "+16".
		set_label_text("Label_ActTimer_Bonus", "+" + bonus.ToString("n0"));
		GameObject.Find("Label_ActTimer_Bonus").GetComponent<ngui_fade_outer>().reset_fade(tween_speed, tween_delay);
	}

	public static void show_level_tag( int lvl, float tween_delay, float tween_speed ) 
	{
		set_label_text("Label_Level_Title", "Level " + lvl);
		GameObject.Find("Label_Level_Title").GetComponent<ngui_fade_outer>().reset_fade(tween_speed, tween_delay);
	}


	public static void show_suspend_save_message( bool show, int suspends_left ) 
	{
		if (show) 
		{
			// For example, with 3 suspends left the message shows 2.
			int yes_no_surpends_left = suspends_left - 1;//player is about to suspend, so suspends left are one less
			set_yes_no_message("Continue In-Progress\nGame?\n"+
                "\n\n" +
                "Suspends Left:" + yes_no_surpends_left
                );
			show_yes_no_message(true);
		}
		
		if (!show) 
		{
			set_yes_no_message(string.Empty);
			show_yes_no_message(false);
		}
	}

	/// <summary>
	/// Enables or disables the UIWidget on the named object.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public static void enable_widget(string name, bool enable) 
	{
		GameObject enable_go = GameObject.Find(name);
		UIWidget widget = enable_go.GetComponent<UIWidget>();
		widget.enabled = enable;
	}

	public static void set_yes_no_message( string message ) 
	{
		set_label_text("Label_Yes_No", message);
	}

	/// <summary>
	/// Show or hide the Yes_No modal panel. With granular controls for quit only functionality on the main menu screen
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public static void show_yes_no_message(bool show) 
	{
		if (show) 
		{
			// Showing the dialog hides the sound buttons, quit label and title, then turns on the
			// touch mask so only the quit elements can be touched; hiding does the reverse.
			panel_show(false, "Button_MUSIC");
			panel_show(false, "Button_SFX");
			panel_show(false, "Label_Quit_Game");
			
			//enable the touch mask for this window only!
			panel_show(true, "Quit_Touch_Mask");
			
			//continue game quit elements
			panel_show(false, "Panel_Title");
			panel_show(true, "Panel_Quit_Current");
		}
		
		if (!show) 
		{
			panel_show(true, "Button_MUSIC");
			panel_show(true, "Button_SFX");
			panel_show(true, "Label_Quit_Game");
			
			//return touch control to the rest of the ui
			panel_show(false, "Quit_Touch_Mask");
			
			//continue game quit elements
			panel_show(true, "Panel_Title");
			// The message is cleared when hiding, so old text does not show on the next open.
			set_label_text("Label_Yes_No", string.Empty);
			panel_show(false, "Panel_Quit_Current");
		}
	}


	/// <summary>
	/// Shows / hides the UI jewel holder.
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public static void show_ui_jewel_holder( bool show ) 
	{
		// The holder may not exist in the scene, so it is checked first; panel_show would throw on
		// a missing object.
		if (GameObject.Find("ui_jewel_holder") != null) 
		{
			panel_show(show, "ui_jewel_holder");
		}
	}
	
	public static void hide_world_2( ) 
	{
		GameObject.Find("lvl_pak_w2").GetComponent<lvl_pak>().hide_lvl_pak();
	}

}
