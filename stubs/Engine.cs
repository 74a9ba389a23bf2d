// Stands in for the Unity engine's objects, components, script lifecycle, coroutines and frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661 // == follows Unity's null; Equals stays by reference
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;
		public virtual string name { get => _name; set => _name = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static void Destroy(Object obj, float t = 0f) => Host.Destroy(obj, t);
		public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original);
		// Singletons look up a missing manager every frame, so the first match ends the search.
		public static T FindObjectOfType<T>() where T : Object => Live<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Live<T>().ToArray();

		static IEnumerable<T> Live<T>() where T : Object =>
			Host.components.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy);
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled != value) { _enabled = value; Host.Refresh(this); } }
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool _active = true;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";

		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = (Transform)Attach(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
			foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(type);
		}

		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			Host.RefreshTree(this);
		}

		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Host.components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			var c = Attach(type);
			Host.Refresh(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>Depth first, on active objects only.</summary>
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default;
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform)
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default;
		}

		/// <summary>
		/// Calls the method on every script of this object; one without a parameter is called without
		/// the value.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
				Host.Call(mb, methodName, value);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, isOn;

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void StopCoroutine(IEnumerator routine) => Host.StopCoroutines(this, routine);
		public void StopAllCoroutines() => Host.StopCoroutines(this, null);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = type.Name;
			return so;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double wakeTime;
		internal int wakeFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The host's side of the engine: it runs fixed frames and keeps what is alive. Frame order:
	/// input, physics, Start, Update, the host's UI event, coroutines, tweens and timers, then
	/// destroys and scene loads.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// Every frame here lasts exactly 1/60 s, so the clock Now is frame/60; Unity's frame time
		/// varies.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		/// <summary>Script exceptions, logged and counted as Unity does, without stopping the frame.</summary>
		public static int Errors;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Func<bool>> ticks = new List<Func<bool>>();
		static readonly List<(Object obj, double time)> doomed = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int frame;
		internal static int suspended;
		internal static double Now => frame / 60.0;

		/// <summary>One frame; a UI event runs after Update, where Unity's event system runs.</summary>
		public static void Step(Action uiEvent = null)
		{
			frame++;
			Input.NextFrame();
			Physics.Simulate();
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour mb && mb.isOn && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
				if (mb.isOn && mb.started) Call(mb, "Update");
			try { uiEvent?.Invoke(); } catch (Exception e) { Report(e); }
			foreach (var co in coroutines.ToArray())
				if (!co.done && frame >= co.wakeFrame && Now + 1e-6 >= co.wakeTime) Resume(co);
			coroutines.RemoveAll(c => c.done);
			foreach (var tick in ticks.ToArray())
			{
				bool more = false;
				try { more = tick(); } catch (Exception e) { Report(e); }
				if (!more) ticks.Remove(tick);
			}
			foreach (var d in doomed.ToArray())
				if (d.time <= Now + 1e-6)
				{
					doomed.Remove(d);
					Kill(d.obj);
				}
			SceneManagement.SceneManager.LoadPending();
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Step();
		}

		/// <summary>Empties the world and the clock, for a host that starts over in one process.</summary>
		public static void Reset()
		{
			Unload();
			coroutines.Clear();
			ticks.Clear();
			doomed.Clear();
			frame = 0;
			Errors = 0;
			Input.SetMouseButton(false);
			Input.NextFrame();
			Input.NextFrame();
			SceneManagement.SceneManager.Reset();
		}

		internal static void Unload()
		{
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null) Kill(go);
		}

		/// <summary>Wakes every object built while the lifecycle was held back, in creation order.</summary>
		internal static void AwakeAll()
		{
			foreach (var c in components.ToArray()) Refresh(c);
		}

		internal static void Every(Func<bool> tick) => ticks.Add(tick);

		internal static void After(float seconds, Action action)
		{
			double due = Now + Math.Max(seconds, FrameTime) - 1e-6;
			Every(() =>
			{
				if (Now < due) return true;
				action();
				return false;
			});
		}

		internal static void Report(Exception e)
		{
			Errors++;
			Debug.LogError(e is TargetInvocationException t ? t.InnerException : e);
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			var m = Find(mb.GetType(), name);
			if (m == null) return;
			try
			{
				if (m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator routine)
					mb.StartCoroutine(routine);
			}
			catch (Exception e) { Report(e); }
		}

		/// <summary>Awake on first activation, OnEnable and OnDisable as the script turns on and off.</summary>
		internal static void Refresh(Component c)
		{
			if (suspended > 0 || !(c is MonoBehaviour mb) || mb.destroyed) return;
			bool active = mb.gameObject.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			bool on = active && mb.enabled;
			if (on && !mb.isOn)
			{
				mb.isOn = true;
				Call(mb, "OnEnable");
			}
			else if (!on && mb.isOn)
			{
				mb.isOn = false;
				Call(mb, "OnDisable");
			}
			if (!active) StopCoroutines(mb, null);
		}

		internal static void RefreshTree(GameObject go)
		{
			if (suspended > 0) return;
			foreach (var c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform) RefreshTree(child.gameObject);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) doomed.Add((obj, Now + t));
		}

		internal static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) Kill(child.gameObject);
				foreach (var c in go.components.ToArray()) Kill(c);
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.isOn)
					{
						mb.isOn = false;
						Call(mb, "OnDisable");
					}
					if (mb.awoken) Call(mb, "OnDestroy");
					StopCoroutines(mb, null);
				}
				components.Remove(c);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					co.done = co.stack.Count == 0;
					continue;
				}
				switch (top.Current)
				{
					case WaitForSeconds wait:
						co.wakeTime = Now + wait.seconds;
						co.wakeFrame = frame + 1;
						return;
					case IEnumerator nested:
						co.stack.Push(nested);
						continue;
					// Any other yield, including a Coroutine returned by StartCoroutine, resumes
					// on the next frame here; Unity waits for a yielded Coroutine to finish.
					default:
						co.wakeTime = 0;
						co.wakeFrame = frame + 1;
						return;
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, object which)
		{
			foreach (var co in coroutines)
				if (ReferenceEquals(co.owner, owner) && (which == null || which == co.root)) co.done = true;
		}
	}

	/// <summary>
	/// Instantiate: copies a whole hierarchy, points references inside it at the copies and copies the
	/// serialized fields; the copies wake once all of them exist.
	/// </summary>
	static class Cloner
	{
		internal static T Clone<T>(T original) where T : Object
		{
			var root = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Host.suspended++;
			var copy = Copy(root, null, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from) Fields(from, (Component)pair.Value, map);
			copy.name = root.name + "(Clone)";
			Host.suspended--;
			Host.RefreshTree(copy);
			return (T)map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, src.transform.GetType()) { tag = src.tag };
			go.SetActive(src.activeSelf);
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetParent(parent, false);
			foreach (var c in src.components.Where(c => !(c is Transform)))
				map[c] = go.Attach(c.GetType());
			foreach (Transform child in src.transform) Copy(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>
		/// The stand-in's own components copy all their state; the game's scripts copy what Unity
		/// serializes: public and [SerializeField] fields.
		/// </summary>
		static void Fields(Component from, Component to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField))))
						f.SetValue(to, Map(f.GetValue(from), map));
			}
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out var copy) ? copy : o;
				case Events.UnityEventBase e:
					// A copied UnityEvent starts with no listeners in this stub; Unity's
					// Instantiate keeps the persistent listeners set in the Inspector.
					return Activator.CreateInstance(e.GetType());
				case Array a:
					var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) array.SetValue(Map(a.GetValue(i), map), i);
					return array;
				case IList l when l.GetType().IsGenericType:
					var list = (IList)Activator.CreateInstance(l.GetType());
					foreach (var item in l) list.Add(Map(item, map));
					return list;
				// Other objects, including instances of [Serializable] classes, are shared with
				// the original in this stub; Unity gives the copy its own values.
				default:
					return value;
			}
		}
	}
}
