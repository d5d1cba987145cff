// Stand-in for the NGUI add-ons (UIDraggablePanel2 with UIListItem, UITypeText, UIScrollablePopupList): headless, items and text made through the game's callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIListItem
{
	public GameObject Target;
	public int Index;
}

// A list view: one item per index, made from TemplatePrefab under the panel and filled by the game's callback.
public class UIDraggablePanel2 : UIScrollView
{
	public delegate void ChangeIndexDelegate (UIListItem item, int index);

	public GameObject TemplatePrefab;
	public float ItemSize = 100f;
	List<UIListItem> mItems = new List<UIListItem>();
	ChangeIndexDelegate mCallback;

	public void Init (int count, ChangeIndexDelegate callback, bool resetPosition = true)
	{
		RemoveAll();
		mCallback = callback;
		// The template stands for a prefab asset: its items are shown even when the scene object is not.
		for (int i = 0; i < count; ++i)
		{
			mItems.Add(new UIListItem { Target = NGUITools.AddChild(gameObject, TemplatePrefab), Index = i });
			mItems[i].Target.SetActive(true);
		}
		UpdatePosition();
		if (resetPosition) ResetPosition();
		UpdateCurrentPosition();
	}

	public void RemoveAll ()
	{
		foreach (UIListItem item in mItems) NGUITools.Destroy(item.Target);
		mItems.Clear();
	}

	public void UpdatePosition ()
	{
		foreach (UIListItem item in mItems)
			item.Target.transform.localPosition = movement == Movement.Vertical ? new Vector3(0f, -ItemSize * item.Index, 0f) : new Vector3(ItemSize * item.Index, 0f, 0f);
	}

	// Fills every item again from the game's data.
	public void UpdateCurrentPosition ()
	{
		if (mCallback == null) return;
		foreach (UIListItem item in mItems) mCallback(item, item.Index);
	}
}

// Types the label's text one character per `speed` seconds.
public class UITypeText : MonoBehaviour
{
	public delegate void OnComplete ();

	UILabel mLabel;
	string mText = "";
	float mSpeed, mTime;
	bool mTyping;
	OnComplete mOnComplete;

	public void SetText (string text, float speed)
	{
		mLabel = GetComponent<UILabel>();
		mText = text ?? "";
		mSpeed = speed;
		mTime = 0f;
		mTyping = true;
		mLabel.text = "";
	}

	public void SetOnComplete (OnComplete onComplete) { mOnComplete = onComplete; }
	public bool IsSkippable () { return mTyping; }
	public void SkipTypeText () { if (mTyping) Show(mText.Length); }

	protected void Update ()
	{
		if (!mTyping) return;
		mTime += Time.deltaTime;
		Show(mSpeed > 0f ? (int)Math.Min(mText.Length, mTime / mSpeed) : mText.Length);
	}

	void Show (int n)
	{
		mLabel.text = mText.Substring(0, n);
		if (n < mText.Length) return;
		mTyping = false;
		if (mOnComplete != null) mOnComplete();
	}
}

public class UIScrollablePopupList : UIPopupList { }
