// Stand-in for NGUI's events and controls (EventDelegate, UICamera, UIButton, UIImageButton, UIEventTrigger, UIInput, UIPopupList, UIProgressBar, UISlider, UIScrollBar): values kept, events fired for real.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback ();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate (Callback call) { mCallback = call; }
	public EventDelegate (MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	// A method named on a target is called by reflection, its parameters given their defaults.
	public bool Execute ()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null) return false;
		MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null) return false;
		m.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, new object[m.GetParameters().Length], null);
		return true;
	}

	public static void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null) list[i].Execute();
	}

	public static EventDelegate Add (List<EventDelegate> list, Callback callback) { EventDelegate d = new EventDelegate(callback); list.Add(d); return d; }
	public static void Set (List<EventDelegate> list, Callback callback) { list.Clear(); Add(list, callback); }
	public static bool Remove (List<EventDelegate> list, Callback callback) { return list.RemoveAll(d => d.mCallback == callback) > 0; }
}

// No input is read.
public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static GameObject hoveredObject;
	public static GameObject selectedObject;

	public bool useMouse = true;
	public bool useTouch = true;
	public bool skipOnce;

	protected void Awake ()
	{
		// Set once, by the first UICamera to wake, and never changed after that, unlike NGUI,
		// where it names the camera that handled the latest input event.
		if (currentCamera == null) currentCamera = GetComponent<Camera>();
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mEnabled = true;

	// As NGUI, the state lives in the collider when there is one.
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return enabled && (c != null ? c.enabled : mEnabled); }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; mEnabled = value; }
	}

	/// <summary>
	/// Only runs onClick, while NGUI's UIButton also tints its target for hover, press and disabled
	/// states and sets UIButton.current during the call.
	/// </summary>
	protected void OnClick () { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public UILabel textLabel;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public bool textEffect;
	bool mEnabled = true;

	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return enabled && (c != null ? c.enabled : mEnabled); }
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			mEnabled = value;
			if (target != null) target.spriteName = value ? normalSprite : disabledSprite;
		}
	}

	protected void OnPress (bool pressed)
	{
		if (isEnabled && target != null) target.spriteName = pressed ? pressedSprite : normalSprite;
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected void OnPress (bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
	protected void OnClick () { EventDelegate.Execute(onClick); }
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	string mValue = "";
	string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}
	public string text { get { return value; } set { this.value = value; } }
	public string defaultText { get { return mDefaultText; } set { mDefaultText = value; UpdateLabel(); } }

	void UpdateLabel () { if (label != null) label.text = mValue.Length == 0 ? mDefaultText : mValue; }

}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	// A serialized string: empty, never null, until an item is picked.
	string mSelected = "";

	public string value
	{
		get { return mSelected; }
		set { if (mSelected == value) return; mSelected = value; EventDelegate.Execute(onChange); }
	}
}

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public Transform thumb;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		// Only stores the clamped value and runs onChange, while NGUI's UIProgressBar also resizes
		// foregroundWidget and moves the thumb to match.
		set { float v = Mathf.Clamp01(value); if (mValue == v) return; mValue = v; EventDelegate.Execute(onChange); }
	}
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }
