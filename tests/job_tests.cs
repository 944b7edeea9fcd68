/*
 * Every test but the first and last drives a player object with scripts of wait, press and tap
 * commands, reads back the lines that look returns, and checks them through player's static
 * parsers (label, shown, jewels, matches, score) and its printed output. A player built from an
 * earlier player's save starts on what that game stored, which is how options, records and a
 * suspended game are checked across quits. The first and last tests instead call host.start and
 * run in this process, so they can also read GameObject transforms and Camera.main directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace tests
{
	/// <summary>
	/// One test a job, each through the start program with typed input (the first and last in this
	/// process, to see where the panels stand and what the camera takes in).
	/// </summary>
	public class job_tests : in_process
	{
		[Fact]
		public void start_to_the_title()
		{
			host.start();
			// The returned text is split into lines because the static parsers and the Contains
			// checks work on single lines.
			List<string> seen = run("wait 1", "look").Split('\n').ToList();
			Assert.Equal("Play", player.label(seen, "Button_Play"));
			Assert.True(player.shown(seen, "Panel_Title") && player.shown(seen, "Button_SFX") && player.shown(seen, "Button_MUSIC"));
			// No off label on the sound button means sound is on at a first start.
			Assert.Null(player.label(seen, "Button_SFX_off"));
			Assert.Contains("title spline created", seen);
			// the music starts on a first start, with both options on
			Assert.Contains("playing: track_1_part1", seen);
			// the sample run's panels are moved down to make room for it
			Assert.Equal(-21.58f, GameObject.Find("Panel_Level_Select").transform.localPosition.y, 3);
			Assert.Equal(-21.58f, GameObject.Find("Panel_Run_Chooser").transform.localPosition.y, 3);
		}

		[Fact]
		public void sound_and_music_options_are_saved()
		{
			using player first = new player();
			// the second press, a frame after the first, is dropped and leaves the toggle as it was
			List<string> seen = first.send("wait 1", "press Button_SFX", "press Button_SFX", "wait 0.5", "press Button_MUSIC", "wait 0.5").look();
			Assert.Equal("sound off", player.label(seen, "Button_SFX_off"));
			Assert.Equal("music off", player.label(seen, "Button_MUSIC_off"));
			// Assert.Contains here matches a whole line, so a playing line with nothing after the
			// prefix means no track is playing while music is off.
			Assert.Contains("playing: ", seen);
			first.quit();

			using player again = new player(first.save);
			// This player starts from the first one's save, so both off labels and the silence
			// must carry over.
			seen = again.send("wait 1").look();
			Assert.Equal("sound off", player.label(seen, "Button_SFX_off"));
			Assert.Equal("music off", player.label(seen, "Button_MUSIC_off"));
			Assert.Contains("playing: ", seen);
			seen = again.send("press Button_MUSIC", "wait 0.5").look();
			Assert.Null(player.label(seen, "Button_MUSIC_off"));
			// Turning music back on plays track_1_part2, where a first start plays track_1_part1.
			Assert.Contains("playing: track_1_part2", seen);
		}

		[Fact]
		public void title_to_level_choice()
		{
			using player p = new player();
			List<string> seen = p.send("wait 1", "press Button_Play", "wait 1", "press Button_Play").look();
			Assert.False(player.shown(seen, "Panel_Title"));
			Assert.Null(player.label(seen, "Button_Play"));
			// The second press comes after the title panel has gone, so the button is refused and
			// reported.
			Assert.Contains("cannot press Button_Play", p.printed);
			Assert.True(player.shown(seen, "Panel_Level_Select"));
			// a locked pack keeps its preview button; an open one has none
			Assert.True(player.shown(seen, "lvl_pak_w2_preview"));
			// Single requires exactly one shown line, which lists the shown names; the open pack's
			// preview name must not appear in it.
			Assert.DoesNotContain("lvl_pak_w1_preview", seen.Single(l => l.StartsWith("shown: ")));
			Assert.True(player.shown(seen, "Restore Previous Purchases"));
		}

		[Fact]
		public void open_a_level_pack()
		{
			using player p = new player();
			List<string> seen = p.send("wait 1", "press Button_Play", "wait 1", "press lvl_pak_w1", "wait 2.5").look();
			Assert.Null(player.label(seen, "Label_Run_1"));
			// One press and 2.5 s leave the run list closed; a second press opens it with labels
			// from Run 1 to Run 4.
			seen = p.send("press lvl_pak_w1", "wait 2").look();
			Assert.Equal("Run 1", player.label(seen, "Label_Run_1"));
			Assert.Equal("Run 4", player.label(seen, "Label_Run_4"));
			p.send("press Label_Run_3", "wait 1").look();
			// Run 3 of world 1 gets id 103, as run 1 gets 101.
			Assert.Contains("run id: 103 world: 1", p.printed);
		}

		[Fact]
		public void a_locked_pack_asks_the_store_and_stays_locked()
		{
			using player p = new player();
			List<string> seen = p.send("wait 1", "press Button_Play", "wait 1", "press lvl_pak_w2", "wait 1", "press lvl_pak_w2", "wait 3").look();
			Assert.Contains("purchase not completed: world_2", p.printed);
			Assert.True(player.shown(seen, "lvl_pak_w2_preview"));
			Assert.Null(player.label(seen, "Label_Run_1"));
		}

		[Fact]
		public void a_marathon_plays_level_one_of_the_run()
		{
			using player p = new player();
			List<string> first = p.into_run(1).look();
			Assert.Contains("run id: 101 world: 1", p.printed);
			Assert.Contains("starting new level: 1", p.printed);
			Assert.Equal("Level 1", player.label(first, "Label_Level_Title"));
			Assert.NotNull(player.label(first, "Label_ActTimer"));
			// The two numbers are matches made and matches needed: 0 of 2 here, 1 of 2 after one
			// match, and index 1 is the count a later test loops over.
			Assert.Equal(new[] { 0, 2 }, player.matches(first));
			List<string> later = p.send("wait 1").look();
			Assert.True(player.jewels(first).Count >= 6);
			// At least six jewels, and their positions a second later differ, so the jewels move
			// on their own.
			Assert.NotEqual(player.jewels(first).Select(j => j.x + " " + j.y), player.jewels(later).Select(j => j.x + " " + j.y));
		}

		[Fact]
		public void matches_score_and_the_next_level_follows()
		{
			using player p = new player();
			p.into_run(1);
			// one picked jewel, then the clear-match button empties the holder
			jewel_seen one = player.jewels(p.look()).First(j => j.x < 540);
			// Tapping a jewel leaves exactly one marked picked, and the clear button unpicks it.
			Assert.Single(player.jewels(p.send("tap " + one.x + " " + one.y, "wait 0.2").look()), j => j.picked);
			Assert.DoesNotContain(player.jewels(p.send("press Button_Clear", "wait 0.2").look()), j => j.picked);

			Assert.True(p.make_match());
			List<string> seen = p.look();
			Assert.Equal(new[] { 1, 2 }, player.matches(seen));
			Assert.True(player.score(seen) > 0);
			Assert.Equal("+7", player.label(seen, "Label_ActTimer_Bonus"));
			Assert.True(p.make_match());
			// The second match meets the 2 needed, and after 2 s the next level starts.
			p.send("wait 2").look();
			Assert.Contains("starting new level: 2", p.printed);
		}

		[Fact]
		public void finishing_a_run_adds_the_time_bonus_and_shows_the_record()
		{
			using player p = new player();
			p.into_run(3);
			long last = 0;
			// Run 3 is cleared level by level through seven levels; last keeps the score that the
			// last clear_level returned.
			for (int level = 1; level <= 7; level++) last = p.clear_level();
			List<string> seen = p.look();
			Assert.True(player.shown(seen, "Panel_Score_Tally"));
			string[] bonus = player.label(seen, "Score_Label_Time_Best").Split('|');
			Assert.Equal("Time Bonus:", bonus[0]);
			// The label holds its caption and amount split by a bar; the final score is the last
			// level's score plus that amount, for example 8000 and "1,250" give 9250, the
			// thousands separator allowed by AllowThousands.
			Assert.Equal(last + long.Parse(bonus[1], NumberStyles.AllowThousands), player.score(seen));
			Assert.Equal("New Record!", player.label(seen, "Label_New_Record"));
		}

		[Fact]
		public void running_out_of_time_ends_on_the_score_screen_with_the_best()
		{
			using player first = new player();
			first.into_run(1);
			Assert.True(first.make_match());
			// Sixty seconds without further matches runs the clock out.
			List<string> seen = first.send("wait 60").look();
			Assert.True(player.shown(seen, "Panel_Score_Tally"));
			Assert.Equal("New Record!", player.label(seen, "Label_New_Record"));
			first.quit();

			// a lower score shows the best kept from the first game
			using player again = new player(first.save);
			// The 8 s wait before the match is what gives this game its lower score.
			again.into_run(1).send("wait 8");
			Assert.True(again.make_match());
			seen = again.send("wait 60").look();
			Assert.Null(player.label(seen, "Label_New_Record"));
			Assert.StartsWith("Best Score:|", player.label(seen, "Score_Label_Time_Best"));
		}

		[Fact]
		public void the_sample_run_plays_its_pairs_in_order()
		{
			using player p = new player();
			p.send("wait 1", "press Button_Play", "wait 1", "press lvl_pak_sample", "wait 2.5");
			p.look();
			Assert.Contains("run id: 101 world: 1", p.printed);
			Assert.Contains("starting new level: 2", p.printed);
			// Index 1 of matches is the number needed, so this loop plays the level out; printed
			// is the failure message.
			int needed = player.matches(p.look())[1];
			for (int i = 0; i < needed; i++) Assert.True(p.make_match(), p.printed);
			float left = float.Parse(player.label(p.look(), "Label_ActTimer"));
			List<string> seen = p.send("wait 2").look();
			Assert.Contains("run id: 202 world: 2", p.printed);
			// the next pair's time bonus goes on the clock once
			float bonus = float.Parse(player.label(seen, "Label_ActTimer_Bonus"));
			// Worked numbers: 10 s left, then the 2 s wait, then a bonus of 7 should read about
			// 15, within 0.3 s either way.
			Assert.InRange(float.Parse(player.label(seen, "Label_ActTimer")), left - 2 + bonus - 0.3f, left - 2 + bonus + 0.3f);
		}

		[Fact]
		public void a_world_preview_cycles_and_returns()
		{
			using player p = new player();
			List<string> seen = p.send("wait 1", "press Button_Play", "wait 1", "press lvl_pak_w2_preview", "wait 1").look();
			Assert.True(player.shown(seen, "Panel_Quit_Preview"));
			// The preview plays run 204 first and run 203 after 3.5 s more, then returns to level
			// select on its own within 25 s.
			Assert.Contains("run id: 204 world: 2", p.printed);
			p.send("wait 3.5").look();
			Assert.Contains("run id: 203 world: 2", p.printed);
			seen = p.send("wait 25").look();
			Assert.True(player.shown(seen, "Panel_Level_Select"));
			Assert.False(player.shown(seen, "Panel_Quit_Preview"));

			seen = p.send("press lvl_pak_w2_preview", "wait 1", "press Button_Quit_Preview", "wait 0.5").look();
			Assert.True(player.shown(seen, "Panel_Level_Select"));
			// Quitting a preview returns to level select with no jewels left on the board.
			Assert.Empty(player.jewels(seen));
		}

		[Fact]
		public void a_level_button_plays_that_level()
		{
			using player p = new player();
			p.into_run(1);
			Assert.True(p.make_match());
			// after a marathon, the second of level_choice's buttons, on the left of the level choice screen
			List<string> seen = p.send("wait 60", "press Button_Back", "wait 0.5", "tap 56 554", "wait 1").look();
			Assert.Contains("starting new level: 2", p.printed);
			Assert.Equal("Level 2", player.label(seen, "Label_Level_Title"));
			Assert.NotEmpty(player.jewels(seen));
			// alone, on a clock of its own time bonus and from no score
			Assert.Equal("19.0", player.label(seen, "Label_ActTimer"));
			Assert.Equal(0, player.score(seen));
			p.clear_level();
			seen = p.look();
			Assert.True(player.shown(seen, "Panel_Level_Select"));
			// A level chosen from its button is played alone: clearing it goes back to level
			// select, not on to level 3.
			Assert.DoesNotContain("starting new level: 3", p.printed);
		}

		[Fact]
		public void pause_keeps_the_clock_and_quit_goes_to_the_score_screen()
		{
			using player p = new player();
			string before = player.label(p.into_run(1).send("press Button_Yes").look(), "Label_ActTimer");
			// The yes button cannot be pressed during play, so the clock is read with nothing
			// changed.
			Assert.Contains("cannot press Button_Yes", p.printed);
			List<string> seen = p.send("press Button_Back", "wait 5").look();
			Assert.True(player.shown(seen, "Panel_Quit_Current"));
			// Back pauses the game: the quit panel shows and the jewels are hidden through the 5 s
			// wait.
			Assert.Empty(player.jewels(seen));
			seen = p.send("press Button_No").look();
			Assert.NotEmpty(player.jewels(seen));
			// After No the clock reads at most 0.2 s below its value before the pause, though 5 s
			// passed, so the clock stood still while paused.
			Assert.InRange(float.Parse(player.label(seen, "Label_ActTimer")), float.Parse(before) - 0.2f, float.Parse(before));
			seen = p.send("wait 0.5", "press Button_Back", "wait 0.5", "press Button_Yes", "wait 0.5").look();
			Assert.True(player.shown(seen, "Panel_Score_Tally"));
		}

		[Fact]
		public void back_leaves_the_score_screen_and_the_run_chooser()
		{
			using player p = new player();
			p.into_run(1).send("wait 60");
			List<string> seen = p.send("press Button_Back", "wait 0.5").look();
			Assert.True(player.shown(seen, "Panel_Level_Select"));
			Assert.Null(player.label(seen, "Label_Run_1"));
			// Leaving the score screen lands on level select with the run list closed and the
			// pack's run count shown.
			Assert.Equal("4 Runs", player.label(seen, "lvl_pak_w1_count"));

			seen = p.send("press lvl_pak_w1", "wait 2").look();
			Assert.Equal("Run 1", player.label(seen, "Label_Run_1"));
			seen = p.send("press Button_Back", "wait 0.5").look();
			Assert.Null(player.label(seen, "Label_Run_1"));
			Assert.Equal("4 Runs", player.label(seen, "lvl_pak_w1_count"));
		}

		[Fact]
		public void a_suspended_marathon_resumes_or_is_discarded()
		{
			using player first = new player();
			// clear_level returns the score after the level, which the quitting screen must still
			// show.
			long cleared = first.into_run(1).clear_level();
			// level 2's digit material keeps the score shown
			List<string> quitting = first.look();
			Assert.Equal(cleared, player.score(quitting));
			first.quit();

			using player again = new player(first.save);
			List<string> seen = again.send("wait 1").look();
			// The prompt text is split by bars, and its last part gives the suspends still left.
			Assert.Equal("Continue In-Progress|Game?|||Suspends Left:1", player.label(seen, "Label_Yes_No"));
			seen = again.send("press Button_Yes", "wait 1").look();
			Assert.Contains("run id: 101 world: 1", again.printed);
			Assert.Contains("starting new level: 2", again.printed);
			Assert.Equal("Level 2", player.label(seen, "Label_Level_Title"));
			Assert.Equal(player.score(quitting), player.score(seen));
			// the clock is back where level 2 started, half a second earlier than at the quit
			float left = float.Parse(player.label(quitting, "Label_ActTimer"));
			Assert.InRange(float.Parse(player.label(seen, "Label_ActTimer")), left - 1, left);
			again.clear_level();
			// Clearing another level and quitting again leaves a suspended game for the third
			// start.
			again.quit();

			using player third = new player(first.save);
			Assert.NotNull(player.label(third.send("wait 1").look(), "Label_Yes_No"));
			// Answering No goes to the title and discards the suspended game, so the fourth start
			// asks nothing.
			seen = third.send("press Button_No", "wait 0.5").look();
			Assert.True(player.shown(seen, "Panel_Title"));
			third.quit();
			using player fourth = new player(first.save);
			Assert.Null(player.label(fourth.send("wait 1").look(), "Label_Yes_No"));
		}

		[Fact]
		public void restore_asks_the_store_and_shows_the_answer()
		{
			using player p = new player();
			List<string> seen = p.send("wait 1", "press Button_Play", "wait 1", "press Restore Previous Purchases", "wait 0.5").look();
			Assert.Contains("trying restore any purchases", p.printed);
			Assert.Equal("No Purchases To Restore", player.label(seen, "Label_Restore_Purchases"));
		}

		[Fact]
		public void each_new_best_is_reported_once()
		{
			using player first = new player();
			first.into_run(1).send("wait 8");
			Assert.True(first.make_match());
			first.send("wait 60", "wait 30");
			first.quit();
			// Exactly one report line for this board; its second space-separated token is the
			// score, compared with the next game's report below.
			string reported = Assert.Single(first.output, l => l.StartsWith("ReportScore ") && l.EndsWith(" to ia_lb_run_101"));

			// a quicker match makes a higher best, which is reported in its turn
			using player again = new player(first.save);
			again.into_run(1);
			Assert.True(again.make_match());
			again.send("wait 60", "wait 30");
			again.quit();
			string better = Assert.Single(again.output, l => l.StartsWith("ReportScore ") && l.EndsWith(" to ia_lb_run_101"));
			Assert.True(long.Parse(better.Split(' ')[1]) > long.Parse(reported.Split(' ')[1]));
		}

		[Fact]
		public void the_panel_board_button_opens_the_board()
		{
			using player p = new player();
			p.send("wait 1", "press www_panel_board", "wait 0.5");
			// quit returns the printed output, which must hold the OpenURL line for the board.
			Assert.Contains("OpenURL http://www.drasavan.example/app_extras/panel/board.htm?=and?=app_db", p.quit());
		}

		[Fact]
		public void the_cross_link_button_is_hidden_in_this_build()
		{
			using player p = new player();
			p.send("wait 1", "press www_cross_link", "wait 0.5");
			string printed = p.quit();
			Assert.Contains("cannot press www_cross_link", printed);
			// The hidden button is refused, so no navigation line is printed.
			Assert.DoesNotContain("going to:", printed);
		}

		[Fact]
		public void the_debug_console_counts_shows_clears_and_deletes()
		{
			using player first = new player();
			List<string> seen = first.send("wait 1", "press Button_SFX", "wait 0.5", "tap 588 384", "wait 0.1").look();
			// The count follows the five characters of the gui prefix, for example "gui: 12" gives
			// 12.
			int count = int.Parse(seen.First(l => l.StartsWith("gui: ")).Substring(5));
			Assert.True(count > 5);
			Assert.Contains(seen, l => l.StartsWith("gui: ") && l.Contains("game started"));
			seen = first.send("tap 588 888", "wait 0.1").look();
			// After the next tap the game started line is no longer shown; after the one
			// following, a cleared line appears.
			Assert.DoesNotContain(seen, l => l.Contains("game started"));
			seen = first.send("tap 588 552", "wait 0.1").look();
			Assert.Contains(seen, l => l.StartsWith("gui: ") && l.Contains("cleared"));
			first.quit();
			// the sound option was deleted with the rest, so it is on again
			using player again = new player(first.save);
			// A later player from the same save has the sound option back on, as the delete
			// removed the stored off setting.
			Assert.Null(player.label(again.send("wait 1").look(), "Button_SFX_off"));
		}

		[Fact]
		public void a_tall_screen_gets_the_tall_layout()
		{
			// The screen size must be set in the environment before host.start for the tall layout
			// to be chosen.
			Environment.SetEnvironmentVariable("GAME_SCREEN", "640x1136");
			host.start();
			run("wait 1");
			// the camera takes in about as much of the world across as on a 640x960 screen (13.3 units)
			float across = Camera.main.ScreenPointToRay(new Vector3(640, 0, 0)).origin.x - Camera.main.ScreenPointToRay(Vector3.zero).origin.x;
			Assert.InRange(across, 12.5f, 13.5f);
			// The tall layout also scales the match holder down to 0.85.
			Assert.Equal(0.85f, GameObject.Find("Match_Holder").transform.localScale.x, 3);
		}
	}
}
