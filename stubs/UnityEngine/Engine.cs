// Stand-in for the Unity engine's player loop (UnityEngine): the scene's objects, Awake/OnEnable/Start,
// the frame (FixedUpdate, Update, coroutines, OnGUI, end-of-frame destroys), Instantiate, and the
// calls with which a host loads a scene, runs frames, taps and quits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroy_queue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loading;
		static float fixed_time;

		// Awake and OnEnable wait until the whole scene is built, as when Unity loads a scene.
		public static void load_scene(Action build)
		{
			loading = true;
			build();
			loading = false;
			foreach (Behaviour b in behaviours.ToArray()) if (b.alive && b.gameObject.activeInHierarchy) wake(b);
		}

		public static void frame()
		{
			// Each frame moves time on by a fixed step of one over targetFrameRate, or 1/60, and
			// not by wall-clock time as in Unity. So realtimeSinceStartup here counts simulated
			// frames too.
			float step = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;

			for (int i = 0; i < behaviours.Count; i++)
			{
				Behaviour b = behaviours[i];
				if (!b.started && b.runnable)
				{
					b.started = true;
					call(b, "Start");
				}
			}
			while (fixed_time + Time.fixedDeltaTime <= Time.time)
			{
				fixed_time += Time.fixedDeltaTime;
				send_all("FixedUpdate");
			}
			send_all("Update");
			foreach (Coroutine c in coroutines.ToArray()) c.resume();
			coroutines.RemoveAll(c => c.done);
			GUI.begin();
			send_all("OnGUI");
			GUI.end();
			flush_destroys();
		}

		// A finger down at a screen point: FingerGestures hears it, and OnGUI sees it as a click.
		public static void tap(Vector2 screen_point)
		{
			GUI.click = new Vector2(screen_point.x, Screen.height - screen_point.y);
			FingerGestures.raise_finger_down(0, screen_point);
		}

		public static void send_all(string method, params object[] args)
		{
			foreach (Behaviour b in behaviours.ToArray()) if (b.runnable && b.started) call(b, method, args);
		}

		public static IEnumerable<T> find_all<T>() where T : Component
		{
			foreach (GameObject g in objects.ToArray()) if (g.activeInHierarchy) foreach (T c in g.GetComponents<T>()) yield return c;
		}

		// Like Unity, an exception in a script is logged and the frame goes on.
		internal static void call(Component c, string method, params object[] args)
		{
			MethodInfo m = find_method(c.GetType(), method, args.Length);
			if (m == null && args.Length > 0) m = find_method(c.GetType(), method, 0);
			if (m == null) return;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.report(e.InnerException);
			}
		}

		static MethodInfo find_method(Type type, string name, int parameter_count)
		{
			if (methods.TryGetValue((type, name + parameter_count), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameter_count) found = m;
				}
			}
			methods[(type, name + parameter_count)] = found;
			return found;
		}

		internal static void awaken(Component c)
		{
			if (!(c is Behaviour b)) return;
			behaviours.Add(b);
			if (!loading && b.gameObject.activeInHierarchy) wake(b);
		}

		static void wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				call(b, "Awake");
			}
			if (b.enabled && b.alive) call(b, "OnEnable");
		}

		internal static void activation_changed(GameObject g, bool now_active)
		{
			foreach (Component c in g.components.ToArray())
			{
				// A disabled script on an object that becomes active gets neither Awake nor
				// OnEnable here. Unity runs Awake on it anyway, since Awake does not depend on the
				// script's enabled flag.
				if (!(c is Behaviour b) || !b.enabled) continue;
				if (now_active) wake(b);
				else call(b, "OnDisable");
			}
			foreach (Transform child in g.transform.children.ToArray()) if (child.gameObject.active_self) activation_changed(child.gameObject, now_active);
		}

		internal static Coroutine start_coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			c.resume();
			if (!c.done) coroutines.Add(c);
			return c;
		}

		internal static void destroy_later(Object o)
		{
			if (o) destroy_queue.Add(o);
		}

		static void flush_destroys()
		{
			foreach (Object o in destroy_queue.ToArray())
			{
				if (o is GameObject g) destroy_object(g);
				else if (o is Component c && c.alive) destroy_component(c);
				else o.destroyed = true;
			}
			destroy_queue.Clear();
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void destroy_object(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform child in g.transform.children.ToArray()) destroy_object(child.gameObject);
			foreach (Component c in g.components.ToArray()) destroy_component(c);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			g.destroyed = true;
		}

		static void destroy_component(Component c)
		{
			// Only OnDisable is sent. Unity also sends OnDestroy to a destroyed script, which this
			// stub never does.
			if (c is Behaviour b && b.runnable && b.awoken) call(b, "OnDisable");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		// Instantiate: a deep copy of the object and its children, whose references inside the copy
		// point at the copies. Awake runs once every field is in place.
		internal static Object clone(Object original)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool was_loading = loading;
			loading = true;
			GameObject copy = copy_tree(source, map);
			loading = was_loading;
			foreach (KeyValuePair<Object, Object> pair in map) if (pair.Key is Component) copy_fields(pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			if (!loading && copy.activeInHierarchy) activation_changed(copy, true);
			return map[original];
		}

		static GameObject copy_tree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active_self = source.active_self;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) if (!(c is Transform)) map[c] = copy.add(c.GetType());
			foreach (Transform child in source.transform.children)
			{
				GameObject child_copy = copy_tree(child.gameObject, map);
				child_copy.transform.parent_set_local(copy.transform);
			}
			return copy;
		}

		static void copy_fields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabled_copy(fb.enabled);
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
			{
				bool script = typeof(MonoBehaviour).IsAssignableFrom(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Scripts copy only their inspector fields; engine components copy all their data.
					if (f.IsNotSerialized || (script && !f.IsPublic)) continue;
					f.SetValue(to, remap(f.GetValue(from), map));
				}
			}
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(remap(item, map));
				return copy;
			}
			// Other reference values, such as instances of a serializable class, are shared
			// between the original and the copy here. Unity's Instantiate gives the copy its own
			// instances.
			return value;
		}

		// Loading another scene: every object goes, as Unity destroys them.
		public static void unload_scene()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) destroy_object(g);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroy_queue.Clear();
		}

		// The host's quit, as Unity sends it to every script.
		public static void quit() { send_all("OnApplicationQuit"); }
	}

	public class YieldInstruction
	{
		internal virtual bool keep_waiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly float until;

		public WaitForSeconds(float seconds) { until = Time.time + seconds; }

		internal override bool keep_waiting { get { return Time.time < until; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal override bool keep_waiting { get { return !done; } }

		internal void resume()
		{
			if (done) return;
			if (!owner.alive || !owner.gameObject.activeInHierarchy)
			{
				done = true;
				return;
			}
			if (routine.Current is YieldInstruction y && y.keep_waiting) return;
			try
			{
				done = !routine.MoveNext();
			}
			catch (Exception e)
			{
				done = true;
				Debug.report(e);
			}
		}
	}
}
