/*
 * Loads an attack pattern from XML: a delay, then for each warning element a list of line-id
 * pairs. Warnings and their lines keep document order.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ResourcePattern : ResourceBase {
	public float delay;
	public List<List<Vector2>> warningList;

	private ResourcePattern(int id) : base(id) {
	}

	public static ResourcePattern LoadFrom(XmlNode n) {
		List<List<Vector2>> warnings = new List<List<Vector2>>();

		ResourcePattern result = new ResourcePattern(int.Parse(n.Attributes["id"].InnerText));
		result.delay = Utility.GetChildFloat(n, "delay_sec", -1);
		XmlNodeList warningNode = n.SelectNodes("warning");
		if (warningNode != null) {
			for (int i = 0; i < warningNode.Count; i++) {
				List<Vector2> w = new List<Vector2>();
				XmlNodeList lineNode = warningNode[i].SelectNodes("line");
				for (int j = 0; j < lineNode.Count; j++) {
					// Each line becomes a Vector2 of (line_id1, line_id2) stored as floats, with
					// -1 as the default argument, e.g. ids 3 and 7 give (3, 7).
					Vector2 line = new Vector2(Utility.GetChildInt(lineNode[j], "line_id1", -1), Utility.GetChildInt(lineNode[j], "line_id2", -1));
					w.Add(line);
				}
				warnings.Add(w);
			}
		}
		result.warningList = warnings;
		
		return result;
	}
}
