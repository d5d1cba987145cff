using UnityEngine;

// The data files under Resources and the lookups the scenes ask for by other names.
public partial class ResourceManager
{
	private const string GameDataFilename = "Data/Xml/GameData";
	private const string UnitFilename = "Data/Xml/Unit";
	private const string ItemFilename = "Data/Xml/Item";
	private const string MapFilename = "Data/Xml/Map";
	private const string SkillFilename = "Data/Xml/Skill";
	private const string ClanMarkFilename = "Data/Xml/ClanMark";
	private const string ItemTileFilename = "Data/Xml/ItemTile";
	private const string EmblemFilename = "Data/Xml/Emblem";
	private const string LabFilename = "Data/Xml/Lab";
	private const string GameModeFilename = "Data/Xml/GameMode";
	private const string CollectionFilename = "Data/Xml/Collection";
	private const string PatternFilename = "Data/Xml/Pattern";
	private const string TutorialFilename = "Data/Xml/Tutorial";
	private const string UpgradeAndMasteryFileName = "Data/Xml/UpgradeAndMastery";
	private const string AttendanceFilename = "Data/Xml/Attendance";
	private const string DialogFileName = "Data/Xml/Dialog";
	private const string AnimationFileName = "Data/Xml/Animation";
	private const string LadderTierFileName = "Data/Xml/LadderTier";
	private const string NickColorFileName = "Data/Xml/NickColor";

	public const string AnimationGreets = "greets";
	public const string AnimationPlayerRun = "run";

	public static ResourceManager getInstance()
	{
		return Get();
	}

	// Where the game may write its own files (screenshots).
	public string AppPath()
	{
		return Application.persistentDataPath;
	}

	// Emblem ids in data order; a ladder mark is an index into it.
	public int[] emblemsByPreorder
	{
		get { return emblems.ConvertAll(e => e.id).ToArray(); }
	}

	// A prefab of the master data by its id, as an instance when asked.
	public object getResourceFromMasterWithStatus(string id, bool cache, bool instantiate)
	{
		Object res = Utility.LoadResource(id, typeof(GameObject), cache) as Object;
		return instantiate && res != null ? Object.Instantiate(res) : res;
	}

	// An object source of the current map, drawn with the sprite it names.
	public ResourceObject getObjectByID(int id)
	{
		MapData mapData = Scene_Game.Get().terrain.mapData;
		for (int i = 0; i < mapData.mObjectSources.Count; i++)
		{
			if (mapData.mObjectSources[i].id == id)
			{
				ResourceObject res = new ResourceObject();
				res.id = id;
				res.spriteNames.Add(mapData.mObjectSources[i].name);
				return res;
			}
		}
		return null;
	}
}
