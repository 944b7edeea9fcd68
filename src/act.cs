using UnityEngine;

/// <summary>
/// One act of a level: runs its n_placers, each with its line_recipe, and is completed once every
/// placer has placed its items and its line is clear.
/// </summary>
public class act : MonoBehaviour {
	
	public n_placer[] nPlacers;
	public line_recipe[] lineRecipes;
	
	public void init_act (bool loadLevelFromTxt) {
		for (int i = 0; i < nPlacers.Length; i++) {
			nPlacers[i].init (lineRecipes[i]);
		}
	}
	
	public void update_nPlacers () {
		foreach (n_placer p in nPlacers) {
			p.update_nPlacer ();
		}
	}
	
	public bool is_act_completed () {
		foreach (n_placer p in nPlacers) {
			if (!p.placement_complete || !p.gameplay_clear) {
				return false;
			}
		}
		return true;
	}
	
	public void check_gameplay_clears () {
		foreach (n_placer p in nPlacers) {
			p.gameplay_clear = p.isGameplayCleared ();
		}
	}
	
	public void de_init_act () {
		foreach (n_placer p in nPlacers) {
			p.de_init ();
		}
	}
	
	public void reset_nPlacers () {
		foreach (n_placer p in nPlacers) {
			p.reset ();
		}
	}
}
