using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scene, runs frames in game time and takes typed commands, one a
/// line: wait SECONDS, press NAME, tap X Y, look, quit. GAME_SAVE_DIR names the save folder and
/// GAME_SCREEN the screen size (640x960 when unset).
/// </summary>
public static class host
{
	public static void Main()
	{
		start();
		string line;
		while ((line = Console.ReadLine()) != null && command(line)) { }
		// Unity sends OnApplicationQuit when the player ends.
		Engine.quit();
	}

	public static void start()
	{
		string[] size = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "640x960").Split('x');
		Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
		scene.build(Path.Combine(AppContext.BaseDirectory, "levels"));
	}

	public static bool command(string line)
	{
		string[] word = line.Trim().Split(' ', 2);
		if (word[0] == "quit") return false;
		if (word[0] == "wait") wait(float.Parse(word[1]));
		else if (word[0] == "press") press(word[1]);
		else if (word[0] == "tap")
		{
			string[] xy = word[1].Split(' ');
			Engine.tap(new Vector2(float.Parse(xy[0]), float.Parse(xy[1])));
			Engine.frame();
		}
		else if (word[0] == "look") look();
		else if (word[0] != "") Console.WriteLine("unknown command: " + line);
		return true;
	}

	static void wait(float seconds)
	{
		float end = Time.time + seconds;
		while (Time.time < end - 0.0001f) Engine.frame();
	}

	// NGUI's press on the named object, which reaches it only through its enabled collider on the screen.
	static void press(string name)
	{
		GameObject g = GameObject.Find(name);
		Collider c = g == null ? null : g.GetComponent<Collider>();
		if (c == null || !c.enabled || !on_screen(g.transform))
		{
			Console.WriteLine("cannot press " + name);
			return;
		}
		g.SendMessage("OnPress", true);
		g.SendMessage("OnPress", false);
		Engine.frame();
	}

	static bool on_screen(Transform t)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(t.position);
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	static void look()
	{
		foreach (UILabel l in Engine.find_all<UILabel>())
		{
			if (l.enabled && l.alpha > 0 && l.text != "" && on_screen(l.transform)) Console.WriteLine("label " + l.name + ": " + l.text.Replace("\n", "|"));
		}
		foreach (string text in GUI.labels) Console.WriteLine("gui: " + text.Replace("\n", "|"));
		// an element is shown while widgets or colliders at or under it are on
		IEnumerable<ngui_show_element> shown = Engine.find_all<ngui_show_element>().Where(e => on_screen(e.transform)
			&& (e.GetComponentsInChildren<UIWidget>().Any(w => w.enabled) || e.GetComponentsInChildren<Collider>().Any(c => c.enabled)));
		Console.WriteLine("shown: " + string.Join(", ", shown.Select(e => e.name)));
		Console.WriteLine("playing: " + string.Join(", ", Engine.find_all<AudioSource>().Where(a => a.isPlaying && a.volume > 0).Select(a => a.name)));
		if (GameObject.Find("Digits_Camera").GetComponent<Camera>().enabled)
		{
			// each piece's texture offset shows one figure of the 0-9 strip
			long score = 0;
			foreach (Renderer piece in GameObject.Find("score_digits_object").GetComponentsInChildren<Renderer>()) score = score * 10 + (long)Math.Round(piece.sharedMaterial.mainTextureOffset.x * 10);
			Console.WriteLine("score: " + score);
		}
		Transform counter = GameObject.Find("Match_Counter").transform;
		if (counter.GetComponent<Collider>().enabled && on_screen(counter))
		{
			int pieces = 0, holes = 0;
			foreach (Transform socket in counter)
			{
				if (socket.Find("peice").gameObject.activeSelf) pieces++;
				if (socket.Find("hole").gameObject.activeSelf) holes++;
			}
			Console.WriteLine("matches: " + pieces + " of " + holes);
		}
		foreach (jewel j in Engine.find_all<jewel>())
		{
			if (!j.renderer.enabled) continue;
			Vector3 p = Camera.main.WorldToScreenPoint(j.transform.position);
			// a picked jewel shows the selected material
			string picked = j.renderer.sharedMaterial.name == "mat_jewel_selected" ? " picked" : "";
			Console.WriteLine("jewel " + (int)p.x + " " + (int)p.y + " " + j.j_color + " " + j.type + picked);
		}
		Console.WriteLine("end of look");
	}
}
