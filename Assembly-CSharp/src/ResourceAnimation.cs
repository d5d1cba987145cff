/*
 * Holds the settings of one animation resource read from XML. LoadFrom parses the required id
 * attribute and then fills each field from a child element. A missing child falls back to a
 * default: skippable is true, offsets are 0, setBlackAtEnd is false and text fields are null.
 */
using UnityEngine;
using System.Xml;

public class ResourceAnimation : ResourceBase
{
	public bool skippable;
	public string prefabName;
	public string spawnPos;
	public int offsetX;
	public int offsetY;
	public int offsetZ;
	public bool setBlackAtEnd;
	public string playMusicAfterEnd;
	// How far a played fade has gone, 0 to 1.
	public float progress;

	public ResourceAnimation(int id) : base(id)
	{

	}

	public static ResourceAnimation LoadFrom(XmlNode n)
	{
		XmlAttributeCollection attrs = n.Attributes;
		// int.Parse fails if the id attribute is absent or is not an integer.
		ResourceAnimation ani = new ResourceAnimation(int.Parse(attrs["id"].InnerText));

		ani.skippable = Utility.GetChildBoolean(n, "skippable", true);
		ani.prefabName = Utility.GetChildText(n, "pre_load", null);
		ani.spawnPos = Utility.GetChildText(n, "spawn_pos", null);
		ani.offsetX = Utility.GetChildInt(n, "offset_x", 0);
		ani.offsetY = Utility.GetChildInt(n, "offset_y", 0);
		ani.offsetZ = Utility.GetChildInt(n, "offset_z", 0);
		ani.setBlackAtEnd = Utility.GetChildBoolean(n, "setBlackAtEnd", false);
		ani.playMusicAfterEnd = Utility.GetChildText(n, "playMusicAfterEnd", null);

		return ani;
	}
}
