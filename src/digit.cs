using UnityEngine;

/// <summary>
/// The score digits: shows score_to_display on its pieces, one figure a piece with the ones on the
/// right, each piece's texture offset picking its figure from the 0-9 strip of the digit material.
/// </summary>
public class digit : MonoBehaviour {
	
	public long score_to_display;
	public Material digit_material;
	private long shown_score = -1;
	
	void Update () {
		if (score_to_display != shown_score) {
			show_score ();
		}
	}
	
	public void reset () {
		score_to_display = 0;
	}
	
	public void reapply_material () {
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			r.sharedMaterial = digit_material;
		}
		show_score ();
	}
	
	private void show_score () {
		shown_score = score_to_display;
		long rest = score_to_display;
		Renderer[] pieces = GetComponentsInChildren<Renderer>();
		for (int i = pieces.Length - 1; i >= 0; i--) {
			pieces[i].material.mainTextureOffset = new Vector2 (rest % 10 / 10f, 0);
			rest /= 10;
		}
	}
}
