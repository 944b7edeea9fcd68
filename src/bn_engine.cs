/*
 * Static helpers that act on the current Unity scene, mostly by finding a GameObject by its exact
 * name and using one of its components: audio, cameras, iTween motion and fades, mesh colors,
 * materials, score digits and sound effects. The class holds no fields, so every call looks its
 * target up again, and the named object must exist when the call is made. The slot helpers split a
 * BoxCollider's width or height into equal cells, and the two create_ methods use the width
 * version to spread new children evenly along x. The leaderboard title and its parse-back share
 * one naming scheme that changes with the build strategy.
 */
using UnityEngine;


public class bn_engine : MonoBehaviour {

	static public void super_log(string text){

		Debug.Log (text);

	}

	static public void clear_log(){

	}


	/// <summary>
	/// Turning on calls Play only when the source is silent, so repeated on calls do not restart
	/// the track; turning off always stops it.
	/// </summary>
	public static void music_on(bool on, string name){

		AudioSource aSource = GameObject.Find (name).GetComponent<AudioSource> ();

		if (on && !aSource.isPlaying) {
			aSource.Play ();
		} else if (!on) {
			aSource.Stop ();		
		}

	}

	/// <summary>
	/// Run 4 gives "lb_run_4", or "ia_lb_run_4" under free_in_app;
	/// gamecenter_leaderboard_title_convert_to_run undoes this and must change with it.
	/// </summary>
	public static string get_gamecenter_leaderboard_title(int run){

		string prefix = string.Empty;

		if (game_build.get_strat () == game_build.strategy.free_in_app ) {
			prefix = "ia_";
		}

		string lb_title = prefix + "lb_run_" + run.ToString ();
		
		return lb_title;
	}

	public static int gamecenter_leaderboard_title_convert_to_run(string title){
		// 7 is the length of "lb_run_" and 10 the length of "ia_lb_run_", so the substring is just
		// the run digits: "ia_lb_run_12" gives 12. int.Parse throws if the tail is not a number,
		// and Substring throws if the title is shorter than the prefix.
		int prefixLength = 7;

		if (game_build.get_strat () == game_build.strategy.free_in_app) {
			prefixLength = 10;
		}

		return int.Parse (title.Substring (prefixLength));
	}

	public static Spline get_spline_by_name(string name){

		spline_database db = GameObject.Find("Spline_Database").GetComponent<spline_database>();

		return db.get_spline(name);
	}

	/// <summary>
	/// Plain ratio, not scaled to 100: 30 of 120 gives 0.25. A high_cap of zero gives infinity or
	/// NaN from float division, not an exception.
	/// </summary>
	public static float get_percentange(float source_number, float high_cap){

		float result = source_number / high_cap ;

		return result;

	}


	public static void tint_background(Color tint_1, Color tint_2){

		GameObject backgroundPanel = GameObject.Find("Background_Pane");

		if (backgroundPanel) {
			backgroundPanel.GetComponent<bound_tinter>().retint_2_color(tint_1, tint_2);
		}

	}

	/// <summary>
	/// Copies the guide's world position and local Euler angles onto "Main Camera", so the camera
	/// snaps to the guide's pose at once with no tween.
	/// </summary>
	public static void move_cam(GameObject guide){

		Camera cam = GameObject.Find("Main Camera").camera;

		cam.transform.position = guide.transform.position;
		cam.transform.localEulerAngles = guide.transform.localEulerAngles;

		if (cam) {
			super_log("cam to " + guide.name);
		}
	}

	public static void cam_back_to_default(){

		move_cam(GameObject.Find("guide_cam_default"));

	}

	/// <summary>
	/// CameraFadeAdd sets up iTween's fade overlay first; CameraFadeFrom starts fully covered
	/// (amount 1) and clears over length seconds, while camera_fade_out goes the other way.
	/// </summary>
	public static void camera_fade_in(float length){

		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom(1.0f, length);

	}

	public static void camera_fade_out(float length){

		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(1.0f, length);

	}

