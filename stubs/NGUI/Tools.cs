// Stand-in for NGUI's NGUITools: adding, activating and destroying objects in the hierarchy.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild (GameObject parent)
	{
		return Attach(parent, new GameObject());
	}

	// An instance of the prefab, placed under the parent on the parent's layer.
	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		return Attach(parent, Object.Instantiate(prefab) as GameObject);
	}

	public static T AddChild<T> (GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	static GameObject Attach (GameObject parent, GameObject go)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Activating an object whose children are all inactive activates them too, down the tree.
	public static void SetActive (GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
		if (!state) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i) SetActive(t.GetChild(i).gameObject, true);
	}

	public static void SetActiveChildren (GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetActive(t.GetChild(i).gameObject, state);
	}

	// The object leaves its parent at once, so the siblings' indices shift right away.
	public static void Destroy (Object obj)
	{
		if (obj == null) return;
		if (obj is GameObject) ((GameObject)obj).transform.SetParent(null);
		Object.Destroy(obj);
	}
}
