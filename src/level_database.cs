/*
 * Maps numeric run ids to text assets and worlds, and supplies fixed id tables for world previews
 * and sample levels. Ids are grouped by hundreds: 101 to 104 belong to world 1 and 201 to 204 to
 * world 2, so 203 selects run_2_3.
 */
using UnityEngine;

public class level_database : MonoBehaviour {
	
	
	public TextAsset run_1_1;
	public TextAsset run_1_2;
	public TextAsset run_1_3;
	public TextAsset run_1_4;
	
	public TextAsset run_2_1;	
	public TextAsset run_2_2;
	public TextAsset run_2_3;
	public TextAsset run_2_4;	
	

	
	/// <summary>
	/// An unknown id, or a known id whose field is unassigned, logs the id and falls back to
	/// run_1_1, which can itself be unassigned.
	/// </summary>
	public TextAsset get_run (int id) {
		if (id == 101 && run_1_1 != null) {
			return run_1_1;
		}
		if (id == 102 && run_1_2 != null) {
			return run_1_2;
		}
		if (id == 103 && run_1_3 != null) {
			return run_1_3;
		}
		if (id == 104 && run_1_4 != null) {
			return run_1_4;
		}
		if (id == 201 && run_2_1 != null) {
			return run_2_1;
		}
		if (id == 202 && run_2_2 != null) {
			return run_2_2;
		}
		if (id == 203 && run_2_3 != null) {
			return run_2_3;
		}
		if (id == 204 && run_2_4 != null) {
			return run_2_4;
		}
		Debug.Log ("couldn't find run!: " + id);
		return run_1_1;
	}
	
	/// <summary>
	/// Any run id outside the eight known ones counts as world 1.
	/// </summary>
	public int get_world (int run) {
		if (run == 101 || run == 102|| run == 103|| run == 104) {
			return 1;
		}
		if (run == 201 || run == 202|| run == 203|| run == 204) {
			return 2;
		}
		
		return 1;
	}
	
	//preview-id, lock-name
	
	public int[] get_world_preview (int world) {
		// World 1 yields 5 pairs and world 2 yields 7. Any other world returns the initial
		// two-element array of zeros.
		int[] value = new int[2];
		if (world == 1) {
			value = new int[]{103, 6, 
				103, 7, 
				102, 6, 
				102, 12, 
				104, 12}; 
		}
		if (world == 2) {
			value = new int[]{204, 4, 
				203, 5,  
				201, 2,  
				203, 1,  
				203, 3,  
				201, 12,  
				204, 5}; 
		}
		
		return value;
	}

	/// <summary>
	/// Sample 1 yields 9 id pairs; any other value returns a two-element array of zeros.
	/// </summary>
	public int[] get_sample_levels (int sample) {
		int[] value = new int[2];
		if (sample == 1) {
			value = new int[]{101, 2, 
				202, 2, 
				204, 1, 
				202, 1, 
				103, 1, 
				203, 1, 
				203, 4, 
				104, 2, 
				101, 12}; 
		}
		return value;
	}
	
}
