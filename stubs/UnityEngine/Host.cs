// Stand-in for the engine's player loop: the scene, activation, the frame order, coroutines,
// destruction and scene reloads. Host is the small API the example and the tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int defer, frameCount;
		internal static int pendingLevel = -1;
		static Action sceneLoader;

		/// <summary>Set by Application.Quit: the host's loop ends.</summary>
		public static bool quitRequested;

		/// <summary>Registers the scene loader and builds the scene with it; LoadLevel(0) builds it again.
		/// Awake and OnEnable run once the loader has made every object, as a scene load does.</summary>
		public static void LoadScene(Action loader)
		{
			sceneLoader = loader;
			ClearScene();
			defer++;
			try { loader(); }
			finally { defer--; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) Wake(go);
		}

		static void ClearScene()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.destroyed) DestroyNow(go);
			pendingDestroy.Clear();
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			Physics.contacts.Clear();
		}

		/// <summary>An object of the scene by its path of names ("Root/Child"), active or not.</summary>
		public static GameObject Find(string path)
		{
			int slash = path.IndexOf('/');
			string root = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.transform.parent != null || go.name != root) continue;
				if (slash < 0) return go;
				Transform t = go.transform.Find(path.Substring(slash + 1));
				if (t != null) return t.gameObject;
			}
			return null;
		}

		/// <summary>Runs frames for the given game time at the frame rate the game asked for.</summary>
		public static void Run(float seconds)
		{
			float step = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			for (float t = 0; t < seconds - 1e-4f && !quitRequested; t += step) Frame(step);
		}

		/// <summary>One frame: Start, FixedUpdate, triggers, Update, coroutines, animation, LateUpdate,
		/// then destroys and a pending level load.</summary>
		public static void Frame(float dt)
		{
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Behaviour[] all = behaviours.ToArray();
			StartPending();
			// FixedUpdate runs exactly once per frame whatever dt is, while Unity runs it zero or
			// more times per frame to keep its fixed timestep.
			foreach (Behaviour b in all) if (b.live && b.started) Call(b, "FixedUpdate");
			Physics.Step();
			foreach (Behaviour b in all) if (b.live && b.started) Call(b, "Update");
			foreach (Behaviour b in all)
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb == null || mb.destroyed || mb.coroutines.Count == 0) continue;
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!c.done && c.frame < frameCount && Ready(c)) Step(c);
			}
			foreach (Behaviour b in all)
				if (b is Animation && b.gameObject.activeInHierarchy) ((Animation)b).Tick(Time.deltaTime);
			foreach (Behaviour b in all) if (b.live && b.started) Call(b, "LateUpdate");
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
				if (d.Value <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
			Input.touches = new Touch[0];
			if (pendingLevel >= 0 && sceneLoader != null)
			{
				pendingLevel = -1;
				LoadScene(sceneLoader);
			}
		}

		/// <summary>Start for the behaviours that have not had it, as a frame runs it before its input and updates.</summary>
		public static void StartPending()
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Sleep(go);
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			Component comp = (Component)obj;
			Behaviour b = comp as Behaviour;
			if (b != null && b.live) { b.live = false; Call(b, "OnDisable"); }
			// OnDestroy is called even on behaviours that never woke, while Unity calls it only on
			// objects that were once active.
			if (b is MonoBehaviour) { Call(b, "OnDestroy"); ((MonoBehaviour)b).StopAllCoroutines(); }
			comp.destroyed = true;
			// A Transform destroyed on its own is marked destroyed but kept, where Unity refuses
			// with an error and leaves it usable.
			if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
			behaviours.Remove(b);
			colliders.Remove(comp as Collider);
		}

		/// <summary>Awake (once) and OnEnable for the behaviours of an object that is now active, and
		/// of its active children.</summary>
		internal static void Wake(GameObject go)
		{
			if (defer > 0 || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed || !go.activeInHierarchy) continue;
				if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
				if (b.enabled && !b.live && go.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
			}
			foreach (Transform t in go.transform.children.ToArray()) Wake(t.gameObject);
		}

		/// <summary>OnDisable for an object that is now inactive; its coroutines stop.</summary>
		internal static void Sleep(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
				if (b.live) { b.live = false; Call(b, "OnDisable"); }
			}
			foreach (Transform t in go.transform.children.ToArray()) Sleep(t.gameObject);
		}

		/// <summary>A method of the class or a base class by name, public or not.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static object Call(Behaviour b, string name, object arg = null)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return null;
			object result = Invoke(b, m, arg);
			if (result is IEnumerator && b is MonoBehaviour) ((MonoBehaviour)b).StartCoroutine((IEnumerator)result);
			return result;
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
				args[0] = arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call " + m.Name + ": " + e.Message);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { routine = routine, methodName = name, owner = owner, frame = frameCount };
			owner.coroutines.Add(c);
			Step(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			if (c.waiting is WaitForSeconds) return Time.time >= c.resumeAt;
			if (c.waiting is WWW) return ((WWW)c.waiting).isDone;
			if (c.waiting is Coroutine) return ((Coroutine)c.waiting).done;
			return true;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); more = false; }
			if (!more)
			{
				c.done = true;
				c.owner.coroutines.Remove(c);
				return;
			}
			c.frame = frameCount;
			c.waiting = c.routine.Current;
			if (c.waiting is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.waiting).seconds;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Copies an object with its children and components, as Instantiate does.</summary>
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			Host.defer++;
			GameObject copy;
			try
			{
				copy = CopyTree(src, null, map, pairs);
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
				copy.name = src.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally { Host.defer--; }
			Host.Wake(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go._active = src._active;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				if (n is Behaviour) Host.behaviours.Add((Behaviour)n);
				if (n is Collider) Host.colliders.Add((Collider)n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			// Only public writable fields are copied, so private [SerializeField] fields keep
			// their defaults, unlike Instantiate in Unity. Public fields of types Unity does not
			// serialize, such as dictionaries, end up shared by reference instead of being reset.
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(dst, Map(f.GetValue(src), map));
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
			if (src is Collider) ((Collider)dst).enabled = ((Collider)src).enabled;
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null) return null;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array)
			{
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object o in (IList)value) l.Add(Map(o, map));
				return l;
			}
			return value;
		}
	}
}
