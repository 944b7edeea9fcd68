/*
 * Turns finger-down events into game actions by casting a ray from the main camera to the touched
 * collider. Touches that come closer together than touch_buffer seconds are dropped. While a
 * puzzle is being played, a touched jewel is passed to the gameplay director; while a puzzle is
 * being chosen, a touched object named lvl_button sends its button message.
 */
using UnityEngine;

public class touch_handler : MonoBehaviour {
	
	private bool debug_log_touched_object = false;
	
	private gameplay_director gameplayDirector;
	
	/// <summary>
	/// buffer_timer counts up in Update and is reset on each accepted touch, so a touch 0.1 seconds
	/// after the last one is ignored, as is any touch in the first 0.13 seconds.
	/// </summary>
	private float buffer_timer, touch_buffer = 0.13f;
	
	void Start ()
	{
	
			gameplayDirector = this.GetComponent<gameplay_director>();
	
	}
	
	void Update ()
	{
	buffer_timer += Time.deltaTime;
	}
	
	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps a disabled handler from receiving
		// touches.
		FingerGestures.OnFingerDown += HandleFingerGesturesOnFingerDown;
	}
	
	void OnDisable()
	{
		FingerGestures.OnFingerDown -= HandleFingerGesturesOnFingerDown;
	}
	

	void HandleFingerGesturesOnFingerDown (int fingerIndex, Vector2 fingerPos)
	{
		if(buffer_timer < touch_buffer)
		return;
		
		buffer_timer = 0;
		GameObject pickedObject = PickObject(fingerPos);
		
		if(pickedObject && gameplayDirector.get_state() == gameplay_director.gp.playing_puzzle)
		{
			if(Debug.isDebugBuild && debug_log_touched_object)
		Debug.Log(pickedObject.name + " touched");
			
			
		// Note: This is a good way to make sure the script is atached
		jewel jewel = pickedObject.GetComponent <jewel> ();
		
		if(jewel != null)
		{
			gameplayDirector.jewel_touched(jewel);
		}
	
	
		}
		
		if(pickedObject && gameplayDirector.get_state() == gameplay_director.gp.choose_puzzle)
		{
			if(Debug.isDebugBuild && debug_log_touched_object)
			Debug.Log(pickedObject.name + " touched");
			
			
		// Note: This is a good way to make sure the script is atached
		if(pickedObject.name == "lvl_button")
		{
			ngui_button_send_message button = pickedObject.GetComponent <ngui_button_send_message> ();
			
			if(button != null)
			{
				button.sendButtonMessage();
			}
		}
		
		}
	}
	
	void HandleFingerGesturesOnFingerTap (int fingerIndex, Vector2 fingerPos)
	{
	}
	
	private GameObject PickObject (Vector2 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast(ray, out hit))
		{
			return hit.collider.gameObject;
		}
		
		return null;
	}
	public static Vector3 GetWorldPos (Vector2 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		
		// Solves origin.z + dist * direction.z = 0, so the point returned is where the ray crosses
		// the z = 0 plane.
		float dist = - ray.origin.z / ray.direction.z;
		
		return(ray.GetPoint(dist));
	}
}
