/*
 * Loads an emblem (title) from XML with its name, description, image, acquisition missions and
 * flags. An Exclude node matching the current nation turns the entry into the shared void emblem.
 * A void emblem takes the Emblem_Void_Name text and a blank image and description instead of
 * reading them from the node. Missions are built from each Mission node's AssetType and Value
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class ResourceEmblem : ResourceBase 
{
	public string name;				// 칭호명
	public string desc;				// 칭호 설명
	public string imageName;		// 대표 카드 이름
	public List<Mission> missions = new List<Mission>();	// 칭호 획득 조건
	/// <summary>
	/// When ChallengeIndex is absent, LoadFrom passes -1 as the fallback, so this 0 initializer
	/// does not survive loading.
	/// </summary>
	public int challengeIndex = 0;	// 모토 칭호일 경우 칭호 팝업창에 출력되는 챌린지 인덱스
	public bool isVoidEmblem = false;	// 칭호가 장착되지 않았을 때 표시되는 빈 모토 용도인지
	public bool isGettable = false; // 게임에서 획득 및 장착 가능한 칭호인지

	public ResourceEmblem(int id) : base(id) {}

	public static ResourceEmblem LoadFrom(XmlNode n)
	{
		int id = System.Int32.Parse(n.Attributes["ID"].InnerText);
		var newData = new ResourceEmblem(id);

		newData.isVoidEmblem = Utility.GetChildBoolean(n, "VoidEmblem", false);

		XmlNodeList nodeList;

		nodeList = n.SelectNodes("Exclude");

		Global.Nations nation = Global.GlobalManager.Get().nation;
		Global.Nations targetNation = Global.Nations.NONE;

		// Exclusion can only turn isVoidEmblem on. A node whose VoidEmblem is true stays void
		// whatever the nation.
		if (nodeList != null && nodeList.Count != 0) {
			for (int i = 0; i < nodeList.Count; ++i) {
				targetNation = Global.GlobalUtility.ShortNameToNation (nodeList[i].InnerText);
				if (nation == targetNation) {
					// 이 칭호가 나와서는 안되는 국가
					newData.isVoidEmblem = true;
					break;
				}
			}
		}

		newData.challengeIndex = Utility.GetChildInt(n, "ChallengeIndex", -1);

		newData.isGettable = Utility.GetChildBoolean(n, "Gettable", false);

		nodeList = n.SelectNodes("Mission");
		if (nodeList != null) {
			for (int i = 0; i < nodeList.Count; ++i) {
				// Missions are read even for void emblems.
				newData.missions.Add (new Mission(Utility.GetAttributeText(nodeList[i], "AssetType"), Utility.GetAttributeText(nodeList[i], "Value")));
			}
		}

		// 공용 빈 모토 예외처리
		if (newData.isVoidEmblem) {
			newData.name = LocalizerUtility.Localized("Emblem_Void_Name");
			newData.imageName = "";
			newData.desc = LocalizerUtility.Localized("");
		} else {
			// Name, Image and Desc are required for non-void emblems, and a missing one throws
			// NullReferenceException. Void emblems never read them.
			newData.name = LocalizerUtility.Localized(n.SelectSingleNode("Name").InnerText);
			newData.imageName = n.SelectSingleNode("Image").InnerText;
			newData.desc = LocalizerUtility.Localized (n.SelectSingleNode("Desc").InnerText);
		}

		return newData;
	}

	public class Mission
	{
		public class Type
		{
			public const int Level = 100;
		}

		public int type;
		public string value;

		/// <summary>
		/// Only "Level", compared case-sensitively, sets a type; other strings leave type at 0, and
		/// a null type throws.
		/// </summary>
		public Mission(string type, string value)
		{
			if (type.Equals("Level"))
				this.type = Type.Level;

			this.value = value;
		}
	}
}
