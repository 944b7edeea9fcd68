/*
 * Builds the game's whole scene in code, handing the work to Engine.load_scene as a callback.
 * build_objects runs in a fixed order: the shared quad, then the texture, colour and material
 * libraries, cameras and world meshes, and template objects parked off screen. After those come
 * the splines, audio, the puzzle manager with level texts read from disk, the NGUI tree, and last
 * Game_Core's scripts. Small helpers make named GameObjects at a local position under an optional
 * parent, and mesh, panel, button and the rest build on add. Scripts and host find these objects
 * by name, so the names are what tie them together.
 */
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's scene, built in code: every object the scripts look up by name, with the components
/// and inspector values of a shipped game. Art is a blank placeholder.
/// </summary>
public static class scene
{
	/// <summary>
	/// Set once at the top of build_objects and given as sharedMesh by every mesh call, so no mesh
	/// helper may run before it is assigned.
	/// </summary>
	static Mesh quad;

	public static void build(string levels_folder)
	{
		Engine.load_scene(() => build_objects(levels_folder));
	}

	static void build_objects(string levels_folder)
	{
		// A unit square centred on the origin: corners from bottom-left going anticlockwise, uvs
		// covering the whole texture, and two triangles split along the bottom-left to top-right
		// diagonal.
		quad = new Mesh();
		quad.vertices = new[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(0.5f, 0.5f), new Vector3(-0.5f, 0.5f) };
		quad.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		quad.triangles = new[] { 0, 2, 1, 0, 3, 2 };

		// the libraries come first: their Start fills the lookups that later scripts read
		sa_texture_library textures = add("texture_library").AddComponent<sa_texture_library>();
		// Reflection gives every public field of sa_texture_library a new Texture2D, so a field
		// added to that class is filled without a change here.
		foreach (FieldInfo f in typeof(sa_texture_library).GetFields()) f.SetValue(textures, new Texture2D(4, 4));
		sa_color_library colors = add("color_library").AddComponent<sa_color_library>();
		colors.bg_red = new Color(0.6f, 0.1f, 0.1f);
		colors.bg_dark_red = new Color(0.3f, 0.05f, 0.05f);
		colors.bg_light_blue = new Color(0.5f, 0.7f, 1f);
		// Each material's name matches its holder object's name. Scripts fetch it with
		// GameObject.Find, and host's look recognises mat_jewel_selected by sharedMaterial.name.
		foreach (string m in new[] { "mat_jewel", "mat_jewel_selected", "mat_scale_title", "mat_digits_normal", "mat_digits_score_screen" })
		{
			add(m).AddComponent<mat_holder>().mat = new Material(m);
		}

		// cameras and the world
		GameObject main_camera = camera("Main Camera", 0, 10, true);
		// Camera.main finds this camera by the MainCamera tag. Host uses it to place jewels and to
		// test what is on screen.
		main_camera.tag = "MainCamera";
		add("guide_cam_default", null, 0, 0, -20);
		camera("Title Camera", 0, 10, true);
		// Parked at x=50 beside its digits and off at start; host prints the score only while this
		// camera is enabled.
		GameObject digits_camera = camera("Digits_Camera", 50, 5, false);
		add("Digits_Camera_Default_Pos", null, 50, 0, -20);
		// play moves the digits camera from its rest at z=-20 onto this guide at z=-28, and
		// revert_and_stop returns it.
		add("Digits_Camera_Zoom_In_Guide", null, 50, 0, -28).AddComponent<anim_tweener>().target = digits_camera;
		GameObject digits = add("score_digits_object", null, 50, 0, 0);
		digits.AddComponent<digit>();
		// Seven pieces run from x=-3 to x=3, and digit writes the ones into the last renderer. So
		// 42 gives digit_6 an offset of 0.2 and digit_5 0.4, and scores past 9,999,999 lose their
		// top figures.
		for (int i = 0; i < 7; i++) mesh("digit_" + i, digits, i - 3, 0, 0);
		mesh("BG_Mesh", null, 0, 0, 30);
		// Both backgrounds sit at z=29 and z=30, behind the play area at z=0 as seen from the
		// cameras at z=-20.
		mesh("Background_Pane", null, 0, 0, 29).AddComponent<bound_tinter>();

		GameObject title_mesh = add("Title_Mesh", null, 0, 5, 0);
		GameObject title_spline = spline("title_spline", null, 0, 5, 3, 1.5f);
		GameObject title_creature = add("title_creature", title_mesh);
		title_creature.AddComponent<creature>().source_spline = title_spline.GetComponent<Spline>();
		title_creature.AddComponent<title_setup>();

		// Templates are parked at y=-100 to -120, outside the main camera's view, which at
		// orthographic size 10 spans y=-10 to 10.
		GameObject jewel_source = mesh("source_jewel", null, 0, -100, 0);
		jewel_source.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		mesh("lvl_button_source", null, 0, -110, 0).AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 1);
		GameObject fx_source = add("fx_touch_source", null, 0, -120, 0);
		fx_touch fx = fx_source.AddComponent<fx_touch>();
		fx.source_version = true;
		fx.particles = fx_source.AddComponent<ParticleSystem>();
		fx.ring_1 = mesh("ring_1", fx_source);
		fx.ring_2 = mesh("ring_2", fx_source);
		fx.ring_3 = mesh("ring_3", fx_source);
		add("fx_played_holder");

