/// <summary>
/// Holds three read-only level caps, which LoadFrom sets once from the clan, lab and collection
/// children of an XML element.
/// </summary>
public class ResourceLevelLimit {
	const string STR_CLAN = "Clan";
	const string STR_LAB = "Lab";
	const string STR_COLLECTION = "Collection";

	int _clanLevelLimit;
	int _labLevelLimit;
	int _collectionLevelLimit;

	public int clanLevelLimit {
		get {
			return _clanLevelLimit;
		}
	}

	public int labLevelLimit {
		get {
			return _labLevelLimit;
		}
	}

	public int collectionLevelLimit {
		get {
			return _collectionLevelLimit;
		}
	}

	public static ResourceLevelLimit LoadFrom(System.Xml.XmlNode n)
	{
		var l = new ResourceLevelLimit ();
		// Each GetChildInt call passes its own fallback value as the last argument: 3 for clan, 10
		// for lab and 20 for collection.
		l._clanLevelLimit = Utility.GetChildInt (n, "clan", 3);
		l._labLevelLimit = Utility.GetChildInt (n, "lab", 10);
		l._collectionLevelLimit = Utility.GetChildInt (n, "collection", 20);
		return l;
	}
}
