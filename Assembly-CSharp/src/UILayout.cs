/*
 * Every frame, lines up the UILayoutComponent children in a row, stepping by xOffset and yOffset
 * from one anchor child. With toLeft the last child is the anchor and earlier ones step back from
 * it; otherwise the first child is the anchor and later ones step forward.
 */
using UnityEngine;

/// <summary>
/// 布局排序
/// </summary>
public class UILayout : MonoBehaviour 
{		
	public bool toLeft = true;			//往左还是往右
	public float xOffset = 0.0f;		//x偏移
	public float yOffset = 0.0f;		//y偏移

	void Update () 
	{
		UILayoutComponent[] layoutComponents = GetComponentsInChildren<UILayoutComponent>();
		// Fewer than two components are left as they are. E.g. toLeft off, xOffset 10, anchor at x
		// 0: children 1 and 2 go to x 10 and x 20, keeping the anchor's z.
		if(layoutComponents != null && layoutComponents.Length > 1)
		{
			Vector3 center = layoutComponents[0].transform.localPosition;
			if(toLeft)
			{
				center = layoutComponents[layoutComponents.Length - 1].transform.localPosition;
			}
			
			int offsetIndex = 1;
			
			if(toLeft)
			{
				for(int i = layoutComponents.Length - 2; i >= 0; --i)
				{	
					layoutComponents[i].transform.localPosition = new Vector3(center.x - xOffset * offsetIndex, 
					                                                          center.y - yOffset * offsetIndex, 
					                                                          center.z);
					++offsetIndex;
				}
			}
			else
			{
				for(int i = 1; i < layoutComponents.Length; ++i)
				{
					layoutComponents[i].transform.localPosition = new Vector3(center.x + xOffset * offsetIndex, 
					                                                          center.y + yOffset * offsetIndex, 
					                                                          center.z);
					++offsetIndex;
				}
			}
		}
	}
}
