/*
 * Pairs a jewel recipe with its list and a count of matches found.
 */
using UnityEngine;
using System.Collections.Generic;

public class j_match_profile
{
	public List<jewel_recipe> list_reference;
	
	public jewel_recipe j_recipe;
	
	public int matches_found;
}