	public static void camera_enable(string title, bool on){
		GameObject.Find(title).GetComponent<Camera>().enabled = on;
	}

	public static void tween_end_at_offset(GameObject gObject, Vector3 offset_position, float time){

		Vector3 destination = gObject.transform.position + offset_position;

		iTween.MoveTo(gObject, iTween.Hash("position",destination, "time",time, "easetype", iTween.EaseType.spring));

	}

	/// <summary>
	/// The current position is kept as the destination, the object jumps by the offset, and iTween
	/// springs it back, so it appears to arrive from the offset side. The jump must come after
	/// destination is read, or the tween would end at the offset position.
	/// </summary>
	public static void tween_start_at_offset(GameObject gObject, Vector3 offset_position, float time){

		Vector3 destination = gObject.transform.position;

		gObject.transform.position += offset_position;

		iTween.MoveTo(gObject, iTween.Hash("position", destination, "time", time, "easetype", iTween.EaseType.spring));

	}

	/// <summary>
	/// Maps a direction to a 30-unit start offset: fromLeft puts the object 30 units to the left so
	/// it springs rightwards into place. Any other value leaves the offset at zero and tweens in
	/// place.
	/// </summary>
	public static void stageTween(stage_tween st, GameObject gObject, float time){

		Vector3 offset = Vector3.zero;

		float offset_distance = 30.0f;

		if (st == stage_tween.fromDown) {
			offset = new Vector3(0.0f, -offset_distance, 0.0f);
		}

		if (st == stage_tween.fromUp) {
			offset = new Vector3(0.0f, offset_distance, 0.0f);
		}

		if (st == stage_tween.fromLeft) {
			offset = new Vector3(-offset_distance, 0.0f, 0.0f);
		}

		if (st == stage_tween.fromRight) {
			offset = new Vector3(offset_distance, 0.0f, 0.0f);
		}

		tween_start_at_offset(gObject, offset, time);

	}

