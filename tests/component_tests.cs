/*
 * Each test builds its objects by hand, adds the components under test, then steps frames through
 * the inherited frames call and checks transforms, mesh data or widget alpha; quad gives the mesh
 * tests a known four-vertex square to read back. The touch-effect test is the one exception: it
 * starts the host and plays a scripted path into run 1 to reach a live game. The act test sets up
 * a four-node spline, a banana source and two acts by hand, then drives the level through
 * init_level, its on flag and clear checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace tests
{
	/// <summary>
	/// The jobs that the scene does not start: components that a scene uses, and the act-based level,
	/// each built with the stand-ins and called as a scene calls it.
	/// </summary>
	public class component_tests : in_process
	{
		/// <summary>
		/// A unit square centred on the origin, with vertices ordered bottom-left, bottom-right,
		/// top-right, top-left, so index 0 is the lowest vertex and index 2 the highest; its uv
		/// equal its corner positions plus one half, so vertex 2 starts at uv (1, 1).
		/// </summary>
		static GameObject quad(string name)
		{
			GameObject g = new GameObject(name);
			Mesh m = new Mesh();
			m.vertices = new[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(0.5f, 0.5f), new Vector3(-0.5f, 0.5f) };
			m.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
			m.normals = new[] { -Vector3.forward, -Vector3.forward, -Vector3.forward, -Vector3.forward };
			// Both triangles wind clockwise as seen from the -z side, Unity's front-face order,
			// which matches the -forward normals.
			m.triangles = new[] { 0, 2, 1, 0, 3, 2 };
			g.AddComponent<MeshFilter>().sharedMesh = m;
			g.AddComponent<MeshRenderer>().sharedMaterial = new Material(name);
			return g;
		}

		[Fact]
		public void movers_spin_sway_and_return()
		{
			GameObject swayer = new GameObject("swayer");
			swayer.transform.localPosition = new Vector3(0, 1, 0);
			sine_wave sine = swayer.AddComponent<sine_wave>();
			GameObject spinner = new GameObject("spinner");
			very_simple_spin spin = spinner.AddComponent<very_simple_spin>();
			spin.axis = sine_wave.sine_axis.y;
			spin.speed = 90;
			GameObject machine_object = new GameObject("machine");
			// The position is set before AddComponent and changed after it, so the revert back to
			// (1, 2, 3) checks that the machine records its pose when it is added, not later.
			machine_object.transform.position = new Vector3(1, 2, 3);
			machine m = machine_object.AddComponent<machine>();
			machine_object.transform.position = Vector3.zero;
			machine_object.transform.Rotate(Vector3.up, 30);
			float start = Time.time;
			// Twenty-one samples of the swayer's height, each taken after one more frame.
			float[] heights = Enumerable.Range(0, 21).Select(i => { frames(1); return swayer.transform.localPosition.y; }).ToArray();
			// Each sample must stay within the sine amount of the rest height 1, yet their spread
			// must exceed 1, so the sway needs an amount above 0.5 and must cover enough of its
			// cycle within 21 frames.
			Assert.All(heights, y => Assert.InRange(y, 1 - sine.amount, 1 + sine.amount));
			Assert.True(heights.Max() - heights.Min() > 1);
			// At 90 degrees a second the angle is 90 times the elapsed time, for example 31.5
			// after 0.35 s, give or take one degree; localEulerAngles wraps at 360, so this holds
			// only while fewer than 4 s have passed.
			Assert.InRange(spinner.transform.localEulerAngles.y, 90 * (Time.time - start) - 1, 90 * (Time.time - start) + 1);
			m.revert_to_original_pos_rot();
			Assert.Equal(new Vector3(1, 2, 3), machine_object.transform.position);
			Assert.Equal(0, machine_object.transform.eulerAngles.y, 3);
		}

		[Fact]
		public void tinters_bars_shines_and_fades_change_what_is_drawn()
		{
			GameObject pane = quad("pane");
			bound_tinter tinter = pane.AddComponent<bound_tinter>();
			tinter.color_1 = Color.red;
			tinter.color_2 = Color.blue;
			GameObject bar = quad("bar");
			stamina_bar_handler stamina = bar.AddComponent<stamina_bar_handler>();
			stamina.target_mesh = bar;
			GameObject shine = quad("shine");
			match_holder_shimmer shimmer = shine.AddComponent<match_holder_shimmer>();
			GameObject tag = new GameObject("tag");
			UILabel label = tag.AddComponent<UILabel>();
			UIWidget backing = new GameObject("backing").AddComponent<UIWidget>();
			ngui_fade_outer fade = tag.AddComponent<ngui_fade_outer>();
			fade.extra_widget = backing;
			// One frame lets the new components act before the mesh colours are read.
			frames(1);

			// the lowest vertices take colour 1, the highest colour 2
			Color[] colors = pane.GetComponent<MeshFilter>().mesh.colors;
			Assert.Equal(Color.red, colors[0]);
			Assert.Equal(Color.blue, colors[2]);
			stamina.turn_on();
			shimmer.start_shine();
			fade.reset_fade(1, 0.5f);
			frames(2);
			// After turn_on and two frames the bar stands at 0.55 of y_scale; with a y_scale of 2
			// that is a local height of 1.1.
			Assert.Equal(1.1f / 2 * stamina.y_scale, bar.transform.localScale.y, 3);
			Assert.True(shine.transform.localScale.x > 1);
			Assert.Equal(1, label.alpha);
			// After 100 more frames the shine has settled back to within half a percent of its
			// resting scale, and the fade has taken both the label and the extra widget down to
			// alpha 0.
			frames(100);
			Assert.InRange(shine.transform.localScale.x, 1, 1.005f);
			Assert.Equal(0, label.alpha);
			Assert.Equal(0, backing.alpha);
		}

		[Fact]
		public void mesh_helpers_shift_scale_tint_count_and_make_tangents()
		{
			GameObject g = quad("mesh");
			Mesh m = g.GetComponent<MeshFilter>().mesh;
			// Worked numbers for vertex 2, which starts at uv (1, 1): the u shift gives 1.25, the
			// v shift 1.5, and scaling by 2 and 4 gives (2.5, 6), so the shifts add and the scale
			// multiplies what they leave.
			Mesh_Helper.update_anim_uv_shift_u(m, 0.25f);
			Mesh_Helper.update_anim_uv_shift_v(m, 0.5f);
			Mesh_Helper.scale_mesh_uvs(m, 2, 4);
			Assert.Equal(new Vector2(2.5f, 6), m.uv[2]);
			// Four blank colours are set first so the mesh has a colour array; reading 0.5 back
			// through m shows adjust_mesh_colors, given only the object, reached this same mesh
			// instance.
			m.colors = new Color[4];
			Mesh_Helper.adjust_mesh_colors(g, new Color(0.25f, 0.5f, 0, 0));
			Assert.Equal(0.5f, m.colors[3].g);
			new GameObject("child").transform.parent = g.transform;
			// The null entry is skipped and g's one child gives the count of 1.
			Assert.Equal(1, Mesh_Helper.getChildCountOfGameObjectArray(new[] { g, null }));
			Assert.Equal("child", Mesh_Helper.getChildrenGameObjectArray(g)[0].name);
			createMeshTangents.calculateMeshTangents(m);
			// For this quad u grows along +x, so each tangent's x comes out as 1.
			Assert.All(m.tangents, t => Assert.Equal(1, t.x, 3));
		}

		[Fact]
		public void touch_effects_follow_a_match_and_go()
		{
			host.start();
			// The scripted path from the title into run 1 of world 1, the same presses and waits
			// that job_tests uses to reach a run.
			run("wait 1", "press Button_Play", "wait 1", "press lvl_pak_w1", "wait 2.5", "press lvl_pak_w1", "wait 2", "press Label_Run_1", "wait 1");
			current_game game = find<puzzle_manager>("Puzzle_Manager").currentGame;
			// Three jewels that share both colour and type, taken from the first such group of at
			// least three.
			jewel[] three = Engine.find_all<jewel>().GroupBy(j => j.j_color + " " + j.type).First(g => g.Count() >= 3).Take(3).ToArray();
			game.apply_rules_jewel_touch(three[0]);
			fx_touch effect = game.match_fx[0];
			Assert.Same(three[0].gameObject, effect.follow_target);
			frames(1);
			game.apply_rules_jewel_touch(three[1]);
			frames(1);
			game.apply_rules_jewel_touch(three[2]);
			frames(1);
			// Each of the three touches has left one effect under the holder; after 210 more
			// frames all of them are gone.
			Assert.Equal(3, GameObject.Find("fx_played_holder").transform.GetChildCount());
			frames(42 * 5);
			Assert.Equal(0, GameObject.Find("fx_played_holder").transform.GetChildCount());
		}

		[Fact]
		public void an_act_based_level_runs_its_acts_in_order()
		{
			// The object names match the scene's own objects, and the director is present but
			// disabled.
			GameObject manager = new GameObject("Puzzle_Manager");
			puzzle_manager pm = manager.AddComponent<puzzle_manager>();
			pm.spline_mesh = new Mesh();
			pm.spline_wire = new Material("wire");
			GameObject core = new GameObject("Game_Core");
			core.AddComponent<gameplay_director>().enabled = false;
			GameObject source = quad("bannana");
			source.AddComponent<bannana>();
			GameObject track = new GameObject("track");
			Spline spline = track.AddComponent<Spline>();
			for (int i = 0; i < 4; i++)
			{
				// Names 0001 to 0004 sort by ordinal comparison in creation order, so the spline
				// visits (0,0), (4,0), (0,4) and (4,4): i % 2 * 4 gives x and i / 2 * 4 gives y,
				// for example i = 2 gives (0, 4).
				GameObject node = new GameObject("000" + (i + 1));
				node.AddComponent<SplineControlNode>();
				node.transform.parent = track.transform;
				node.transform.position = new Vector3(i % 2 * 4, i / 2 * 4, 0);
			}

			// the acts and their recipes as the inspector sets them: the first act's line is all soiled
			GameObject level_object = new GameObject("level");
			level lvl = level_object.AddComponent<level>();
			act[] acts = new act[2];
			for (int a = 0; a < 2; a++)
			{
				n_placer placer = new GameObject("placer_" + a).AddComponent<n_placer>();
				placer.target_spline = spline;
				placer.delay = 0.1f;
				acts[a] = level_object.AddComponent<act>();
				acts[a].nPlacers = new[] { placer };
				// Only the first act's line is created soiled, 4 of its 4 bananas; the second
				// act's line has none.
				acts[a].lineRecipes = new[] { new line_recipe { bannana_count = 4, soiled_to_create = a == 0 ? 4 : 0 } };
			}
			lvl.acts = acts;
			lvl.init_level();
			lvl.on = true;

			frames(90);
			n_placer first = acts[0].nPlacers[0];
			Assert.True(first.placement_complete);
			Assert.Equal(4, first.count_soiled_bannanas());
			// The second banana's place on the spline must grow over the next two frames, so
			// placed bananas keep moving along the track.
			float along = first.created_bannanas[1].point_on_spline;
			frames(2);
			Assert.True(first.created_bannanas[1].point_on_spline > along);
			Assert.Equal(0, lvl.current_act);

			// once play has cleaned the line, a clear check completes the act at once
			foreach (bannana b in first.created_bannanas) if (b != null) b.type = b_type.normal;
			lvl.checkGameplayClears();
			Assert.True(acts[0].is_act_completed());
			// then the second act runs and ends the level, with a clear check pending as it ends
			string printed = "";
			// The flag is set again before every 0.01 s step, so a clear check is pending on
			// whichever frame the level ends; printed gathers the output of all 90 steps for the
			// exception check.
			for (int i = 0; i < 90; i++)
			{
				lvl.clear_check_needed = true;
				printed += run("wait 0.01");
			}
			Assert.DoesNotContain("Exception", printed);
			// With two acts, index 2 is one past the last act, which the level reaches as it
			// completes.
			Assert.Equal(2, lvl.current_act);
			Assert.True(acts[1].nPlacers[0].placement_complete);
			Assert.True(lvl.level_completed);
			Assert.False(lvl.on);
		}
	}
}