		GameObject splines = add("splines");
		spline("spline_a", splines, 0, 1, 5, 5);
		spline("spline_b", splines, 0, 0, 6, 3.5f);
		spline("spline_c", splines, 0, 2, 2.5f, 2.5f);
		spline("spline_d", splines, 0, -3, 5.5f, 2);
		add("Spline_Database").AddComponent<spline_database>().source_spline_container = splines;

		GameObject audio = add("Audio_Core");
		music_core music = audio.AddComponent<music_core>();
		music.track_1_part1 = add("track_1_part1", audio).AddComponent<AudioSource>();
		music.track_1_part2 = add("track_1_part2", audio).AddComponent<AudioSource>();
		GameObject sfx = add("sfx_jewel_picked");
		sfx.AddComponent<AudioSource>();
		// sfx_randomizer reads the AudioSource on its own object, so both must sit on the same
		// GameObject.
		sfx.AddComponent<sfx_randomizer>();

		GameObject manager = add("Puzzle_Manager");
		puzzle_manager pm = manager.AddComponent<puzzle_manager>();
		manager.AddComponent<game_adjuster>();
		level_database db = manager.AddComponent<level_database>();
		// Each public field of level_database is filled from levels_folder/<field name>.txt, so
		// run_1_1 reads run_1_1.txt. A missing file makes File.ReadAllText throw, and the build
		// stops.
		foreach (FieldInfo f in typeof(level_database).GetFields())
		{
			f.SetValue(db, new TextAsset(File.ReadAllText(Path.Combine(levels_folder, f.Name + ".txt"))));
		}
		pm.levelDatabase = db;
		// The starting run and its id 101 match the first run id that build_ui gives the world 1
		// pack.
		pm.current_run = db.run_1_1;
		pm.run_id = 101;
		pm.spline_mesh = quad;
		pm.spline_wire = new Material("spline_wire");
		pm.default_world_1_mat = new Material("world_1");
		pm.default_world_2_mat = new Material("world_2");

		// Built before Game_Core, so every panel and button already exists when Game_Core's
		// components are added.
		build_ui();

