/*
 * Loads a quest's id, name, theme and description from XML without localizing them.
 */
using System.Xml;

public class ResourceQuest : ResourceBase {
	public string theme;
	public string desc;

	public ResourceQuest(int id) : base(id) {
	}

	public static ResourceQuest LoadFrom(XmlNode n) {
		ResourceQuest result = new ResourceQuest(int.Parse(n.Attributes["id"].InnerText));

		// All three children are required, because a missing one makes SelectSingleNode return
		// null and InnerText throw.
		result.name = n.SelectSingleNode("name").InnerText;
		result.theme = n.SelectSingleNode("theme").InnerText;
		result.desc = n.SelectSingleNode("desc").InnerText;

		return result;
	}
}
