/*
 * Keeps one shared set of game-data tables, each filled by parsing a "/Lesiam/..." XML resource
 * into Resource* objects and read back through lookup and filter methods. InitAll clears most
 * tables and reloads them in a fixed order. InitLate separately builds clan marks and emblems,
 * including Unity sprites cut from atlases that DataManager supplies. Maps, skills, item tiles and
 * patterns load only through their own public Init methods, each with a matching Clear. Lookups
 * return null on a miss, except GetSprite, which creates and caches a missing entry.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using lesiam;
using Global;


public partial class ResourceManager
{
	/// <summary>
	/// Pivots are normalized Unity sprite coordinates with (0,0) at the bottom-left. The default
	/// centres the sprite; the emblem pivot is bottom-centre and is used only by InitEmblemList.
	/// </summary>
	public static readonly Vector2 PIVOT_DEFAULT = new Vector2(0.5f, 0.5f);
	public static readonly Vector2 PIVOT_EMBLEM = new Vector2(0.5f, 0f);

	/// <summary>
	/// Created eagerly with the class; since the constructor is private, Get is the only way to
	/// reach it.
	/// </summary>
	static ResourceManager _singleton = new ResourceManager();
	/// <summary>
	/// _lstUnits keeps units in file order while _units indexes the same objects by id. InitUnits
	/// and UnitClear fill and clear them together.
	/// </summary>
	readonly List<ResourceUnit> _lstUnits = new List<ResourceUnit>();
	readonly Dictionary<int, ResourceUnit> _units = new Dictionary<int, ResourceUnit>();
	readonly Dictionary<int, ResourceMap> _maps = new Dictionary<int, ResourceMap>();
	readonly Dictionary<int, ResourceSkill> _skills = new Dictionary<int, ResourceSkill>();
	/// <summary>
	/// Not loaded from XML; GetSprite fills this cache on demand.
	/// </summary>
	readonly Dictionary<string, ResourceSprite> _sprites = new Dictionary<string, ResourceSprite>();
	
	/// <summary>
	/// Holds only items whose isExcluded flag is false; InitItems drops the rest.
	/// </summary>
	public readonly Dictionary<int, ResourceItem> items = new Dictionary<int, ResourceItem>();
	/// <summary>
	/// Clan marks and their backgrounds come from the same file and are split by type in
	/// InitClanMarks.
	/// </summary>
	public readonly List<ResourceClanMark> clanMarks = new List<ResourceClanMark>();
	public readonly List<ResourceClanMark> clanMarkBackgrounds = new List<ResourceClanMark>();
	public readonly Dictionary<int, ResourceItemTile> itemTiles = new Dictionary<int, ResourceItemTile>();
	public readonly List<ResourceEmblem> emblems = new List<ResourceEmblem>();
	public readonly Dictionary<int, ResourceLab> labs = new Dictionary<int, ResourceLab>();
	public readonly Dictionary<int, ResourceGameMode> gameModes = new Dictionary<int, ResourceGameMode>();
	public readonly Dictionary<int, ResourceCollection> collections = new Dictionary<int, ResourceCollection>();
	public readonly Dictionary<int, ResourcePattern> patterns = new Dictionary<int, ResourcePattern>();
	/// <summary>
	/// Both sprite maps are keyed by atlas sprite name and are rebuilt by InitLate.
	/// </summary>
	public readonly Dictionary<string, Sprite> clanMarkSprites = new Dictionary<string, Sprite>();
	public readonly Dictionary<string, Sprite> emblemSprites = new Dictionary<string, Sprite>();
	public readonly Dictionary<int, ResourceCutScene> cutScenes = new Dictionary<int, ResourceCutScene>();
	public readonly Dictionary<int, ResourceAttendance> attendances = new Dictionary<int, ResourceAttendance>();
	public readonly Dictionary<int, ResourceDialog> dialogs = new Dictionary<int, ResourceDialog>();
	public readonly Dictionary<int, ResourceAnimation> animations = new Dictionary<int, ResourceAnimation>();
	public readonly Dictionary<int, ResourceLadderTier> ladderTiers = new Dictionary<int, ResourceLadderTier>();
	
	public readonly List<ResourceItem> skinSets = new List<ResourceItem>();

	public readonly Dictionary<int, ResourceNickColor> nickColors = new Dictionary<int, ResourceNickColor>();

	/// <summary>
	/// Replaced only when the source node exists. If it is missing, the instance from the previous
	/// load, or this empty default, stays.
	/// </summary>
	public ResourceUpgradeInfo upgradeInfoes = new ResourceUpgradeInfo();
	public ResourceLevelLimit levelLimitInfo = new ResourceLevelLimit();

	private ResourceManager()
	{

	}

	public static ResourceManager Get()
	{
		return _singleton;

	}

	/// <summary>
	/// Clears the tables it reloads, then runs each loader in sequence. Most loaders call LoadXml
	/// without a catch, so malformed XML in one file throws out of InitAll and leaves the later
	/// tables empty. Only the attendance, ladder tier and nick color loaders catch that case.
	/// </summary>
	public void InitAll()
	{
		_lstUnits.Clear();
		_units.Clear();
		_maps.Clear();
		_sprites.Clear();
		items.Clear();
		labs.Clear();
		gameModes.Clear();
		collections.Clear();
		dialogs.Clear();
		animations.Clear();
		ladderTiers.Clear();
		// attendances and cutScenes are not cleared here. On a repeat call their loaders hit
		// existing keys, the try blocks log the id, and the earlier entries are kept.
		nickColors.Clear();

		InitUnits();
		InitAttendance();
		InitItems();
		InitGameData();
		InitGameModes();
		InitLabs();
		InitCollections();
		InitTutorials();
		InitUpgradeInfoes();
		InitDialogs();
		InitAnimations();
		InitLadderTiers();
		InitNickColors();
	}

	/// <summary>
	/// Run separately because it reads clanMarkAtlas and newEmblemAtlas from DataManager, which
	/// must already be set. The sprite dictionaries are cleared first because Add throws on a
	/// repeated sprite name.
	/// </summary>
	public void InitLate()
	{
		clanMarks.Clear();
		clanMarkBackgrounds.Clear();
		emblems.Clear();
		clanMarkSprites.Clear();
		emblemSprites.Clear();

		InitClanMarks();
		InitEmblems();
		InitEmblemList();
	}

	void InitGameData()
	{
		// The file name goes through GlobalAssetFullName, unlike the unit or item files, which use
		// their plain names.
		string xmlStr = Utility.LoadResource(GlobalUtility.GlobalAssetFullName(GameDataFilename), typeof(string), true) as string;
      XmlDocument xmldoc = new XmlDocument();
      xmldoc.LoadXml(xmlStr);
      XmlNode node = xmldoc.SelectSingleNode("/Lesiam/GameData");
      if(node == null)
		{
			Utility.Log("GameData failed to load");
			return ;
		}
      // GameData parses the node itself. Its exceptionHandling flag, read only after that load,
      // decides whether the exception handler is reset.
      GameData.Get().Load(node);
      if(GameData.Get().exceptionHandling == true)
      {
          ExceptionHandler.Get().Clear();
      }
	}

	void InitUnits()
	{
		string xmlStr = Utility.LoadResource(UnitFilename, typeof(string), true) as string;
		
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xmlStr);
		// A document with no matching elements gives an empty list, so the loop simply does
		// nothing.
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/Unit");
		if(nodes == null)
		{
			Utility.Log("Unit.xml failed to load");
			return ;
		}

		for(int i=0; i<nodes.Count; i++)
		{
			// Each unit is added to the list before the dictionary. A repeated id makes Add throw
			// after the list append, and that exception leaves InitUnits uncaught.
			ResourceUnit res = ResourceUnit.LoadFrom(nodes[i]);
			_lstUnits.Add(res);
			_units.Add(res.id, res);
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log("Loaded [" + _lstUnits.Count + "] units");
		}
	}
	void InitItems()
	{
		string xmlStr = Utility.LoadResource(ItemFilename, typeof(string), true) as string;

      XmlDocument xmldoc = new XmlDocument();
      xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/Item");
		if(nodes == null)
		{
         Utility.Log("no items in Item.xml");
			return ;
		}
		
		// An excluded item is skipped. A repeated id throws inside the try, is logged by id, and
		// the first item with that id is kept.
		for(int i=0; i<nodes.Count; i++)
		{
			ResourceItem res = ResourceItem.LoadFrom(nodes[i]);
            try
            {
                if (res.isExcluded == false)
                {
                    items.Add(res.id, res);
                }
            }
            catch(Exception)
            {
                Utility.Log(res.id);
            }
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log("Loaded [" + items.Count + "] items");
		}
	}
	
	public void InitMaps()
	{
		string xmlStr = Utility.LoadResource(MapFilename, typeof(string), true) as string;
		// Logs whether the raw text contains the path string, as a quick check that the resource
		// loaded.
		Utility.Log("Load Maps ... " + xmlStr.Contains("/Lesiam/Map"));
		
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/Map");
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}

		// No try here, so a repeated map id throws. That includes calling InitMaps again without
		// ClearMaps first.
		for(int i=0; i<nodes.Count; i++)
		{
			ResourceMap res = ResourceMap.LoadFrom(nodes[i]);
			_maps.Add(res.id, res);
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log("Loaded [" + _maps.Count + "] Maps");
		}
	}
	
	public void ClearMaps()
	{
		_maps.Clear();
	}
	
	public void InitSkills()
	{
		string xmlStr = Utility.LoadResource(SkillFilename, typeof(string), true) as string;
		
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/Skill");
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}

		// Same rule as maps: a repeated skill id throws, so call ClearSkills before reloading.
		for(int i=0; i<nodes.Count; i++)
		{
			ResourceSkill res = ResourceSkill.LoadFrom(nodes[i]);
			_skills.Add(res.id, res);
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log("Loaded [" + _skills.Count + "] skills");
		}
	}
	
	public void ClearSkills()
	{
		_skills.Clear();
	}

	void InitClanMarks()
	{
		string xmlStr = Utility.LoadResource(ClanMarkFilename, typeof(string), true) as string;

		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/ClanMark");
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}
		
		for(int i=0; i< nodes.Count; i++)
		{
			ResourceClanMark res = ResourceClanMark.LoadFrom(nodes[i]);
			// Hidden marks are dropped before the type check. A type other than MARK or BACKGROUND
			// is also dropped.
			if(res.visible == false)
			{
				continue;
			}

			if(ResourceClanMark.Type.MARK == res.type)
			{
				// The node is parsed again here, so the stored object is a second instance, not
				// res.
				clanMarks.Add(ResourceClanMark.LoadFrom(nodes[i]));
			}
			else if(ResourceClanMark.Type.BACKGROUND == res.type)
			{
				clanMarkBackgrounds.Add(ResourceClanMark.LoadFrom(nodes[i]));
			}
		}

		UIAtlas atlas = DataManager.get().clanMarkAtlas;
		List<UISpriteData> lstSprite = atlas.spriteList;
		Texture2D texture = atlas.texture as Texture2D;

		// Every atlas sprite is registered, whatever the XML lists. NGUI-style sprite data
		// measures y from the top, while a Unity Rect measures from the bottom, hence
		// texture.height - y - height. Example: a 512-high texture with a sprite at y=10 and
		// height 64 gives a rect y of 438.
		for(int i=0; i<lstSprite.Count; i++)
		{
			UISpriteData sprite = lstSprite[i];
			// pixelsPerUnit 1, extrude 0 and a FullRect mesh make the sprite a plain quad at
			// texture pixel scale.
			clanMarkSprites.Add(sprite.name, Sprite.Create(texture, new Rect(sprite.x, texture.height - sprite.y - sprite.height, 
			                                                         sprite.width, sprite.height), PIVOT_DEFAULT, 1f, 0, SpriteMeshType.FullRect));
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			// Reports the number of XML entries kept, not the number of atlas sprites created.
			Utility.Log(string.Format("ClanMark sprite loaded : {0}", (clanMarks.Count + clanMarkBackgrounds.Count)));
		}

	}
	
	public void InitItemTiles()
	{
		string xmlStr = Utility.LoadResource(ItemTileFilename, typeof(string), true) as string;

      XmlDocument xmldoc = new XmlDocument();
      xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/ItemTile");

		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}
		
		// Every tile id is logged. A repeated id is skipped quietly, keeping the first. The table
		// is not cleared here, so a reload without ClearItemTiles keeps the old tiles and adds
		// only new ids.
		for(int i=0; i<nodes.Count; i++)
		{
			ResourceItemTile res = ResourceItemTile.LoadFrom(nodes[i]);
			Utility.Log(res.id);
			if(itemTiles.ContainsKey(res.id) == false)
			{
				itemTiles.Add(res.id, res);
			}
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log("Loaded [" + itemTiles.Count + "] ItemTile");
		}
	}
	
	public void ClearItemTiles()
	{
		itemTiles.Clear();
	}

	void InitEmblems()
	{
		string xmlStr = Utility.LoadResource(EmblemFilename, typeof(string), true) as string;
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/Emblem");
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}
		// Unlike clan marks, every emblem is kept with no visibility filter. GetEmblemByID scans
		// this list in file order.
		for(int i=0; i<nodes.Count; i++)
		{
			ResourceEmblem res = ResourceEmblem.LoadFrom(nodes[i]);
			emblems.Add(res);
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log("Loaded [" + emblems.Count + "] ItemTile");
		}

	}
	void InitEmblemList()
	{
		UIAtlas atlas = DataManager.get().newEmblemAtlas;
		List<UISpriteData> lstSprite = atlas.spriteList;
		Texture2D texture = atlas.texture as Texture2D;

		// The same top-to-bottom y flip as the clan mark sprites, but with the bottom-centre
		// emblem pivot.
		for(int i=0; i<lstSprite.Count; i++)
		{
			UISpriteData sprite = lstSprite[i];
			emblemSprites.Add(sprite.name, Sprite.Create(texture, new Rect(sprite.x, texture.height - sprite.y - sprite.height, 
			                                                         sprite.width, sprite.height), PIVOT_EMBLEM, 1f, 0, SpriteMeshType.FullRect));
		}
	}

	
	public void InitLabs()
	{
		string xmlStr = Utility.LoadResource(LabFilename, typeof(string), true) as string;
		
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/Lab");
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}
		
		for(int i=0; i<nodes.Count; i++)
		{
			// Entries are keyed by res.id, and GetLabByLevel looks up by that same key. A repeated
			// id is logged through Debug.Log and the first entry is kept.
			ResourceLab res = ResourceLab.LoadFrom(nodes[i]);
         try
         {
             labs.Add(res.id, res);
         }
         catch (Exception)
         {
             Debug.Log(res.id);
         }
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log("Loaded [" + labs.Count + "] Labs");
		}
	}

	public void ClearLabs()
	{
		labs.Clear();
	}
	
	public void InitGameModes()
	{
		string xmlStr = Utility.LoadResource(GameModeFilename, typeof(string), true) as string;
		
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/GameMode");
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}
		
		for(int i=0; i<nodes.Count; i++)
		{
			// A repeated game mode id is logged and skipped, keeping the first.
			ResourceGameMode res = ResourceGameMode.LoadFrom(nodes[i]);
         try
         {
             gameModes.Add(res.id, res);
         }
         catch (Exception)
         {
             Utility.Log(res.id);
         }
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log("Loaded [" + gameModes.Count + "] GameModes");
		}
	}
	
	public void ClearGameModes()
	{
		gameModes.Clear();
	}
	
	public void InitCollections()
	{
		string xmlStr = Utility.LoadResource(CollectionFilename, typeof(string), true) as string;
		
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/Collection");
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}
		
		for(int i=0; i<nodes.Count; i++)
		{
			// Excluded collections are filtered out, as with items. A repeated id is logged and
			// the first one kept.
			ResourceCollection res = ResourceCollection.LoadFrom(nodes[i]);
         try
         {
             if (res.isExcluded == false)
             {
                 collections.Add(res.id, res);
             }
         }
         catch (Exception)
         {
             Utility.Log(res.id);
         }
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log("Loaded [" + collections.Count + "] Collections");
		}
	}
	
	public void ClearCollections()
	{
		collections.Clear();
	}

	/// <summary>
	/// Not part of InitAll, and it does not clear patterns first. Reloading without ClearPatterns
	/// logs every existing id as a duplicate.
	/// </summary>
	public void InitPatterns()
	{
		string xmlStr = Utility.LoadResource(PatternFilename, typeof(string), true) as string;

		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/Pattern");
		if(nodes == null)
		{
			Utility.Log("InitPatterns Null");
			return ;
		}
		
		for(int i=0; i<nodes.Count; i++)
		{
			ResourcePattern res = ResourcePattern.LoadFrom(nodes[i]);
			try
			{
				patterns.Add(res.id, res);
			}
			catch (Exception)
			{
				Utility.Log(res.id);
			}
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log(string.Format("Loaded [{0}] Patterns. ", patterns.Count));
		}
	}
	
	public void ClearPatterns()
	{
		patterns.Clear();
	}

	public void InitTutorials()
	{
		string xmlStr = Utility.LoadResource(TutorialFilename, typeof(string), true) as string;

      XmlDocument xmldoc = new XmlDocument();

      xmldoc.LoadXml(xmlStr);
		XmlNodeList nodes = xmldoc.SelectNodes("/Lesiam/CutScene");
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}
		
		for(int i=0; i<nodes.Count; i++)
		{
			// Cut scenes are keyed by their mode, not an id, and GetCutSceneByMode looks them up
			// that way. One cut scene per mode survives.
			ResourceCutScene res = ResourceCutScene.LoadFrom(nodes[i]);
         try
         {
             cutScenes.Add(res.mode, res);
         }
         catch (Exception)
         {
             Utility.Log(res.mode);
         }
		}

		XmlNode levelNode = xmldoc.SelectSingleNode("/Lesiam/LevelLimit");
		// If LevelLimit is missing the method returns here, so levelLimitInfo keeps its old value
		// and TutorialManager never gets its dialog node.
		if(levelNode == null)
		{
			Utility.Log("empty node");
			return ;
		}

		ResourceLevelLimit info = ResourceLevelLimit.LoadFrom(levelNode);
		levelLimitInfo = info;

		XmlNode node = xmldoc.SelectSingleNode("/Lesiam/TutorialDialog");
		// The node is passed even when SelectSingleNode found nothing, so InitTutorialDialog may
		// receive null.
		TutorialManager.Get().InitTutorialDialog(node);
	}

	public void InitUpgradeInfoes()
	{
		string xml = Utility.LoadResource(UpgradeAndMasteryFileName, typeof(string), true) as string;

		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xml);
		XmlNode node = xmldoc.SelectSingleNode("/Lesiam/UpgradeAndMastery");
		
		if(node == null)
		{
			Utility.Log("empty node");
			return ;
		}

		// The loaded object replaces the field as a whole; the previous instance is not merged.
		ResourceUpgradeInfo info = ResourceUpgradeInfo.LoadFrom(node);
		upgradeInfoes = info;
	}

	public void InitAttendance()
	{
		string strXml = Utility.LoadResource(GlobalUtility.GlobalAssetFullName(AttendanceFilename), typeof(string), true) as string;

		XmlDocument doc = new XmlDocument();
		// A parse failure is caught, logged and ends the load, so InitAll carries on with the
		// other files.
		try
		{
			doc.LoadXml(strXml);
		}
		catch (System.Exception) 
		{
         Utility.Log("attendace xml load fail");
			return ;
		}

		XmlNodeList nodes = doc.SelectNodes("/Lesiam/Attendance");

		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}

		for(int i=0; i<nodes.Count; i++)
		{
			// attendances is never cleared here, only by ClearAttendance, so repeated ids from a
			// reload are logged and the old entries kept.
			ResourceAttendance res = ResourceAttendance.LoadFrom(nodes[i]);
         try
         {
             attendances.Add(res.id, res);
         }
         catch(Exception)
         {
             Utility.Log(res.id);
         }
		}
	}

	public void InitDialogs()
	{
		string strXml = Utility.LoadResource(DialogFileName, typeof(string), true) as string;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(strXml);
		XmlNodeList nodes = doc.SelectNodes("/Lesiam/Dialog");
		
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}
		
		// A repeated dialog id is logged and the first entry kept.
		for(int i=0; i<nodes.Count; i++)
		{
			ResourceDialog res = ResourceDialog.LoadFrom(nodes[i]);
         try
         {
             dialogs.Add(res.id, res);
         }
         catch(Exception)
         {
             Utility.Log(res.id);
         }
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log(string.Format("Loaded [{0}] Dialogs", dialogs.Count));
		}
	}
	
	public void InitAnimations()
	{
		string strXml = Utility.LoadResource(AnimationFileName, typeof(string), true) as string;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(strXml);
		XmlNodeList nodes = doc.SelectNodes("/Lesiam/Animation");
		
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}
		
		// A repeated animation id is logged and the first entry kept.
		for(int i=0; i<nodes.Count; i++)
		{
			ResourceAnimation res = ResourceAnimation.LoadFrom(nodes[i]);
         try
         {
             animations.Add(res.id, res);
         }
         catch (Exception)
         {
             Utility.Log(res.id);
         }
		}

		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log(string.Format("Loaded [{0}] Animations", animations.Count));
		}
	}

	public void InitLadderTiers()
	{
		string strXml = Utility.LoadResource(GlobalUtility.GlobalAssetFullName(LadderTierFileName), 
		                                     typeof(string), true) as string;
		XmlDocument doc = new XmlDocument();
		try
		{
			doc.LoadXml(strXml);
		}
		catch(System.Exception)
		{
         Utility.Log("LadderTier xml load fail");
			return ;
		}

		XmlNodeList nodes = doc.SelectNodes("/Lesiam/LadderTier");
		
		if(nodes == null)
		{
			Utility.Log("empty nodes");
			return ;
		}
		
		for(int i=0; i<nodes.Count; i++)
		{
			// The try covers both parsing and Add, so an entry that fails to parse is skipped the
			// same way as a duplicate. Neither case logs which id it was.
			try
			{
				ResourceLadderTier res = ResourceLadderTier.LoadFrom(nodes[i]);
				ladderTiers.Add(res.id, res);
			}
			catch (System.Exception) 
			{
				Utility.Log("load ladder tier failed");
				continue;
			}
		}
		
		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log(string.Format("Loaded [{0}] LadderTiers", ladderTiers.Count));
		}
	}

	public void InitNickColors()
	{
		string strXml = Utility.LoadResource(NickColorFileName, typeof(string), true) as string;
		XmlDocument doc = new XmlDocument();
		try
		{
			doc.LoadXml(strXml);
		}
		catch(System.Exception)
		{
			Utility.Log("nickcolor xml load fail");
			return ;
		}
		
		XmlNodeList nodes = doc.SelectNodes("/Lesiam/NickColor");
		
		if(nodes == null)
		{
			Utility.Log("empty node");
			return ;
		}
		
		// Parse errors on a single entry are not caught here; only duplicate ids are.
		for(int i=0; i<nodes.Count; i++)
		{
			ResourceNickColor res = ResourceNickColor.LoadFrom(nodes[i]);
			try
			{
				nickColors.Add(res.id, res);
			}
			catch (System.Exception) 
			{
				Utility.Log(res.id);
			}
		}
		
		if(Constants.DEVELOPMENT_MODE)
		{
			Utility.Log(string.Format("Loaded [{0}] NickColors", nickColors.Count));
		}
	}

	public void ClearNickColors()
	{
		nickColors.Clear();
	}

	public void ClearAttendance()
	{
		attendances.Clear();
	}

	/// <summary>
	/// The first three lookups check ContainsKey and then index, while the others use TryGetValue.
	/// In every case a missing id gives null.
	/// </summary>
	public ResourceUnit getUnitByID(int id)
	{
		if(_units.ContainsKey(id))
		{
			return _units[id];
		}
		return null;
	}
	
	public ResourceMap getMapByID(int id)
	{
		if(_maps.ContainsKey(id))
		{
			return _maps[id];
		}
		return null;
	}
	
	public ResourceSkill getSkillByID(int id)
	{
		if(_skills.ContainsKey(id))
		{
			return _skills[id];
		}
		return null;
	}

	public ResourceItem getItemByID(int id)
	{
		ResourceItem resourceItem = null;
		if (items.TryGetValue(id, out resourceItem) == true)
		{
			return resourceItem;
		}
		return null;
	}

	/// <summary>
	/// A linear scan over every item. Constants.ONESTORE picks which store id field to compare, and
	/// items with no id for that store are skipped. string.Equals is ordinal and case-sensitive. A
	/// null productId matches nothing and returns null. If two items share an id, the result
	/// depends on dictionary enumeration order.
	/// </summary>
	public ResourceItem GetItemByProductID(string productId)
	{
		Dictionary<int, ResourceItem>.Enumerator it = items.GetEnumerator();
		for( ; it.MoveNext( ) ; )
		{
			KeyValuePair<int, ResourceItem> pi = it.Current;
			if(Constants.ONESTORE)
			{
				if(pi.Value.onestoreItemID != null)
				{
					if (pi.Value.onestoreItemID.Equals(productId))
						return pi.Value;
				}
			}
			else
			{
				if(pi.Value.googleItemID != null)
				{
					if (pi.Value.googleItemID.Equals(productId))
						return pi.Value;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// On a miss it builds a ResourceSprite from the name and caches it, so it never returns null.
	/// Repeated calls with the same name return the same instance.
	/// </summary>
	public ResourceSprite GetSprite(string name)
	{
		ResourceSprite resSprite;
		if (_sprites.TryGetValue(name, out resSprite))
		{
		}
		else
		{
			resSprite = new ResourceSprite(name);
			_sprites.Add(name, resSprite);
		}

		return resSprite;
	}

	/// <summary>
	/// A linear search over the visible marks in file order, returning the first id match. A hidden
	/// or wrongly typed mark is never found.
	/// </summary>
	public ResourceClanMark GetClanMarkByID(int id)
	{
		ResourceClanMark res;
		for(int i=0; i< clanMarks.Count; i++)
		{
			res = clanMarks[i];
			if(res.id == id)
			{
				return res;
			}
		}
		return null;
	}

	/// <summary>
	/// The same first-match search, but over the background list only, so a mark id is not found
	/// here.
	/// </summary>
	public ResourceClanMark GetClanMarkBackgroundByID(int id)
	{
		ResourceClanMark res;
		for(int i=0; i<clanMarkBackgrounds.Count; i++)
		{
			res = clanMarkBackgrounds[i];
			if(res.id == id)
			{
				return res;
			}
		}
		return null;
	}

	public ResourceItemTile GetItemTileByID(int id)
	{
		ResourceItemTile tile;
		if (itemTiles.TryGetValue(id, out tile) == true)
		{
			return tile;
		}
		return null;
	}

	/// <summary>
	/// A linear search over emblems, returning the first with a matching id.
	/// </summary>
	public ResourceEmblem GetEmblemByID(int id)
	{
		ResourceEmblem emblem;
		for(int i=0; i<emblems.Count;i++)
		{
			emblem = emblems[i];
			if(emblem.id == id)
			{
				return emblem;
			}
		}
		return null;
	}

	/// <summary>
	/// The level is used directly as the dictionary key, which InitLabs filled from each lab's id.
	/// </summary>
	public ResourceLab GetLabByLevel(int level)
	{
		ResourceLab lab;
		if (labs.TryGetValue(level, out lab) == true)
		{
			return lab;
		}
		return null;
	}
	
	public ResourceGameMode GetGameModeById(int id)
	{
		ResourceGameMode gameMode;
		if (gameModes.TryGetValue(id, out gameMode) == true)
		{
			return gameMode;
		}
		return null;
	}
	
	public ResourceCollection GetCollectionById(int id)
	{
		ResourceCollection col;
		if (collections.TryGetValue(id, out col) == true)
		{
			return col;
		}
		return null;
	}
	
	public ResourcePattern GetPatternById(int id)
	{
		ResourcePattern pattern;
		if (patterns.TryGetValue(id, out pattern) == true)
		{
			return pattern;
		}
		return null;
	}

	/// <summary>
	/// Looks up by the mode value InitTutorials used as the key, not by a cut scene id.
	/// </summary>
	public ResourceCutScene GetCutSceneByMode(int mode)
	{
		ResourceCutScene cutScene;
		if (cutScenes.TryGetValue(mode, out cutScene) == true)
		{
			return cutScene;
		}
		return null;
	}

	public ResourceDialog GetDialogById(int id)
	{
		ResourceDialog dialog;
		if (dialogs.TryGetValue(id, out dialog) == true)
		{
			return dialog;
		}
		return null;
	}

	public ResourceAnimation GetAnimationById(int id)
	{
		ResourceAnimation animation;
		if (animations.TryGetValue(id, out animation) == true)
		{
			return animation;
		}
		return null;
	}

	/// <summary>
	/// Clears the list and the id map, then reloads the units.
	/// </summary>
	public void UnitClear()
	{
		_lstUnits.Clear();
		_units.Clear();
		InitUnits();
	}
	
	/// <summary>
	/// Returns the live internal list rather than a copy. Changes made through it are seen by later
	/// callers but do not update the id map used by getUnitByID.
	/// </summary>
	public List<ResourceUnit> GetUnits()
	{
		return _lstUnits;
	}

	/// <summary>
	/// Copies the item values into a temporary list, then returns a new list of those with
	/// awesomePack set. Order follows dictionary enumeration, and each call allocates fresh lists.
	/// </summary>
	public List<ResourceItem> GetAwesomePackList()
	{
		List<ResourceItem> hatMarketList = new List<ResourceItem>(items.Values);

		List<ResourceItem> awesomeHatMarketList = new List<ResourceItem>();

		for(int i=0;i < hatMarketList.Count; ++i)
		{
			if(hatMarketList[i].awesomePack == true)
			{
				awesomeHatMarketList.Add(hatMarketList[i]);
			}
		}
		return awesomeHatMarketList;
	}

	/// <summary>
	/// Same filter pattern, keeping items with infiniteSkinPack set.
	/// </summary>
	public List<ResourceItem> GetInfiniteSkinPackList()
	{
		List<ResourceItem> infinitySkinMarketList = new List<ResourceItem>(items.Values);

		List<ResourceItem> infinityskinMarketList = new List<ResourceItem>();

		for(int i=0;i < infinitySkinMarketList.Count; ++i)
		{
			if(infinitySkinMarketList[i].infiniteSkinPack == true)
			{
				infinityskinMarketList.Add(infinitySkinMarketList[i]);
			}
		}
		return infinityskinMarketList;
	}
		
	/// <summary>
	/// Each item's saveDataItemInfo maps a mode to a save type. An item is returned only if it has
	/// an entry for this mode and that entry equals the given type.
	/// </summary>
	public List<ResourceItem> GetSaveDataItemsWithType(int mode, ResourceItem.SaveItemType type)
	{
		List<ResourceItem> everydayDealList = new List<ResourceItem>(items.Values);
		
		List<ResourceItem> limitedTimeList = new List<ResourceItem>();
		
		for(int i=0;i < everydayDealList.Count; ++i)
		{
			if(everydayDealList[i].saveDataItemInfo.ContainsKey(mode) == true)
			{
				if(everydayDealList[i].saveDataItemInfo[mode] == type)
				{
					limitedTimeList.Add(everydayDealList[i]);
				}
			}
		}
		return limitedTimeList;
	}

	/// <summary>
	/// Like GetSaveDataItemsWithType but without the type check: any entry for the mode qualifies.
	/// </summary>
	public List<ResourceItem> GetSaveDataItems(int mode)
	{
		List<ResourceItem> everydayDealList = new List<ResourceItem>(items.Values);
		
		List<ResourceItem> limitedTimeList = new List<ResourceItem>();
		
		for(int i=0;i < everydayDealList.Count; ++i)
		{
			if(everydayDealList[i].saveDataItemInfo.ContainsKey(mode) == true)
			{
				limitedTimeList.Add(everydayDealList[i]);
			}
		}
		return limitedTimeList;
	}
	
	/// <summary>
	/// Starts from the item's default prefab. Only the skin exception type can change it, and only
	/// when masterUnit's resourceUnit equals the exception's skinID. Example: skinID 7 with
	/// masterUnit.resourceUnit 7 returns rideException.prefab; a null masterUnit or a different
	/// unit keeps prefabName. Any other positive exception type also keeps the default.
	/// </summary>
	public string GetRidePrefabName(PlayerUnit masterUnit, ResourceItem resItem)
	{
		string prefabName = resItem.prefabName;
		
		if(resItem.rideException.type > 0)
		{
			if(resItem.rideException.type == (int)ItemRideExceptionType.RIDE_EXCEPTION_SKIN)
			{
				if(masterUnit != null && masterUnit.resourceUnit == resItem.rideException.skinID)
				{
					prefabName = resItem.rideException.prefab;
				}
			}
		}	
		
		return prefabName;
	}	
	
	/// <summary>
	/// Same rule, but it compares against the local player's humanAvatarID instead of a given unit.
	/// With no local player the default prefab is returned.
	/// </summary>
	public string GetRidePrefabName(ResourceItem resItem)
	{
		string prefabName = resItem.prefabName;
		
		if(resItem.rideException.type > 0)
		{
			if(resItem.rideException.type == (int)ItemRideExceptionType.RIDE_EXCEPTION_SKIN)
			{
				MyPlayer selfPlayer = GameManager.Get().myPlayer;
				
				if(selfPlayer != null && selfPlayer.tplayer.@private.humanAvatarID == resItem.rideException.skinID)
				{
					prefabName = resItem.rideException.prefab;
				}
			}
		}
		
		return prefabName;
	}
}
