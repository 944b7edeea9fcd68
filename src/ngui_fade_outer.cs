/*
 * Fades this object's UIWidget and one extra widget to transparent after a delay, each time
 * reset_fade is called. reset_fade restores both start alphas and restarts the timer. Update waits
 * out the delay, then lerps both alphas to zero over fade_speed seconds and stops. Start records
 * the start alphas, so it must run before reset_fade.
 */
using UnityEngine;

public class ngui_fade_outer : MonoBehaviour {
	
	private Timekeeper fade_delay_timer;
	public UIWidget extra_widget;
	private float start_alpha;
	private float extra_widget_start_alpha;
	private bool fade_on;
	private bool fade_started;
	private float fade_speed = 1f;
	private float fade_delay = 2f;
	public bool start_faded;
	
	void Start () {
		
		fade_delay_timer = new Timekeeper (Time.timeScale);
		
		start_alpha = gameObject.GetComponent<UIWidget>().alpha;
		extra_widget_start_alpha = extra_widget.alpha;
		
		if (start_faded) {
			gameObject.GetComponent<UIWidget>().alpha = 0;
			extra_widget.alpha = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (fade_on && fade_started) {
			update_fade ();
		}
		else if (fade_started && fade_delay_timer.elapsed > fade_delay) {
			fade_on = true;	
		}
		
	}
	
	public void update_fade () {
		
		// Time since the delay ended. With delay 2 and speed 1, an elapsed time of 2.5 gives 0.5,
		// leaving each widget at half its start alpha.
		float f_time = fade_delay_timer.elapsed - fade_delay;		
	
		gameObject.GetComponent<UIWidget>().alpha = Mathf.Lerp (start_alpha, 0, f_time / fade_speed);
		extra_widget.alpha = Mathf.Lerp (extra_widget_start_alpha, 0, f_time / fade_speed);
		
		// Lerp clamps the factor at 1, so the alpha rests at 0 once the fade is over.
		if (f_time > fade_speed) {
			fade_on = false;
			fade_started = false;
		}
		
	}
	
	public void reset_fade (float speed, float delay) {
		fade_started = true;
		fade_speed = speed;
		fade_delay = delay;
		fade_delay_timer.Reset ();
		gameObject.GetComponent<UIWidget>().alpha = start_alpha;	
		extra_widget.alpha = extra_widget_start_alpha;
	}
	
}
