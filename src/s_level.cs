using UnityEngine;

//
//a level holds N number of creatures.
//as its monobehaviour, levels are calling functions on creatures and their children
//

using System.Collections.Generic;

/// <summary>
/// A level owns its creatures and sets the match rules for the current puzzle game when it is
/// initialised.
/// </summary>
public class s_level : MonoBehaviour 
{
	public puzzle_manager puzzleManager;
	public gameplay_director gameplayDirector;
	public bool on;//keep any level off for tests etc
	public bool loadLevelFromTxt;
	public List<creature> creatures;
	public bool level_completed;
	public bool all_creatures_created;
	public int temp_txt_level_id = 1;
	public int rule_match_size = 3;
	public int rule_match_count = 2;
	public Vector3 rotation_offset = Vector3.zero;
	public Vector3 position_offset = Vector3.zero;


	public float time_bonus = 15;


	void Awake() {
		puzzleManager = GameObject.Find("Puzzle_Manager").GetComponent<puzzle_manager>();
		gameplayDirector = GameObject.Find("Game_Core").GetComponent<gameplay_director>();

		//create an object where effects from this level can be placed and parented, this helps the script find them when it destroys the level
		GameObject fx_holder = new GameObject("fx_holder");
		fx_holder.transform.parent = transform;
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The offsets are applied once, on the first frame all creature meshes exist; with an
		// empty creature list that is the first frame the level is on.
		if(on && !all_creatures_created && are_creature_meshes_created())
		{
			all_creatures_created = true;
			gameObject.transform.localEulerAngles = rotation_offset;
			gameObject.transform.localPosition = position_offset;//works to offset to a local position
		}
	}

	public void init_level( )
	{
		// Creatures are created and given their jewels before the match rules are reset on the
		// current game.
		init_creatures(gameObject);
		puzzleManager.currentGame.reset_match_size(rule_match_size);
		puzzleManager.currentGame.reset_match_count(rule_match_count);
	}

	public void de_init_level( ) 
	{

	}

	public void checkGameplayClears( ) 
	{

	}


	/// <summary>
	/// Returns true for an empty creature list.
	/// </summary>
	public bool are_creature_meshes_created( ) 
	{
		for( int i = 0; i < creatures.Count; i++ ) 
		{
			if(!creatures[i].mesh_created)
				return false;
		}
		
		return true;
	}

	public void init_creatures(GameObject current_level_gameobject) 
	{
		//to insure enough matches are going to be possible, create recipe lists and correct when neccessary
		List<jewel_recipe>[] recipe_lists = new List<jewel_recipe>[creatures.Count];
		for (int c = 0; c < creatures.Count; c++) 
		{
			creatures[c].create();
			List<jewel_recipe> new_list = creatures[c].create_recipe_list();
			recipe_lists[c] = new_list;
		}

		//now pass them onto the function below as it has access to the legality checker
		recipe_lists =  puzzleManager.gameAdjuster.insure_enough_matches (ref recipe_lists, rule_match_count, rule_match_size );

		for (int c = 0; c < creatures.Count; c++) 
		{
			creatures[c].jewelPlacer.recipe_list = recipe_lists[c];//set recipie that was created and checked
			// Jewels are placed only after the adjusted recipe has been set on the placer.
			creatures[c].place_jewels(gameObject.GetComponent<s_level>());
		}
	}

	public void adjust_recipe_lists( ref List<jewel_recipe>[] recipeLists ) 
	{
		//pass decision on adjusting list onto game adjuster so it can balance out level over a playthrough
			puzzleManager.gameAdjuster.insure_enough_matches (ref recipeLists, rule_match_count, rule_match_size); 
	}


}
