// Stand-in for Unity's player loop: scene start, frame stepping, messages, Instantiate/Destroy, Invoke,
// coroutines, 2D trigger overlaps and mouse events. Only example/ and tests/ call EngineDriver directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineDriver
	{
		internal static readonly object NoArg = new object();
		const double Eps = 1e-5;
		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		sealed class InvokeEntry { public MonoBehaviour target; public string name; public double due; public float rate; public long order; public bool cancelled; public MethodInfo method; }

		static readonly List<GameObject> objects = new List<GameObject>();      // creation order, prefabs too
		static readonly List<Component> components = new List<Component>();     // every component but Transforms
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly List<KeyValuePair<GameObject, string>> mouseQueue = new List<KeyValuePair<GameObject, string>>();
		static Dictionary<(Collider2D, Collider2D), bool> pairs = new Dictionary<(Collider2D, Collider2D), bool>(new PairComparer());
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static bool running, insideStep;
		static int eofFrame = -1;
		static long invokeOrder;

		// ---------------- driver API ----------------

		/// <summary>Live, non-prefab, not destroyed objects in creation order (a snapshot).</summary>
		public static IEnumerable<GameObject> Objects
		{
			get { return objects.Where(go => !go.destroyed && !go.isPrefab).ToArray(); }
		}

		/// <summary>The first active, live, non-prefab object so named (a "a/b" path also works).</summary>
		public static GameObject FindActive(string name)
		{
			if (name == null) return null;
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy || go.isPrefab) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentT;
					ok = t != null && t.go.name == parts[i];
				}
				if (ok && name.StartsWith("/") && t.parentT != null) ok = false;
				if (ok) return go;
			}
			return null;
		}

		public static void MarkPrefab(GameObject go)
		{
			go.prefabRoot = true;
			RefreshTree(go);
		}

		/// <summary>Wakes every non-prefab object made so far; from now on the scene runs.</summary>
		public static void StartScene()
		{
			running = true;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.isPrefab || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) RefreshBehaviour(mb);
			}
		}

		/// <summary>One frame of dt seconds (unscaled).</summary>
		public static void Step(float dt)
		{
			if (insideStep) return;
			insideStep = true;
			try
			{
				Time.Advance(dt);
				var mouse = mouseQueue.ToArray();
				mouseQueue.Clear();
				foreach (var m in mouse) SendMouse(m.Key, m.Value);
				RunStarts();
				foreach (MonoBehaviour mb in Behaviours())
					if (!mb.destroyed && mb.started && mb.enabledCalled) Call(mb, "Update", NoArg);
				RunInvokes();
				RunCoroutines(false);
				foreach (MonoBehaviour mb in Behaviours())
					if (!mb.destroyed && mb.started && mb.enabledCalled) Call(mb, "LateUpdate", NoArg);
				// Triggers are checked once a frame, after LateUpdate, and no FixedUpdate message
				// is ever sent, whereas Unity sends trigger messages from its physics step, which
				// runs before Update.
				if (running) RunTriggers();
				eofFrame = Time.frameCount;
				RunCoroutines(true);
				RunDestroyQueue();
				Input.EndFrame();
				Compact();
			}
			finally { insideStep = false; }
		}

		/// <summary>Taps an object: down for one frame (OnMouseDown), up for one frame (OnMouseUp, OnMouseUpAsButton).</summary>
		public static void Tap(GameObject go)
		{
			Input.SetPointer(ScreenPoint(go));
			Input.SetButton(true);
			mouseQueue.Add(new KeyValuePair<GameObject, string>(go, "OnMouseDown"));
			Step(1 / 30f);
			Input.SetButton(false);
			mouseQueue.Add(new KeyValuePair<GameObject, string>(go, "OnMouseUp"));
			mouseQueue.Add(new KeyValuePair<GameObject, string>(go, "OnMouseUpAsButton"));
			Step(1 / 30f);
		}

		/// <summary>Moves the pointer onto an object and sends it OnMouseEnter now.</summary>
		public static void Hover(GameObject go)
		{
			Input.SetPointer(ScreenPoint(go));
			SendMouse(go, "OnMouseEnter");
		}

		/// <summary>Destroys everything now and resets the engine state to "loading".</summary>
		public static void Unload()
		{
			running = false;
			for (int pass = 0; pass < 5; pass++)
			{
				var roots = objects.Where(go => !go.destroyed && go.transform.parentT == null).ToArray();
				if (roots.Length == 0) break;
				foreach (GameObject go in roots) DestroyNow(go);
			}
			foreach (GameObject go in objects) go.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects.Clear(); components.Clear(); pendingStart.Clear(); invokes.Clear(); coroutines.Clear();
			destroyQueue.Clear(); mouseQueue.Clear(); pairs.Clear();
			insideStep = false;
			eofFrame = -1;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			AudioListener.volume = 1;
			PlayerPrefs.Reload();
		}

		// ---------------- registry ----------------

		internal static void Register(GameObject go) { objects.Add(go); }

		static MonoBehaviour[] Behaviours()
		{
			var list = new List<MonoBehaviour>(components.Count);
			foreach (Component c in components)
				if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
			return list.ToArray();
		}

		internal static IEnumerable<Component> TreeComponents(GameObject go, bool includeInactive)
		{
			if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) yield break;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed) yield return c;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (Component c in TreeComponents(child.go, includeInactive))
					yield return c;
		}

		internal static Camera MainCamera()
		{
			foreach (Component c in components)
				if (c is Camera cam && !cam.destroyed && cam.m_enabled && !cam.go.destroyed && cam.go.activeInHierarchy && !cam.go.isPrefab)
					return cam;
			return null;
		}

		static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.done);
			invokes.RemoveAll(i => i.cancelled);
		}

		internal static Vector3 ScreenPoint(GameObject go)
		{
			Camera cam = Camera.main;
			return cam != null ? cam.WorldToScreenPoint(go.transform.position) : Camera.Project(go.transform.position, Vector3.zero, 5);
		}

		// ---------------- components and lifecycle ----------------

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go.destroyed) return null;
			if (type == typeof(Transform)) return go.transform;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type.Name);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			components.Add(c);
			FillSerialized(c, 0);
			if (c is MonoBehaviour mb) RefreshBehaviour(mb);
			return c;
		}

		static bool Live(MonoBehaviour b)
		{
			return running && !b.destroyed && !b.go.destroyed && !b.go.isPrefab && b.go.activeInHierarchy;
		}

		/// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object.</summary>
		internal static void RefreshBehaviour(MonoBehaviour b)
		{
			bool live = Live(b);
			if (live && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", NoArg);
				live = Live(b);
			}
			bool on = live && b.m_enabled;
			if (on && !b.enabledCalled)
			{
				b.enabledCalled = true;
				if (!b.started) pendingStart.Add(b);
				Call(b, "OnEnable", NoArg);
			}
			else if (!on && b.enabledCalled)
			{
				b.enabledCalled = false;
				Call(b, "OnDisable", NoArg);
			}
		}

		/// <summary>Refreshes every behaviour of an object and its children (after SetActive or a parent change).</summary>
		internal static void RefreshTree(GameObject go)
		{
			if (ReferenceEquals(go, null) || go.destroyed) return;
			bool active = go.activeInHierarchy && !go.isPrefab;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				RefreshBehaviour(mb);
				if (!active) StopCoroutines(mb, co => true);
			}
			foreach (Transform child in go.transform.children.ToArray())
				RefreshTree(child.go);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 20 && pendingStart.Count > 0; pass++)
			{
				var batch = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour b in batch)
				{
					if (b.started || b.destroyed || !b.enabledCalled) continue;
					b.started = true;
					Call(b, "Start", NoArg);
				}
			}
		}

		// ---------------- messages ----------------

		static MethodInfo[] Methods(Type type, string name)
		{
			var key = (type, name);
			if (methodCache.TryGetValue(key, out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(AllInstance))
					if (m.Name == name && !m.IsGenericMethodDefinition
						&& !list.Any(d => d.GetBaseDefinition() == m.GetBaseDefinition() && SameParams(d, m)))
						list.Add(m);
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		static bool SameParams(MethodInfo a, MethodInfo b)
		{
			var pa = a.GetParameters(); var pb = b.GetParameters();
			return pa.Length == pb.Length && pa.Select(p => p.ParameterType).SequenceEqual(pb.Select(p => p.ParameterType));
		}

		static bool OptionalFrom(ParameterInfo[] ps, int k)
		{
			for (int i = k; i < ps.Length; i++) if (!ps[i].IsOptional) return false;
			return true;
		}

		static object[] Args(ParameterInfo[] ps, int given, object arg)
		{
			var args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = i < given ? arg : (ps[i].HasDefaultValue ? ps[i].DefaultValue : Type.Missing);
			return args;
		}

		static bool TryConvert(object arg, Type to, out object result)
		{
			result = null;
			try
			{
				Type target = Nullable.GetUnderlyingType(to) ?? to;
				if (target.IsEnum)
				{
					if (arg is string s) { result = Enum.Parse(target, s, true); return true; }
					result = Enum.ToObject(target, Convert.ToInt64(arg, System.Globalization.CultureInfo.InvariantCulture));
					return true;
				}
				if (target == typeof(string)) { result = Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture); return true; }
				if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(target) && target.IsPrimitive)
				{
					result = Convert.ChangeType(arg, target, System.Globalization.CultureInfo.InvariantCulture);
					return true;
				}
			}
			catch (Exception) { }
			return false;
		}

		/// <summary>
		/// Picks the method to call and its arguments. arg == NoArg: an engine message (no argument;
		/// optional parameters take their defaults). arg == null: as NoArg, else a one-parameter method gets
		/// null/default. Otherwise a method taking the argument (converted if needed), else one taking none.
		/// </summary>
		static MethodInfo Resolve(Type type, string name, object arg, out object[] args)
		{
			args = null;
			MethodInfo[] ms = Methods(type, name);
			if (ms.Length == 0) return null;
			if (!ReferenceEquals(arg, NoArg) && arg != null)
			{
				foreach (MethodInfo m in ms)
				{
					var ps = m.GetParameters();
					if (ps.Length >= 1 && OptionalFrom(ps, 1) && ps[0].ParameterType.IsInstanceOfType(arg)) { args = Args(ps, 1, arg); return m; }
				}
				foreach (MethodInfo m in ms)
				{
					var ps = m.GetParameters();
					if (ps.Length >= 1 && OptionalFrom(ps, 1) && TryConvert(arg, ps[0].ParameterType, out object conv)) { args = Args(ps, 1, conv); return m; }
				}
			}
			foreach (MethodInfo m in ms)
			{
				var ps = m.GetParameters();
				if (OptionalFrom(ps, 0)) { args = Args(ps, 0, null); return m; }
			}
			if (arg == null)
				foreach (MethodInfo m in ms)
				{
					var ps = m.GetParameters();
					if (ps.Length >= 1 && OptionalFrom(ps, 1))
					{
						Type pt = ps[0].ParameterType;
						args = Args(ps, 1, pt.IsValueType ? Activator.CreateInstance(pt) : null);
						return m;
					}
				}
			return null;
		}

		/// <summary>Calls a script method, catching and logging what it throws; an IEnumerator result runs as a coroutine.</summary>
		static void InvokeMethod(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (r is IEnumerator e) StartCoroutine(b, e, m.Name);
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>Sends an engine message to one behaviour; false if it has no such method.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Resolve(b.GetType(), name, arg, out object[] args);
			if (m == null) return false;
			InvokeMethod(b, m, args);
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			if (go.destroyed) return;
			bool received = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && Call(mb, name, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static void SendToAll(GameObject go, string name, object arg)
		{
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, name, arg);
		}

		static void SendMouse(GameObject go, string name)
		{
			if (ReferenceEquals(go, null) || go.destroyed || !go.activeInHierarchy || go.isPrefab) return;
			// Like a raycast: an object whose colliders are all disabled cannot be hit.
			var cols = go.components.OfType<Collider2D>().Where(c => !c.destroyed).ToArray();
			// An object with no collider at all still gets the message here, while Unity sends
			// mouse events only to an object whose collider is hit, and this does not check
			// whether another collider lies in front.
			if (cols.Length > 0 && !cols.Any(c => c.m_enabled)) return;
			SendToAll(go, name, NoArg);
		}

		// ---------------- Invoke ----------------

		internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate)
		{
			if (b.destroyed) return;
			// As in Unity, Invoke calls only a method without parameters (not even optional ones).
			MethodInfo m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { target = b, name = name, due = Time.timeD + time, rate = rate, order = invokeOrder++, method = m });
		}

		internal static void CancelInvoke(MonoBehaviour b, string name)
		{
			foreach (InvokeEntry e in invokes)
				if (ReferenceEquals(e.target, b) && (name == null || e.name == name)) e.cancelled = true;
		}

		static void RunInvokes()
		{
			double now = Time.timeD;
			var due = invokes.Where(e => !e.cancelled && e.due <= now + Eps).OrderBy(e => e.due).ThenBy(e => e.order).ToArray();
			foreach (InvokeEntry e in due)
			{
				if (e.cancelled) continue;
				if (e.target.destroyed) { e.cancelled = true; continue; }
				if (e.rate > 0) e.due += e.rate;
				else e.cancelled = true;
				InvokeMethod(e.target, e.method, null);
			}
		}

		// ---------------- coroutines ----------------

		internal static Coroutine StartCoroutine(MonoBehaviour b, string name)
		{
			MethodInfo m = Resolve(b.GetType(), name, NoArg, out object[] args);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			if (!CanRunCoroutine(b)) return null;
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
			return StartCoroutine(b, routine, name);
		}

		static bool CanRunCoroutine(MonoBehaviour b)
		{
			if (!b.destroyed && !b.go.destroyed && b.go.activeInHierarchy && !b.go.isPrefab) return true;
			Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
			return false;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			if (routine == null) { Debug.LogException(new NullReferenceException("routine is null")); return null; }
			if (!CanRunCoroutine(b)) return null;
			var c = new Coroutine { owner = b, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && ReferenceEquals(c.owner, b) && which(c)) c.done = true;
		}

		/// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine c)
		{
			if (c.done) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.done) return;
			if (!more)
			{
				c.done = true;
				foreach (Coroutine w in coroutines.ToArray())
					if (!w.done && w.waitKind == 4 && ReferenceEquals(w.waitFor, c)) Advance(w);
				return;
			}
			object y = c.routine.Current;
			int f = Time.frameCount;
			c.waitFor = null;
			c.waitKind = 0;
			c.resumeFrame = f + 1;
			if (y is WaitForSeconds ws) { c.waitKind = 1; c.resumeTime = Time.timeD + ws.seconds; }
			else if (y is WaitForEndOfFrame) { c.waitKind = 2; c.resumeFrame = insideStep && eofFrame != f ? f : f + 1; }
			else if (y is WaitForFixedUpdate) c.waitKind = 3;
			else if (y is Coroutine co) { c.waitKind = 4; c.waitFor = co; }
			else if (y is IEnumerator nested)
			{
				Coroutine child = StartCoroutine(c.owner, nested, null);
				if (child != null && !child.done) { c.waitKind = 4; c.waitFor = child; }
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			int f = Time.frameCount;
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				bool due;
				switch (c.waitKind)
				{
					case 1: due = f >= c.resumeFrame && Time.timeD >= c.resumeTime - Eps; break;
					case 2: due = f >= c.resumeFrame; break;
					// With no fixed-step loop, this resumes on the next frame while timeScale is
					// above zero, whereas Unity resumes it after its next physics step.
					case 3: due = f >= c.resumeFrame && Time.timeScale > 0; break;
					case 4: due = c.waitFor.done; break;
					default: due = f >= c.resumeFrame; break;
				}
				if (due && (c.waitKind == 2) == endOfFrame) Advance(c);
			}
		}

		// ---------------- Instantiate ----------------

		internal static Object Instantiate(Object original, Vector3? position)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original is GameObject g ? g : (original as Component)?.go;
			if (srcRoot == null)
			{
				Object clone = original.CloneRaw();
				clone.name = original.name + "(Clone)";
				return clone;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var made = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyObject(srcRoot, null, map, made);
			root.name = srcRoot.name + "(Clone)";
			root.transform.localPosition = position ?? srcRoot.transform.position;
			foreach (var pair in made) CopyFields(pair.Key, pair.Value, map);
			foreach (var pair in made) components.Add(pair.Value);
			if (running) RefreshTree(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CopyObject(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> made)
		{
			var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			dst.SetActiveRaw(src.activeSelf);
			map[src] = dst;
			map[src.transform] = dst.transform;
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition; dt.localScale = st.localScale;
			if (parent != null) { dt.parentT = parent; parent.children.Add(dt); }
			foreach (Component c in src.components)
			{
				if (c.destroyed || c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = dst;
				dst.components.Add(n);
				map[c] = n;
				made.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children.ToArray())
				if (!child.go.destroyed) CopyObject(child.go, dt, map, made);
			return dst;
		}

		static bool IsEngineBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		static bool IsSerialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")
				&& !t.IsGenericTypeDefinition;
		}

		/// <summary>
		/// Unlike Unity's Instantiate, which copies only serialized fields so that the clone's
		/// other fields keep their initializer values, this copies every instance field except
		/// delegates, including private non-serialized ones and Dictionary contents.
		/// </summary>
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).m_enabled = sb.m_enabled;
			for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AllInstance))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), IsSerialized(f), map, 0));
				}
		}

		/// <summary>
		/// A field's value for a copy: objects inside the copied tree map to their copies; arrays, lists and
		/// dictionaries are new containers; serialized [Serializable] class instances are copied (as Unity's
		/// serializer does); everything else is shared.
		/// </summary>
		static object CopyValue(object v, bool serialized, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object uo) return map.TryGetValue(uo, out object m) ? m : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 8) return v;
			if (v is Array a && a.Rank == 1)
			{
				Type et = t.GetElementType();
				if (et.IsPrimitive || et.IsEnum || et == typeof(string)) return a.Clone();
				Array na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), serialized, map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) nl.Add(CopyValue(item, serialized, map, depth + 1));
				return nl;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) nd[e.Key] = CopyValue(e.Value, serialized, map, depth + 1);
				return nd;
			}
			if (serialized && IsSerializableClass(t))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(AllInstance))
						f.SetValue(n, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : CopyValue(f.GetValue(v), IsSerialized(f), map, depth + 1));
				return n;
			}
			return v;
		}

		/// <summary>As Unity's serializer: null serialized fields get "", empty arrays, new lists, new [Serializable] instances.</summary>
		static void FillSerialized(object target, int depth)
		{
			for (Type t = target.GetType(); !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AllInstance))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsInitOnly || f.IsLiteral) continue;
					if (f.GetValue(target) != null) continue;
					object v = DefaultValue(f.FieldType, depth);
					if (v != null) f.SetValue(target, v);
				}
		}

		static object DefaultValue(Type ft, int depth)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray && ft.GetArrayRank() == 1) return Array.CreateInstance(ft.GetElementType(), 0);
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
			if (depth < 7 && IsSerializableClass(ft))
			{
				try
				{
					bool hasCtor = ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
					object inst = hasCtor ? Activator.CreateInstance(ft, true) : RuntimeHelpers.GetUninitializedObject(ft);
					FillSerialized(inst, depth + 1);
					return inst;
				}
				catch (Exception) { return null; }
			}
			return null;
		}

		// ---------------- Destroy ----------------

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (!Object.Alive(obj)) return;
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
		}

		static void RunDestroyQueue()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				double now = Time.timeD;
				var due = destroyQueue.Where(d => d.Value <= now + Eps).ToArray();
				if (due.Length == 0) break;
				destroyQueue.RemoveAll(d => d.Value <= now + Eps);
				foreach (var d in due) DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj) || obj.destroying) return;
			if (obj is GameObject go) DestroyTree(go);
			else if (obj is Transform t)
				Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component c)
			{
				c.destroying = true;
				if (c is MonoBehaviour mb)
				{
					if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", NoArg); }
					if (mb.awoken) Call(mb, "OnDestroy", NoArg);
					StopCoroutines(mb, co => true);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject root)
		{
			var tree = new List<GameObject>();
			void Collect(GameObject g)
			{
				if (g.destroyed || g.destroying) return;
				tree.Add(g);
				foreach (Transform child in g.transform.children.ToArray()) Collect(child.go);
			}
			Collect(root);
			foreach (GameObject g in tree) g.destroying = true;
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", NoArg); }
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Call(mb, "OnDestroy", NoArg);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components)
				{
					if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
					c.destroyed = true;
				}
				g.destroyed = true;
			}
			Transform p = root.transform.parentT;
			if (p != null) { p.children.Remove(root.transform); root.transform.parentT = null; }
		}

		// ---------------- 2D triggers ----------------

		sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
		{
			public bool Equals((Collider2D, Collider2D) a, (Collider2D, Collider2D) b) { return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2); }
			public int GetHashCode((Collider2D, Collider2D) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
		}

		static bool Usable(Collider2D c)
		{
			return !c.destroyed && c.m_enabled && !c.go.destroyed && c.go.activeInHierarchy && !c.go.isPrefab;
		}

		/// <summary>
		/// Any two overlapping usable colliders on unrelated objects count, even if neither is a
		/// trigger or has a Rigidbody2D, which Unity requires. Only enter and exit are sent here,
		/// never OnTriggerStay2D.
		/// </summary>
		static void RunTriggers()
		{
			var cols = components.OfType<Collider2D>().Where(Usable).ToArray();
			var now = new Dictionary<(Collider2D, Collider2D), bool>(new PairComparer());
			var enters = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (ReferenceEquals(a.go, b.go) || !Collider2D.Overlap(a, b)) continue;
					if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
					var key = (a, b);
					now[key] = true;
					if (!pairs.ContainsKey(key)) enters.Add(key);
				}
			var exits = pairs.Keys.Where(k => !now.ContainsKey(k) && Usable(k.Item1) && Usable(k.Item2)).ToArray();
			pairs = now;
			foreach (var (a, b) in enters)
			{
				SendToAll(a.go, "OnTriggerEnter2D", b);
				SendToAll(b.go, "OnTriggerEnter2D", a);
			}
			foreach (var (a, b) in exits)
			{
				SendToAll(a.go, "OnTriggerExit2D", b);
				SendToAll(b.go, "OnTriggerExit2D", a);
			}
		}
	}
}
