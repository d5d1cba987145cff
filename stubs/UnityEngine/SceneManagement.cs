// Stand-in for Unity's SceneManager: scenes come from Resources/SceneList.txt ("Name<TAB>RootType1,RootType2+ItsOtherComponent" per line).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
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

		// Components are filled once all are on, so that a field can point at a sibling and the object is what they make it;
		// one the object already carries is not added twice. depth and holder as Fill's.
		internal static bool AddComponents(GameObject go, string typeNames, int depth = 0, string holder = null)
		{
			var added = new List<Component>();
			foreach (string part in typeNames.Split('+'))
			{
				// "Type(W,H)": a component whose size the prefab sets (a collider's box), "Type(W,H,X,Y)" its offset too, and a last
				// word "trigger" makes it a trigger. "Name>Type": a child of that name carrying Type (one the code finds by name).
				if (part.Contains('>'))
				{
					var named = new GameObject(part.Split('>')[0]);
					named.transform.SetParent(go.transform, false);
					if (!AddComponents(named, part.Split('>')[1], depth, holder)) return false;
					continue;
				}
				string typeName = part.Split('(')[0];
				Type type = FindType(typeName);
				if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("The type '" + typeName + "' could not be found."); return false; }
				if (go.GetComponent(type) != null) continue;
				Component c = go.AddComponent(type);
				if (part.Contains('('))
				{
					string[] size = part.Substring(typeName.Length + 1).TrimEnd(')').Split(',');
					type.GetProperty("size").SetValue(c, new Vector2(float.Parse(size[0]), float.Parse(size[1])));
					if (size.Length > 3) type.GetProperty("offset").SetValue(c, new Vector2(float.Parse(size[2]), float.Parse(size[3])));
					if (size.Last() == "trigger") type.GetProperty("isTrigger").SetValue(c, true);
				}
				added.Add(c);
			}
			foreach (Component c in added) Fill(c, depth, holder);
			return true;
		}

		// Resources/PrefabList.txt ("Key<TAB>Value" per line, its header tells the notation): the components a prefab carries,
		// by its Resources path, and what a behaviour's serialized field holds, by Owner.field or Owner.field.field.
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
						// "" stands for the empty path.
						if (parts.Length == 2 && !parts[0].StartsWith("#")) _prefabs[parts[0].Trim() == "\"\"" ? "" : parts[0].Trim()] = parts[1].Trim();
					}
				return _prefabs;
			}
		}

		// Serialized fields shown in the inspector get blank objects carrying the component each names, and theirs in turn,
		// three levels deep; deeper, only the fields the prefab list names. holder is "Owner.field" of the field that holds c,
		// so that the list can name c's fields "Owner.field.field". Templates (listed GameObject fields) are made once the
		// whole object is filled, so a template's field named and typed as a field of the scene's root points at it; then
		// they are prefab assets, out of the scene.
		static readonly List<Action> _templates = new List<Action>();
		static int _filling;
		internal static void Fill(Component c, int depth, string holder = null)
		{
			_filling++;
			try { FillFields(c, depth, holder); } finally { _filling--; }
			if (_filling > 0) return;
			Action[] templates = _templates.ToArray();
			_templates.Clear();
			foreach (Action template in templates) template();
		}

		static void FillFields(Component c, int depth, string holder)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					// A field hidden from the inspector is set by no scene or prefab.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(c) != null && !ft.IsArray && !ft.IsPrimitive) continue;
					if (holder == null || !Prefabs.TryGetValue(holder + "." + f.Name, out string listed)) Prefabs.TryGetValue(t.Name + "." + f.Name, out listed);
					string key = t.Name + "." + f.Name;
					if (depth > 2 && listed == null) continue;
					if (ft.IsPrimitive || ft == typeof(string))
					{
						if (listed != null) f.SetValue(c, Convert.ChangeType(listed, ft, CultureInfo.InvariantCulture));
					}
					else if (ft.IsArray) f.SetValue(c, FillArray(c, ft.GetElementType(), (Array)f.GetValue(c), f.Name, listed, depth, key));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					// A text asset the scene names (the only ones are sprite sheets, in JSON): a blank one.
					else if (ft == typeof(TextAsset)) f.SetValue(c, new TextAsset("{}"));
					// A material the prefab list names: a blank one of that name.
					else if (ft == typeof(Material)) { if (listed != null) f.SetValue(c, new Material { name = listed }); }
					else if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
					{
						if (listed == "none") continue;
						// An unlisted field naming a component that the object or one of its parents carries points at that one; one
						// of a template's behaviours, at the same-named one of the scene's root.
						Component owner = null;
						for (Transform a = c.transform; listed == null && a != null && owner == null && ft != typeof(GameObject) && ft != typeof(Transform); a = a.parent) owner = a.GetComponent(ft);
						if (owner == null && listed == null && depth == 0 && c.transform.parent != null)
							owner = c.transform.root.GetComponents<Component>().Select(o => o.GetType().GetField(f.Name)?.GetValue(o)).OfType<Component>().FirstOrDefault(o => ft.IsInstanceOfType(o));
						// "=name": the component on the nearest object of that name (one object held by two fields).
						for (Transform a = c.transform; listed != null && listed.StartsWith("=") && a != null && owner == null && ft != typeof(GameObject); a = a.parent)
							if (a.Find(listed.Substring(1)) != null) owner = a.Find(listed.Substring(1)).GetComponent(ft) ?? a.Find(listed.Substring(1)).gameObject.AddComponent(ft);
						if (owner != null) { f.SetValue(c, owner); continue; }
						var child = new GameObject(f.Name);
						// A child of a UI object is a UI object.
						if (c.transform is RectTransform) child.AddComponent<RectTransform>();
						child.transform.SetParent(c.transform, false);
						if (listed == "inactive") child.SetActive(false);
						// ">name": an unlisted field's object, moved under the owner's object of that name once the whole object is
						// filled (where the scene nests it, so that it hides with that one).
						if (listed != null && listed.StartsWith(">"))
						{
							string under = listed.Substring(1);
							Transform holding = c.transform;
							_templates.Add(() => child.transform.SetParent(holding.Find(under), false));
							listed = null;
						}
						if (ft == typeof(GameObject))
						{
							f.SetValue(c, child);
							if (listed != null && listed != "inactive")
								_templates.Add(() =>
								{
									AddComponents(child, listed);
									child.transform.SetParent(null, false);
									foreach (Transform a in child.GetComponentsInChildren<Transform>(true)) { Engine.objects.Remove(a.gameObject); a.gameObject.isAsset = true; }
								});
							continue;
						}
						Component component = child.AddComponent(ft);
						f.SetValue(c, component);
						// The other components its object carries.
						if (listed != null && listed != "inactive" && !listed.StartsWith("=")) AddComponents(child, listed, depth + 1, key);
						Fill(component, depth + 1, key);
					}
				}
		}

		// An array's elements: a listed count of blank ones, or the listed ones ("A+B,C:field=value;field=value": two objects,
		// carrying A and B, and C, each with the element's own component too, the second with those values set on it), each
		// filled as a prefab is; one that the code made gets blank ones where it has none.
		static Array FillArray(Component c, Type elementType, Array array, string name, string listed, int depth, string key)
		{
			string[] entries = listed == null ? new string[0] : int.TryParse(listed, out int n) ? new string[n] : listed.Split(',');
			array = array ?? Array.CreateInstance(elementType, entries.Length);
			bool objects = elementType == typeof(GameObject) || typeof(Component).IsAssignableFrom(elementType) && !elementType.IsAbstract;
			for (int i = 0; i < array.Length && objects; i++)
			{
				if (array.GetValue(i) != null) continue;
				string[] spec = (i < entries.Length ? entries[i] ?? "" : "").Split(':');
				var child = new GameObject(name + i);
				if (c.transform is RectTransform) child.AddComponent<RectTransform>();
				child.transform.SetParent(c.transform, false);
				Component own = elementType == typeof(GameObject) ? null : child.AddComponent(elementType);
				if (spec[0].Length > 0) AddComponents(child, spec[0], listed != null ? 0 : depth + 1, key);
				if (own != null) Fill(own, listed != null ? 0 : depth + 1, key);
				Object element = own != null ? own : (Object)child;
				if (spec.Length > 1)
					foreach (string pair in spec[1].Split(';'))
					{
						string[] kv = pair.Split('=');
						FieldInfo value = element.GetType().GetField(kv[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						value.SetValue(element, value.FieldType.IsEnum ? Enum.Parse(value.FieldType, kv[1]) : Convert.ChangeType(kv[1], value.FieldType, CultureInfo.InvariantCulture));
					}
				array.SetValue(element, i);
			}
			return array;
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
