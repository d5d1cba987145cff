/*
 * Shows ranking lists in a scrolling table and fetches each list from a ranking server. Awake sets
 * up the tab line and opens the first tab when the game has finished its initial load; otherwise
 * it reloads this scene. Each tab handler does the same steps in order: it resets the mode UI,
 * resizes the table, starts the RequestRanking coroutine with a numeric type code, and highlights
 * its tab. RequestRanking caches each parsed JSON array by type code in _dataCache. It then binds
 * rows lazily through a delegate that lays out user, defense, team or clan entries and highlights
 * the player's own entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using lesiam;
using Global;

public class Scene_Ranking_old : Scene_Base
{
	/// <summary>
	/// Exp, Ladder, ClanLadder and Defense hold the type codes 0, 4, 5 and 6 that OnGetRanking0 to
	/// OnGetRanking3 pass to RequestRanking. Defense2 is the threshold that the next and previous
	/// handlers compare against _currentType.
	/// </summary>
	private struct RankType
	{
		public static int Exp = 0;
		public static int Ladder = 4;
		public static int ClanLadder = 5;
		public static int Defense = 6;
		public static int Defense2 = 100;
		public static int Heroes = 110;
	}
	public UIDraggablePanel2 table;
	/// <summary>
	/// Set as soon as RequestRanking starts, before any cache lookup or network wait, so it
	/// reflects the most recently requested type code.
	/// </summary>
	private int _currentType;
	private int _defense2ModeIdx;
	[SerializeField]
	private UILabel _defense2Episode;
	[SerializeField]
	private UILabel _defense2Mode;
	/// <summary>
	/// The value ShowDefense2RankingUI resets _defense2ModeIdx to on every tab switch.
	/// </summary>
	private const int CURRENT_DEFAULT = 941;
	[SerializeField]
	private UnityEngine.GameObject _defense2ModeUI;
	private int _ladderModeIdx;
	[SerializeField]
	private UILabel _ladderRankType;
	[SerializeField]
	private UIPanel _panel;
	[SerializeField]
	private UnityEngine.GameObject _playerLadderTap;
	[SerializeField]
	private UnityEngine.GameObject _clanLadderTap;
	[SerializeField]
	private UnityEngine.GameObject _defense1Tap;
	[SerializeField]
	private UnityEngine.GameObject _storyModeTap;
	[SerializeField]
	private UnityEngine.GameObject _expTap;
	[SerializeField]
	private UIWidget _dragScrollViewWidget;
	[SerializeField]
	private BoxCollider _dragScrollViewCollider;
	[SerializeField]
	private UISprite _longLine;

	public UILabel helpLabel;
	public UISprite[] menuTabs;
	/// <summary>
	/// Keyed by type code and filled only after a successful parse. Nothing in this class clears
	/// it, so reopening a tab reuses the first list fetched for that code.
	/// </summary>
	private Dictionary<int, JSONArray> _dataCache = new Dictionary<int, JSONArray>();

	public override void Awake()
	{
		// When the initial load has not happened, the scene named after this class is loaded again
		// instead of building the UI.
		if (GameManager.Get().isSceneInitLoaded)
		{
			base.Awake();
			ActiveTaps();
			this.OnGetRanking0();
			AndroidManager.ShowBannerAd(true);
			if (GameManager.Get().showSnow)
			{
				this.ShowBackgroundParticle();
			}
		}
		else
		{
			SceneManager.LoadScene(base.GetType().ToString());
		}
	}

	public override void OnBack()
	{
		// A true result means the base class already handled the back action, so the lobby is not
		// loaded.
		if (base.OnBackBase())
		{
			return;
		}
		AwesomeSceneManager.Get().LoadLobby(false);
	}

	/// <summary>
	/// Tab index and type code differ, for example tab 1 requests code 4 and tab 3 requests code 6.
	/// </summary>
	public void OnGetRanking0()
	{
		this.ShowDefense2RankingUI(false);
		this.SetPanelAndTable(false);
		base.StartCoroutine(this.RequestRanking(0));
		this.OnClickTab(0);
	}

	public void OnGetRanking1()
	{
		this.ShowDefense2RankingUI(false);
		this.SetPanelAndTable(false);
		base.StartCoroutine(this.RequestRanking(4));
		this.OnClickTab(1);
	}

	public void OnGetRanking2()
	{
		this.ShowDefense2RankingUI(false);
		this.SetPanelAndTable(false);
		base.StartCoroutine(this.RequestRanking(5));
		this.OnClickTab(2);
	}

	public void OnGetRanking3()
	{
		this.ShowDefense2RankingUI(false);
		this.SetPanelAndTable(false);
		base.StartCoroutine(this.RequestRanking(6));
		this.OnClickTab(3);
	}

	/// <summary>
	/// This tab starts no request and uses the shorter table layout from SetPanelAndTable(true).
	/// </summary>
	public void OnGetRanking4()
	{
		this.ShowDefense2RankingUI(true);
		this.SetPanelAndTable(true);
		this.SetDefense2Label();
		this.RefreshDefense2();
		this.SetSelectMode(true);
		this.OnClickTab(4);
	}

	private void OnClickTab(int index)
	{
		for (int i = 0; i < this.menuTabs.Length; i++)
		{
			// With index 2, tab 2 gets "btn_line1" and every other tab gets "btn_line2".
			this.menuTabs[i].spriteName = ((i != index) ? "btn_line2" : "btn_line1");
		}
	}

	public IEnumerator RequestRanking(int idx)
	{
		this._currentType = idx;
		JSONArray list = null;
		if (this._dataCache.ContainsKey(idx))
		{
			list = this._dataCache[idx];
		}
		else
		{
			// The URL combines the type code with the player's nation short name, so each code is
			// fetched once per nation setting.
			string url = string.Format("http://ranking.example/rank/{0}/{1}", idx, GlobalManager.Get().NationShortName());
			Utility.Log(url);
			WWW www = new WWW(url);
			// The loading alert appears only on the network path; a cache hit shows the list
			// immediately.
			this.loadingAlert = GameManager.Get().showAlert(LocalizerUtility.Localized("loading"), Panel_Alert.ButtonType.NONE, null);
			yield return www;
			this.hideLoadingAlert();
			string text = Encoding.UTF8.GetString(www.bytes);
			// An empty or "fail" response leaves list null and caches nothing, so the next click
			// on that tab retries the request.
			if (!Utility.IsNullOrEmpty(text) && !text.Equals("fail"))
			{
				JSONNode node = JSON.Parse(text);
				list = node.AsArray;
				this._dataCache[idx] = list;
			}
			www.Dispose();
		}
		long myId = GameManager.Get().myPlayer.id;
		long myClanId = GameManager.Get().myPlayer.hasClan ? GameManager.Get().myPlayer.mTClan.id : -1L;
		// The table is cleared even when list is null, so a failed fetch shows an empty table
		// rather than the previous tab's rows.
		this.table.RemoveAll();
		if (list != null)
		{
			// The delegate captures list and idx and runs per item with that item's row index, so
			// rows are formatted only when the table asks for them.
			this.table.Init(list.Count, new UIDraggablePanel2.ChangeIndexDelegate(delegate(UIListItem item, int index)
			{
				JSONClass row = (JSONClass)list[index];
				RankingCell cell = item.Target.GetComponent<RankingCell>();
				// The row's "type" field picks the layout; any value other than "user", "defense"
				// or "team" falls to the clan layout.
				string rowType = (string)row["type"];
				UILabel rankLabel = cell.rank;
				UILabel nameLabel = cell.name;
				UILabel scoreLabel = cell.score;
				UISprite medal = cell.medal;
				UISprite medalBG = cell.medalBG;
				bool isMine = false;
				bool isClan = false;
				if (rowType.CompareTo("user") == 0)
				{
					rankLabel.text = string.Format(LocalizerUtility.Localized("rank_user"), row["rank"].AsInt);
					nameLabel.text = string.Empty + string.Format("Lv.{0} {1}", row["level"].AsInt, (string)row["nick"]);
					// The score text depends on the requested type code rather than the row: code
					// 0 shows experience, and code 4 shows points plus an emblem name.
					if (idx == 0)
					{
						scoreLabel.text = string.Format("{0}", string.Empty + (string)row["exp"]);
					}
					else if (idx == 4 || idx == 8)
					{
						scoreLabel.text = string.Format("{0} {1}", string.Empty + (string)row["point"], Utility.GetNewEmblemName(row["emblem"].AsInt));
					}
					Utility.SetActiveNGUI(medalBG, false);
					medal.atlas = DataManager.get().medalAtlas;
					// The medal value is clamped to 1..100 before it is used as a sprite name, so
					// 0 gives "1" and 250 gives "100".
					medal.spriteName = Math.Min(100, Math.Max(1, row["medal"].AsInt)).ToString();
					medal.MakePixelPerfect();
					medal.width = 18;
					medal.height = 18;
					medal.transform.localScale = Vector3.one * 2f;
					medal.color = Color.white;
					if (row["uid"].AsInt == myId)
					{
						isMine = true;
					}
				}
				else if (rowType.CompareTo("defense") == 0)
				{
					rankLabel.text = string.Format(LocalizerUtility.Localized("rank_defense"), row["rank"].AsInt);
					nameLabel.text = string.Empty + (string)row["nick"];
					scoreLabel.text = string.Format("{0} / {1}", row["wave"].AsInt, Utility.beautyTime2(row["time"].AsFloat));
					medal.atlas = DataManager.get().medalAtlas;
					medal.spriteName = "medal_defense";
					medal.MakePixelPerfect();
					medal.width = 18;
					medal.height = 18;
					medal.transform.localScale = Vector3.one * 2f;
					medal.color = Color.white;
					Utility.SetActiveNGUI(medalBG, false);
				}
				else if (rowType.CompareTo("team") == 0)
				{
					rankLabel.text = string.Format(LocalizerUtility.Localized("rank_team"), row["team_rank"].AsInt);
					nameLabel.text = string.Empty + (string)row["team_name"];
					// The round is shown minus one: stage 3 with round 2 displays "3 <round> 1".
					scoreLabel.text = string.Format("{0} {1} {2}", row["stage"].AsInt, LocalizerUtility.Localized("round"), row["round"].AsInt - 1);
					medal.atlas = DataManager.get().medalAtlas;
					medal.spriteName = "medal_defense";
					medal.MakePixelPerfect();
					medal.width = 18;
					medal.height = 18;
					medal.transform.localScale = Vector3.one * 2f;
					medal.color = Color.white;
					Utility.SetActiveNGUI(medalBG, false);
					// A team row counts as the player's own when any of its four member uids
					// equals the player's id.
					if (row["uid1"].AsInt == myId || row["uid2"].AsInt == myId || row["uid3"].AsInt == myId || row["uid4"].AsInt == myId)
					{
						isMine = true;
					}
				}
				else
				{
					rankLabel.text = string.Format(LocalizerUtility.Localized("rank_clan"), row["clan_rank"].AsInt);
					nameLabel.text = string.Format("{0}", (string)row["clan_name"]);
					scoreLabel.text = string.Format("{0} {1}", string.Empty + (string)row["clan_point"], Utility.GetNewEmblemName(row["emblem"].AsInt));
					medal.atlas = DataManager.get().clanMarkAtlas;
					medal.spriteName = "mark_" + (string)row["mark"];
					medal.width = 32;
					medal.height = 32;
					// The mark colour arrives as a numeric string, is parsed as a long, and is
					// then converted by ColorFrom.
					medal.color = Utility.ColorFrom(long.Parse((string)row["mark_color"]));
					medal.transform.localScale = Vector3.one;
					Utility.SetActiveNGUI(medalBG, true);
					medalBG.atlas = DataManager.get().clanMarkAtlas;
					medalBG.spriteName = "markbg_" + (string)row["mark_bg"];
					medalBG.color = Utility.ColorFrom(long.Parse((string)row["mark_bg_color"]));
					// The background is moved to the mark's position so the two sprites overlap
					// into one clan emblem.
					medalBG.transform.localPosition = medal.transform.localPosition;
					isClan = true;
					if (row["clan_id"].AsInt == myClanId)
					{
						isMine = true;
					}
				}
				cell.focus.SetActive(isMine);
				// The player's own row is yellow, other clan rows are green, and all remaining
				// rows are white; rank text only distinguishes own from other.
				nameLabel.color = isMine ? Color.yellow : (isClan ? Color.green : Color.white);
				rankLabel.color = isMine ? Color.yellow : Color.white;
			}), false);
		}
	}

	private void ShowDefense2RankingUI(bool show)
	{
		this._defense2ModeUI.SetActive(show);
		// Both mode indices reset on every tab switch.
		this._defense2ModeIdx = CURRENT_DEFAULT;
		this._ladderModeIdx = 0;
	}

	public void OnClickNextDefense2Ranking()
	{
		if (this._currentType < Scene_Ranking_old.RankType.Defense2)
		{
			return;
		}
	}

	public void OnClickPreviousDefense2Ranking()
	{
		if (this._currentType < Scene_Ranking_old.RankType.Defense2)
		{
			return;
		}
	}

	/// <summary>
	/// The Defense2 layout is 300 units tall and shifted down 50; the default is 400 tall at the
	/// origin. Both reset clipOffset so any previous scroll position is discarded.
	/// </summary>
	private void SetPanelAndTable(bool defense2)
	{
		if (defense2)
		{
			this._dragScrollViewWidget.height = 300;
			this._dragScrollViewCollider.size = new Vector3(900f, 300f, 1f);
			this._panel.baseClipRegion = new Vector4(0f, 0f, 830f, 300f);
			this._panel.transform.localPosition = new Vector3(0f, -50f, 0f);
			this._dragScrollViewWidget.transform.localPosition = new Vector3(0f, -50f, 0f);
			this._panel.clipOffset = new Vector2(0f, 0f);
		}
		else
		{
			this._dragScrollViewWidget.height = 400;
			this._dragScrollViewCollider.size = new Vector3(900f, 400f, 1f);
			this._panel.baseClipRegion = new Vector4(0f, 0f, 830f, 400f);
			this._panel.transform.localPosition = Vector3.zero;
			this._dragScrollViewWidget.transform.localPosition = Vector3.zero;
			this._panel.clipOffset = new Vector2(0f, 0f);
		}
	}

	private void RefreshDefense2()
	{
	}

	private void SetDefense2Label()
	{
	}

	private void SetSelectMode(bool isDefense2 = true)
	{
	}

	private void SetLadderRankText()
	{
		// A mode index of 0 selects the "ug_cd_carrierrank" text; any other index selects
		// "ko_world_ranking".
		this._ladderRankType.text = LocalizerUtility.L((this._ladderModeIdx != 0) ? "ko_world_ranking" : "ug_cd_carrierrank");
	}

	private void ActiveTaps()
	{
		// The line width starts at 175 and grows by 340 and then 170 while PersonalLadderEnabled
		// is true, so it is 685 when enabled and 175 when not.
		int num = 175;
		if (GameManager.Get().PersonalLadderEnabled)
		{
			num += 340;
		}
		if (GameManager.Get().PersonalLadderEnabled)
		{
			num += 170;
		}
		this._longLine.width = num;
	}
}
