/*
 * Serializable settings for one placer line: how many soiled and blue items to make, the placer's
 * name, and the total item count.
 */
using UnityEngine;

[System.Serializable]
public class line_recipe  {
	
	public int soiled_to_create;
	public int blue_to_create;
	public int red_to_create;
	public string nPlacer_name = "undefined";
	public int bannana_count = 10;
	
}
