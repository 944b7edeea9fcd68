// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with Unity's null rules for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int next_id;
		readonly int instance_id = ++next_id;
		internal bool destroyed;
		string object_name = "";

		public virtual string name { get { return object_name; } set { object_name = value; } }

		internal virtual bool alive { get { return !destroyed; } }

		public int GetInstanceID() { return instance_id; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.alive; }

		// A destroyed object compares equal to null, as the scripts' null checks expect.
		public static bool operator ==(Object a, Object b)
		{
			bool a_null = !a, b_null = !b;
			if (a_null || b_null) return a_null && b_null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !alive); }

		public override int GetHashCode() { return instance_id; }

		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.clone(original); }

		public static void Destroy(Object o) { Engine.destroy_later(o); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active_self = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)add(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public bool activeSelf { get { return active_self; } }

		internal bool activeInHierarchy
		{
			get { return alive && active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was_active = activeInHierarchy;
			active_self = value;
			if (was_active != activeInHierarchy) Engine.activation_changed(this, !was_active);
		}

		public T AddComponent<T>() where T : Component { return (T)add(typeof(T)); }

		internal Component add(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.awaken(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t && c.alive) return t;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T t && c.alive) found.Add(t);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			collect(found);
			return found.ToArray();
		}

		void collect<T>(List<T> found) where T : class
		{
			if (!activeInHierarchy) return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children) child.gameObject.collect(found);
		}

		public void SendMessage(string method, object value)
		{
			// By default Unity logs an error when no script has the method. This stub skips such a
			// call silently.
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour b && b.alive) Engine.call(b, method, value);
		}

		// Finds active objects only, as in Unity.
		public static GameObject Find(string name)
		{
			// Only the exact name is compared. Unity's Find also accepts a path, such as a parent
			// and child name joined by a slash.
			foreach (GameObject g in Engine.objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public override string name { get { return gameObject == null ? "" : gameObject.name; } set { gameObject.name = value; } }

		// A component made with new and never added to an object counts as null, as in Unity.
		internal override bool alive { get { return !destroyed && gameObject != null && !gameObject.destroyed; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool is_enabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return is_enabled; }
			set
			{
				if (value == is_enabled) return;
				is_enabled = value;
				if (awoken && alive && gameObject.activeInHierarchy) Engine.call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal void enabled_copy(bool value) { is_enabled = value; }

		internal bool runnable { get { return alive && is_enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.start_coroutine(this, routine); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parent_transform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent
		{
			get { return parent_transform; }
			set
			{
				Vector3 world_position = position, world_scale = lossyScale;
				Quaternion world_rotation = rotation;
				if (parent_transform != null) parent_transform.children.Remove(this);
				parent_transform = value;
				if (value != null) value.children.Add(this);
				position = world_position;
				rotation = world_rotation;
				localScale = value == null ? world_scale : divide(world_scale, value.lossyScale);
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parent == null ? v : parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parent == null ? p : parent.InverseTransformPoint(p);
			return divide(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
		}

		internal void parent_set_local(Transform p)
		{
			parent_transform = p;
			p.children.Add(this);
		}

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public Transform Find(string child_name)
		{
			// Compares only the direct children's names, while Unity's Transform.Find also follows
			// a slash-separated path.
			foreach (Transform child in children) if (child.name == child_name) return child;
			return null;
		}

		public int GetChildCount() { return children.Count; }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		static Vector3 divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}
}
