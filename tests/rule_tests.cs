/*
 * Tests the game's rules one at a time, each on the fresh scene, save, prefs and store that the
 * in_process constructor sets up, since xUnit builds a new instance for each test. Some tests
 * start the whole game with host.start and reach a state by the same typed commands a player
 * sends, then call the game's objects directly. Others build only the GameObjects and components a
 * rule needs and call its methods. Engine.frame advances game time and applies destroys, so a test
 * steps frames before checking anything that waits a frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace tests
{
	/// <summary>
	/// The rules that the jobs rest on, related cases together.
	/// </summary>
	public class rule_tests : in_process
	{
		/// <summary>
		/// The in-process twin of player.into_run(1). host.start must come first, or the commands
		/// have no scene to press.
		/// </summary>
		static void into_run_1()
		{
			host.start();
			run("wait 1", "press Button_Play", "wait 1", "press lvl_pak_w1", "wait 2.5", "press lvl_pak_w1", "wait 2", "press Label_Run_1", "wait 1");
		}

		[Fact]
		public void match_rules_take_one_colour_and_type_once_each()
		{
			into_run_1();
			current_game game = find<puzzle_manager>("Puzzle_Manager").currentGame;
			List<jewel> all = Engine.find_all<jewel>().ToList();
			// Picks three jewels sharing colour and type, grouped by a "colour type" key, from the
			// first group with at least three members.
			jewel[] same = all.GroupBy(j => j.j_color + " " + j.type).First(g => g.Count() >= 3).Take(3).ToArray();
			jewel other = all.First(j => j.j_color != same[0].j_color);
			// Any jewel outside the chosen three and other is recoloured to their colour and made
			// four_sided, so that only its type can set it apart.
			jewel other_type = all.First(j => !same.Contains(j) && j != other);
			other_type.j_color = same[0].j_color;
			other_type.type = jewel_type.four_sided;

			game.apply_rules_jewel_touch(same[0]);
			Assert.True(game.match_started);
			Assert.Same(same[0], game.containers_slots[0]);
			// a repeated jewel and one of another colour or type are turned away, and the holder shines
			game.apply_rules_jewel_touch(same[0]);
			game.apply_rules_jewel_touch(other);
			game.apply_rules_jewel_touch(other_type);
			Assert.Null(game.containers_slots[1]);
			frames(1);
			// The shine shows as a holder mesh scale above 1, and it is read after one frame has
			// run.
			Assert.True(GameObject.Find("match_holder_mesh").transform.localScale.x > 1);
			game.apply_rules_jewel_touch(same[1]);
			Assert.Same(same[1], game.containers_slots[1]);
			// a match gives a third of the level's time bonus to the clock
			gameplay_director director = find<gameplay_director>("Game_Core");
			float left = director.get_time_left();
			game.apply_rules_jewel_touch(same[2]);
			// With a time_bonus of 15, for example, the clock gains 15 * 0.33 = 4.95 seconds. The
			// comparison uses three decimal places.
			Assert.Equal(left + find<puzzle_manager>("Puzzle_Manager").currentLevel.time_bonus * 0.33f, director.get_time_left(), 3);
			Assert.Equal(1, game.matches);
			Assert.False(game.match_started);
			Assert.All(game.containers_slots, Assert.Null);
			Assert.True(director.current_score > 0);
			frames(1);
			// A Unity object tests false once destroyed, so the matched jewel is gone after one
			// frame.
			Assert.False(same[0]);

			// a cancelled match empties the slots
			game.apply_rules_jewel_touch(other);
			// One jewel is in hand before the cancel, so slot 0 is not empty beforehand.
			game.current_match_cancelled();
			Assert.False(game.match_started);
			Assert.Null(game.containers_slots[0]);

			// a larger match size drops the match in hand; the next touch starts one with an effect a slot
			game.apply_rules_jewel_touch(other);
			// Called with the first jewel already in slot 0; the next touch then lands in slot 0
			// of a fresh four-slot match.
			game.reset_match_size(4);
			game.apply_rules_jewel_touch(other);
			Assert.Same(other, game.containers_slots[0]);
			Assert.Equal(4, game.match_fx.Length);
		}

		static List<jewel_recipe> recipes(params jewel_color[] colors)
		{
			// Sets only the colour of each recipe; all other fields keep their defaults.
			return colors.Select(c => new jewel_recipe { color = c }).ToList();
		}

		[Fact]
		public void the_adjuster_adds_jewels_only_until_the_matches_are_there()
		{
			game_adjuster adjuster = new GameObject("adjuster").AddComponent<game_adjuster>();
			List<jewel_recipe>[] short_lists = { recipes(jewel_color.red, jewel_color.red), recipes(jewel_color.blue) };
			// Starts from three recipes (red, red, blue) and asks for 2 matches of 3. The total of
			// 6 is exactly what two matches of three need, so no more is added than required.
			adjuster.insure_enough_matches(ref short_lists, 2, 3);
			List<j_match_profile> profiles = adjuster.create_profile_list(ref short_lists);
			Assert.Equal(2, adjuster.count_possible_matches_from_profiles(profiles, 3));
			Assert.Equal(6, short_lists.Sum(l => l.Count));

			List<jewel_recipe>[] enough = { recipes(jewel_color.red, jewel_color.red, jewel_color.red, jewel_color.blue) };
			// Three reds already make the one match asked for, so the list stays at four recipes.
			adjuster.insure_enough_matches(ref enough, 1, 3);
			Assert.Equal(4, enough[0].Count);
		}

		[Fact]
		public void the_parser_reads_its_keywords_and_gives_an_empty_level_when_one_is_missing()
		{
			host.start();
			frames(1);
			sa_txt_level_parser parser = new sa_txt_level_parser();
			// color_count before new_creature still ends up on that creature as jewel_color_count,
			// and level 2's time_bonus 99 must not leak into level 1.
			parser.txt = new TextAsset("# a run\nnewlevel 1\ntime_bonus 12.5\nrule_match_size 4\nrule_matches_count 3\ncolor_count 2\nnew_creature spline_a\nshift 0.5\njewel_count 5\nnewlevel 2\ntime_bonus 99\n");
			s_level level = parser.parse_level(1);
			Assert.Equal(12.5f, level.time_bonus);
			Assert.Equal(4, level.rule_match_size);
			Assert.Equal(3, level.rule_match_count);
			creature c = Assert.Single(level.creatures);
			Assert.Equal(0.5f, c.shift);
			Assert.Equal(5, c.jewel_count);
			Assert.Equal(2, c.jewel_color_count);
			Assert.True(c.source_spline);

			Assert.True(parser.does_level_exist(2));
			Assert.False(parser.does_level_exist(3));
			// A level header on the text's last line still counts as existing.
			Assert.True(new sa_txt_level_parser { txt = new TextAsset("newlevel 1\n") }.does_level_exist(1));
			s_level missing = new sa_txt_level_parser { txt = parser.txt }.parse_level(3);
			Assert.Empty(missing.creatures);
			// A level absent from the text parses to no creatures and a default time_bonus of 15.
			Assert.Equal(15, missing.time_bonus);
		}

		[Fact]
		public void data_core_saves_options_caps_the_best_and_unlocks_by_strategy()
		{
			data_core data = new GameObject("data").AddComponent<data_core>();
			data.strategy = game_build.strategy.free_in_app;
			// PlayerPrefs were cleared in the constructor, so both sound options load as on.
			data.load_saved_data();
			Assert.True(data.get_options_sfx() && data.get_options_music());
			data.save_options_sfx(false);
			// Reloading reads the saved value back, so the sfx setting outlives the load.
			data.load_saved_data();
			Assert.False(data.get_options_sfx());

			data.set_highest_score(101, 12345678);
			// Scores are capped at seven digits: 12345678 is stored as 9999999.
			Assert.Equal(9999999, data.get_highest_score(101));

			Assert.True(data.check_unlock(unlocks.sample_1));
			Assert.True(data.check_unlock(unlocks.world_1));
			Assert.False(data.check_unlock(unlocks.world_2));
			data.strategy = game_build.strategy.normal;
			Assert.False(data.check_unlock(unlocks.world_1));
			data.unlock_world_1();
			Assert.True(data.check_unlock(unlocks.world_1));
		}

		[Fact]
		public void level_database_falls_back_to_run_101_and_world_1()
		{
			level_database db = new GameObject("db").AddComponent<level_database>();
			db.run_1_1 = new TextAsset("one");
			db.run_2_1 = new TextAsset("two");
			Assert.Same(db.run_2_1, db.get_run(201));
			// Only run 2-1 is set, so run 202 falls back to run 1-1, as does the unknown 999.
			Assert.Same(db.run_1_1, db.get_run(202));
			Assert.Same(db.run_1_1, db.get_run(999));
			// The world comes from the hundreds of the run number (204 → 2), and an unknown run
			// gives world 1.
			Assert.Equal(2, db.get_world(204));
			Assert.Equal(1, db.get_world(999));
			Assert.Equal(new[] { 0, 0 }, db.get_sample_levels(2));
			Assert.Equal(new[] { 0, 0 }, db.get_world_preview(3));
		}

		[Fact]
		public void scores_for_matches_leftover_time_and_the_cap()
		{
			host.start();
			run("wait 1", "press Button_Play", "wait 1", "press lvl_pak_w1", "wait 2.5", "press lvl_pak_w1", "wait 2");
			// Recorded just before the run is pressed, so elapsed time is measured from about the
			// level's start. The ±2 range allows for the small gap between the two.
			float level_start = Time.time;
			run("press Label_Run_1", "wait 2");
			gameplay_director director = find<gameplay_director>("Game_Core");
			director.match_made_update_score();
			// Expected score is 250 * 20 / seconds elapsed * 0.6; after about 2 s that is 5000 / 2
			// * 0.6 = 1500.
			Assert.InRange(director.current_score, 250 * 20 / (Time.time - level_start) * 0.6f - 2, 250 * 20 / (Time.time - level_start) * 0.6f + 2);

			long before = director.current_score;
			float left = director.get_time_left();
			// The leftover-time bonus is 300 points a second, truncated: 40.5 s left gives 12150.
			// It is both returned and added to current_score.
			Assert.Equal((int)(left * 300), director.final_score_calculations());
			Assert.Equal(before + (int)(left * 300), director.current_score);

			director.current_score = 12000000;
			director.cap_score();
			Assert.Equal(9999999, director.current_score);
		}

		[Fact]
		public void leaderboard_titles_and_box_divisions()
		{
			// The title is "ia_lb_run_" followed by the run number.
			Assert.Equal("ia_lb_run_203", bn_engine.get_gamecenter_leaderboard_title(203));

			GameObject box = new GameObject("box");
			box.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
			// A 10-wide box in 5 divisions has cells 2 wide centred at -4, -2, 0, 2, 4. Heights
			// are counted from the top, so division 0 sits at +4.
			Assert.Equal(-4, bn_engine.get_division_width_in_bounding_box(box, 5, 0));
			Assert.Equal(4, bn_engine.get_division_width_in_bounding_box(box, 5, 4));
			Assert.Equal(4, bn_engine.get_division_height_in_bounding_box(box, 5, 0));
			// Without a BoxCollider every division measures 0.
			Assert.Equal(0, bn_engine.get_division_width_in_bounding_box(new GameObject("no box"), 5, 0));
		}

		[Fact]
		public void the_timekeeper_counts_game_time()
		{
			Timekeeper timer = new Timekeeper(2);
			float start = Time.time;
			frames(30);
			// Elapsed follows game time, not wall time, so it advances only as frames are stepped.
			Assert.Equal(Time.time - start, timer.elapsed, 4);
			Assert.Equal((Time.time - start) / 2, timer.normalized, 4);
			Assert.Equal(Time.time - start > 2, timer.up);
			// 2.5 s is past the 2 s length, so the timer reads as up at once.
			timer.Restart_With_Specified_Elapsed_Time(2.5f);
			Assert.True(timer.up);
			timer.Reset();
			Assert.Equal(0, timer.elapsed);
		}

		[Fact]
		public void the_spline_database_rebuilds_splines_by_name_with_nodes_in_name_order()
		{
			GameObject container = new GameObject("splines");
			GameObject source = new GameObject("loop");
			source.AddComponent<Spline>();
			source.transform.parent = container.transform;
			foreach (string n in new[] { "0002", "0001", "0003", "extra" })
			{
				GameObject node = new GameObject(n);
				node.transform.parent = source.transform;
				// The "extra" node sits at x 9 so its presence in the copy would show in the
				// positions.
				node.transform.position = new Vector3(n == "extra" ? 9 : int.Parse(n), 0, 0);
			}
			spline_database db = new GameObject("Spline_Database").AddComponent<spline_database>();
			db.source_spline_container = container;
			frames(1);
			// After one frame the database has consumed and destroyed the source container.
			Assert.False(container);

			Spline copy = db.get_spline("loop");
			// Nodes are ordered by name, not by creation order, and the node not named by a number
			// ("extra") is left out.
			Assert.Equal(new[] { "0001", "0002", "0003" }, copy.GetComponentsInChildren<SplineControlNode>().Select(n => n.name));
			Assert.Equal(new[] { 1f, 2f, 3f }, copy.GetComponentsInChildren<SplineControlNode>().Select(n => n.transform.position.x));
			Assert.False(db.get_spline("none"));
		}

		[Fact]
		public void world_2_unlocks_when_the_store_completes_a_purchase()
		{
			host.start();
			// after the first restore, which finds nothing
			run("wait 1", "press Button_Play", "wait 1");
			// Set after the menu opens, so only the purchase that follows sees the world_2
			// product.
			AppStore.test_set(true, "world_2");
			run("press lvl_pak_w2", "wait 0.5");
			data_core data = find<data_core>("Game_Core");
			Assert.True(data.isWorldUnlocked(2));
			// The preview object is gone once the world is unlocked.
			Assert.False(GameObject.Find("lvl_pak_w2_preview"));
			Assert.True(find<gameplay_director>("Game_Core").all_unlocks_unlocked);
		}

		[Fact]
		public void a_restore_unlocks_what_the_store_returns()
		{
			host.start();
			run("wait 1", "press Button_Play", "wait 1");
			AppStore.test_set(true, "world_2");
			run("press Restore Previous Purchases", "wait 0.5");
			Assert.True(find<data_core>("Game_Core").isWorldUnlocked(2));
			Assert.Equal("Purchases Restored", find<UILabel>("Label_Restore_Purchases").text);
		}

		[Fact]
		public void a_show_turns_on_only_what_its_hide_turned_off_and_not_under_a_hidden_element()
		{
			GameObject panel = new GameObject("panel");
			ngui_show_element outer = panel.AddComponent<ngui_show_element>();
			BoxCollider box = panel.AddComponent<BoxCollider>();
			GameObject off = new GameObject("off");
			off.transform.parent = panel.transform;
			Renderer left_off = off.AddComponent<MeshRenderer>();
			left_off.enabled = false;
			GameObject inside = new GameObject("inside");
			inside.transform.parent = panel.transform;
			ngui_show_element inner = inside.AddComponent<ngui_show_element>();
			UILabel label = inside.AddComponent<UILabel>();

			outer.hide();
			inner.hide();
			// Each hide turns off its own element: the box on the panel and the label on the inner
			// one.
			Assert.False(box.enabled || label.enabled);
			outer.show();
			Assert.True(box.enabled);
			// The outer show leaves alone the renderer that was off before the hide and the label
			// still hidden by the inner element.
			Assert.False(label.enabled || left_off.enabled);
			inner.show();
			Assert.True(label.enabled);
		}

		[Fact]
		public void without_a_store_buying_and_restoring_show_the_online_message()
		{
			// Set before host.start so that the store is unreachable from the game's start.
			AppStore.test_set(false);
			host.start();
			run("wait 1", "press Button_Play", "wait 1", "press lvl_pak_w2", "wait 0.5");
			Assert.True(find<UILabel>("Label_OK_Message").enabled);
			Assert.Equal("For In-App Purchases\nYour Device Needs\nTo Be Online", find<UILabel>("Label_OK_Message").text);
			run("press Button_OK", "wait 0.5");
			Assert.False(find<UILabel>("Label_OK_Message").enabled);
			run("press Restore Previous Purchases", "wait 0.5");
			Assert.True(find<UILabel>("Label_OK_Message").enabled);
			// A restore with no store leaves world 2 locked.
			Assert.False(find<data_core>("Game_Core").isWorldUnlocked(2));
		}

		[Fact]
		public void the_cross_link_guide_gives_this_apps_link_or_not_found()
		{
			www_cross_link_handler handler = new GameObject("link").AddComponent<www_cross_link_handler>();
			string[] guide = { "dback_ia starm", "app_starm 123456789", "app_short 12345", "dback nada" };
			// An entry is the second word of the line whose first word is the tag.
			Assert.Equal("starm", handler.find_entry_by_tag(guide, "dback_ia"));
			// An unknown tag gives the value of the "dback" line, as the test expects.
			Assert.Equal("nada", handler.find_entry_by_tag(guide, "other"));
			Assert.Equal("123456789", handler.get_app_id("starm", guide));
			// An id of five digits is reported as not_found, and so is a name with no "app_" line.
			Assert.Equal("not_found", handler.get_app_id("short", guide));
			Assert.Equal("not_found", handler.get_app_id("nada", guide));
			Assert.Equal("http://itunes.apple.com/app/id123456789", handler.create_app_link_from_id("123456789"));
		}
	}
}
