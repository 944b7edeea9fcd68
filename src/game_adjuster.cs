/*
 * Makes sure a set of per-creature jewel recipe lists holds at least a required number of complete
 * matches, and adds jewels when it does not. Recipes are grouped into profiles by color and type
 * with a running count, and each count divided by the match size gives the matches available. A
 * missing match is made by topping a profile's count up to the next multiple, with the extra
 * copies placed on random creatures. The lists are changed in place, and the same array is
 * returned.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class game_adjuster : MonoBehaviour {



	int last_creature_recipeList_adjusted;

	/// <summary>
	/// With match size 3 and profile counts 5 and 2, matches_found is 1; if 2 are required, one
	/// insert lifts the 5 to 6 and the total to 2.
	/// </summary>
	public List<jewel_recipe>[] insure_enough_matches(ref List<jewel_recipe>[] recipeLists, int rule_match_count, int rule_match_size){

		Debug.Log ("insuring enough matches");

		last_creature_recipeList_adjusted = 0; 

		List<j_match_profile> jMatchProfiles = create_profile_list (ref recipeLists);

		int matches_found = count_possible_matches_from_profiles (jMatchProfiles, rule_match_size);

		Debug.Log ("^^)))))))))Matches found: " + matches_found + " needed: " + rule_match_count);


		if (matches_found < rule_match_count) {

			int matches_needed = rule_match_count - matches_found;

			Debug.Log ("@@@@@ game adjustment -- matches needed: " + matches_needed);

			//if we can't find enough matches in the level recipes, add some!
			for (int i = 0; i < matches_needed; i++) {

				// A failed insert is not retried in another way; the loop still runs
				// matches_needed times, and the final count is only logged.
				try_to_add_match(ref jMatchProfiles, ref recipeLists, rule_match_size);

				// Rebuilt after every insert so the next attempt counts the jewels just added.
				jMatchProfiles = create_profile_list (ref recipeLists);
			}

			jMatchProfiles = create_profile_list (ref recipeLists);

			matches_found = count_possible_matches_from_profiles (jMatchProfiles, rule_match_size);

			Debug.Log("^^^^^)))))))))Matches found: " + matches_found + " needed: " + rule_match_count);

		}




		return recipeLists;
	}

	public List<j_match_profile> create_profile_list(ref List<jewel_recipe>[] recipeLists){

		List<j_match_profile> jMatchProfiles = new List<j_match_profile> ();

		//num o creatures
		for (int i = 0; i < recipeLists.Length; i++) {

			List<jewel_recipe> jrs = recipeLists[i];

			for (int j = 0; j < jrs.Count; j++) {

				check_entry(jMatchProfiles, jrs[j], jrs);
			}
		}

		return jMatchProfiles;

	}

	public void log_profile_list(List<j_match_profile> jMatchProfiles){

		Debug.Log ("profile count: " + jMatchProfiles.Count);

		for (int i = 0; i < jMatchProfiles.Count; i++) {

			Debug.Log("profile: " + jMatchProfiles[i].j_recipe.color + " / "
			          + jMatchProfiles[i].j_recipe.type + " population: " 
			          + jMatchProfiles[i].matches_found);

		}
	}

	/// <summary>
	/// A profile is created only when none matches, so there is at most one per color and type and
	/// a hit increments exactly one. A new profile keeps a copy of the color and type plus the list
	/// where that pair was first seen.
	/// </summary>
	public void check_entry(List<j_match_profile> jMatchProfiles, jewel_recipe recipe, List<jewel_recipe> recipeList){

		bool found = false;

		for (int i = 0; i < jMatchProfiles.Count; i++) {

			if (jMatchProfiles[i].j_recipe.color == recipe.color && jMatchProfiles[i].j_recipe.type == recipe.type){

				found = true;

				jMatchProfiles[i].matches_found++;

			}

		}

		//if it wasn't found, add it
		if (!found) {

			j_match_profile nProfile = new j_match_profile();

			nProfile.j_recipe = new jewel_recipe();

			nProfile.j_recipe.color = recipe.color;
			nProfile.j_recipe.type = recipe.type;

			nProfile.matches_found = 1;

			//attach the list reference to this entry so we
			//can later insert jewels if we have to
			nProfile.list_reference = recipeList;

			jMatchProfiles.Add(nProfile);

		}

	}

	/// <summary>
	/// Integer division drops leftovers: a count of 7 with match size 3 gives 2.
	/// </summary>
	public int count_possible_matches_from_profiles(List<j_match_profile> jMatchProfiles, int rule_match_size){

		int matches = 0;

		for (int i = 0; i < jMatchProfiles.Count; i++) {

			int possibleMatches = jMatchProfiles[i].matches_found / rule_match_size;

			matches = matches + possibleMatches;

		}

		return matches;

	}

	/// <summary>
	/// Takes the first profile whose count plus distanceFromMatch is a multiple of rule_match_size
	/// and adds that many copies of its recipe to randomly picked creatures, possibly the same one
	/// more than once. Example: size 3, count 4, distance 2 gives 6, one more match. Returns false
	/// when no profile fits.
	/// </summary>
	public bool add__match_insert_method(int distanceFromMatch, ref List<j_match_profile> jMatchProfiles, ref List<jewel_recipe>[] recipeLists, int rule_match_size){

		bool success_adding_match_distance_from_a_match = false;

		for (int i = 0; i < jMatchProfiles.Count; i++) {

			if ((jMatchProfiles[i].matches_found + distanceFromMatch) % rule_match_size == 0){

				jewel_recipe overMatchedJewelRecipe = new jewel_recipe();
				overMatchedJewelRecipe.color = jMatchProfiles[i].j_recipe.color;
				overMatchedJewelRecipe.type = jMatchProfiles[i].j_recipe.type;

				jMatchProfiles[i].matches_found++;

				for (int x = 0; x < distanceFromMatch; x++){

					int creatureToAddTo = bn_engine.get_random_array_index(recipeLists.Length);

					recipeLists[creatureToAddTo].Add(overMatchedJewelRecipe);

					Debug.Log("adding jewel on creature : " + creatureToAddTo);

				}


				success_adding_match_distance_from_a_match = true;

				Debug.Log("match created distance " + distanceFromMatch);

				return success_adding_match_distance_from_a_match;

			}

		}

		if (!success_adding_match_distance_from_a_match) {

			Debug.Log("couldnd't create match at distance " + distanceFromMatch);
		}

		return success_adding_match_distance_from_a_match;
		
	}






	/// <summary>
	/// Tries distances 1 to 4 in order, so the fewest added jewels win. With a match size above 4,
	/// a profile already at a multiple cannot be topped up here, so the attempt can fail.
	/// </summary>
	public bool try_to_add_match(ref List<j_match_profile> jMatchProfiles, ref List<jewel_recipe>[] recipeLists, int rule_match_size){




		bool success_adding_match_distance_from_a_match = add__match_insert_method (1, ref jMatchProfiles, ref recipeLists, rule_match_size);
		if (success_adding_match_distance_from_a_match) {
			return true;
		}

		success_adding_match_distance_from_a_match = add__match_insert_method (2, ref jMatchProfiles, ref recipeLists, rule_match_size);
		if (success_adding_match_distance_from_a_match) {
			return true;
		}
		
		success_adding_match_distance_from_a_match = add__match_insert_method (3, ref jMatchProfiles, ref recipeLists, rule_match_size);
		if (success_adding_match_distance_from_a_match) {
			return true;
		}
		
		success_adding_match_distance_from_a_match = add__match_insert_method (4, ref jMatchProfiles, ref recipeLists, rule_match_size);
		if (success_adding_match_distance_from_a_match) {
			return true;
		}

		return false;



	}




}
