// Stand-in for the Unity player loop: frames, lifecycle messages, coroutines, Invoke, SendMessage, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class Invocation { internal MonoBehaviour owner; internal string method; internal float time, rate; }
		/// <summary>
		/// FixedUpdate is not among these messages, so FixedUpdate methods are never called, unlike
		/// in Unity.
		/// </summary>
		sealed class Messages { internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit; }

		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static int suspend;
		static bool quitSent;

		// True once Application.Quit was called.
		public static bool quitRequested { get; internal set; }

		// True while a finger (the mouse button) is held on the screen: the console's press and release.
		public static bool touching;

		// Queues an action (from any thread) to run on the main thread at the start of the next frame.
		public static void Post(Action action) { posted.Enqueue(action); }

		// Loads the first scene of the scene list.
		public static void Boot() { SceneManagement.SceneManager.LoadNow(0, false); }

		// Runs one frame: posted actions, scene loads, Start, Update, Invoke, coroutines, LateUpdate, triggers, end of frame, Destroy.
		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.Advance(deltaTime);
			while (posted.TryDequeue(out Action a)) Guard(a);
			SceneManagement.SceneManager.ProcessPending();
			RunStarts();
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.live) Call(b, Msgs(b).Update);
			foreach (Invocation i in invokes.Where(i => i.time <= Time.time).ToArray())
			{
				if (i.rate > 0) i.time += i.rate; else invokes.Remove(i);
				if (i.owner == null) { invokes.Remove(i); continue; }
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, m);
			}
			foreach (Coroutine c in coroutines.ToArray()) if (!(c.wait is WaitForEndOfFrame) && Ready(c)) Advance(c);
			RunStarts();
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.live) Call(b, Msgs(b).LateUpdate);
			// Physics runs once per frame after LateUpdate, whatever the frame length; Unity steps
			// it in fixedDeltaTime steps before Update, zero or more times a frame.
			Physics2D.Simulate();
			foreach (Coroutine c in coroutines.ToArray()) if (c.wait is WaitForEndOfFrame && !c.done) Advance(c);
			foreach (var d in doomed.ToArray()) if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			coroutines.RemoveAll(c => c.done);
			behaviours.RemoveAll(b => b.destroyed);
			if (quitRequested) Shutdown();
		}

		// Sends OnApplicationQuit once to every live behaviour.
		public static void Shutdown()
		{
			if (quitSent) return;
			quitSent = true;
			foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.destroyed) Call(b, Msgs(b).OnApplicationQuit);
		}

		// Destroys every object and clears time, coroutines, invokes, scenes and caches (for tests).
		public static void Reset()
		{
			foreach (GameObject g in objects.Where(g => g.transform.parentT == null).ToArray()) DestroyNow(g);
			objects.Clear(); behaviours.Clear(); startQueue.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
			while (posted.TryDequeue(out _)) { }
			quitRequested = quitSent = touching = false;
			Time.Reset();
			Application.Reset();
			SceneManagement.SceneManager.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour b in batch)
				{
					if (b.started || !b.live) continue;
					b.started = true;
					object r = Call(b, Msgs(b).Start);
					if (r is IEnumerator e) StartCoroutine(b, e, "Start");
				}
			}
		}

		static Messages Msgs(MonoBehaviour b)
		{
			Type t = b.GetType();
			if (!messages.TryGetValue(t, out Messages m))
				messages[t] = m = new Messages
				{
					Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
					Update = FindMethod(t, "Update", 0), LateUpdate = FindMethod(t, "LateUpdate", 0), OnDisable = FindMethod(t, "OnDisable", 0),
					OnDestroy = FindMethod(t, "OnDestroy", 0), OnApplicationQuit = FindMethod(t, "OnApplicationQuit", 0)
				};
			return m;
		}

		internal static MethodInfo FindMethod(Type t, string name, int args)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(All))
					if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) return m;
			return null;
		}

		internal static object Call(object target, MethodInfo m, params object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(target, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}

		internal static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Register(GameObject go)
		{
			go.sceneHandle = SceneManagement.SceneManager.activeHandle;
			objects.Add(go);
		}

		// Brings each behaviour of go (and its children) in line with its active state: Awake, OnEnable, OnDisable.
		internal static void Refresh(GameObject go, bool children = true)
		{
			if (suspend > 0 || go.destroyed) return;
			foreach (Component c in go.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (!mb.awoken && go.activeInHierarchy)
				{
					mb.awoken = true;
					behaviours.Add(mb);
					Call(mb, Msgs(mb).Awake);
				}
				bool want = mb.enabledValue && !mb.destroyed && go.activeInHierarchy;
				if (want != mb.live)
				{
					mb.live = want;
					if (want && !mb.started) startQueue.Add(mb);
					Call(mb, want ? Msgs(mb).OnEnable : Msgs(mb).OnDisable);
				}
				if (!go.activeInHierarchy && mb.awoken) StopCoroutines(mb, r => true);
			}
			if (children) foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner && !c.done && which(c)) c.done = true;
		}

		static bool Ready(Coroutine c)
		{
			if (c.done || c.readyFrame > Time.frameCount) return false;
			if (c.owner.destroyed) { c.done = true; return false; }
			object w = c.wait;
			if (w is WaitForSeconds) return Time.time >= c.until;
			if (w is Coroutine o) return o.done;
			if (w is AsyncOperation op) return op.isDone;
			// Any other yield, WaitForFixedUpdate included, resumes on the next frame; Unity
			// resumes a WaitForFixedUpdate after the physics step.
			return true;
		}

		// Runs the coroutine up to its next yield; a yielded IEnumerator runs nested, as Unity waits for it.
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				c.readyFrame = Time.frameCount + 1;
				if (y is WaitForSeconds s) c.until = Time.time + s.seconds;
				return;
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate });
		}

		internal static void Send(GameObject go, string method, object value, SendMessageOptions options, bool broadcast)
		{
			bool received = false;
			foreach (GameObject g in broadcast ? Tree(go).Where(g => g.activeInHierarchy).ToList() : new List<GameObject> { go })
				foreach (MonoBehaviour mb in g.comps.OfType<MonoBehaviour>().ToArray())
				{
					MethodInfo m = FindMethod(mb.GetType(), method, 1) ?? FindMethod(mb.GetType(), method, 0);
					if (m == null) continue;
					received = true;
					if (m.GetParameters().Length == 1) Call(mb, m, value); else Call(mb, m);
				}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray()) foreach (GameObject g in Tree(c.gameObject)) yield return g;
		}

		internal static IEnumerable<Component> InChildren(GameObject go, Type type, bool includeInactive)
		{
			return Tree(go).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps).Where(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		internal static GameObject FindGameObject(string name)
		{
			if (!name.Contains("/")) return objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in objects)
			{
				if (g.name != parts[0] || (name.StartsWith("/") && g.transform.parentT != null)) continue;
				Transform t = parts.Length > 1 ? g.transform.Find(parts[1]) : g.transform;
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool all)
		{
			IEnumerable<GameObject> gos = all ? objects : objects.Where(g => g.activeInHierarchy);
			if (type.IsAssignableFrom(typeof(GameObject))) return gos.Cast<Object>();
			if (typeof(Component).IsAssignableFrom(type)) return gos.SelectMany(g => g.comps).Where(c => type.IsInstanceOfType(c)).Cast<Object>();
			return Resources.Loaded(type);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj != null) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			GameObject go = obj as GameObject;
			List<GameObject> tree = go != null ? Tree(go).ToList() : null;
			IEnumerable<Component> comps = go != null ? tree.SelectMany(g => g.comps).ToList() : obj is Component oc ? new List<Component> { oc } : new List<Component>();
			foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>()) if (mb.live) { mb.live = false; Call(mb, Msgs(mb).OnDisable); }
			foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>())
			{
				if (mb.awoken) Call(mb, Msgs(mb).OnDestroy);
				StopCoroutines(mb, c => true);
				invokes.RemoveAll(i => i.owner == (object)mb);
			}
			foreach (Component c in comps) { c.destroyed = true; if (go == null) c.go.comps.Remove(c); }
			if (go != null)
			{
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); }
			}
			obj.destroyed = true;
		}

		// Instantiate: copies the object tree and its components' serialized fields, remapping references inside the copy.
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
			if (src == null)
			{
				// A shallow copy, so lists and arrays stay shared with the original, whereas
				// Unity's Instantiate gives the copy its own serialized data.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.NewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			suspend++;
			GameObject root;
			try
			{
				root = CopyTree(src, map);
				root.name = src.name + "(Clone)";
				foreach (var kv in map) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
				if (parent != null) root.transform.SetParent(parent, false);
				if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
				else if (parent == null || worldStays) { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; }
			}
			finally { suspend--; }
			Refresh(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, hideFlags = src.hideFlags };
			g.activeSelfValue = src.activeSelfValue;
			if (src.transform is RectTransform) g.AddComponent<RectTransform>();
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.comps.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children)
			{
				Transform t = CopyTree(child.gameObject, map).transform;
				t.parentT = g.transform;
				g.transform.children.Add(t);
			}
			return g;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(All))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			// UnityEvent fields come back empty and lose their persistent listeners, which Unity's
			// Instantiate keeps.
			if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType());
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) copy.Add(Remap(e, map));
				return copy;
			}
			// Any other value, such as an instance of a plain serializable class, is shared with
			// the original instead of being deep-copied as Unity does.
			return v;
		}

		// Builds a behaviour's object without running its lifecycle (scene loading fills fields before Awake).
		internal static T Quiet<T>(Func<T> build)
		{
			suspend++;
			try { return build(); } finally { suspend--; }
		}
	}
}
