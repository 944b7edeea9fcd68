/*
 * Spawns a line of items along a spline one at a time and moves them around it, tracking how many
 * are soiled. init builds a per-slot type script from a line_recipe, randomly marking slots as
 * soiled or blue, and adds a spline mesh. update_nPlacer, called each frame by its owner, places
 * the next item after each delay, advances all items and sets gameplay_clear when no soiled item
 * remains. de_init stops the placer and removes its container and mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class n_placer : MonoBehaviour {

	private Timekeeper placement_delay;
	public float delay = 2f;
	public float move_speed = 0.01f;
	public Spline target_spline;
	public GameObject source_bannana;
	public bannana[] created_bannanas;
	public int bannana_limit = 10;
	public int created_count;
	/// <summary>
	/// Holds one type per slot; entry i decides the type of the item stored at created_bannanas[i].
	/// </summary>
	private List<b_type> bannana_type_script = new List<b_type>();
	private line_recipe bLine;
	private GameObject bannana_container;
	public bool placement_complete;
	public bool gameplay_clear;
	public int soiled_b;
	public bool on;
	public bool completed;
	
	void Start () {	
	}
	
	public void init (line_recipe lineRecipe) {
		
		completed = false;
		gameplay_clear = false;
		on = true;
		
		// Requires a scene object named "bannana" as the template, and it must carry a bannana
		// component.
		source_bannana = GameObject.Find ("bannana");
		placement_delay = new Timekeeper();
		bannana_limit = lineRecipe.bannana_count;
		// The array is sized by the recipe's count, so 10 gives slots 0 to 9. The type script is
		// built from this length, so the array must exist first.
		created_bannanas = new bannana[bannana_limit];
		bannana_container = new GameObject (gameObject.name + " bannana_container");
		
		bLine = lineRecipe;
		create_bannana_type_script ();	
		spline_mesh_add ();
	}
	
	public void de_init () {	
		on = false;
		Destroy (bannana_container);		
		spline_mesh_remove ();	
	}
	
	public void update_nPlacer () {
		
		if (on && placement_delay.elapsed > delay && !placement_complete) {
			// Resetting the timer on each placement spaces items one per delay, which is 2 seconds
			// by default.
			placement_delay.Reset();
			// created_count is the next slot to fill, so limit 10 gives 10 items in slots 0..9.
			if (created_count < bannana_limit) {
				// Every new item starts at the spline's beginning, position 0.
				place_on_spline (source_bannana, 0);
			}
			else {
				placement_complete = true;
			}
		}
		
		if (on) {
			update_created_bannanas ();		
			count_soiled_bannanas ();
			
			gameplay_clear = isGameplayCleared();
		}
	}
	
	public void update_created_bannanas () {
		for (int b=0; b<created_bannanas.Length; b++) {
			if (created_bannanas[b] != null) {
				// The step per second is move_speed times 45, so the default 0.01 moves 0.45 of
				// the spline per second at any frame rate.
				created_bannanas[b].point_on_spline += move_speed * (Time.deltaTime*45f);
				if (created_bannanas[b].point_on_spline > 1) {
					// Wrapping resets to 0 and drops the overshoot.
					created_bannanas[b].point_on_spline = 0;	
				}
				update_on_spline(created_bannanas[b].gameObject, created_bannanas[b].point_on_spline);
			}
		}	
	}
	
	private void update_on_spline (GameObject g_Object, float pointOnSpline) {
		g_Object.transform.position = target_spline.GetPositionOnSpline (pointOnSpline);
		g_Object.transform.rotation = target_spline.GetOrientationOnSpline (pointOnSpline);
		
	}
	
	private void place_on_spline (GameObject source_bannana, float pointOnSpline) {
		
		var new_b = Instantiate(source_bannana.gameObject) as GameObject;
		new_b.gameObject.transform.position = target_spline.GetPositionOnSpline (pointOnSpline);
		new_b.gameObject.transform.rotation = target_spline.GetOrientationOnSpline (pointOnSpline);		

		created_bannanas[created_count] = new_b.GetComponent<bannana>();	
		new_b.transform.parent = bannana_container.transform;
		
		// The slot index is shared, so the item in slot n takes the type planned for slot n.
		created_bannanas[created_count].type = bannana_type_script[created_count];
		if (created_bannanas[created_count].type == b_type.soiled_1) {
			make_bannana_soiled (created_count);
		}
		if (created_bannanas[created_count].type == b_type.blue) {
			make_bannana_blue (created_count);
		}
		created_count ++;
	}
	
	/// <summary>
	/// Every slot starts as normal; soiled slots are then marked before blue ones, and a blue pick
	/// never overwrites a soiled slot.
	/// </summary>
	private void create_bannana_type_script () {
		
		//create an 'all normal' bannana type script
		bannana_type_script = new List<b_type>();
		for (int j = 0; j < created_bannanas.Length; j++) {
			bannana_type_script.Add(b_type.normal);
		}
		
		//---apply that recipe---
		
		bannana_type_script_append (b_type.soiled_1, bLine.soiled_to_create);
		bannana_type_script_append (b_type.blue, bLine.blue_to_create);
	}
	
	/// <summary>
	/// Draws random slots until it finds a normal one. After about 120 failed draws it logs and
	/// gives up on that item, so asking for more special items than there are free slots leaves the
	/// extras unplaced.
	/// </summary>
	private void bannana_type_script_append (b_type scriptType, int amount_to_create) {
		for (int b=0; b<amount_to_create; b++) {
			bool b_placed = false;	
			int infinite_loop_check = 0;
			while (b_placed == false) {
			int random_script_b = Random.Range (0, bannana_type_script.Count);
				if (bannana_type_script[random_script_b] == b_type.normal) {
					bannana_type_script[random_script_b] = scriptType;
					b_placed = true;
				}
				if (infinite_loop_check > 120) {
					b_placed = true;
					Debug.Log ("$ couldn't create type " + scriptType + " leaving while loop...");
				}
				infinite_loop_check ++;
			}
		}
	}
	
	private void make_bannana_soiled (int i) {
		created_bannanas[i].soiled = true;
		created_bannanas[i].gameObject.renderer.material = created_bannanas[i].soiled_mat;
	}
	
	private void make_bannana_blue (int i) {
		created_bannanas[i].gameObject.renderer.material = created_bannanas[i].blue_mat;
	}

	/// <summary>
	/// Destroying the container also destroys the items parented under it.
	/// </summary>
	public void reset () {

		Destroy (bannana_container);
		
		gameplay_clear = false;
		
		bannana_container = new GameObject (gameObject.name + " bannana_container");
		
	}
	
	/// <summary>
	/// Also refreshes soiled_b through the count.
	/// </summary>
	public bool isGameplayCleared () {
	
		count_soiled_bannanas();
		if (soiled_b == 0) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Destroyed objects compare equal to null in Unity, so removed items drop out of the count.
	/// The level clears when every soiled item has been destroyed.
	/// </summary>
	public int count_soiled_bannanas () {
		int s_bannanas = 0;
		
		for (int b=0; b<created_bannanas.Length; b++) {
			if (created_bannanas[b] != null && created_bannanas[b].type == b_type.soiled_1) {
				s_bannanas ++;	
			}
		}
		soiled_b = s_bannanas;
		return s_bannanas;
	}
	
	/// <summary>
	/// The spline mesh follows target_spline with a 0.3 by 0.3 cross-section. It needs the filter
	/// and renderer added just before it.
	/// </summary>
	public void spline_mesh_add () {
		
		this.gameObject.AddComponent<MeshFilter>();
		this.gameObject.AddComponent<MeshRenderer>();
		this.gameObject.AddComponent<SplineMesh>();
		this.GetComponent<SplineMesh>().spline = target_spline;
		this.GetComponent<SplineMesh>().xyScale = new Vector2 (0.3f, 0.3f);
		
		attach_mesh_and_material ();
	}
	
	/// <summary>
	/// Removes the three components that spline_mesh_add added.
	/// </summary>
	public void spline_mesh_remove () {
		Destroy(this.gameObject.GetComponent<SplineMesh>());
		Destroy(this.gameObject.GetComponent<MeshFilter>());
		Destroy(this.gameObject.GetComponent<MeshRenderer>());		
	}
	
	public void attach_mesh_and_material () {
		
		// Requires a "Puzzle_Manager" object that supplies the base mesh and wire material.
		puzzle_manager pMngr = GameObject.Find ("Puzzle_Manager").GetComponent<puzzle_manager>();
		
		this.GetComponent<SplineMesh>().baseMesh = pMngr.spline_mesh;
		this.GetComponent<SplineMesh>().UpdateMesh();
		this.renderer.material = pMngr.spline_wire;
		
	}
}
