// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UI2DSprite, UITexture, UIPanel, UIRoot, UIAnchor, UIAtlas, NGUIText, NGUIMath, BetterList): headless, they keep what is set on them.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	Transform mTrans;
	public Transform cachedTransform { get { if (mTrans == null) mTrans = base.transform; return mTrans; } }
	public GameObject cachedGameObject { get { return gameObject; } }
	public virtual float alpha { get; set; } = 1f;
	/// <summary>
	/// Only this rect's own alpha counts, while NGUI multiplies in the alpha of the parent rects as
	/// well.
	/// </summary>
	public virtual float CalculateFinalAlpha (int frameID) { return alpha; }
	/// <summary>
	/// Both corner arrays are null in this stub, unlike NGUI, which gives the four corners of the
	/// rectangle.
	/// </summary>
	public virtual Vector3[] localCorners { get { return null; } }
	public virtual Vector3[] worldCorners { get { return null; } }
	protected virtual void OnAnchor () { }
	protected virtual void OnStart () { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected int mWidth = 100;
	protected int mHeight = 100;
	public Pivot pivot = Pivot.Center;
	public int depth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public virtual int width { get { return mWidth; } set { mWidth = value; } }
	public virtual int height { get { return mHeight; } set { mHeight = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }
	// 0..1 from the left and from the bottom, as the pivot sits on the rectangle
	public Vector2 pivotOffset { get { int p = (int)pivot; return new Vector2(p % 3 * 0.5f, 1f - p / 3 * 0.5f); } }

	public void SetDimensions (int w, int h) { width = w; height = h; }
	public virtual void MakePixelPerfect () { }
	public virtual void MarkAsChanged () { }

	public void ResizeCollider ()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector2 po = pivotOffset;
		box.center = new Vector3((0.5f - po.x) * width, (0.5f - po.y) * height, box.center.z);
		box.size = new Vector3(width, height, box.size.z);
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	public string text = "";
	public int fontSize = 16;
	public int spacingY;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;

	// No font: each character takes half the font size, lines wrap at the width and the height follows the lines.
	public override int height
	{
		get
		{
			NGUIText.fontSize = fontSize;
			NGUIText.rectWidth = width;
			int lines = 0;
			foreach (string line in NGUIText.StripSymbols(text ?? "").Split('\n'))
				lines += Math.Max(1, (int)Math.Ceiling(line.Length * fontSize * 0.5f / Math.Max(1, width)));
			return lines * (fontSize + spacingY) - spacingY;
		}
		set { mHeight = value; }
	}
	/// <summary>
	/// The widget's own size, not the size of the printed text as in NGUI.
	/// </summary>
	public Vector2 printedSize { get { return localSize; } }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;

	public override void MakePixelPerfect ()
	{
		UISpriteData sd = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sd != null) SetDimensions(sd.width, sd.height);
	}
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;

	public override void MakePixelPerfect ()
	{
		if (sprite2D != null) SetDimensions((int)sprite2D.textureRect.width, (int)sprite2D.textureRect.height);
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect ()
	{
		if (mainTexture != null) SetDimensions(mainTexture.width, mainTexture.height);
	}
}

public class UISpriteData
{
	public string name;
	public int x, y, width, height;
	public Sprite cachedSprite;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Texture texture;

	public UISpriteData GetSprite (string name) { return spriteList.Find(s => s.name == name); }
}

public class UIPanel : UIRect
{
	public int depth;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	// The widgets this panel draws: those under it that no nearer panel holds.
	public BetterList<UIWidget> widgets
	{
		get
		{
			BetterList<UIWidget> list = new BetterList<UIWidget>();
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
				if (w.GetComponentInParent<UIPanel>() == this) list.Add(w);
			return list;
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	/// <summary>
	/// The manual height clamped, whatever the screen size or scaling style, both of which NGUI's
	/// UIRoot takes into account.
	/// </summary>
	public int activeHeight { get { return Mathf.Clamp(manualHeight, minimumHeight, maximumHeight); } }
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset;
}

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size;
	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add (T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	// Set by the label that is measured last, as NGUI's shared text settings are.
	public static int fontSize = 16;
	public static float rectWidth = 1000000f;

	public static string StripSymbols (string text)
	{
		return text == null ? null : Regex.Replace(text, @"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup|/url|url=[^\]]*)\]", "");
	}

	// The end of the text that fits on one line.
	public static string GetEndOfLineThatFits (string text)
	{
		// Characters are counted at half the font size each instead of being measured glyph by
		// glyph as NGUI does.
		int n = Math.Max(1, (int)(rectWidth / (fontSize * 0.5f)));
		return text.Length <= n ? text : text.Substring(text.Length - n);
	}
}

public static class NGUIMath
{
	public static Bounds CalculateAbsoluteWidgetBounds (Transform trans)
	{
		UIWidget[] ws = trans.GetComponentsInChildren<UIWidget>();
		if (ws.Length == 0) return new Bounds(trans.position, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
		foreach (UIWidget w in ws)
		{
			Vector3 s = w.transform.lossyScale, p = w.transform.position;
			Vector2 po = w.pivotOffset;
			Vector3 lo = p + new Vector3(-po.x * w.width * s.x, -po.y * w.height * s.y, 0f);
			Vector3 hi = lo + new Vector3(w.width * s.x, w.height * s.y, 0f);
			min = new Vector3(Math.Min(min.x, Math.Min(lo.x, hi.x)), Math.Min(min.y, Math.Min(lo.y, hi.y)), Math.Min(min.z, p.z));
			max = new Vector3(Math.Max(max.x, Math.Max(lo.x, hi.x)), Math.Max(max.y, Math.Max(lo.y, hi.y)), Math.Max(max.z, p.z));
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
