// Stand-in for the Unity player's run loop: it keeps the scene's objects, runs the frames in Unity's order (Awake,
// Start, FixedUpdate, trigger/collision messages, mouse messages, Update, coroutines, LateUpdate, OnGUI, destroys),
// clones prefabs and loads scenes through the builders that the player program registers. A left click sends
// OnMouseDown to the first collider under the mouse unless the GUI drawn there (a button, box, slider or window of
// the last frame) takes it, as the game's HUD panels did.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>The scene's objects, in the order they were made (read-only for the other stand-ins).</summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
		static readonly Dictionary<(Type, string), (MethodInfo method, bool takesArg)> methods = new Dictionary<(Type, string), (MethodInfo, bool)>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static int building;
		static string pendingScene;

		public static string SceneName { get; private set; } = "";
		/// <summary>Exceptions that scripts threw (logged as Unity logs them; the run goes on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>The last frame's GUI, one line per control.</summary>
		public static List<string> Screen { get; internal set; } = new List<string>();

		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle;
			public float waitUntil;
			public WWW www;
			public Coroutine waitFor;
			public bool stopped;
		}

		// ---- the player's part ----
		public static void RegisterScene(string name, Action build) => builders[name] = build;

		/// <summary>Builds a scene at once: the old scene's objects go, the builder makes the new ones, they awake.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject g in objects.ToList()) DestroyNow(g);
			contacts.Clear();
			destroys.RemoveAll(d => d.obj.destroyed);
			SceneName = name;
			if (!builders.TryGetValue(name, out Action build)) throw new ArgumentException("no scene named " + name);
			building++;
			try { build(); } finally { building--; }
			AwakePending();
		}

		/// <summary>Makes an object a prefab: kept out of the scene (not found, not updated) until Instantiate clones it.</summary>
		public static GameObject Prefab(GameObject g)
		{
			foreach (GameObject t in g.Tree(true)) { t.isPrefab = true; objects.Remove(t); }
			return g;
		}

		/// <summary>Forgets every object, routine and pending load (a fresh player).</summary>
		public static void Reset()
		{
			objects.Clear(); destroys.Clear(); routines.Clear(); awoken.Clear(); started.Clear(); contacts.Clear(); Errors.Clear();
			pendingScene = null; SceneName = "";
			Time.Reset(); Input.Reset(); GUI.Reset(); Physics.Reset();
			Screen = new List<string>();
		}

		/// <summary>A copy of the scene's objects (the caller may make or destroy objects while it goes through them).</summary>
		public static IEnumerable<GameObject> Live() => objects.ToList();

		/// <summary>One frame of the game.</summary>
		public static void Frame()
		{
			Time.Advance();
			AwakePending();
			// The scripts of this frame, taken once: whether each runs is asked at its turn (an object that a script
			// turns on runs its later messages this frame); scripts made during the frame start on the next one, or before a
			// physics message that reaches them.
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all.FindAll(b => !started.Contains(b) && b.gameObject.activeInHierarchy)) StartOnce(b);
			Each(all, "FixedUpdate");
			contacts = Physics.Contacts(contacts);
			if (Input.clickButton >= 0) MouseDown();
			Each(all, "Update");
			StepRoutines();
			Each(all, "LateUpdate");
			GUI.BeginFrame();
			Each(all, "OnGUI");
			Screen = GUI.EndFrame();
			DestroyDue();
			Input.EndFrame();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		static void StartOnce(MonoBehaviour b)
		{
			if (!started.Contains(b) && Runs(b)) { started.Add(b); Message(b, "Start", null); }
		}

		/// <summary>As Unity: an object's scripts start before any physics message reaches them (one made this frame too).</summary>
		internal static void StartScripts(GameObject g)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) StartOnce(b);
		}

		static void Each(List<MonoBehaviour> all, string message)
		{
			foreach (MonoBehaviour b in all) if (started.Contains(b) && Runs(b)) Message(b, message, null);
		}

		static List<MonoBehaviour> Behaviours()
		{
			var all = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				foreach (Component c in g.components) if (c is MonoBehaviour b) all.Add(b);
			return all;
		}

		/// <summary>Destroys whose time has come, in the order they were asked; those asked meanwhile wait for the next frame.</summary>
		static void DestroyDue()
		{
			var due = new List<Object>();
			destroys.RemoveAll(d => { if (d.due > Time.time) return false; due.Add(d.obj); return true; });
			foreach (Object o in due) DestroyNow(o);
		}

		static bool Runs(Behaviour b) => !b.destroyed && b.enabled && !b.gameObject.isPrefab && b.gameObject.activeInHierarchy;

		static void MouseDown()
		{
			Camera cam = Camera.main;
			if (cam == null || Input.clickButton != 0 || GUI.Takes(new Vector2(Input.mousePosition.x, UnityEngine.Screen.height - Input.mousePosition.y))) return;
			if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity, Physics.DefaultRaycastLayers))
				Send(hit.collider.gameObject, "OnMouseDown", null);
		}

		// ---- objects ----
		internal static void Register(GameObject g) => objects.Add(g);

		internal static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject g in objects)
			{
				if (g.name != parts[0] || !g.activeInHierarchy) continue;
				if (path.StartsWith("/") && g.transform.parent != null) continue;
				if (parts.Length == 1) return g;
				Transform t = g.transform.Find(string.Join("/", parts.Skip(1)));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		internal static bool IsNamed(Type t, string name)
		{
			for (; t != null; t = t.BaseType) if (t.Name == name) return true;
			return false;
		}

		internal static Component AddComponent(GameObject g, Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = g;
			g.components.Add(c);
			if (!g.isPrefab && building == 0 && g.activeInHierarchy) Awake(c);
			return c;
		}

		static void AwakePending()
		{
			foreach (GameObject g in objects.ToList())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList()) Awake(c);
		}

		static void Awake(Component c)
		{
			if (c.destroyed || !awoken.Add(c)) return;
			if (!(c is MonoBehaviour b)) return;
			Message(b, "Awake", null);
			if (b.enabled && !b.destroyed) Message(b, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject g, bool active)
		{
			if (g.isPrefab) return;
			foreach (GameObject t in g.Tree(true))
				foreach (MonoBehaviour b in t.components.OfType<MonoBehaviour>().ToList())
				{
					if (active && building == 0 && !awoken.Contains(b)) { Awake(b); continue; }
					if (!active) { Message(b, "OnDisable", null); StopRoutines(b); }
					else if (b.enabled && awoken.Contains(b)) Message(b, "OnEnable", null);
				}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (b is MonoBehaviour m && awoken.Contains(b) && b.gameObject.activeInHierarchy)
				Message(m, enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static void Destroy(Object o, float t)
		{
			if (ReferenceEquals(o, null)) return;
			destroys.Add((o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform c in g.transform.children.ToList()) DestroyNow(c.gameObject);
				foreach (Component c in g.components.Where(c => !(c is Transform)).ToList()) DestroyNow(c);
				g.transform.destroyed = true;
				g.transform.parent?.children.Remove(g.transform);
				objects.Remove(g);
				g.destroyed = true;
			}
			else if (o is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is MonoBehaviour b && awoken.Contains(b))
				{
					if (b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnDisable", null);
					Message(b, "OnDestroy", null);
				}
				StopRoutines(c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				awoken.Remove(c); started.Remove(c);
			}
			else o.destroyed = true;
		}

		// ---- Instantiate: the hierarchy cloned, fields copied, references inside it pointed at the copies ----
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			building++;
			GameObject copy;
			try
			{
				copy = CloneTree(src, null, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			finally { building--; }
			copy.name = src.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (building == 0) foreach (GameObject g in copy.Tree(false)) foreach (Component c in g.components.ToList()) Awake(c);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
			map[src] = g; map[src.transform] = g.transform;
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType());
					n.gameObject = g; g.components.Add(n); map[c] = n;
					if (c is Behaviour b) ((Behaviour)n).SetEnabledQuietly(b.enabled);
				}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		// As Unity: the public fields of the types it serializes; the rest keeps the new script's own initial values.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && Serialized(f.FieldType, true)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static bool Serialized(Type t, bool container)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return container && t.GetArrayRank() == 1 && Serialized(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return container && Serialized(t.GetGenericArguments()[0], false);
			return t.IsSerializable && !(t.Namespace ?? "").StartsWith("System") || t.IsValueType && t.Namespace == "UnityEngine";
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case Object o: return map.TryGetValue(o, out Object n) ? n : o;
				case Array a:
					Array copy = (Array)a.Clone();
					for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
					return copy;
				case IList l:
					IList lc = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) lc.Add(CopyValue(e, map));
					return lc;
				default: return v;
			}
		}

		// ---- messages ----
		/// <summary>The script's method for a message (none, or one parameter at most), and whether it takes the argument.</summary>
		static (MethodInfo method, bool takesArg) Method(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var found)) return found;
			MethodInfo m = null;
			for (Type b = t; b != null && m == null; b = b.BaseType)
				m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(t, name)] = (m, m != null && m.GetParameters().Length == 1);
		}

		static object Invoke(Component c, MethodInfo m, bool takesArg, object arg)
		{
			try { return m.Invoke(c, takesArg ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		/// <summary>A Unity message: the method, if the script has one; a coroutine if it returns IEnumerator.</summary>
		internal static bool Message(MonoBehaviour b, string name, object arg)
		{
			var (m, takesArg) = Method(b.GetType(), name);
			if (m == null) return false;
			object r = Invoke(b, m, takesArg, arg);
			if (r is IEnumerator e) StartCoroutine(b, e);
			return true;
		}

		internal static bool Send(GameObject g, string name, object arg)
		{
			bool any = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed && b.enabled) any |= Message(b, name, arg);
			return any;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner, handle = new Coroutine() };
			if (e == null) { r.handle.done = true; return r.handle; }
			r.stack.Push(e);
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		static void StepRoutines()
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.stopped) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.stopped = true; routines.Remove(r); continue; }
				if (Time.time < r.waitUntil || r.www != null && !r.www.isDone || r.waitFor != null && !r.waitFor.done) continue;
				Step(r);
			}
		}

		static void Step(Routine r)
		{
			r.www = null; r.waitFor = null; r.waitUntil = 0;
			while (r.stack.Count > 0)
			{
				IEnumerator e = r.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Debug.LogException(x); r.stack.Clear(); break; }
				if (!more) { r.stack.Pop(); continue; }
				switch (e.Current)
				{
					case WaitForSeconds w: r.waitUntil = Time.time + w.seconds; return;
					case WWW w: r.www = w; return;
					case Coroutine c: r.waitFor = c; return;
					case IEnumerator inner: r.stack.Push(inner); continue;
					default: return;
				}
			}
			r.handle.done = true;
			r.stopped = true;
			routines.Remove(r);
		}

		static void StopRoutines(Component owner)
		{
			foreach (Routine r in routines) if (r.owner == owner) r.stopped = true;
			routines.RemoveAll(r => r.stopped);
		}

		// ---- scenes ----
		internal static void RequestScene(string name) => pendingScene = name;
	}
}
