using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using PreviewLabs;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
	public record jewel_seen(int x, int y, string kind, bool picked);

	/// <summary>
	/// The start program played as a person would: typed commands in, printed lines out, with a save
	/// folder of its own.
	/// </summary>
	public sealed class player : IDisposable
	{
		readonly Process process;
		readonly BlockingCollection<string> lines = new BlockingCollection<string>();
		public readonly List<string> output = new List<string>();
		public readonly string save;

		public player(string save_folder = null)
		{
			save = save_folder ?? new_save();
			ProcessStartInfo info = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(AppContext.BaseDirectory, "example.dll") + "\"");
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			info.Environment["GAME_SAVE_DIR"] = save;
			process = Process.Start(info);
			process.OutputDataReceived += (sender, e) => { if (e.Data == null) lines.CompleteAdding(); else lines.Add(e.Data); };
			process.BeginOutputReadLine();
		}

		public static string new_save() { return Directory.CreateTempSubdirectory("game_test").FullName; }

		public player send(params string[] commands)
		{
			foreach (string c in commands) process.StandardInput.WriteLine(c);
			return this;
		}

		public List<string> look()
		{
			send("look");
			List<string> seen = new List<string>();
			while (lines.TryTake(out string line, 60000))
			{
				output.Add(line);
				if (line == "end of look") return seen;
				seen.Add(line);
			}
			throw new Exception("the game stopped:\n" + string.Join("\n", output.TakeLast(30)));
		}

		// Ends the game as a player does and gives back all it printed.
		public string quit()
		{
			send("quit");
			process.StandardInput.Close();
			while (lines.TryTake(out string line, 60000)) output.Add(line);
			process.WaitForExit();
			return string.Join("\n", output);
		}

		public string printed { get { return string.Join("\n", output); } }

		public static List<jewel_seen> jewels(List<string> seen)
		{
			return seen.Where(l => l.StartsWith("jewel ")).Select(l => l.Split(' ')).Select(w => new jewel_seen(int.Parse(w[1]), int.Parse(w[2]), w[3] + " " + w[4], w.Length > 5)).ToList();
		}

		public static string label(List<string> seen, string name)
		{
			string line = seen.FirstOrDefault(l => l.StartsWith("label " + name + ": "));
			return line == null ? null : line.Substring(("label " + name + ": ").Length);
		}

		public static bool shown(List<string> seen, string name)
		{
			return seen.Single(l => l.StartsWith("shown: ")).Substring(7).Split(", ").Contains(name);
		}

		public static long score(List<string> seen)
		{
			return long.Parse(seen.Single(l => l.StartsWith("score: ")).Substring(7));
		}

		public static int[] matches(List<string> seen)
		{
			string line = seen.FirstOrDefault(l => l.StartsWith("matches: "));
			return line == null ? null : line.Substring(9).Split(" of ").Select(int.Parse).ToArray();
		}

		// Title, level choice, world 1 opened and zoomed, then run N of it.
		public player into_run(int run)
		{
			return send("wait 1", "press Button_Play", "wait 1", "press lvl_pak_w1", "wait 2.5", "press lvl_pak_w1", "wait 2", "press Label_Run_" + run, "wait 1");
		}

		// Taps three jewels of one colour and type, with a look before each tap, until the match
		// counter goes up.
		public bool make_match()
		{
			int before = matches(look())[0];
			for (int attempt = 0; attempt < 30; attempt++)
			{
				List<string> seen = look();
				if (matches(seen) == null || matches(seen)[0] > before) return true;
				List<jewel_seen> all = jewels(seen);
				List<jewel_seen> picked = all.Where(j => j.picked).ToList();
				string kind = picked.Count > 0 ? picked[0].kind : all.GroupBy(j => j.kind).Where(g => g.Count() >= 3).Select(g => g.Key).FirstOrDefault();
				// the debug console's buttons take taps on the right edge
				jewel_seen next = all.FirstOrDefault(j => !j.picked && j.kind == kind && j.x < 540);
				if (!all.Any(j => !j.picked && j.kind == kind)) send("press Button_Clear", "wait 0.4");
				else if (next == null) send("wait 0.5");
				else send("tap " + next.x + " " + next.y, "wait 0.2");
			}
			return false;
		}

		// Makes the level's matches and waits for what comes next; gives the score seen after the last match.
		public long clear_level()
		{
			int needed = matches(look())[1];
			for (int i = 0; i < needed; i++) Assert.True(make_match(), printed);
			long after = score(look());
			send("wait 2");
			return after;
		}

		public void Dispose()
		{
			if (!process.HasExited) process.Kill();
		}
	}

	/// <summary>
	/// The game started in this process as the start program starts it, for what a test has to reach by
	/// its own calls. Each test gets a new scene, a new save, a 640x960 screen and a reachable store.
	/// </summary>
	public abstract class in_process
	{
		protected in_process()
		{
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", player.new_save());
			Environment.SetEnvironmentVariable("GAME_SCREEN", null);
			Engine.unload_scene();
			// The game's static events outlive a scene, as in Unity: a new game starts without them.
			foreach (Type t in typeof(gameplay_director).Assembly.GetTypes())
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
				}
			}
			PlayerPrefs.DeleteAll();
			AppStore.test_set(true);
		}

		protected static string run(params string[] commands)
		{
			TextWriter console = Console.Out;
			StringWriter text = new StringWriter();
			Console.SetOut(text);
			try
			{
				foreach (string c in commands) host.command(c);
			}
			finally
			{
				Console.SetOut(console);
			}
			return text.ToString();
		}

		protected static void frames(int count)
		{
			for (int i = 0; i < count; i++) Engine.frame();
		}

		protected static T find<T>(string name) where T : Component
		{
			return GameObject.Find(name).GetComponent<T>();
		}
	}
}