		GameObject core = add("Game_Core");
		core.AddComponent<game_core>();
		core.AddComponent<gameplay_director>().DEBUG_TIMER_DISABLED = false;
		core.AddComponent<data_core>();
		core.AddComponent<anim_core>();
		core.AddComponent<purchase_core>();
		core.AddComponent<ios_social_core>();
		core.AddComponent<s_leaderboard_reporter>();
		core.AddComponent<touch_handler>();
	}

	// NGUI's root: one unit is one pixel of a 640x960 screen seen by the main camera.
	static void build_ui()
	{
		GameObject root = add("UI Root (2D)");
		// The UI height works out as 960 / 48 = 20 units, exactly what the main camera shows at
		// orthographic size 10. The 640 width spans about 13.3 units.
		root.transform.localScale = Vector3.one / 48;

		GameObject title = panel("Panel_Title", root, true);
		button("Button_Play", title, ui_action.choose_level, 0, 0, -100, "Play");
		panel("Label_Quit_Game", root, true).AddComponent<UILabel>().text = "Quit Game";
		// The option number goes into extra_value, and the off label becomes the toggle's
		// toggle_off_sign.
		toggle("Button_SFX", root, 1, -200, "sound off");
		toggle("Button_MUSIC", root, 2, 200, "music off");
		button("Button_Back", root, ui_action.back, 0, -280, 440, "Back");
		panel("Quit_Touch_Mask", root, false);

		GameObject quit = panel("Panel_Quit_Current", root, false);
		label("Label_Yes_No", quit, "");
		button("Button_Yes", quit, ui_action.button_yes, 0, -100, -100, "Yes");
		button("Button_No", quit, ui_action.button_no, 0, 100, -100, "No");
		GameObject ok = panel("Panel_OK_Message", root, false);
		label("Label_OK_Message", ok, "");
		button("Button_OK", ok, ui_action.button_ok, 0, 0, -100, "OK");

		GameObject select = panel("Panel_Level_Select", root, false);
		GameObject guide = add("zoom_guide", select, 0, 0, -100);
		// pak shifts x by -175, so world 1 sits at (-75, 150), world 2 at (75, 150) and the sample
		// at (0, -150). All three share the one zoom guide.
		pak("lvl_pak_w1", select, guide, unlocks.world_1, 101, 100, 150);
		pak("lvl_pak_w2", select, guide, unlocks.world_2, 201, 250, 150);
		pak("lvl_pak_sample", select, guide, unlocks.sample_1, 0, 175, -150).is_sample = true;
		button("Restore Previous Purchases", select, ui_action.storekit_restore_purchases, 0, 0, -330, "Restore Previous Purchases").gameObject.AddComponent<ngui_show_element>();
		label("Label_Restore_Purchases", select, "");
		add("back_arrow_world", select, -280, 0);
		GameObject levels = add("level_choice", select, -264, 0);
		// Scaling by 48 undoes the root's 1/48, so inside level_choice one unit is again one world
		// unit.
		levels.transform.localScale = Vector3.one * 48;
		// a thin box behind the buttons, which only sets their spacing
		BoxCollider spacing = levels.AddComponent<BoxCollider>();
		spacing.size = new Vector3(1, 10, 0.1f);
		spacing.center = new Vector3(0, 0, 1);
		level_choice lc = levels.AddComponent<level_choice>();
		// Found by name, so lvl_button_source must be made before build_ui runs.
		lc.lvl_button_source = GameObject.Find("lvl_button_source");
		lc.button_mat = new Material("button");

		GameObject runs = panel("Panel_Run_Chooser", root, false, 0, 0, -90);
		for (int i = 1; i <= 4; i++)
		{
			// Rows at y = 250 - i * 100 give 150, 50, -50 and -150. Each row has a leaderboard
			// button 150 to the right, with no text and so no label.
			button("Label_Run_" + i, runs, ui_action.play_marathon, 0, 0, 250 - i * 100, "Run " + i);
			button("leader_board_" + i, runs, ui_action.leaderboard_view, 0, 150, 250 - i * 100, "").gameObject.AddComponent<ngui_show_element>();
		}

		GameObject play = panel("Panel_Gameplay_UI", root, false);
		GameObject time_bonus = add("Background_Time_Bonus", play, 150, 400);
		GameObject level_tag = add("Background_Level_Tag", play, 0, 300);
		add("Background_Time", play, 150, 440).AddComponent<UIWidget>();
		label("Label_ActTimer", play, "");
		// Each fading label starts faded together with its background widget.
		fading("Label_ActTimer_Bonus", play, time_bonus.AddComponent<UIWidget>());
		fading("Label_Level_Title", play, level_tag.AddComponent<UIWidget>());
		button("Button_Clear", play, ui_action.clear_current_match, 0, 200, -380, "Clear");
		GameObject holder = add("Match_Holder", play, 0, -380);
		holder.AddComponent<BoxCollider>().size = new Vector3(300, 100, 1);
		holder.AddComponent<match_holder>();
		mesh("match_holder_mesh", holder).AddComponent<match_holder_shimmer>();
		add("match_holder_touch_mask", play, 0, -380);
		GameObject counter = add("Match_Counter", play, 0, -440);
		counter.AddComponent<BoxCollider>().size = new Vector3(250, 40, 1);
		// The slot template lies at x=2000 under the root, far outside the 640-wide screen. Host's
		// look counts each socket's active peice and hole children, so these two names must stay.
		GameObject slot = add("match_slot", root, 2000, 0);
		mesh("peice", slot);
		mesh("hole", slot);
		counter.AddComponent<match_counter>().slot_source = slot;

		GameObject tally = panel("Panel_Score_Tally", root, false);
		panel("Score_Label_Time_Best", tally, false).AddComponent<UILabel>();
		panel("Label_New_Record", tally, false).AddComponent<UILabel>().text = "New Record!";
		button("score_leader_board", tally, ui_action.leaderboard_view, 0, 0, -200, "");
		panel("post_game_leaderboard", tally, false);
		button("Button_Quit_Preview", panel("Panel_Quit_Preview", root, false), ui_action.quit_preview, 0, 0, -400, "Quit Preview");
		panel("Panel_Debug_Hide", root, true);
		// pressable gives each board a 160 by 60 collider so presses can reach it.
		pressable(add("www_panel_board", root, -200, 400)).AddComponent<www_panel_board>();
		pressable(add("www_cross_link", root, 200, 300)).AddComponent<www_cross_link_handler>();
		add("debug_console", root).AddComponent<debug_console>();
	}

	static lvl_pak pak(string name, GameObject parent, GameObject guide, unlocks item, int first_run, float x, float y)
	{
		GameObject g = add(name, parent, x - 175, y);
		g.AddComponent<BoxCollider>().size = new Vector3(120, 120, 1);
		lvl_pak p = g.AddComponent<lvl_pak>();
		p.unlock_item = item;
		p.door_hinge = add(name + "_door", g);
		p.zoom_in_guide = guide;
		p.unlock_particles = add(name + "_particles", g).AddComponent<ParticleSystem>();
		// Every pack gets a count label; only the two worlds also get a lock, a preview button and
		// run ids.
		p.lvl_count_label = label(name + "_count", g, "4 Runs");
		if (item == unlocks.world_1 || item == unlocks.world_2)
		{
			p.unlock_mesh = mesh(name + "_lock", g);
			// The preview button's value is 1 for world 1 and 2 for world 2.
			p.preview_button = button(name + "_preview", g, ui_action.preview_mode, item == unlocks.world_1 ? 1 : 2, 0, -80, "Preview").gameObject;
			p.preview_button.AddComponent<ngui_show_element>();
			// Four consecutive ids from first_run: 101 to 104 for world 1 and 201 to 204 for world
			// 2.
			p.run_1_id = first_run;
			p.run_2_id = first_run + 1;
			p.run_3_id = first_run + 2;
			p.run_4_id = first_run + 3;
		}
		return p;
	}

	static GameObject add(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		// The parent is set before the position, so x, y and z are local to it; the scale is then
		// reset to one.
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localScale = Vector3.one;
		return g;
	}

	static GameObject mesh(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = add(name, parent, x, y, z);
		g.AddComponent<MeshFilter>().sharedMesh = quad;
		// The quad is shared, but each mesh object gets its own new material named after the
		// object.
		g.AddComponent<MeshRenderer>().sharedMaterial = new Material(name);
		return g;
	}

	// NGUI's press reaches a button through its collider.
	static GameObject pressable(GameObject g)
	{
		// Under the UI root these units are pixels, so a button takes 160 by 60 pixels of screen.
		g.AddComponent<BoxCollider>().size = new Vector3(160, 60, 1);
		return g;
	}

	static GameObject camera(string name, float x, float size, bool on)
	{
		// Every camera stands at y=0 and z=-20; size sets its orthographic half height, and on
		// sets whether it starts enabled.
		GameObject g = add(name, null, x, 0, -20);
		Camera c = g.AddComponent<Camera>();
		c.orthographicSize = size;
		c.enabled = on;
		return g;
	}

	static GameObject panel(string name, GameObject parent, bool shown, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = add(name, parent, x, y, z);
		// A panel made with shown false hides itself and everything under it when its
		// ngui_show_element wakes.
		g.AddComponent<ngui_show_element>().shown = shown;
		return g;
	}

	static UILabel label(string name, GameObject parent, string text)
	{
		UILabel l = add(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static void fading(string name, GameObject parent, UIWidget backing)
	{
		ngui_fade_outer f = label(name, parent, "").gameObject.AddComponent<ngui_fade_outer>();
		f.extra_widget = backing;
		f.start_faded = true;
	}

	static ngui_button_send_message button(string name, GameObject parent, ui_action action, int value, float x, float y, string text)
	{
		GameObject g = add(name, parent, x, y);
		ngui_button_send_message b = g.AddComponent<ngui_button_send_message>();
		b.UI_Action = action;
		b.extra_value = value;
		pressable(g);
		if (text != "") g.AddComponent<UILabel>().text = text;
		return b;
	}

	static void toggle(string name, GameObject parent, int option, float x, string off_text)
	{
		GameObject g = panel(name, parent, true, x, 440);
		pressable(g);
		ngui_button_send_message b = g.AddComponent<ngui_button_send_message>();
		b.extra_value = option;
		b.toggle_off_sign = label(name + "_off", g, off_text).gameObject;
	}

	// A closed loop of eight nodes named 0001 to 0008 round an ellipse.
	static GameObject spline(string name, GameObject parent, float x, float y, float rx, float ry)
	{
		// Nodes sit at 0, 45, … 315 degrees, so spline_a's node 0001 is at (5, 0) and 0003 at (0,
		// 5) relative to the spline. The names keep four figures only while fewer than ten nodes
		// are made.
		GameObject g = add(name, parent, x, y);
		g.AddComponent<Spline>();
		for (int i = 0; i < 8; i++)
		{
			float a = i * Mathf.PI / 4;
			add("000" + (i + 1), g, rx * System.MathF.Cos(a), ry * Mathf.Sin(a)).AddComponent<SplineControlNode>();
		}
		return g;
	}
}
