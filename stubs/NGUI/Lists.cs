// Stand-in for NGUI's scroll views and layouts (UIScrollView, UIDragScrollView, UICenterOnChild, UIGrid, UITable): positions kept and children laid out, no rendering.
using UnityEngine;

// Scrolling moves the panel's transform and shifts its clip region the other way, as NGUI does.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public delegate void OnDragNotification ();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragFinished;
	public Vector2 dragAmount;

	bool mStarted;
	Vector3 mStartPos;
	Vector2 mStartClip;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Remember ()
	{
		if (mStarted) return;
		mStarted = true;
		mStartPos = transform.localPosition;
		if (panel != null) mStartClip = panel.clipOffset;
	}

	public void MoveRelative (Vector3 relative)
	{
		Remember();
		transform.localPosition += relative;
		if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
	}

	// Content bounds are not measured: the amount is kept and the view goes back to where it stood before it first moved.
	public void SetDragAmount (float x, float y, bool updateScrollbars)
	{
		Remember();
		dragAmount = new Vector2(x, y);
		Vector3 d = mStartPos - transform.localPosition;
		MoveRelative(new Vector3(d.x, d.y, 0f));
	}

	public void ResetPosition () { SetDragAmount(0f, 0f, false); }

	public void Press (bool pressed)
	{
		if (!pressed && onDragFinished != null) onDragFinished();
	}

	public void Drag (Vector2 delta)
	{
		// Custom moves freely here, the same as Unrestricted, with no scaling by a custom movement
		// vector as NGUI applies.
		if (movement == Movement.Horizontal) delta.y = 0f;
		else if (movement == Movement.Vertical) delta.x = 0f;
		MoveRelative(new Vector3(delta.x, delta.y, 0f));
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	protected void OnPress (bool pressed) { if (scrollView != null) scrollView.Press(pressed); }
	protected void OnDrag (Vector2 delta) { if (scrollView != null) scrollView.Drag(delta); }
}

public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	// The active child nearest the middle of the scroll view's clip region.
	public void Recenter ()
	{
		UIScrollView sv = GetComponentInParent<UIScrollView>();
		if (sv == null) return;
		Vector3 center = Center(sv);
		Transform best = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (Local(t, sv.transform) - center).sqrMagnitude;
			if (d < min) { min = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn (Transform target)
	{
		UIScrollView sv = GetComponentInParent<UIScrollView>();
		if (sv == null || target == null) return;
		Vector3 d = Center(sv) - Local(target, sv.transform);
		// The view jumps to the child at once, where NGUI's UICenterOnChild springs the panel
		// there over time.
		sv.MoveRelative(new Vector3(d.x, d.y, 0f));
		mCenteredObject = target.gameObject;
	}

	static Vector3 Center (UIScrollView sv)
	{
		UIPanel p = sv.panel;
		return p == null ? Vector3.zero : new Vector3(p.clipOffset.x + p.baseClipRegion.x, p.clipOffset.y + p.baseClipRegion.y, 0f);
	}

	static Vector3 Local (Transform t, Transform root)
	{
		Vector3 pos = Vector3.zero;
		for (; t != null && t != root; t = t.parent) pos += t.localPosition;
		return new Vector3(pos.x, pos.y, 0f);
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	protected void Start () { Reposition(); }
	protected void Update () { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition ()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			// Children go in sibling order with no sorting and no pivot offset, both of which
			// NGUI's UIGrid can apply.
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (maxPerLine > 0 && ++x >= maxPerLine) { x = 0; ++y; }
			else if (maxPerLine <= 0) ++x;
		}
	}
}

// Each child takes the size of its first widget; rows hold `columns` children (0: one row).
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding;
	public bool hideInactive = true;
	public bool repositionNow;

	protected void Start () { Reposition(); }
	protected void Update () { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition ()
	{
		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			UIWidget w = t.GetComponentInChildren<UIWidget>();
			Vector2 size = w != null ? w.localSize : Vector2.zero;
			t.localPosition = new Vector3(x + padding.x, -(y + padding.y), t.localPosition.z);
			x += size.x + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, size.y + padding.y * 2f);
			if (columns > 0 && ++col >= columns) { col = 0; x = 0f; y += rowHeight; rowHeight = 0f; }
		}
	}
}
