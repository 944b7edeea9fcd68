/*
 * Sets up and tears down puzzle levels in a Unity scene. It takes a run's text from levelDatabase,
 * parses levels from it with sa_txt_level_parser, and creates level and game objects under its own
 * GameObject. set_current_run must run before check_if_level_exists or generate_new_level, since
 * both parse current_run. temp_created_level is shared between creation and teardown, and
 * de_init_current_level destroys whatever it holds last.
 */
using UnityEngine;

public class puzzle_manager : MonoBehaviour {
	
	// level data
	public s_level currentLevel;
	public bool on = true;
	public Material spline_wire;
	public Mesh spline_mesh;
	public TextAsset level_script_1;
	public TextAsset current_run;
	public int run_id = 0;
	public s_level temp_created_level;
	public int current_score = 0;
	
	//materials
	public Material jewel_material;
	public Material jewel_material_selected;
	
	//current game
	public current_game currentGame;
	
	//game adjuster
	public game_adjuster gameAdjuster;
	
	//level_database
	public level_database levelDatabase;
	
	//default world materials
	public Material default_world_1_mat;
	public Material default_world_2_mat;
	
	// Use this for initialization
	void Start () {
		
		// gameAdjuster is read from this same GameObject, so it stays null unless a game_adjuster
		// component sits beside this one.
		gameAdjuster = GetComponent<game_adjuster>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void set_current_run(int id) {
		
		current_run = levelDatabase.get_run(id);
		this.run_id = id;
	}
	
	public void play_current_level() {
		
		currentLevel.on = true;
		currentLevel.init_level();
		
	}
	
	public void de_init_current_level() {
		
		currentLevel.de_init_level();
		// The level destroyed here is the one in temp_created_level, which generate_new_level sets
		// to the same object as currentLevel.
		Destroy(temp_created_level.gameObject);
		
	}
	
	public void create_fresh_current_game() {
		
		
		// Any existing game is de-initialised and destroyed first, so this manager keeps at most
		// one current_game child.
		if(currentGame != null) {
			currentGame.de_init_current_game();	
			Destroy(currentGame.gameObject);
		}
		
		GameObject temp = new GameObject("current_game");
		currentGame = temp.AddComponent<current_game>();
		temp.transform.parent = this.gameObject.transform;
	}
	
	public s_level create_fresh_level()  {
		
		GameObject temp = new GameObject();
		temp.AddComponent<s_level>();
		temp_created_level = temp.GetComponent<s_level>();
		temp_created_level.transform.parent = this.gameObject.transform;
		temp_created_level.name = "temp_created_level";
		
		load_game_defaults();
		
		return temp.GetComponent<s_level>();
	}
	
	public bool check_if_level_exists(int lvl) {
		
		sa_txt_level_parser parser = new sa_txt_level_parser();
		parser.txt = current_run;
		
		return parser.does_level_exist(lvl);
		
	}
	
	
	public s_level generate_new_level(int lvl) {
		
		sa_txt_level_parser parser = new sa_txt_level_parser();
		parser.txt = current_run;
		
		Debug.Log("run id: " + run_id + " world: " + levelDatabase.get_world(run_id));
		
		// The parser gets the material for the run's world before it builds the level.
		parser.set_current_mat(get_world_current_material(this.run_id));
		s_level level = parser.parse_level(lvl);
		this.currentLevel = level;
		temp_created_level = level;
		return level;
		
	}
	
	public Material get_world_current_material(int run) {
		
		int world = levelDatabase.get_world(run);
		
		if(world == 1) {
			return default_world_1_mat;
		} else if(world == 2) {
			return default_world_2_mat;
		} else {
			// Worlds other than 1 and 2 fall back to the world 1 material, so world 3 returns
			// default_world_1_mat.
			return default_world_1_mat; 
		}
		
	}
	
	public void load_game_defaults() {
		
		bn_engine.set_jewel_opacity(0.33f);
		bn_engine.set_bg_color(bn_engine.get_color_library_color("bg_dark_red"));
		
	}
	
}
