/*
 * Nine named points on a unit square, with x running 0 to 1 left to right and y 0 to 1 bottom to
 * top.
 */
using UnityEngine;

public static class UGUIConstants
{
	/// <summary>
	/// Bottom row has y at 0.
	/// </summary>
	public static readonly Vector2 BOTTOM_LEFT = Vector2.zero;
	public static readonly Vector2 BOTTOM = new Vector2(0.5f, 0);
	public static readonly Vector2 BOTTOM_RIGHT = new Vector2(1, 0);
	
	public static readonly Vector2 MIDDLE_LEFT = new Vector2(0, 0.5f);
	public static readonly Vector2 MIDDLE = new Vector2(0.5f, 0.5f);
	public static readonly Vector2 MIDDLE_RIGHT = new Vector2(1, 0.5f);
	
	/// <summary>
	/// Top row has y at 1, with x at 0, 0.5 and 1.
	/// </summary>
	public static readonly Vector2 TOP_LEFT = new Vector2(0, 1);
	public static readonly Vector2 TOP = new Vector2(0.5f, 1);
	public static readonly Vector2 TOP_RIGHT = new Vector2(1, 1);
}
