using UnityEngine;

/// <summary>
/// Shows or hides an NGUI element without deactivating it, so GameObject.Find still finds it.
/// Remembers the element's original local position, which the adjust calls move along with it.
/// </summary>
public class ngui_show_element : MonoBehaviour {
	
	public bool shown = true;
	private Vector3 original_local_position;
	
	void Awake () {
		original_local_position = transform.localPosition;
	}
	
	public void show () {
		shown = true;
	}
	
	public void hide () {
		shown = false;
	}
	
	public void toggle () {
		shown = !shown;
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
