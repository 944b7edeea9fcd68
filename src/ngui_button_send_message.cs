using UnityEngine;

/// <summary>
/// An NGUI button: a press sends its action and value to the gameplay_director on Game_Core. In
/// toggle mode a press sends options_on or options_off with extra_value, and flips toggle_on only
/// when the director takes the press.
/// </summary>
public class ngui_button_send_message : MonoBehaviour {
	
	public ui_action UI_Action;
	public int extra_value;
	public bool toggle_mode;
	public bool toggle_on = true;
	// shown while the toggle is off
	public GameObject toggle_off_sign;
	
	void OnPress (bool isPressed) {
		if (isPressed) {
			if (toggle_mode) {
				UI_Action = toggle_on ? ui_action.options_off : ui_action.options_on;
			}
			if (sendButtonMessage () && toggle_mode) {
				toggle_on = !toggle_on;
				apply_toggle_visuals ();
			}
		}
	}
	
	public void apply_toggle_visuals () {
		if (toggle_off_sign != null) {
			NGUITools.SetActive (toggle_off_sign, !toggle_on);
		}
	}
	
	public bool sendButtonMessage () {
		return GameObject.Find ("Game_Core").GetComponent<gameplay_director>().send_button_message (UI_Action, extra_value);
	}
}
