// Stand-in for the Unity engine's services (UnityEngine): Time, Screen, Application, Debug, GUI, Gizmos,
// cameras, colliders and Physics.Raycast, and the Social sign-in and leaderboard service.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; } = 0.02f;
		public static float realtimeSinceStartup { get; internal set; }
		/// <summary>
		/// Equal to Time.time in this stub, so load_scene never resets it. Unity restarts it at
		/// zero when a level loads.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 960;

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback log_callback;

		public static int targetFrameRate { get; set; } = -1;

		// The save folder comes from the GAME_SAVE_DIR setting.
		internal static string persistentDataPath
		{
			get { return Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(Path.GetTempPath(), "game_save"); }
		}

		/// <summary>
		/// Only prints the address and opens nothing, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		public static void RegisterLogCallback(LogCallback handler) { log_callback = handler; }
	}

	public static class Debug
	{
		/// <summary>
		/// Fixed at false. Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { write(message == null ? "Null" : message.ToString(), LogType.Log); }

		internal static void report(Exception e) { write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception); }

		static void write(string text, LogType type)
		{
			Console.WriteLine(text);
			// The stack trace argument is always empty here, whereas Unity passes the trace.
			if (Application.log_callback != null) Application.log_callback(text, "", type);
		}
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	// Immediate-mode GUI: labels drawn in the last OnGUI pass are kept for the host to read, and a
	// button answers true when the host's tap falls inside its rect.
	public static class GUI
	{
		static List<string> drawing = new List<string>();
		public static List<string> labels { get; private set; } = new List<string>();
		internal static Vector2? click;

		internal static void begin() { drawing = new List<string>(); }

		internal static void end()
		{
			labels = drawing;
			click = null;
		}

		public static void Label(Rect position, string text) { drawing.Add(text); }

		public static bool Button(Rect position, string text)
		{
			if (click == null || !position.Contains(click.Value)) return false;
			click = null;
			return true;
		}
	}

	// Editor drawing: nothing to draw without the editor.
	public static class Gizmos
	{
		public static Color color { set { } }

		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	// An orthographic camera.
	public class Camera : Behaviour
	{
		public float depth;
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.find_all<Camera>()) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		float half_width { get { return orthographicSize * Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 screen)
		{
			Vector3 offset = new Vector3((screen.x / Screen.width * 2 - 1) * half_width, (screen.y / Screen.height * 2 - 1) * orthographicSize, 0);
			return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			return new Vector3((local.x / half_width + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Vector3 extents { get { return size / 2; } }
	}

	public static class Physics
	{
		// The nearest enabled box collider on the ray, tested in the box's own space.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (BoxCollider box in Engine.find_all<BoxCollider>())
			{
				if (!box.enabled) continue;
				Vector3 o = box.transform.InverseTransformPoint(ray.origin);
				Vector3 d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
				Vector3 min = box.center - box.extents, max = box.center + box.extents;
				float near = 0, far = float.MaxValue;
				if (!slab(o.x, d.x, min.x, max.x, ref near, ref far) || !slab(o.y, d.y, min.y, max.y, ref near, ref far) || !slab(o.z, d.z, min.z, max.z, ref near, ref far)) continue;
				// A ray whose origin lies inside a box hits it at distance 0 here. Unity's
				// Physics.Raycast does not detect colliders that contain the ray's origin.
				if (near < hit.distance) hit = new RaycastHit { collider = box, distance = near };
			}
			return hit.collider != null;
		}

		static bool slab(float origin, float direction, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(direction) < 1e-7f) return origin >= min && origin <= max;
			float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}

	// The sign-in and leaderboard service is not rebuilt: the local user signs in, and a report is
	// printed and answered with success.
	public static class Social
	{
		public class LocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}

		public static LocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("ReportScore " + score + " to " + board);
			callback(true);
		}
	}
}
