/*
 * Shows a cross-promotion button whose store link is read from a remote text file. Start saves the
 * button's x position and x scale, then hides it, and only hot3 builds go on to setup. Setup sets
 * a default link and, unless DEBUG_OFF is set, starts a download. The coroutine looks up this
 * app's tag in the downloaded lines to get a prefix, then looks up "app_<prefix>" for a
 * nine-character id. It then sets app_url and animates the button back, and OnPress opens whatever
 * app_url holds.
 */
using UnityEngine;
using System.Collections;

public class www_cross_link_handler : MonoBehaviour {
	
	/// <summary>
	/// When true, setup skips the download and OnPress opens nothing.
	/// </summary>
	public bool DEBUG_OFF;
	
	private data_core dataCore;

	/// <summary>
	/// Read in Start before button_hide changes them, so button_show can put the button back.
	/// </summary>
	private float original_scale_x;
	private float original_position_x;
	
	private bool use_norralio_global_page = false;
	
	private string data_page_link = "http://www.publisher.example/app_extras/app_guide.txt";
	
	private string norralio_apps_page = "http://itunes.apple.com/artist/idARTIST_ID";
	
	private string dream_fisher_id = "DREAM_FISHER_APP_ID";
	private string star_matcher_id  = "STAR_MATCHER_APP_ID";
	/// <summary>
	/// Matched against the first word of each downloaded line.
	/// </summary>
	private string this_app_tag = "dback";
	
	//give a default;
	private string chosen_app_id = string.Empty;
	private string app_url = string.Empty;
	
	
	void Start () {
		original_position_x = this.gameObject.transform.position.x;
		original_scale_x = this.gameObject.transform.localScale.x;
		button_hide();
		// The tag is switched before setup, so the lookup after the download uses the free-in-app
		// tag.
		if(game_build.get_strat() == game_build.strategy.free_in_app) {
			this_app_tag = "dback_ia";
		}
		if(game_build.get_build() == game_build.store.hot3) {
			setup();
		}
	}
	
	void setup() {
		dataCore = get_data_core();
		chosen_app_id = star_matcher_id; //defined above, when class is built;
		
		// A working link is set at once, so it is in place before the download finishes or if the
		// download fails.
		app_url = return_default_link();
		
		if(!DEBUG_OFF) {
			get_more_games_link();
		}
	}
	
	void OnPress(bool isPressed) {
		
		if(isPressed && !DEBUG_OFF) {
			Application.OpenURL(app_url);
		}
	}
	
	
	public void get_more_games_link() {
        // Random.Range with ints excludes the upper bound, so the value is 0 to 99998 and most
        // requests get a different URL.
        string url = data_page_link + "?eee=" + Random.Range(0,99999);
        Debug.Log("going to: " + url);
        WWW www = new WWW(url);
       
        StartCoroutine(WaitForURLRequest(www));
    }
	
	public string return_default_link() {
		string app_url_generated = create_app_link_from_id(star_matcher_id);
		return app_url_generated;
	}
	
	
   
	
	IEnumerator WaitForURLRequest (WWW www) {
   
    
    // The coroutine resumes here only when the download has finished, whether it succeeded or
    // failed.
    yield return www;
          
    if (www.error == null)  {
       Debug.Log( "WWW Ok!:" );
       
    } else {
		if (Debug.isDebugBuild) {
        Debug.Log( "WWW Error: "+ www.error);
		}
    }    
         
    // On a download error nothing below runs, so the button stays hidden.
    if (www.error == null) {
		// Lines are split on '\n' only. A trailing '\r' is removed later by Trim in
		// find_entry_by_tag.
		string[] txtLines = www.text.Split('\n');
		string app_prefix = find_entry_by_tag(txtLines,this_app_tag);
		string app_id = get_app_id(app_prefix,txtLines);
		
		// The publisher-page entry is checked before the id result, so a "norralio" tag opens the
		// artist page even though get_app_id returns "not_found" for it.
		if(app_prefix == "norralio") {
			Debug.Log("publisher page");
			app_url = norralio_apps_page;
			button_show();
		} 
		else {
			// "not_found" covers an absent tag, a prefix of "nada" or "no", and an id whose length
			// is not nine.
			if(app_id == "not_found") {
				Debug.Log("link not found");
				app_url = return_default_link();
				button_show();
			} else {
				app_url = create_app_link_from_id(app_id);
				button_show();
			}
		}
	}
		
	
	
       
    
  }
	
