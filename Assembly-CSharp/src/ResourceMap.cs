/*
 * Builds a map resource from one XML element, reading its id attribute and child elements into
 * public fields. Name and description are localized, and the effect timings are chosen by the
 * current nation.
 */
using System.Xml;
using UnityEngine;

public class ResourceMap : ResourceBase {
	public class Difficulty {
		public const int Easy = 1;
		public const int Normal = 5;
		public const int Hard = 9;
	}

	public string tag;
	public string fileName;
	public int theme;
	public string desc;
	public int introEffectID;
	public float introEffectTime;
	public int outroEffectID;
	public float outroEffectTime;
	public int hardModeID;
	public int normalModeID;
	public int episode;
	public int df2Difficulty;
	public string startMusic;
	public string defaultMusic;
	public string nearZombieMusic;
	public bool disableSingleMenu;
	public bool isRunningMap;
	public bool cannotSurvive;
	public float time;

	public ResourceMap(int id) : base(id) {
	}

	public static ResourceMap LoadFrom(XmlNode n) {
		ResourceMap result = new ResourceMap(int.Parse(n.Attributes["id"].InnerText));

		result.tag = Utility.GetChildText(n, "tag");
		// fileName is read with SelectSingleNode directly, so a missing element gives a null node
		// and throws NullReferenceException; name below works the same way.
		result.fileName = n.SelectSingleNode("fileName").InnerText;
		// A missing theme element leaves 0; a present one must parse as an integer or int.Parse
		// throws.
		result.theme = (n.SelectSingleNode("theme") == null) ? 0 : int.Parse(n.SelectSingleNode("theme").InnerText);
		result.desc = Utility.GetChildText(n, "desc");
		// Localization runs only when a description text came back, so a null desc stays null.
		if (result.desc != null) {
			result.desc = LocalizerUtility.Localized(result.desc);
		}
		result.name = LocalizerUtility.Localized(n.SelectSingleNode("name").InnerText);

		result.startMusic = Utility.GetChildText(n, "start_music");
		result.defaultMusic = Utility.GetChildText(n, "default_music");
		result.nearZombieMusic = Utility.GetChildText(n, "near_zombie_music");
		result.disableSingleMenu = Utility.GetChildBoolean(n, "disable_single_menu", false);

		// The time keys depend on the nation, e.g. a short name "xx" yields child elements
		// effect_in_sec_XX and effect_out_sec_XX.
		string nationString = Global.GlobalUtility.ShortName(Global.GlobalManager.Get().nation).ToUpper();
		string introEffectTimeAttr = string.Format("effect_in_sec_{0}", nationString);
		string outroEffectTimeAttr = string.Format("effect_out_sec_{0}", nationString);

		// IDs, times, modes, episode and difficulty all pass -1 as the default argument.
		result.introEffectID = Utility.GetChildInt(n, "effect_in_id", -1);
		result.outroEffectID = Utility.GetChildInt(n, "effect_out_id", -1);
		result.introEffectTime = Utility.GetChildFloat(n, introEffectTimeAttr, -1);
		result.outroEffectTime = Utility.GetChildFloat(n, outroEffectTimeAttr, -1);

		result.hardModeID = Utility.GetChildInt(n, "hard_mode_id", -1);
		result.normalModeID = Utility.GetChildInt(n, "normal_mode_id", -1);
		result.episode = Utility.GetChildInt(n, "episode", -1);
		result.df2Difficulty = Utility.GetChildInt(n, "df2_difficulty", -1);
		result.isRunningMap = Utility.GetChildBoolean(n, "is_running_map", false);
		result.cannotSurvive = Utility.GetChildBoolean(n, "cannot_survive", false);

		result.time = Utility.GetChildFloat(n, "time", -1);
		return result;
	}

	public string GetEpisodeName() {
		return StoryModeConstants.GetEpisodeName(id, episode);
	}

	/// <summary>
	/// Ids 100 through 199 count as waiting fields: 150 gives true, 200 gives false.
	/// </summary>
	public bool IsWaitingField() {
		return id >= 100 && id < 200;
	}
}