	public static void all_renderers_enabled(GameObject game_object, bool b){

		if (game_object != null) {
			
			MeshRenderer[] mr_array = game_object.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer mr in mr_array) {
				mr.renderer.enabled = b;
			}
		
		}
	}

	public static void move_and_parent(GameObject child, GameObject parent){

		child.transform.position = parent.transform.position;
		child.transform.parent = parent.transform;

	}

	/// <summary>
	/// Mesh color arrays must match the vertex count, so one entry per vertex gives the whole mesh
	/// a single flat vertex color.
	/// </summary>
	public static void retint_mesh_solid(GameObject target, Color color){

		 Color[] c_array = new Color[target.GetComponent<MeshFilter>().mesh.vertices.Length];

			for (int i = 0; i < c_array.Length; i++) {

				c_array[i] = color;

			}

			target.GetComponent<MeshFilter>().mesh.colors = c_array;

	}


	/// <summary>
	/// Gives the x centre of desired_slot among divisions_count equal cells, measured from the
	/// collider's centre. Example: extents.x 5 gives width 10; with 4 cells each is 2.5, so slot 0
	/// is 0 + 1.25 - 5 = -3.75 and slot 3 is 7.5 + 1.25 - 5 = 3.75. A divisions_count of zero gives
	/// a non-finite result.
	/// </summary>
	public static float get_division_width_in_bounding_box(GameObject boundsObject, int divisions_count, int desired_slot){

		BoxCollider boundaries = boundsObject.GetComponent<BoxCollider>();

		if (boundaries != null) {

			float width = boundaries.extents.x * 2;

			float cent = width / 2;

			float cell = width / divisions_count;

			float result = cell * desired_slot + cell / 2 - cent;



			return result;

		} else
			
		{

			if (Debug.isDebugBuild){
				Debug.Log ("^^^^ object: " + boundsObject.name + " does not have box collider");
			}
			
			return (0.0f);

			}


	}

	/// <summary>
	/// Same cell arithmetic on the height, negated so slot 0 is at the top: with height 10 and 4
	/// cells, slot 0 gives 3.75 and slot 3 gives -3.75.
	/// </summary>
	public static float get_division_height_in_bounding_box(GameObject boundsObject, int divisions_count, int desired_slot){

		BoxCollider boundaries = boundsObject.GetComponent<BoxCollider>();

		if (boundaries != null) {
			
			float height = boundaries.extents.y * 2;
			
			float cent = height / 2;
			
			float cell = height / divisions_count;
			
			float result = cell * desired_slot + cell / 2 - cent;
			
			
			return -result;

		} else {
			
			if (Debug.isDebugBuild){
				Debug.Log ("^^^^ object: " + boundsObject.name + " does not have box collider");
			}

			return 0.0f;

		}

	}


	/// <summary>
	/// Makes socket_count empty children named after the bounds object plus "_socket_" and the
	/// index, each with an anim_socket and centred in its own cell along x. A count of zero returns
	/// an empty array.
	/// </summary>
	public static GameObject[] create_sockets_horizontally(GameObject boundsObject, int socket_count){

		GameObject[] result = new GameObject[socket_count];


		for (int i = 0; i < result.Length; i++) {

			result[i] = new GameObject(boundsObject.name + "_socket_" + i);

			result[i].transform.parent = boundsObject.transform;
			// The local pose is zeroed first, so hold carries zero y and z and the only offset
			// left is the cell's x.
			result[i].transform.localPosition = Vector3.zero;
			result[i].transform.localEulerAngles = Vector3.zero;

			Vector3 hold = result[i].transform.localPosition;

			float x_offset = get_division_width_in_bounding_box(boundsObject, socket_count, i);


			result[i].transform.localPosition = new Vector3(x_offset, hold.y, hold.z);

			result[i].AddComponent<anim_socket>();
		
		}

		return result;


	}

	/// <summary>
	/// Same layout as create_sockets_horizontally, but each cell gets a renamed clone of
	/// clone_gameobject; the zeroed local pose discards the template's own position and rotation.
	/// </summary>
	public static GameObject[] create_gameobjects_horizontally(GameObject boundsObject, int socket_count, GameObject clone_gameobject){
		
		GameObject[] result = new GameObject[socket_count];
		
		
		for (int i = 0; i < result.Length; i++) {
			
			result[i] = Instantiate(clone_gameobject) as GameObject;
			result[i].name = boundsObject.name + "_socket_" + i;
			
			result[i].transform.parent = boundsObject.transform;
			result[i].transform.localPosition = Vector3.zero;
			result[i].transform.localEulerAngles = Vector3.zero;
			
			Vector3 hold = result[i].transform.localPosition;
			
			float x_offset = get_division_width_in_bounding_box(boundsObject, socket_count, i);
			
			
			result[i].transform.localPosition = new Vector3(x_offset, hold.y, hold.z);

			result[i].AddComponent<anim_socket>();
			
		}
		
		return result;
		

	}


	/// <summary>
	/// Returns null instead of failing when the named object or its mat_holder is missing, so
	/// callers such as set_score_digit_material can receive a null material.
	/// </summary>
	public static Material get_mat_holder_material(string name){

		GameObject temp = GameObject.Find(name);

		if (temp != null && temp.GetComponent<mat_holder>() != null) {
			
			return temp.GetComponent<mat_holder>().mat;

		} else {

			return null;
		}
	}

	public static Texture2D get_texture_library_texture(string name){

		return GameObject.Find("texture_library").GetComponent<sa_texture_library>().get_entry(name);

	}

	public static Color get_color_library_color(string name){
		
		return GameObject.Find("color_library").GetComponent<sa_color_library>().get_entry(name);
		
	}

	public static void set_bg_color(Color c){

		GameObject.Find("BG_Mesh").renderer.material.SetColor("_Color", c);

	}


	public static void set_jewel_opacity(float opacity){

		GameObject.Find("mat_jewel").GetComponent<mat_holder>().mat.SetFloat("_Alpha",  opacity);

	}

	public static void add_to_pos_z(GameObject go, float z){

		Vector3 pos = go.transform.position;

		go.transform.position = new Vector3(pos.x, pos.y, pos.z + z);

	}

	public static void add_to_pos_x(GameObject go, float x){
		
		Vector3 pos = go.transform.position;
		
		go.transform.position = new Vector3(pos.x + x, pos.y, pos.z);
		
	}

	public static void add_to_pos_y(GameObject go, float y){
		
		Vector3 pos = go.transform.position;
		
		go.transform.position = new Vector3(pos.x, pos.y + y, pos.z);
		
	}

	public static void add_to_pos(GameObject go, Vector3 a){

		Vector3 pos = go.transform.position;

		go.transform.position = new Vector3(pos.x + a.x, pos.y + a.y, pos.z + a.z);

	}

	public static void set_local_pos_x(GameObject go, float x){
		
		Vector3 pos = go.transform.localPosition;
		
		go.transform.localPosition = new Vector3(x, pos.y, pos.z);
		
	}

	public static void set_local_pos_y(GameObject go, float y){
		
		Vector3 pos = go.transform.localPosition;
		
		go.transform.localPosition = new Vector3(pos.x , y, pos.z);
		
	}


	/// <summary>
	/// Unity's int Random.Range excludes the upper bound, so the result is an index from 0 to
	/// array_length - 1.
	/// </summary>
	public static int get_random_array_index(int array_length){

		int result = UnityEngine.Random.Range(0, array_length);

		return result;

	}


	public static void set_run_id(GameObject go, int id){
		go.GetComponent<ngui_button_send_message>().extra_value = id;
	}



	/// <summary>
	/// Plays only while the director's sfx option is on.
	/// </summary>
	public static void play_sfx(string name, gameplay_director g_d){
		if (g_d.options_sfx_on) {
			GameObject.Find(name).GetComponent<sfx_randomizer>().Play();
		}
	}

	public static void play_sfx_set_pitch(string name, float pitch, gameplay_director g_d){

		if (g_d.options_sfx_on) {
			GameObject.Find(name).GetComponent<sfx_randomizer>().Play_With_Pitch_Override(pitch);
		}
	
	}

	public static void play_sfx_set_pitch(sfx_randomizer sfx, float pitch, gameplay_director g_d){
		
		if (g_d.options_sfx_on) {
			sfx.Play_With_Pitch_Override(pitch);
		}
		
	}



	public static void display_score(int score){

		GameObject.Find ("score_digits_object").GetComponent<digit> ().score_to_display = score;
		
	}

	public static void set_score_digit_material(string mat_holder_name){

		GameObject.Find ("score_digits_object").GetComponent<digit> ().digit_material = bn_engine.get_mat_holder_material (mat_holder_name);

		GameObject.Find ("score_digits_object").GetComponent<digit> ().reapply_material ();

	}

	/// <summary>
	/// Cameras with higher depth render later, so score mode's depth 2 draws the digits over
	/// cameras at lower depth, and this resets it to 0.
	/// </summary>
	public static void set_camera_depths_default(){
		
		set_camera_depth ("Digits_Camera", 0);
		
	}

	public static void set_camera_depths_score_mode(){


		set_camera_depth ("Digits_Camera", 2);
		
	}

	public static void set_camera_depth(string name, float depth){

		GameObject.Find (name).GetComponent<Camera> ().depth = depth;

	}

	public static void match_holder_shine(){

		GameObject.Find ("match_holder_mesh").GetComponent<match_holder_shimmer> ().start_shine ();

	}

	public static void get_data_core(){

	}

	/// <summary>
	/// Only worlds 1 and 2 have level pack objects; any other number does nothing.
	/// </summary>
	public static void lvl_pak_purchase_animation(int world){

		if (world == 1) {
			GameObject.Find("lvl_pak_w1").GetComponent<lvl_pak>().purchase_animation_start();
		}

		if (world == 2) {
			GameObject.Find("lvl_pak_w2").GetComponent<lvl_pak>().purchase_animation_start();
		}



	}

}