	public string create_app_link_from_id(string id_number) {
		string app_url_generated = "http://itunes.apple.com/app/id" + id_number;
		return app_url_generated;
	}
	    
  /// <summary>
  /// Does the same lookup as get_app_id but takes the raw downloaded text and splits it itself.
  /// </summary>
  public string get_chosen_app_id(string data_page_text) {
	  string[] textLines = data_page_text.Split('\n');
	  string app_prefix = find_entry_by_tag(textLines,this_app_tag);
	  string key_name = "app_"+app_prefix;
	   if(app_prefix != "nada" && app_prefix != "no") {
		  Debug.Log("this app ("+this_app_tag+") should link to " + key_name);
		  string app_id = find_entry_by_tag(textLines, key_name);
		  // For example, the line "app_x 123456789" passes, while an eight-digit value falls
		  // through to "not_found".
		  if(app_id != "nada" && app_id.Length == 9) {
			  Debug.Log ("app id found: " + app_id);
			  return app_id;
		  }
	  }
	  if(key_name == "app_nada" || key_name == "app_no") {
			  Debug.Log("cross link: no link at the moment - prefix: " + app_prefix);
	  }
	  return "not_found";
  }
  
  	public string get_app_id(string app_prefix, string[] txtLines) {
	  string key_name = "app_"+app_prefix;
	   if(app_prefix != "nada" && app_prefix != "no") {
		  Debug.Log("this app ("+this_app_tag+") should link to " + key_name);
		  string app_id = find_entry_by_tag(txtLines, key_name);
		  if(app_id != "nada" && app_id.Length == 9) {
			  Debug.Log ("app id found: " + app_id);
			  return app_id;
		  }
	  }
	  if(key_name == "app_nada" ) {
			  Debug.Log("cross link: no link at the moment - prefix: " + app_prefix);
	  }
	  return "not_found";
  }
  
  //make sure you give the right size array (length not returned at the moment)
  public string find_entry_by_tag(string[] txtLines, string tag) {
	  
	  // The first matching line wins. Words are split on single spaces, so "tag  value" with two
	  // spaces returns an empty string.
	  for(int i = 0; i < txtLines.Length; i++) {
		  string[] textWords = txtLines[i].Split(' ');
		  if(textWords.Length > 1 && textWords[0].Trim() == tag) {
			  return textWords[1].Trim();
		  }
	  }
		
	  // Callers compare against "nada" as the not-found result.
	  return "nada";
  }
  
  //access gamecore early, because of different execution orders, to call certain functions.
  	public data_core get_data_core() {
		// If no object named Game_Core exists, Find returns null and GetComponent throws.
		return GameObject.Find("Game_Core").GetComponent<data_core>();
	}
	
  //makes button visible and animates
	public void button_show() {
		Vector3 button_pos = this.transform.position;
		this.transform.position = new Vector3(original_position_x, button_pos.y,button_pos.z);
		// Any running tween is stopped first, so two scale animations never compete.
		iTween.Stop(this.gameObject);
		Vector3 button_size = new Vector3(original_scale_x, this.transform.localScale.y, this.transform.localScale.z);
		// Grows the x scale from its current value (zero after button_hide) back to the saved
		// value over 0.7 seconds.
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale",button_size, "time",0.7f, "easetype",iTween.EaseType.easeInOutCubic));
	}
	
	//keep in for future needs;
	public void button_hide() {
		Vector3 button_pos = this.transform.position;
		// Moves the button 50 units right and flattens it. button_show sets x back from the saved
		// position.
		this.transform.position = new Vector3(button_pos.x + 50f, button_pos.y,button_pos.z);
		this.transform.localScale = new Vector3(0f, this.transform.localScale.y, this.transform.localScale.z);
	}
	
	//use scale, because of tween.
	public bool is_button_hidden() {
		// A button counts as shown once its tween passes 0.1.
		if(this.transform.localScale.x < 0.1f) {
			return true;
		}
		return false;
	}
}
