using UnityEngine;

/// <summary>
/// The score digits: holds the number shown and the material the digits are drawn with.
/// </summary>
public class digit : MonoBehaviour {
	
	public long score_to_display;
	public Material digit_material;
	
	public void reset () {
		score_to_display = 0;
	}
	
	public void reapply_material () {
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			r.sharedMaterial = digit_material;
		}
	}
}
