/*
 * Holds an attendance resource read from XML. LoadFrom reads the id attribute, a sprite's name,
 * size and local position, and a loop count that defaults to 1. It also adds one check position
 * for each pos child, in document order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ResourceAttendance : ResourceBase
{
	public Sprite spriteInfo = new Sprite();
	/// <summary>
	/// Inside this class, this nested Sprite hides UnityEngine.Sprite.
	/// </summary>
	public class Sprite
	{
		public string spriteName;
		public Vector2 size;
		public Vector2 localPos;
	}
	public List<Vector2> checkPositions = new List<Vector2>();
	public int loop = 1;

	public ResourceAttendance(int id) : base(id)
	{
		spriteInfo = new Sprite();
	}

	public static ResourceAttendance LoadFrom(XmlNode n)
	{
		XmlAttributeCollection attrs = n.Attributes;
		ResourceAttendance ani = new ResourceAttendance(int.Parse(attrs["id"].InnerText));

		ani.spriteInfo.spriteName = Utility.GetChildText(n, "spriteName", null);
		// A missing size or position child leaves -1. Sizes are read as ints and stored in float
		// vector fields.
		ani.spriteInfo.size.x = Utility.GetChildInt(n, "sprite_width", -1);
		ani.spriteInfo.size.y = Utility.GetChildInt(n, "sprite_height", -1);
		ani.spriteInfo.localPos.x = Utility.GetChildFloat(n, "sprite_pos_x", -1);
		ani.spriteInfo.localPos.y = Utility.GetChildFloat(n, "sprite_pos_y", -1);

		ani.loop = Utility.GetChildInt(n, "loop", 1);

		XmlNodeList checkPosNodes = n.SelectNodes("pos");
		XmlNode checkPosNode;
		for (int i = 0; i < checkPosNodes.Count; i++)
		{
			checkPosNode = checkPosNodes[i];
			Vector2 v = new Vector2();
			// A pos node without x or y gets -1 on that axis.
			v.x = Utility.GetChildFloat(checkPosNode, "x", -1);
			v.y = Utility.GetChildFloat(checkPosNode, "y", -1);
			ani.checkPositions.Add(v);
		}

		return ani;
	}
}
