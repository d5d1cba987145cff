// Stand-in for Unity's SceneManager: scenes come from Resources/SceneList.txt ("Name<TAB>RootType1,RootType2+ItsOtherComponent" per line).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly int _handle;
		internal Scene(int handle) { _handle = handle; }
		int Index { get { return SceneManager.loaded.TryGetValue(_handle, out int i) ? i : -1; } }
		public int buildIndex { get { return Index; } }
		public string name { get { return _handle == SceneManager.DontDestroyHandle ? "DontDestroyOnLoad" : Index < 0 ? "" : SceneManager.List[Index].Key; } }
		public bool isLoaded { get { return Index >= 0; } }
		public bool IsValid() { return Index >= 0; }
		public GameObject[] GetRootGameObjects() { int h = _handle; return Engine.objects.Where(g => g.transform.parent == null && g.sceneHandle == h).ToArray(); }
		public static bool operator ==(Scene a, Scene b) { return a._handle == b._handle; }
		public static bool operator !=(Scene a, Scene b) { return a._handle != b._handle; }
		public override bool Equals(object o) { return o is Scene s && s._handle == _handle; }
		public override int GetHashCode() { return _handle; }
	}

	public static class SceneManager
	{
		internal const int DontDestroyHandle = -1;
		internal static int activeHandle;
		internal static readonly Dictionary<int, int> loaded = new Dictionary<int, int>();
		static readonly List<KeyValuePair<AsyncOperation, Action>> _pending = new List<KeyValuePair<AsyncOperation, Action>>();
		static List<KeyValuePair<string, string[]>> _list;
		static int _nextHandle = 1;

		internal static List<KeyValuePair<string, string[]>> List
		{
			get
			{
				if (_list != null) return _list;
				_list = new List<KeyValuePair<string, string[]>>();
				string file = Path.Combine(Resources.root, "SceneList.txt");
				if (!File.Exists(file)) { Debug.LogError("Scene list not found: " + file); return _list; }
				foreach (string raw in File.ReadAllLines(file))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					string[] parts = line.Split('\t');
					string[] roots = parts.Length > 1 ? parts[1].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray() : new string[0];
					_list.Add(new KeyValuePair<string, string[]>(parts[0].Trim(), roots));
				}
				return _list;
			}
		}

		internal static void Reset() { activeHandle = 0; loaded.Clear(); _pending.Clear(); _list = null; _prefabs = null; }

		public static int sceneCount { get { return loaded.Count; } }
		public static Scene GetActiveScene() { return new Scene(activeHandle); }
		public static Scene GetSceneAt(int index) { return new Scene(loaded.Keys.ElementAt(index)); }

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadSceneAsync(sceneName, mode); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { LoadSceneAsync(sceneBuildIndex, mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			int index = List.FindIndex(e => e.Key == sceneName);
			if (index < 0)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			return LoadSceneAsync(index, mode);
		}
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= List.Count)
			{
				Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			return Queue(() => LoadNow(sceneBuildIndex, mode == LoadSceneMode.Additive));
		}
		public static bool UnloadScene(string sceneName) { return Unload(sceneName); }
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return loaded.Values.Any(i => List[i].Key == sceneName) ? Queue(() => Unload(sceneName)) : null;
		}

		static AsyncOperation Queue(Action action)
		{
			var op = new AsyncOperation();
			_pending.Add(new KeyValuePair<AsyncOperation, Action>(op, action));
			return op;
		}

		// Runs queued loads at the start of the next frame, as Unity does.
		internal static void ProcessPending()
		{
			foreach (var p in _pending.ToArray())
			{
				if (!p.Key.allowSceneActivation) continue;
				_pending.Remove(p);
				Engine.Guard(p.Value);
				p.Key.Finish();
			}
		}

		static bool Unload(string sceneName)
		{
			int handle = loaded.FirstOrDefault(kv => List[kv.Value].Key == sceneName).Key;
			if (handle == 0) return false;
			foreach (GameObject g in new Scene(handle).GetRootGameObjects()) Engine.DestroyNow(g);
			loaded.Remove(handle);
			if (activeHandle == handle) activeHandle = loaded.Keys.FirstOrDefault();
			return true;
		}

		// Single mode destroys every root not marked DontDestroyOnLoad; then one root object per root type, its fields filled with blank objects.
		internal static void LoadNow(int index, bool additive)
		{
			if (index >= List.Count) { Debug.LogError("The scene list is empty."); return; }
			if (!additive)
			{
				foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null && g.sceneHandle != DontDestroyHandle).ToArray()) Engine.DestroyNow(g);
				loaded.Clear();
			}
			int handle = _nextHandle++, previous = activeHandle;
			loaded[handle] = index;
			activeHandle = handle;
			var roots = Engine.Quiet(() => List[index].Value.Select(Build).Where(g => g != null).ToList());
			if (additive) activeHandle = previous;
			Console.WriteLine("[Player] scene " + List[index].Key + (additive ? " added" : " loaded"));
			foreach (GameObject g in roots) Engine.Refresh(g);
		}

		// "A+B" puts components A and B on one root object.
		static GameObject Build(string typeNames)
		{
			Type type = FindType(typeNames.Split('+')[0]);
			if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("The scene's root type '" + typeNames.Split('+')[0] + "' could not be found."); return null; }
			var go = new GameObject(type.Name);
			return AddComponents(go, typeNames) ? go : null;
		}

		internal static bool AddComponents(GameObject go, string typeNames)
		{
			foreach (string part in typeNames.Split('+'))
			{
				// "Type(W,H)": a component whose size the prefab sets (a collider's box).
				string typeName = part.Split('(')[0];
				Type type = FindType(typeName);
				if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("The type '" + typeName + "' could not be found."); return false; }
				Component c = go.AddComponent(type);
				if (part.Contains('('))
				{
					float[] size = part.Substring(typeName.Length + 1).TrimEnd(')').Split(',').Select(float.Parse).ToArray();
					type.GetProperty("size").SetValue(c, new Vector2(size[0], size[1]));
				}
				Fill(c, 0);
			}
			return true;
		}

		// Resources/PrefabList.txt ("Path<TAB>Type1+Type2" per line): the components a prefab carries, by its Resources
		// path, or by Owner.field for the template object that a behaviour's serialized field holds.
		static Dictionary<string, string> _prefabs;
		internal static Dictionary<string, string> Prefabs
		{
			get
			{
				if (_prefabs != null) return _prefabs;
				_prefabs = new Dictionary<string, string>();
				string file = Path.Combine(Resources.root, "PrefabList.txt");
				if (File.Exists(file))
					foreach (string raw in File.ReadAllLines(file))
					{
						string[] parts = raw.Trim().Split('\t');
						if (parts.Length == 2 && !parts[0].StartsWith("#")) _prefabs[parts[0].Trim()] = parts[1].Trim();
					}
				return _prefabs;
			}
		}

		// Serialized fields get blank objects carrying the component each names, and theirs in turn, three levels deep
		// (deeper, only the fields the prefab list names).
		// at: "OwnerType.field" of the field that holds c, so the prefab list can name c's fields by that path too.
		internal static void Fill(Component c, int depth, string at = null)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A field hidden from the inspector is never set in a scene.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (at == null || !Prefabs.TryGetValue(at + "." + f.Name, out string listed)) Prefabs.TryGetValue(t.Name + "." + f.Name, out listed);
					// "-" first: the scene's object starts inactive.
					bool inactive = listed != null && listed.StartsWith("-");
					if (inactive) listed = listed.Length > 1 ? listed.Substring(1) : null;
					if (depth > 2 && listed == null && !inactive) continue;
					if (ft.IsArray)
					{
						// "Type1+Type2*N" in the prefab list: the scene's N elements, each a blank object carrying those components.
						Type et = ft.GetElementType();
						int n = listed != null && listed.Contains('*') ? int.Parse(listed.Split('*')[1]) : 0;
						Array array = Array.CreateInstance(et, n);
						for (int i = 0; i < n; i++)
						{
							var element = new GameObject(f.Name + i);
							element.transform.SetParent(c.transform, false);
							AddComponents(element, listed.Split('*')[0]);
							array.SetValue(et == typeof(GameObject) ? element : (object)element.GetComponent(et), i);
						}
						f.SetValue(c, array);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
					{
						// A field naming a component that the object or one of its parents carries points at that one.
						Component owner = null;
						for (Transform a = c.transform; a != null && owner == null && ft != typeof(GameObject) && ft != typeof(Transform); a = a.parent) owner = a.GetComponent(ft);
						if (owner != null) { f.SetValue(c, owner); continue; }
						var child = new GameObject(f.Name);
						child.transform.SetParent(c.transform, false);
						if (inactive) child.SetActive(false);
						if (ft == typeof(GameObject))
						{
							f.SetValue(c, child);
							if (listed != null) AddComponents(child, listed);
							continue;
						}
						Component component = child.AddComponent(ft);
						f.SetValue(c, component);
						Fill(component, depth + 1, t.Name + "." + f.Name);
						// The other components the scene's object carries.
						if (listed != null) AddComponents(child, listed);
					}
				}
		}

		static Type FindType(string name)
		{
			try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				Type t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) return t;
			}
			return null;
		}
	}
}
