// Stand-in for Unity's Component, Behaviour, MonoBehaviour, Transform and RectTransform: a headless object hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type t, bool includeInactive = false) { return go.GetComponentInChildren(t, includeInactive); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return go.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(System.Collections.Generic.List<T> results) { results.Clear(); results.AddRange(go.GetComponentsInChildren<T>()); }
		public Component GetComponentInParent(Type t) { return go.GetComponentInParent(t); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set { if (enabledValue == value) return; enabledValue = value; if (go != null) Engine.Refresh(go, false); }
		}
		public bool isActiveAndEnabled { get { return enabledValue && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, live, started;


		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			return m == null ? null : Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.method == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking() { return Engine.invokes.Any(i => i.owner == this); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 position
		{
			get { return parentT == null ? _localPosition : parentT.TransformPoint(_localPosition); }
			set { _localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? _localRotation : parentT.rotation * _localRotation; }
			set { _localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? _localScale : Vector3.Scale(parentT.lossyScale, _localScale); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>
		/// The world point comes from the world rotation and lossyScale alone, so it matches
		/// Unity's matrix chain only while no parent combines non-uniform scale with a rotated
		/// child.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
		/// <summary>
		/// A plain flag: moving, rotating or scaling never sets it, whereas Unity sets it to true
		/// on any such change.
		/// </summary>
		public bool hasChanged { get; set; }
		public void Rotate(Vector3 eulers) { _localRotation = _localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
		public void Rotate(Vector3 axis, float angle) { _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentT != null) parentT.children.Remove(this);
			else if (p != null) go.sceneHandle = p.root.go.sceneHandle;
			parentT = p;
			if (p != null) p.children.Add(this);
			else go.sceneHandle = SceneManagement.SceneManager.activeHandle;
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
			}
			Engine.Refresh(go);
		}
		/// <summary>
		/// Root order here is the order in which objects were registered across all scenes, not the
		/// order of a scene's roots as in Unity.
		/// </summary>
		public int GetSiblingIndex() { return parentT == null ? Engine.objects.Where(o => o.transform.parentT == null).ToList().IndexOf(go) : parentT.children.IndexOf(this); }
		/// <summary>
		/// On a root object this does nothing, while Unity moves it among its scene's roots.
		/// </summary>
		public void SetSiblingIndex(int index)
		{
			if (parentT == null) return;
			parentT.children.Remove(this);
			parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
		}
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = part == ".." ? t.parentT : t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		internal void TakeOver(Transform old)
		{
			_localPosition = old._localPosition; _localRotation = old._localRotation; _localScale = old._localScale;
			parentT = old.parentT; children = old.children;
			if (parentT != null) parentT.children[parentT.children.IndexOf(old)] = this;
			foreach (Transform c in children) c.parentT = this;
			go.comps[0] = this;
			old.destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f), _pivot = new Vector2(0.5f, 0.5f), _sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; } }
		public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; } }
		public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }
		public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
		/// <summary>
		/// Read and written as localPosition, so anchoredPosition, offsetMin and offsetMax agree
		/// with Unity only while the anchor reference point sits on the parent's pivot, as with the
		/// centred defaults.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
			set { Vector2 d = value - offsetMin; _sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - _pivot); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
			set { Vector2 d = value - offsetMax; _sizeDelta += d; anchoredPosition += Vector2.Scale(d, _pivot); }
		}
		public Rect rect
		{
			get
			{
				RectTransform p = parent as RectTransform;
				Vector2 size = _sizeDelta + (p == null ? Vector2.zero : Vector2.Scale(_anchorMax - _anchorMin, p.rect.size));
				return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
			}
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 s = _sizeDelta;
			s[(int)axis] = size - (rect.size[(int)axis] - s[(int)axis]);
			_sizeDelta = s;
		}
	}
}
