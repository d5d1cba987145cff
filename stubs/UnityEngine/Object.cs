// Stand-in for Unity's UnityEngine.Object and GameObject: identity, names, hierarchy, components and Unity's null semantics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int _nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] int _id = ++_nextId;
		[NonSerialized] string _name = "";
		[NonSerialized] HideFlags _hideFlags;

		public virtual string name { get { return _name; } set { _name = value; } }
		public HideFlags hideFlags { get { return _hideFlags; } set { _hideFlags = value; } }
		internal void NewId() { _id = ++_nextId; }
		public override int GetHashCode() { return _id; }
		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null) return false;
			return this == o;
		}
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return exists != null; }

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		/// <summary>
		/// This stub ignores allowDestroyingAssets, while Unity refuses to destroy an asset unless
		/// it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			// This stub marks the root of the target's hierarchy, while Unity applies
			// DontDestroyOnLoad only to root objects and warns for others.
			if (go != null) go.transform.root.gameObject.sceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Engine.Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Engine.Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type, false).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T), false).Cast<T>().ToArray(); }
		public static Object FindObjectOfType(Type type) { return Engine.FindObjects(type, false).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelfValue = true, isAsset;
		internal int sceneHandle;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			comps.Add(new Transform { go = this });
			Engine.Register(this);
			if (components != null) foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub accepts any string, while Unity throws when the tag is not defined in its tag
		/// list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// This stub accepts any int, while Unity requires a layer from 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfValue || destroyed) return false;
				Transform p = transform.parent;
				return p == null ? !isAsset : p.gameObject.activeInHierarchy;
			}
		}
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(transform.root.gameObject.sceneHandle); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			Engine.Refresh(this);
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(transform is RectTransform)) new RectTransform { go = this }.TakeOver(transform);
				return transform;
			}
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true)) if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			comps.Add(c);
			Engine.Refresh(this, false);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public Component[] GetComponents(Type type) { return comps.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public T[] GetComponents<T>() { return comps.OfType<T>().Where(c => !(c as Object).destroyed).ToArray(); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return Engine.InChildren(this, type, includeInactive).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Engine.InChildren(this, type, includeInactive).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Engine.InChildren(this, typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy || t == transform) { Component c = t.gameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent) if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.Send(this, methodName, value, options, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.Send(this, methodName, parameter, options, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public static GameObject Find(string name) { return Engine.FindGameObject(name); }
	}
}
