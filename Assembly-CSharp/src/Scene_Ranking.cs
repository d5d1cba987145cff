/*
 * Shows the ranking scene: a top menu picks a board (level, personal ladder, clan ladder, two
 * story modes, single story, event), and each pick rebuilds the screen from scratch. Control goes
 * from a tab click through Refresh, which resets the UI in ClearUI and sends the menu to its
 * Refresh method. That method moves the scroll area to fit a header row, builds a country-specific
 * URL and fetches the JSON through the GetRanking coroutine. A callback parses the array and adds
 * one prefab cell per entry to the shared layout. The player's own record rows are built once in
 * Awake from the logged-in player data and are reused on each refresh.
 */
using lesiam;
using SimpleJSON;
using Global;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Scene_Ranking : Scene_Base
{
    #region Enums

    /// <summary>
    /// Numbered 0, 1 and 2. The shown code compares the ladder state as a raw int, not through this
    /// enum.
    /// </summary>
    public enum LadderState
    {
        CLOSED,
        OPEN,
        CLOSED_NOT_INITED,
    }

    /// <summary>
    /// The order must match the tab indices of _menuTabManager, because OnClickMenu casts the
    /// clicked index straight to Menu.
    /// </summary>
    public enum Menu
    {
        LEVEL,
        PERSONAL_LADDER,
        CLAN_LADDER,
        DEFENSE2,
        HEROES,
        SINGLE_STORY,
        EVENT,
    }

    /// <summary>
    /// Values are tab indices of _personalLadderTabManager. RefreshPersonalLadder compares them
    /// with _currentTab.
    /// </summary>
    public enum PersonalLadderTab
    {
        RANKING,
        LADDER_INFO,
    }

    public enum Defense2Tab
    {
        EP1,
        EP2,
        EP3,
    }

    /// <summary>
    /// Numeric codes that fill the second placeholder of the ranking URL formats. DEFENSE2 and
    /// HEROES are not passed directly; the story mode menus pass the resolved _currentStoryMode id
    /// instead.
    /// </summary>
    public enum RankingType
    {
        LEVEL = 0,
        PERSONAL_LADDER = 4,
        CLAN_LADDER = 5,
        DEFENSE = 6,
        DEFENSE2 = 100,
        HEROES = 110,
        SINGLE_STORY = 10000,
        EVENT = 20000,
    }

    #endregion

    /// <summary>
    /// Lets a caller of RefreshJson see the whole parsed list before any cells are created from it,
    /// as RefreshEvent does to find the player's own rank.
    /// </summary>
    private delegate void JsonCallback<T>(List<T> lst);

    private const string SCENE_RANKING = "Scene_Ranking";
    private const string STORYMODE_EPISODE = "StoryModeEp";

    /// <summary>
    /// Set in Awake only after the init-scene check passes, so Get returns null before that or when
    /// Awake redirected to Scene_Init.
    /// </summary>
    private static Scene_Ranking _singleton;

    [SerializeField] private Topbar _topbar;

    // menu
    [SerializeField] private TabManager _menuTabManager;

    // sub menus
    [SerializeField] private TabManager _personalLadderTabManager;
    /// <summary>
    /// Shared by the DEFENSE2 and HEROES menus. Its buttons carry story mode ids as their resource,
    /// which SetCurrentStoryMode reads.
    /// </summary>
    [SerializeField] private TabManager _storyModeTabManager;
    [SerializeField] private RectTransform _storyModeTabManagerRectTransform;
    /// <summary>
    /// Difficulty toggle: index 0 is the default after a menu or tab change, and the index is
    /// compared with DifficultyMode.HARD.
    /// </summary>
    [SerializeField] private TabManager _storyModeDifficulty;
    [SerializeField] private RectTransform _storyModeDifficultyRectTransform;

    // menus
    [SerializeField] private GameObject _personalLadderMenu;
    [SerializeField] private GameObject _clanLadderMenu;
    [SerializeField] private GameObject _defense2Menu;
    [SerializeField] private GameObject _heroesMenu;
    [SerializeField] private GameObject _singleStoryMenu;
    [SerializeField] private GameObject _eventMenu;

    // my record
    [SerializeField] private RankingCellLevel _rankingCellLevelMyRecord;
    [SerializeField] private RankingCellPersonalLadder _rankingCellPersonalLadderMyRecord;
    [SerializeField] private RankingCellClanLadder _rankingCellClanLadderMyRecord;

    // records
    [SerializeField] private RankingCellStoryMode _rankingCellStoryModeRanker;
    [SerializeField] private RankingCellSingleStoryMode _rankingCellSingleStoryModeRanker;

    // event record
    [SerializeField] private RankingCellEvent _rankingCellEventMyRecord;

    // records scroll rect
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private RectTransform _scrollRectRectTransform;
    [SerializeField] private FreeWidthGridLayout _layout;

    // prefabs
    [SerializeField] private RankingCellLevel _rankingCellLevelPrefab;
    [SerializeField] private RankingCellPersonalLadder _rankingCellPersonalLadderPrefab;
    [SerializeField] private RankingCellClanLadder _rankingCellClanLadderPrefab;
    [SerializeField] private RankingCellStoryMode _rankingCellStoryModePrefab;
    [SerializeField] private RankingCellSingleStoryMode _rankingCellSingleStoryModePrefab;
    [SerializeField] private RankingCellEvent _rankingCellEventPrefab;
    [SerializeField] private Text _rankingCellPersonalLadderDescPrefab;

    // ladder desc
    [SerializeField] private Text _clanLadderDesc;

    // ladder info
    [SerializeField] private Text _ladderInfoDesc;

    [SerializeField]
    private GameObject _ladderInfoBackground;

    [SerializeField]
    private Image _ladderInfo;

    // ladder closed
    [SerializeField] private Text _ladderClosed;

    /// <summary>
    /// -1 means no tab is chosen yet, so whatever tab is clicked first always differs and is never
    /// swallowed by the equality check in OnClickTab.
    /// </summary>
    private int _currentTab = -1;
    /// <summary>
    /// Story mode id used in the URL. It stays -1 when SetCurrentStoryMode cannot resolve a mode.
    /// </summary>
    private int _currentStoryMode = -1;
    private int _currentStoryModeDifficulty = -1;

    /// <summary>
    /// Decides which Refresh branch runs. It is changed only by Start and OnClickMenu.
    /// </summary>
    private Menu _currentMenu;
    private LevelRanking _myLevelRanking;
    private PersonalLadderRanking _myPersonalLadderRanking;
    private ClanLadderRanking _myClanLadderRanking;
    private EventRanking _myEventRanking;

    public static Scene_Ranking Get()
    {
        return _singleton;
    }

    /// <summary>
    /// Tab manager for the active menu: personal ladder or DEFENSE2, and null for every other menu,
    /// HEROES included, even though HEROES also uses _storyModeTabManager.
    /// </summary>
    private TabManager currentTabManager
    {
        get
        {
            if (_currentMenu == Menu.PERSONAL_LADDER)
            {
                return _personalLadderTabManager;
            }
            else if (_currentMenu == Menu.DEFENSE2)
            {
                return _storyModeTabManager;
            }

            return null;
        }
    }

    /// <summary>
    /// Raw ladder state from the login result. The personal ranking and clan ladder show when it is
    /// nonzero; ladder info shows only when it is exactly 1.
    /// </summary>
    private int openLadderState
    {
        get
        {
            return GameManager.Get().loginResult.openLadderState;
        }
    }

    private void Awake()
    {
        // Without the init scene the managers used below have no data. The method returns before
        // base.Awake, so nothing else here runs.
        if (!GameManager.Get().isSceneInitLoaded)
        {
            SceneManager.LoadScene("Scene_Init");
            return;
        }

        base.Awake();
        _singleton = this;

        AndroidManager.ShowBannerAd(true);

        if (GameManager.Get().showSnow)
        {
            ShowBackgroundParticle();
        }

        InitTabManagers();

        _topbar.SetSceneName(LocalizerUtility.Localized("Ladder"));

        // Each menu button shows only when its feature is enabled, so a hidden menu can never be
        // clicked into.
        _personalLadderMenu.SetActive(GameManager.Get().PersonalLadderEnabled);
        _clanLadderMenu.SetActive(GameManager.Get().ClanLadderEnabled);
        _defense2Menu.SetActive(GameManager.Get().Defense2Enabled);
        _heroesMenu.SetActive(GameManager.Get().HeroesEnabled);
        _singleStoryMenu.SetActive(GameManager.Get().SingleStoryEnabled);
        _eventMenu.SetActive(GameManager.Get().EventRankingEnabled);

        // InitMyRanking already builds the level record; the next call builds it again from the
        // same player data.
        InitMyRanking();
        InitMyLevelRanking();
    }

    private void Start()
    {
        // _currentMenu is set to LEVEL before the tab is clicked, so any OnClickMenu call the
        // click triggers returns early, and the explicit Refresh performs the first load.
        _currentMenu = Menu.LEVEL;
        _currentTab = -1;
        _menuTabManager.OnClick((int)Menu.LEVEL, true);
        Refresh();
    }

    private void InitTabManagers()
    {
        // Both sub-tab managers share OnClickTab, so _currentTab holds an index whose meaning
        // depends on the current menu.
        _menuTabManager.Init(OnClickMenu);
        _storyModeTabManager.Init(OnClickTab);
        _personalLadderTabManager.Init(OnClickTab);
        _storyModeDifficulty.Init(OnToggleDifficulty);
    }

    /// <summary>
    /// Clicking the menu already shown does nothing. Otherwise the sub-tab is reset to -1 and
    /// Refresh runs with menuChanged set, so the sub-menu picks its own default tab.
    /// </summary>
    public void OnClickMenu(int idx)
    {
        if ((int)_currentMenu == idx)
        {
            return;
        }

        _currentMenu = (Menu)idx;
        _currentTab = -1;
        Refresh(true);
    }

    /// <summary>
    /// Refresh runs with tabChanged set. For story modes this resets the difficulty to its first
    /// entry.
    /// </summary>
    public void OnClickTab(int idx)
    {
        if (_currentTab == idx)
        {
            return;
        }

        _currentTab = idx;
        Refresh(false, true);
    }

    /// <summary>
    /// Changing difficulty refreshes with both flags false, so the current tab and difficulty stay
    /// as they are and only the mode id and list change.
    /// </summary>
    public void OnToggleDifficulty(int idx)
    {
        if (_currentStoryModeDifficulty == idx)
        {
            return;
        }

        _currentStoryModeDifficulty = idx;
        Refresh();
    }

    /// <summary>
    /// ClearUI always runs first, so each branch starts from the same base: my-record rows hidden,
    /// descriptions hidden, scroll rect shown at the top. A branch only turns on what it needs.
    /// </summary>
    public void Refresh(bool menuChanged = false, bool tabChanged = false)
    {
        ClearUI();

        if (_currentMenu == Menu.LEVEL)
        {
            RefreshLevel();
        }
        else if (_currentMenu == Menu.PERSONAL_LADDER)
        {
            RefreshPersonalLadder(menuChanged, tabChanged);
        }
        else if (_currentMenu == Menu.CLAN_LADDER)
        {
            RefreshClanLadder();
        }
        else if (_currentMenu == Menu.DEFENSE2)
        {
            RefreshStoryMode(StoryModeConstants.Mode.DEFENSE2, menuChanged, tabChanged);
        }
        else if (_currentMenu == Menu.HEROES)
        {
            RefreshStoryMode(StoryModeConstants.Mode.HEROES, menuChanged, tabChanged);
        }
        else if (_currentMenu == Menu.SINGLE_STORY)
        {
            // The single story menu is always drawn for the OLIVIA_EP1 episode.
            RefreshSingleStoryMode(ModeManager39.Episode.OLIVIA_EP1, menuChanged, tabChanged);
        }
        else if (_currentMenu == Menu.EVENT)
        {
            RefreshEvent();
        }
    }

    private void RefreshLevel()
    {
        Utility.SetActive(_rankingCellLevelMyRecord, true);
        _rankingCellLevelMyRecord.Initialize(_myLevelRanking);

        // A more negative offsetMax.y moves the scroll rect's top edge further down, leaving room
        // above the list for the my-record row; -125 fits the level record.
        _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -125f);

        // The nation short name fills both the first and third placeholders; the ranking type code
        // fills the second.
        var url = string.Format(Constants.COUNTRY_PLAYERS_WEBSITE_JSON, GlobalManager.Get().NationShortName(), (int)RankingType.LEVEL, GlobalManager.Get().NationShortName());
        RefreshJson<LevelRanking, RankingCellLevel>(url, _rankingCellLevelPrefab.rectTransform);
    }

    private void RefreshPersonalLadder(bool menuChanged = false, bool tabChanged = false)
    {
        // On entering this menu the RANKING tab is selected visually and in _currentTab, so the
        // branch below always shows the ranking first.
        if (menuChanged)
        {
            _personalLadderTabManager.OnClick((int)PersonalLadderTab.RANKING, false);
            _currentTab = (int)PersonalLadderTab.RANKING;
        }

        Utility.SetActive(_personalLadderTabManager, true);

        if (_currentTab == (int)PersonalLadderTab.RANKING)
        {
            // In RANKING any nonzero state shows the list, while LADDER_INFO below needs exactly
            // 1. With state 2, for example, the ranking shows but the info tab shows the closed
            // message.
            if (openLadderState != 0)
            {
                RefreshPersonalLadderRanking();
            }
            else
            {
                RefreshLadderClosed();
            }
        }
        else
        {
            if (openLadderState == 1)
            {
                RefreshPersonalLadderInfo();
            }
            else
            {
                RefreshLadderClosed();
            }
        }
    }

    /// <summary>
    /// Only the scroll rect is hidden and the layout is not cleared, so rows from an earlier fetch
    /// stay in it, out of sight, until the next fetch clears it.
    /// </summary>
    private void RefreshLadderClosed()
    {
        Utility.SetActive(_scrollRect, false);

        Utility.SetActive(_ladderClosed, true);
    }

    private void RefreshPersonalLadderRanking()
    {
        Utility.SetActive(_rankingCellPersonalLadderMyRecord, true);
        _rankingCellPersonalLadderMyRecord.Initialize(_myPersonalLadderRanking);

        // -175 gives the taller room needed for the tab bar together with the personal ladder
        // my-record row.
        _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -175f);

        var url = string.Format(Constants.COUNTRY_PLAYERS_WEBSITE_JSON, GlobalManager.Get().NationShortName(), (int)RankingType.PERSONAL_LADDER, GlobalManager.Get().NationShortName());
        RefreshJson<PersonalLadderRanking, RankingCellPersonalLadder>(url, _rankingCellPersonalLadderPrefab.rectTransform);
    }

    private void RefreshPersonalLadderInfo()
    {
        Utility.SetActive(_scrollRect, false);

        Utility.SetActive(_ladderInfoDesc, true);

        // The ladder info image is loaded as a global asset. When it is not found only the
        // background is hidden, and the description text from this method stays visible.
        Sprite ladderInfoSprite = Utility.LoadResource(GlobalUtility.GlobalAssetFullName(Constants.LADDER_INFO), typeof(Sprite), true) as Sprite;
        if (ladderInfoSprite != null)
        {
            _ladderInfo.sprite = ladderInfoSprite;
            _ladderInfo.SetNativeSize();
            // Scaling after SetNativeSize keeps the image at 90% of its native pixel size.
            _ladderInfo.transform.localScale = new Vector2(0.9f, 0.9f);
            _ladderInfoBackground.SetActive(true);
        }
        else
        {
            _ladderInfoBackground.SetActive(false);
        }
    }

    private void RefreshClanLadder()
    {
        if (openLadderState != 0)
        {
            Utility.SetActive(_clanLadderDesc, true);

            // A player without a clan has no record, so the list starts higher (-125) than when
            // the clan row is shown (-160).
            if (_myClanLadderRanking == null)
            {
                _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -125f);

                Utility.SetActive(_rankingCellClanLadderMyRecord, false);
            }
            else
            {
                Utility.SetActive(_rankingCellClanLadderMyRecord, true);
                _rankingCellClanLadderMyRecord.Initialize(_myClanLadderRanking);

                _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -160f);
            }

            var url = string.Format(Constants.COUNTRY_CLANS_WEBSITE_JSON, GlobalManager.Get().NationShortName(), (int)RankingType.CLAN_LADDER, GlobalManager.Get().NationShortName());
            RefreshJson<ClanLadderRanking, RankingCellClanLadder>(url, _rankingCellClanLadderPrefab.rectTransform);
        }
        else
        {
            RefreshLadderClosed();
        }
    }

    private void RefreshStoryMode(StoryModeConstants.Mode mode, bool menuChanged, bool tabChanged)
    {
        // A new menu or tab starts on difficulty index 0. This must happen before
        // SetCurrentStoryMode, which reads the difficulty to choose the hard id.
        if (menuChanged || tabChanged)
        {
            _storyModeDifficulty.OnClick(0, false);
            _currentStoryModeDifficulty = 0;
        }

        var hasTab = HasTab(mode);
        Utility.SetActive(_storyModeTabManager, hasTab);

        // Tab buttons are rebuilt only on entering the menu; changes of tab or difficulty keep the
        // existing buttons.
        if (menuChanged && hasTab)
        {
            RefreshStoryModeTabManager(mode);
        }

        SetCurrentStoryMode(mode);

        // Asked after the id is resolved, so the answer matches the mode that is actually fetched.
        var isHardAvailable = StoryModeConstants.IsHardModeAvailable(_currentStoryMode);
        _storyModeDifficultyRectTransform.gameObject.SetActive(isHardAvailable);

        // Four layouts: tabs and hard toggle give -175 with the toggle at y -153; tabs only give
        // -140; the toggle only gives -115 with the toggle at y -90; neither gives -79.
        if (hasTab)
        {
            if (isHardAvailable)
            {
                _storyModeDifficultyRectTransform.anchoredPosition = new Vector3(-470, -153);

                _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -175);
            }
            else
            {
                _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -140);
            }
        }
        else
        {
            if (isHardAvailable)
            {
                _storyModeDifficultyRectTransform.anchoredPosition = new Vector3(-470, -90);

                _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -115);
            }
            else
            {
                _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -79);
            }
        }

        // Unlike the other menus, the second placeholder is the resolved story mode id, which can
        // be -1 when none was found.
        var url = string.Format(Constants.COUNTRY_PLAYERS_WEBSITE_JSON, GlobalManager.Get().NationShortName(), _currentStoryMode, GlobalManager.Get().NationShortName());

        // With Redis ranking on, last month's winner row is fetched first and placed above the
        // list.
        if (!GameManager.Get().RedisRankingEnabled)
        {
            RefreshJson<StoryModeRanking, RankingCellStoryMode>(url, _rankingCellStoryModePrefab.rectTransform);
        }
        else
        {
            RefreshJsonWithLastMonthWinner<StoryModeRanking, RankingCellStoryMode>(url, _rankingCellStoryModePrefab.rectTransform, _rankingCellStoryModeRanker.rectTransform);
        }
    }

    /// <summary>
    /// With one available mode its id is used directly. With several, the id comes from the
    /// selected tab's resource, and -1 if no tab is selected. The hard difficulty then maps the
    /// normal id to its hard counterpart.
    /// </summary>
    private void SetCurrentStoryMode(StoryModeConstants.Mode mode)
    {
        List<int> list = null;
        if (mode == StoryModeConstants.Mode.DEFENSE2)
        {
            list = StoryModeConstants.availableDF2Normal;
        }
        else if (mode == StoryModeConstants.Mode.HEROES)
        {
            list = StoryModeConstants.availableHeroesNormal;
        }

        if (list == null)
        {
            _currentStoryMode = -1;
            return;
        }

        var count = list.Count;
        if (count <= 0)
        {
            _currentStoryMode = -1;
            return;
        }

        if (count == 1)
        {
            _currentStoryMode = list[0];
        }
        else
        {
            var tab = _storyModeTabManager.selected;
            if (tab == null)
            {
                _currentStoryMode = -1;
                return;
            }

            // The resource is the value stored by RefreshStoryModeTabManager, which is an entry of
            // the same available list.
            _currentStoryMode = (int)tab.resource;
        }

        if (_currentStoryModeDifficulty == (int)DifficultyMode.HARD)
        {
            _currentStoryMode = StoryModeConstants.EasyNormalToHard(_currentStoryMode);
        }
    }

    /// <summary>
    /// Returns false for every episode, so the single story menu always takes the layout without
    /// tabs.
    /// </summary>
    private bool HasTab(ModeManager39.Episode episode)
    {
        return false;
    }

    /// <summary>
    /// Tabs show only when more than one mode is available: with 0 or a null list the answer is
    /// false (0 is logged), with 1 it is false, and with 2 or more it is true.
    /// </summary>
    private bool HasTab(StoryModeConstants.Mode mode)
    {
        List<int> list = null;
        if (mode == StoryModeConstants.Mode.DEFENSE2)
        {
            list = StoryModeConstants.availableDF2Normal;
        }
        else if (mode == StoryModeConstants.Mode.HEROES)
        {
            list = StoryModeConstants.availableHeroesNormal;
        }

        if (list == null)
            return false;

        var count = list.Count;
        if (count <= 0)
        {
            Utility.Log("Scene_Ranking.HasTab count=" + count);
            return false;
        }

        return count != 1;
    }

    /// <summary>
    /// Builds one button per available mode, labelled with a localized format and a 1-based index.
    /// The second entry, for example, gets the number 2, and its resource is the mode id that
    /// SetCurrentStoryMode later reads.
    /// </summary>
    private void RefreshStoryModeTabManager(StoryModeConstants.Mode mode)
    {
        List<TabComponentData> dataList = new List<TabComponentData>();

        if (mode == StoryModeConstants.Mode.HEROES)
        {
            var hero = StoryModeConstants.availableHeroesNormal;
            // With a null list the method returns before AddButtons, so the buttons from before
            // stay in place.
            if (hero == null)
                return;

            for (int i = 0; i < hero.Count; i++)
            {
                var val = hero[i];
                dataList.Add(new TabComponentData(string.Format(LocalizerUtility.Localized("Layout.Heroes"), i + 1), val));
            }
        }
        else if (mode == StoryModeConstants.Mode.DEFENSE2)
        {
            var df2 = StoryModeConstants.availableDF2Normal;
            if (df2 == null)
                return;

            for (int i = 0; i < df2.Count; i++)
            {
                var val = df2[i];
                dataList.Add(new TabComponentData(string.Format(LocalizerUtility.Localized("Layout.NDefense2"), i + 1), val));
            }
        }

        _storyModeTabManager.AddButtons(dataList);
    }

    private void RefreshSingleStoryModeTabManager(ModeManager39.Episode episode)
    {
    }

    private void RefreshSingleStoryMode(ModeManager39.Episode episode, bool menuChanged, bool tabChanged)
    {
        // Since HasTab for an episode is false, the offset is -79 and the tab manager stays
        // hidden.
        var hasTab = HasTab(episode);
        if (!hasTab)
        {
            _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -79f);
        }
        else
        {
            _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -140f);
        }
        Utility.SetActive(_storyModeTabManager, hasTab);

        if (menuChanged && hasTab)
        {
            RefreshSingleStoryModeTabManager(episode);
        }

        var url = string.Format(Constants.COUNTRY_PLAYERS_WEBSITE_JSON, GlobalManager.Get().NationShortName(), (int)RankingType.SINGLE_STORY, GlobalManager.Get().NationShortName());

        // Always fetched with the last month winner, whatever RedisRankingEnabled is.
        RefreshJsonWithLastMonthWinner<SingleStoryModeRanking, RankingCellSingleStoryMode>(url, _rankingCellSingleStoryModePrefab.rectTransform, _rankingCellSingleStoryModeRanker.rectTransform);
    }

    private void RefreshEvent()
    {
        _scrollRectRectTransform.offsetMax = new Vector2(_scrollRectRectTransform.offsetMax.x, -125f);

        var url = string.Format(Constants.COUNTRY_PLAYERS_WEBSITE_JSON, GlobalManager.Get().NationShortName(), (int)RankingType.EVENT, GlobalManager.Get().NationShortName());
        // The fourth argument (clear) is true, so the layout is cleared before the fetch. The
        // callback gets the whole list before the cells are built.
        RefreshJson<EventRanking, RankingCellEvent>(url, _rankingCellEventPrefab.rectTransform, true, true, (List<EventRanking> lst) =>
        {
            // The list is searched for the player's id. On the first match the my-record row is
            // shown with the rank from the server; with no match it stays hidden, as ClearUI left
            // it.
            var playerId = (int)GameManager.Get().myPlayer.id;
            for (int i = 0; i < lst.Count; ++i)
            {
                var ranking = lst[i];
                if (ranking.player_id == playerId)
                {
                    Utility.SetActive(_rankingCellEventMyRecord, true);

                    _myEventRanking.rank = ranking.rank;
                    _rankingCellEventMyRecord.Initialize(_myEventRanking);

                    break;
                }
            }
        });
    }

    /// <summary>
    /// Resets only visibility and scroll position. Rows in _layout are removed by Clear, which the
    /// fetch methods call.
    /// </summary>
    private void ClearUI()
    {
        DeactiveTabs();

        Utility.SetActive(_rankingCellLevelMyRecord, false);
        Utility.SetActive(_rankingCellPersonalLadderMyRecord, false);
        Utility.SetActive(_rankingCellClanLadderMyRecord, false);
        Utility.SetActive(_rankingCellEventMyRecord, false);
        Utility.SetActive(_clanLadderDesc, false);
        Utility.SetActive(_ladderInfoDesc, false);
        _ladderInfoBackground.SetActive(false);
        _storyModeDifficultyRectTransform.gameObject.SetActive(false);

        Utility.SetActive(_scrollRect, true);
        // 1 is the top of a vertical ScrollRect, so each menu opens scrolled to the top.
        _scrollRect.verticalNormalizedPosition = 1;

        Utility.SetActive(_ladderClosed, false);
    }

    private void DeactiveTabs()
    {
        Utility.SetActive(_storyModeTabManager, false);
        Utility.SetActive(_personalLadderTabManager, false);
    }

    /// <summary>
    /// Fetches url + "player" + id. The first element of the returned array becomes the record, or
    /// a default T when the array is empty. It initializes myValue when it is an S, then loads the
    /// full list without clearing again, so the loading popup shown here stays until that list
    /// arrives.
    /// </summary>
    private void RefreshJsonWithMyValue<T, S>(string url, RectTransform prefab, RankingCellBase myValue)
        where T : RankingBase, new()
        where S : RankingCellBase
    {
        System.Action<string> a = (string json) =>
        {
            if (Utility.IsNullOrEmpty(json))
            {
                // A failed or empty response still loads the main list. showLoading is false
                // because the popup is already open, and clear is true.
                RefreshJson<T, S>(url, prefab, false, true);
                return;
            }

            var kVJson = SimpleJSON.JSON.Parse(json);

            var data = new T();
            if (!json.ToLower().Equals("null") && kVJson != null && kVJson.Count > 0)
            {
                var ranker = kVJson.AsArray;
                if (ranker != null && ranker.Count > 0)
                {
                    var jsonString = ranker[0].ToString();
                    data = JsonUtility.FromJson<T>(jsonString);
                }
            }

            var myRecord = myValue as S;
            if (myRecord != null)
            {
                myRecord.Initialize(data);
            }

            RefreshJson<T, S>(url, prefab, false, true);
        };

        var playerUrl = url + "player" + GameManager.Get().myPlayer.id;
        Utility.Log("RefreshJsonWithMyValue url: " + playerUrl);

        Clear();

        Popup_Loading.Show();
        StartCoroutine(GetRanking(playerUrl, a));
    }

    /// <summary>
    /// Fetches url + "month_winner". On success one winner row built from the ranker prefab is
    /// added first, and the main list is then appended without clearing, so the winner stays on
    /// top. Every failure path falls back to a plain list load that clears the layout. The loading
    /// popup is closed only by RefreshJson's callback.
    /// </summary>
    private void RefreshJsonWithLastMonthWinner<T, S>(string url, RectTransform prefab, RectTransform ranker)
        where T : RankingBase
        where S : RankingCellBase
    {
        System.Action<string> callback = (string json) =>
        {
            if (Utility.IsNullOrEmpty(json))
            {
                RefreshJson<T, S>(url, prefab, false, true);
                return;
            }

            // A body of the literal text null, in any case, counts as no winner.
            if (json.ToLower().Equals("null"))
            {
                RefreshJson<T, S>(url, prefab, false, true);
                return;
            }

            var kVJson = SimpleJSON.JSON.Parse(json);
            if (kVJson == null || kVJson.Count <= 0)
            {
                RefreshJson<T, S>(url, prefab, false, true);
                return;
            }

            var winner = kVJson.AsArray;
            if (winner == null || winner.Count <= 0)
            {
                RefreshJson<T, S>(url, prefab, false, true);
                return;
            }

            var node = winner[0];
            var jsonString = node.ToString();
            var data = JsonUtility.FromJson<T>(jsonString);

            var row = _layout.AddFromPrefab<S>(ranker);
            if (row != null)
            {
                row.Initialize(data);
            }

            // clear is false here, so the winner row added above is kept.
            RefreshJson<T, S>(url, prefab, false, false);
        };

        var winnerUrl = url + "month_winner";
        Utility.Log("RefreshJsonWithLastMonthWinner url: " + winnerUrl);

        Clear();

        Popup_Loading.Show();
        StartCoroutine(GetRanking(winnerUrl, callback));
    }

    /// <summary>
    /// The request starts at once. The callback closes the loading popup, parses the array into T
    /// values with JsonUtility, passes the list to the optional callback, and then adds one S cell
    /// per entry. showLoading is false when a caller has already opened the popup, and clear is
    /// false when rows added earlier must stay.
    /// </summary>
    private void RefreshJson<T, S>(string url, RectTransform prefab, bool showLoading = true, bool clear = true, JsonCallback<T> callback = null)
        where T : RankingBase
        where S : RankingCellBase
    {
        System.Action<string> a = (string json) =>
        {
            Singleton<PopupManager>.Get().CloseLoading();

            // GetRanking turns a network error into an empty string, so both an error and an empty
            // body show the failure popup.
            if (Utility.IsNullOrEmpty(json))
            {
                Popup_OneBtn.Show(LocalizerUtility.Localized("Ranking.GetFailed"), null, null, null);
                return;
            }

            var kVJson = SimpleJSON.JSON.Parse(json);
            // Unparsable or empty JSON ends the load silently: the popup is already closed and no
            // rows are added.
            if (kVJson == null || kVJson.Count <= 0)
            {
                return;
            }

            List<T> list = new List<T>();
            var jsonArray = kVJson.AsArray;
            for (int i = 0; i < jsonArray.Count; i++)
            {
                var node = jsonArray[i];
                var jsonString = node.ToString();
                T val = JsonUtility.FromJson<T>(jsonString);
                list.Add(val);
            }

            if (callback != null)
            {
                callback(list);
            }

            for (int i = 0; i < list.Count; i++)
            {
                S item = _layout.AddFromPrefab<S>(prefab);
                if (item != null)
                {
                    item.Initialize(list[i]);
                }
            }
        };

        Utility.Log("RefreshJson url: " + url);

        if (clear)
        {
            Clear();
        }

        if (showLoading)
        {
            Popup_Loading.Show();
        }

        StartCoroutine(GetRanking(url, a));
    }

    private IEnumerator GetRanking(string url, System.Action<string> callback)
    {
        var www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            string ret = Encoding.UTF8.GetString(www.bytes);

            if (callback != null)
            {
                callback(ret);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(string.Empty);
            }
        }
    }

    /// <summary>
    /// The event record is built only when event ranking is on, so _myEventRanking stays null
    /// otherwise.
    /// </summary>
    private void InitMyRanking()
    {
        InitMyLevelRanking();
        InitMyPersonalLadderRanking();
        InitMyClanLadderRanking();

        if (GameManager.Get().EventRankingEnabled)
        {
            InitMyEventRanking();
        }
    }

    private void InitMyLevelRanking()
    {
        var tplayer = GameManager.Get().myPlayer.tplayer;

        _myLevelRanking = new LevelRanking();

        _myLevelRanking.rank = tplayer.@private.rank;
        _myLevelRanking.exp = tplayer.@private.exp;
        // value is set to exp as well, so the cell's value field shows the player's experience.
        _myLevelRanking.value = tplayer.@private.exp;
        _myLevelRanking.name = tplayer.@public.name;
        _myLevelRanking.level = tplayer.@public.level;
    }

    private void InitMyPersonalLadderRanking()
    {
        var tplayer = GameManager.Get().myPlayer.tplayer;

        _myPersonalLadderRanking = new PersonalLadderRanking();

        _myPersonalLadderRanking.rank = tplayer.@public.ladder.currentLadderRank;
        _myPersonalLadderRanking.name = tplayer.@public.name;
        _myPersonalLadderRanking.level = tplayer.@public.level;
        _myPersonalLadderRanking.value = tplayer.@public.ladder.currentLadderScore;
        // The ladder level comes from the current season together with the player's rank and
        // score.
        _myPersonalLadderRanking.ladderLevel = Utility.FindPersonalLadderLevel(GameManager.Get().CurrentLadderSeason, tplayer.@public.ladder.currentLadderRank, tplayer.@public.ladder.currentLadderScore);
    }

    private void InitMyClanLadderRanking()
    {
        var myPlayer = GameManager.Get().myPlayer;

        // Without a clan no record is created and _myClanLadderRanking stays null, which
        // RefreshClanLadder checks to hide the my-record row.
        if (myPlayer.hasClan)
        {
            _myClanLadderRanking = new ClanLadderRanking();

            _myClanLadderRanking.clan_id = (int)myPlayer.mTClan.id;
            _myClanLadderRanking.name = myPlayer.mTClan.name;
            // The mark colours are stored as their ToString text in the ranking model.
            _myClanLadderRanking.mark0Color = myPlayer.mTClan.mark0Color.ToString();
            _myClanLadderRanking.mark0ID = myPlayer.mTClan.mark0ID;
            _myClanLadderRanking.mark1Color = myPlayer.mTClan.mark1Color.ToString();
            _myClanLadderRanking.mark1ID = myPlayer.mTClan.mark1ID;
            _myClanLadderRanking.value = myPlayer.mTClan.score;
            _myClanLadderRanking.ladderLevel = Utility.FindClanLadderLevel(GameManager.Get().CurrentLadderSeason, myPlayer.mTClan.rank, myPlayer.mTClan.score);
        }
    }

    private void InitMyEventRanking()
    {
        var tplayer = GameManager.Get().myPlayer.tplayer;

        _myEventRanking = new EventRanking();

        _myEventRanking.value = tplayer.@private.eventValue;
        _myEventRanking.player_id = (int)tplayer.id;
        // -1 stands until RefreshEvent finds the player in the fetched list and copies the server
        // rank.
        _myEventRanking.rank = -1;
        _myEventRanking.name = tplayer.@public.name;
        _myEventRanking.level = tplayer.@public.level;
    }

    private void Clear()
    {
        _layout.Clear();
    }

    /// <summary>
    /// When OnBackBase handles the back press the method stops; otherwise the lobby scene is
    /// loaded.
    /// </summary>
    public override void OnBack()
    {
        if (OnBackBase())
        {
            return;
        }

        AwesomeSceneManager.Get().LoadLobby();
    }
}
