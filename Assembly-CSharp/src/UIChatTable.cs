/*
 * Stacks chat lines as cloned UILabels, each below the last, keeping at most _size of them. _lastY
 * holds the Y for the next label and drops by each label's height plus LABEL_OFFSET. Reuse and
 * RemoveAt raise _lastY again as they shift the remaining labels up. Once the cap is reached, Add
 * recycles the oldest label instead of cloning one. Start must run before Add so the template
 * stays hidden and DEFAULT_POST_LENGTH is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChatTable : MonoBehaviour
{
	const int LABEL_OFFSET = 3;
	
	[SerializeField]
	GameObject _prefab; // this can just be a UILabel
	
	
	/// <summary>
	/// Static, so the first Start computes it once and every table shares it; -1 marks it as not
	/// yet set.
	/// </summary>
	static int DEFAULT_POST_LENGTH = -1;

	
	float _lastY;
	int _size = 13;
	List<UILabel> _children = new List<UILabel>();

	public void Start()
	{
		_prefab.SetActive(false);
		if (DEFAULT_POST_LENGTH == -1)
		{
			DEFAULT_POST_LENGTH = Utility.CloseNGUISymbols(string.Empty).Length;
		}
	}
	
	public void Add(string text)
	{
		UILabel label = null;
		
		// create or reuse label
		if (_size != _children.Count)
		{
			GameObject labelObj = NGUITools.AddChild(gameObject, _prefab);
			labelObj.SetActive(true);
			label = labelObj.GetComponent<UILabel>();
		}
		else // we've hit our max, pop off the front, reuse for back
		{
			label = Reuse();
		}
		

		// add to the list
		_children.Add(label);
		label.transform.localPosition = new Vector3(0,_lastY);

		label.text = text;
		// A height of at least two font sizes means the text wrapped. The tail, sized from the
		// last fitting line plus the symbol-closing length, is moved after an explicit line break.
		// Substring throws if that length exceeds the text.
		if (label.height >= label.fontSize*2)
		{
			string tl = NGUIText.StripSymbols(text);
			int endIdx = NGUIText.GetEndOfLineThatFits(tl).Length + DEFAULT_POST_LENGTH;

			string p2 = text.Substring(text.Length - endIdx);
			string p1 = text.Substring(0, text.Length - p2.Length);
			string formatText = string.Format( "{0}\r\n {1} "
									 , p1, p2);
			label.text = formatText;
		}
		
		_lastY -= (label.height + LABEL_OFFSET);
	}
	
	// move first label to back
	private UILabel Reuse()
	{
		UILabel label = _children[0];
		_children.RemoveAt(0);
		
		// E.g. an oldest label 20 high gives h = 23, so every remaining label and _lastY rise by
		// 23.
		int h = label.height + LABEL_OFFSET;
		
		for (int i = 0; i < _children.Count; ++i)
		{	
			UILabel curLabel = _children[i];
			Transform tran = curLabel.transform;
			tran.localPosition = tran.localPosition + new Vector3(0,h);
		}
		
		_lastY += h;	
		return label;
	}
	
	public void RemoveAt(int idx)
	{
		UILabel label = _children[idx];
		
		_children.RemoveAt(idx);
		int h = label.height + LABEL_OFFSET;
		
		for (int i = 0; i < _children.Count; ++i)
		{	
			UILabel curLabel = _children[i];
			Transform tran = curLabel.transform;
			tran.localPosition = tran.localPosition + new Vector3(0,h);
		}
		
		_lastY += h;
		DestroyImmediate(label.gameObject);
	}
	
	public void Clear()
	{
		for (int a=0; a < _children.Count; ++a)
		{
			UILabel child = _children[a];
			
			DestroyImmediate(child.gameObject);
		}
		
		_children.Clear();
		_lastY = 0;
	}
	
	public void SetSize(int size)
	{
		if (_size == size)
			return;
		
		while (_children.Count > size)
			RemoveAt(0);
		_size = size;
	}
}
