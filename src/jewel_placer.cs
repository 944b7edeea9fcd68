/*
 * Builds a set of jewel objects laid out along a spline and moves them around it each frame.
 * setup_color_and_type_lists must run first so the random pick lists exist;
 * create_jewel_recipe_list then draws a random color and type per jewel, and
 * setup_jewels_on_spline clones the scene's "source_jewel" once per recipe, tints and orients each
 * clone, and spaces them evenly. After that, update_jewels_on_spline advances every jewel along
 * the spline, wrapping at the ends, and spins it according to its type. show_jewels toggles all
 * their renderers at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class jewel_placer : MonoBehaviour {

	public int jewel_count;
	public int jewel_type_count;
	public List<jewel> jewel_list;
	public List<jewel_recipe> recipe_list;
	public List<jewel_color> color_choices;
	public List<jewel_type> type_choices;
	public float jewel_scale = 1f;
	public int jewel_color_count = 3;
	private Material jewel_mat;
	public GameObject jewelContainer;
	public float z_offset = -3f;
	public float spin_speed = 10f;
	/// <summary>
	/// One spin angle shared by every jewel. update_rotation adds to it once per jewel it is called
	/// for, so in one frame it grows once for each live jewel.
	/// </summary>
	private float jewel_spin = 0f;
	
	/// <summary>
	/// Needs recipe_list filled beforehand by create_jewel_recipe_list. The material is fetched
	/// before the clones are built because each clone is given jewel_mat as it is created.
	/// </summary>
	public void setup_jewels_on_spline (Spline spline, float jewelScale) {
		
		jewel_mat = bn_engine.get_mat_holder_material ("mat_jewel");
		jewel_scale = jewelScale;
		jewel_list = new List<jewel>();
		
		create_jewel_list_from_recipe_list ();
		
		// Gives even spacing: with 4 jewels the step is 0.25, so the jewels sit at 0, 0.25, 0.5
		// and 0.75. jewel_count was just reset from recipe_list.Count, so the step matches
		// jewel_list.
		float point_amount = (1f / jewel_count);
		
		for (int j = 0; j < jewel_list.Count; j++) {
			
			jewel_list[j].point_on_spline = point_amount * j;
			jewel_list[j].gameObject.transform.position = spline.GetPositionOnSpline (jewel_list[j].point_on_spline);
		}
	}
	
	public void setup_color_and_type_lists (int jewelTypeCount, int jewelColorCount) {
		
		jewel_type_count = jewelTypeCount;
		jewel_color_count = jewelColorCount;
		
		setup_color_choices_list();
		setup_type_choices_list ();
	}
	
	/// <summary>
	/// Each recipe draws from color_choices and type_choices, so setup_color_and_type_lists must
	/// have filled them. Random.Range with int bounds excludes the maximum, so the index runs from
	/// 0 to Count-1.
	/// </summary>
	public List<jewel_recipe> create_jewel_recipe_list (int jewelCount, int jewelTypeCount,  int jewelColorCount) {
		
		jewel_count = jewelCount;
		
		recipe_list = new List<jewel_recipe> ();
		for (int j = 0; j < jewel_count; j++) {
			jewel_recipe r = new jewel_recipe();
			r.color = get_color ();
			r.type = get_type ();
			recipe_list.Add (r);
		}
		Debug.Log ("(((((( recipe list created"); //DEBUG
		
		return recipe_list;
	}
	
	/// <summary>
	/// Each jewel is a copy of the scene object named "source_jewel", so that object must exist.
	/// The copies are parented under a new container that is a child of this object.
	/// </summary>
	public void create_jewel_list_from_recipe_list () {
		
		jewelContainer = new GameObject ("jewelContainer");
		jewelContainer.transform.parent = gameObject.transform;
		
		jewel_count = recipe_list.Count;
		
		jewel_list = new List<jewel>();
		for (int j = 0; j < jewel_count; j++) {
			GameObject j_g = Instantiate (GameObject.Find ("source_jewel")) as GameObject;
			j_g.renderer.sharedMaterial = jewel_mat;
			j_g.transform.parent = jewelContainer.transform;
			
			jewel j_s = j_g.AddComponent<jewel>();
			j_s.j_color = recipe_list[j].color;
			// set_color reads the color back from the jewel, so j_color has to be assigned before
			// this call.
			set_color (j_s);
			j_s.type = recipe_list[j].type;
			// set_type orients the jewel by its type, so the type is assigned first.
			set_type (j_s);
			j_s.gameObject.transform.localScale = new Vector3 (jewel_scale,jewel_scale,jewel_scale);
			
			jewel_list.Add(j_s);
		}
		Debug.Log ("(((((( jewel list created"); //DEBUG
	}
	
	/// <summary>
	/// speed is added as-is on each call, with no Time.deltaTime scaling, so it is a fraction of
	/// the spline per call. A negative value runs the jewels backwards, and the lower wrap handles
	/// that case.
	/// </summary>
	public void update_jewels_on_spline (Spline spline, float speed) {
		
		for (int j = 0; j < jewel_list.Count; j++) {
			if (jewel_list[j] != null) {
				jewel_list[j].point_on_spline += speed;
				
				// Wraps past either end so the position stays inside 0..1; the overshoot is
				// carried over, keeping the spacing.
				if (jewel_list[j].point_on_spline > 1) {
					jewel_list[j].point_on_spline -= 1;	
				}
				else if (jewel_list[j].point_on_spline < 0) {
					jewel_list[j].point_on_spline += 1;
				}
				
				jewel_list[j].gameObject.transform.position = spline.GetPositionOnSpline (jewel_list[j].point_on_spline);
				update_rotation(jewel_list[j]);
				
				// The position was just reset from the spline, so the z offset is applied fresh
				// each call and does not build up. With the default -3, jewels sit 3 units toward
				// negative z from the spline.
				jewel_list[j].gameObject.transform.position += new Vector3(0,0,z_offset);
				
			}
		}
	}
	
	public void show_jewels(bool show) {
		for (int j = 0; j < jewel_list.Count; j++) {
			if (jewel_list[j] != null) {
				jewel_list[j].gameObject.renderer.enabled = show;
			}
		}
	}
	
	public void setup_color_choices_list() {
		
		color_choices = new List<jewel_color>();
		
		color_choices.Add (jewel_color.black);
		color_choices.Add (jewel_color.red);
		color_choices.Add (jewel_color.blue);
		color_choices.Add (jewel_color.green);
		
		// Keeps the first jewel_color_count entries: a count of 2 leaves black and red. A count of
		// 4 removes nothing, and a count above 4 skips the trim and keeps all four.
		if (color_choices.Count >= jewel_color_count) {
			color_choices.RemoveRange (jewel_color_count, color_choices.Count - jewel_color_count);
		}
		
	}
	
	/// <summary>
	/// Matches exact lowercase names only. Any other string, including null, falls back to black.
	/// </summary>
	public static jewel_color get_jewel_color (string color) {
		
		if (color == "black") {
			return jewel_color.black;		
		}
		if (color == "red") {
			return jewel_color.red;
		}
		if (color == "blue") {
			return jewel_color.blue;
		}
		if (color == "green") {
			return jewel_color.green;
		}
		
		return jewel_color.black;
	}
	
	public void setup_type_choices_list() {
		
		type_choices = new List<jewel_type> ();
		
		type_choices.Add (jewel_type.three_sided);
		type_choices.Add (jewel_type.two_sided);
		type_choices.Add (jewel_type.four_sided);
		
		// A count of 1 keeps only three_sided, and a count of 2 keeps three_sided and two_sided.
		// Counts above 3 keep all three.
		if (type_choices.Count >= jewel_type_count) {
			type_choices.RemoveRange (jewel_type_count, type_choices.Count - jewel_type_count);
		}
	}
	
	/// <summary>
	/// choose_color and choose_type write a random pick straight into the jewel. get_color and
	/// get_type only return a pick.
	/// </summary>
	public void choose_color (jewel j) {
		int choice = Random.Range (0, color_choices.Count);
		j.j_color = color_choices[choice];
	}
	public jewel_color get_color () {
		int choice = Random.Range (0, color_choices.Count);
		return color_choices[choice];
	}
	public void set_color (jewel j) {
		bn_engine.retint_mesh_solid (j.gameObject, j.get_color ());
	}
	
	public void choose_type (jewel j) {
		int choice = Random.Range (0, type_choices.Count);
		j.type = type_choices[choice];
	}
	public jewel_type get_type () {
		int choice = Random.Range (0, type_choices.Count);
		return type_choices[choice];
	}
	/// <summary>
	/// Each known type gets its rest orientation from get_type_rotation. Any other type leaves the
	/// rotation as it was.
	/// </summary>
	public void set_type (jewel j) {
		if (j.type == jewel_type.two_sided) {
			j.gameObject.transform.localEulerAngles = get_type_rotation (j.type);
		}
		if (j.type == jewel_type.three_sided) {
			j.gameObject.transform.localEulerAngles = get_type_rotation (j.type);
		}
		if (j.type == jewel_type.four_sided)
			j.gameObject.transform.localEulerAngles = get_type_rotation (j.type);
	}
	public Vector3 get_type_rotation (jewel_type j_type) {
		if (j_type == jewel_type.two_sided) {
			return new Vector3(0, 0, 0);
		}
		if (j_type == jewel_type.three_sided) {
			return new Vector3(-90, 0, 0);
		}
		if (j_type == jewel_type.four_sided) {
			return new Vector3(180, 0, 0);
		}		
		return Vector3.zero;
	}
	/// <summary>
	/// Frame-rate independent step: spin_speed 10 at a 0.02 s frame adds 0.2 degrees. Going past
	/// 360 resets the angle to 0 and drops the overshoot. Setting world eulerAngles here replaces
	/// the local rest rotation that set_type applied.
	/// </summary>
	public void update_rotation (jewel j) {
		
		float spin_step = spin_speed * Time.deltaTime;
		jewel_spin += spin_step;
		if (jewel_spin > 360) {
			jewel_spin = 0;
		}
		
		if (j.type == jewel_type.two_sided) {
			j.transform.eulerAngles = new Vector3 (0, 0, jewel_spin);
		}
		if (j.type == jewel_type.three_sided) {
			j.transform.eulerAngles = new Vector3 (jewel_spin, 90, 270);
		}
		if (j.type == jewel_type.four_sided) {
			j.transform.eulerAngles = new Vector3 (180, 0, jewel_spin);
		} 
		
	}
}
