using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows or hides an NGUI element without deactivating it, so GameObject.Find still finds it: a hide
/// turns off the widgets, renderers and colliders at and under the element, and a show turns back on
/// what the hide turned off. Remembers the element's original local position, which the adjust calls
/// move along with it.
/// </summary>
public class ngui_show_element : MonoBehaviour {
	
	public bool shown = true;
	private Vector3 original_local_position;
	private List<Component> turned_off = new List<Component>();
	
	void Awake () {
		original_local_position = transform.localPosition;
		if (!shown) {
			hide ();
		}
	}
	
	void Update () {
		// what is made under a hidden element is hidden with it
		if (!shown) {
			hide ();
		}
	}
	
	public void show () {
		shown = true;
		foreach (Component part in turned_off) {
			if (part == null) {
				continue;
			}
			// what lies under another hidden element stays off until that element shows
			ngui_show_element hidden_above = hidden_element_above (part.transform);
			if (hidden_above != null) {
				hidden_above.turned_off.Add (part);
			}
			else {
				set_on (part, true);
			}
		}
		turned_off.Clear ();
	}
	
	public void hide () {
		shown = false;
		List<Component> parts = new List<Component>(GetComponentsInChildren<UIWidget>());
		parts.AddRange (GetComponentsInChildren<Renderer>());
		parts.AddRange (GetComponentsInChildren<Collider>());
		foreach (Component part in parts) {
			if (is_on (part)) {
				set_on (part, false);
				turned_off.Add (part);
			}
		}
	}
	
	public void toggle () {
		if (shown) {
			hide ();
		}
		else {
			show ();
		}
	}
	
	private ngui_show_element hidden_element_above (Transform t) {
		for (; t != null && t != transform; t = t.parent) {
			ngui_show_element element = t.GetComponent<ngui_show_element>();
			if (element != null && !element.shown) {
				return element;
			}
		}
		return null;
	}
	
	private static bool is_on (Component part) {
		if (part is Renderer) {
			return ((Renderer)part).enabled;
		}
		if (part is Collider) {
			return ((Collider)part).enabled;
		}
		return ((Behaviour)part).enabled;
	}
	
	private static void set_on (Component part, bool on) {
		if (part is Renderer) {
			((Renderer)part).enabled = on;
		}
		else if (part is Collider) {
			((Collider)part).enabled = on;
		}
		else {
			((Behaviour)part).enabled = on;
		}
	}
	
	public void adjust_local_x (float x) {
		original_local_position.x += x;
		transform.localPosition += new Vector3 (x, 0, 0);
	}
	
	public void adjust_local_y (float y) {
		original_local_position.y += y;
		transform.localPosition += new Vector3 (0, y, 0);
	}
	
	/// <summary>
	/// Puts the element back at its original local x plus the offset.
	/// </summary>
	public void reset_local_x (float x) {
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3 (original_local_position.x + x, pos.y, pos.z);
	}
	
	public Vector3 get_original_local_position () {
		return original_local_position;
	}
}
