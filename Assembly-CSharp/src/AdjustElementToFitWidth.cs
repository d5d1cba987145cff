/*
 * Lays out every AdjustableElement below this object in one horizontal row, giving each the same
 * width so that the elements and padding gaps fill the row. Start gathers the children and then
 * refreshes; call InitializeChilds again before Refresh if the children change.
 */
using UnityEngine;

public class AdjustElementToFitWidth : CachedRectTransform
{
	public float padding;
	public bool applyPaddingToSide;
	
	private AdjustableElement[] _childs;
	
	// Use this for initialization
	void Start () 
	{
		InitializeChilds();
		Refresh();
	}

	public void InitializeChilds()
	{
		_childs = GetComponentsInChildren<AdjustableElement>();
	}

	public void Refresh()
	{
		if (_childs == null || _childs.Length == 0)
			return;

		float row_size = rectTransform.rect.width;

		int child_length = _childs.Length;
		
		int last_index = applyPaddingToSide ? child_length + 1 : child_length - 1;
		
		// Width 100, four children, padding 4, no side padding: 3 gaps, so each element is (100 -
		// 12) / 4 = 22 wide and placed at x 0, 26, 52, 78.
		float elementSize = (row_size - last_index * padding) / child_length;
		
		Vector2 space = new Vector2(elementSize + padding, 0);
		
		Vector2 nextPos = Vector2.zero;
		if (applyPaddingToSide)
			nextPos = new Vector2(padding, 0);
		
		for (int i = 0; i < _childs.Length; ++i)
		{
			AdjustableElement element = _childs[i];
			if (element == null)
			{
				Utility.LogWarning("Not implemented");
				continue;
			}
			element.transform.localPosition = nextPos;
			
			nextPos += space;
			
			Rect row_rect = element.rectTransform.rect;
			element.rectTransform.sizeDelta = new Vector2(elementSize, row_rect.height);
		}
	}

}
