/*
 * Loads a nickname color set from XML: its id, its localized name and the text of every color
 * child, in document order.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ResourceNickColor : ResourceBase {
	public List<string> colors = new List<string>();

	private ResourceNickColor(int id) : base(id) {
	}

	public static ResourceNickColor LoadFrom(XmlNode n) {
		ResourceNickColor result = new ResourceNickColor(int.Parse(n.Attributes["id"].InnerText));
		result.name = LocalizerUtility.Localized(Utility.GetChildText(n, "name"));

		// Each color element adds one string, and duplicates are kept.
		XmlNodeList list = n.SelectNodes("color");
		if (list != null) {
			for (int i = 0; i < list.Count; i++) {
				result.colors.Add(list[i].InnerText);
			}
		}

		return result;
	}
}
