/*
 * Collects the text of each Unity log message into one growing string while enabled, and draws an
 * overlay with the message count, an optional log label, and buttons to clear the text, wipe save
 * data through the Game_Core object's gameplay_director, or toggle the log.
 */
using UnityEngine;


public class debug_console : MonoBehaviour {
	bool log_display_on;
	int logcalled;
	string mylog = string.Empty;
	public float label_width = 0.8f;
	public float label_height = 0.9f;

	void OnEnable() {
		Application.RegisterLogCallback(new Application.LogCallback(MyCallback));
	}
	
	/// <summary>
	/// Passing null here unregisters the callback, so only messages logged while enabled are kept.
	/// </summary>
	void OnDisable() {
		Application.RegisterLogCallback(null);
	}
	
	void MyCallback( string condition, string stacktrace, LogType type){
		mylog +="\n"+condition;
		logcalled++;

	}
	
	void OnGUI(){
		GUI.Label( new Rect(10,10,100,100),logcalled.ToString());
		float w=label_width*Screen.width;
		float h=label_height*Screen.height;
		if(log_display_on){
			GUI.Label( new Rect(40,40,w,h),mylog.ToString());
		}
		// On a 1000-pixel-wide screen the buttons are 100-pixel squares at x 880, y 40, 520 and
		// 760.
		float btn_size=Screen.width*0.1f;
		if(GUI.Button( new Rect(Screen.width-(btn_size+20),40,btn_size,btn_size),"clear")){
			// The text is cleared but logcalled keeps counting.
			mylog=string.Empty;
		}
		if(GUI.Button( new Rect (Screen.width-(btn_size+20),40+(btn_size+20)*4,btn_size,btn_size),"delete")){
			gameplay_director gp;
			gp =GameObject.Find("Game_Core").GetComponent<gameplay_director>();
			gp.debug_clear_save_data();
			Debug.Log("cleared");
		}
		string show_butt_label="show";
		if(log_display_on==true){
			show_butt_label="hide";
		}

		if(GUI.Button(new Rect (Screen.width-(btn_size+20),40+(btn_size+20)*6,btn_size,btn_size),show_butt_label)){
			log_display_on=!log_display_on;
		}
	}
}
