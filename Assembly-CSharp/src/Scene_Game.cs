/*
 * Holds the game scene's state: flags and timers for the defense-2 boss intro and outro,
 * references to UI panels, animators, masks and spawn pools, unit registries keyed by long ids,
 * and skill cooldown values kept in obscured types. OnApplicationPause checks the boss effect
 * timers when the app returns to the foreground. If the map's intro or outro duration has already
 * passed, it ends that effect at once. ShowEffect checks the unit, plays the skill's shot sound,
 * starts a witch-effect coroutine for WITCH skills, and returns whatever ShowEffectInner returns.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using lesiam;
using Newtonsoft.Json;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rand = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using ObscuredInt = CodeStage.AntiCheat.ObscuredTypes.ObscuredInt;
using ObscuredFloat = CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat;
using ObscuredBool = CodeStage.AntiCheat.ObscuredTypes.ObscuredBool;
using ObscuredDouble = CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble;

public partial class Scene_Game : Scene_Base
{
	private const string POOL_MOVABLEUNIT = "MovableUnit";

    /// <summary>
    /// Public const, so code in other assemblies compiles this 1.0 value into itself; changing it
    /// means rebuilding those callers too.
    /// </summary>
    public const float SPECIAL_ACTION_COOL_TIME = 1.0f;

    private const string PLAYER_PREFAB = "PlayerPrefab";
    private const string NPC_PREFAB = "NPCPrefab";
    private const string PET_PREFAB = "PetPrefab";
    private const string RATPREFAB = "RatPrefab";


    #region Boss Stage Variables
    /// <summary>
    /// While true, a resume after more than the map's introEffectTime calls
    /// OnDefense2IntroEnd(true) from OnApplicationPause.
    /// </summary>
    private bool _isDuringDefense2Intro = false;

	/// <summary>
	/// Outro counterpart of the intro flag; a resume after more than outroEffectTime calls
	/// OnDefense2OutroEnd(true).
	/// </summary>
	private bool _isDuringDefense2Outro = false;

	private bool _stageInited = false;

	/// <summary>
	/// Reference time that OnApplicationPause subtracts from Time.time. On every resume it is
	/// overwritten with the current time, even when no effect is running, so each resume restarts
	/// the measured window.
	/// </summary>
	private float _defense2EffectStartTime;

	private Coroutine defense2Intro = null;

	private Coroutine defense2Outro = null;

    //Animators
    private Animator IntroAnim = null;
	private Animator IntroAnim2 = null;
	private Animator OutroAnim = null;

    public UIPanel defense2_ending = null;

    public UISprite df2endingText;
    //Transition between stages.
	private UI2DSprite blackMask = null;
	private UI2DSprite whiteMask = null;
	private UI2DSprite redMask = null;

    //EP.2 Boss Outro Effect Prefab.
    private GameObject EP2_OutroObject = null;

    //Elevator Animators & items
    private Animator elevatorBg = null;
    private Animator elevatorFg = null;
    private ParticleSystem particleGlass = null;
    private ParticleSystem particleDust = null;
    private ParticleSystem particleShake = null;

    /// <summary>
    /// Backing field for ep2BossMode, which has only a getter, so other classes can read the mode
    /// but not set it.
    /// </summary>
    private string _ep2BossMode;

    public string ep2BossMode
    {
        get
        {
            return _ep2BossMode;
        }
    }

    //EP.2 Stage.3 Boss Skill Effects;
    private Animator DJBossSkill = null;
    private Animator Stage4Bg = null;

    //Ending Credit Animation
    private Animator EndingCredits = null;

	private Animator _playingAnimPrefab = null;

    /// <summary>
    /// Private setter: only this class can change the current animation, while any caller can read
    /// it.
    /// </summary>
    public ResourceAnimation playingAnimation
    {
        get;
        private set;
    }

    private Animator _playingBackgroundPrefab = null;

    public ResourceAnimation playingBackground
    {
        get;
        private set;
    } 

	public string forcePlayMusic;

    /// <summary>
    /// Dictionary keys are unique, so at most one coroutine handle can be stored per Transform; a
    /// second Add with the same key throws.
    /// </summary>
    private Dictionary<Transform, Coroutine> skillDespawnCoroutines = new Dictionary<Transform, Coroutine>();

    /// <summary>
    /// Unity calls this with paused true when the app goes to the background and false when it
    /// returns. Only the return path does work here.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            //Scene going into foreground
            var currentTime = Time.time;
            // The map data is looked up from terrain.dataID before either flag is checked, so
            // terrain must be set whenever the app resumes.
            var mapData = ResourceManager.Get().getMapByID(terrain.dataID);
            if(_isDuringDefense2Intro)
            {
                // Strict comparison. Example: the effect started at 10 s with introEffectTime 5; a
                // resume at 16 gives 6 > 5 and ends the intro, while a resume at 13 gives 3 and
                // leaves it running.
                if (currentTime - _defense2EffectStartTime > mapData.introEffectTime) {
                    OnDefense2IntroEnd(true);
                }
            }
            if(_isDuringDefense2Outro)
            {
                if (currentTime - _defense2EffectStartTime > mapData.outroEffectTime)
                {
                    OnDefense2OutroEnd(true);
                }
            }
            // Reset after both checks. In the example above, after the resume at 13 the next
            // resume measures from 13, not from 10.
            _defense2EffectStartTime = currentTime;
        }
    }

	private Coroutine _beforeWarn = null;
	private Animator[,] _warnings = null;

	

    /// <summary>
    /// Returns null when the unit or its transform is missing; otherwise returns the Transform from
    /// ShowEffectInner. pos is optional and is passed through as given.
    /// </summary>
    public Transform ShowEffect(ResourceSkill skill, MovableUnit unit, ShotSkillUnit shotSkill = null, Vector3? pos = null)
    {
        // Both guards return before any sound plays or coroutine starts, so callers must handle a
        // null result.
        if (unit == null) return null;

        if (unit.transform == null) return null;


        // The sound plays only when the skill has a non-empty shotSound.
        if (!Utility.IsNullOrEmpty(skill.shotSound)) 
            AudioController.Play(skill.shotSound);


        // 마녀 이펙트를 추가해야 함
        if (skill.effectType == ResourceSkill.EffectType.WITCH)
        {
            // The witch effect runs as a separate coroutine owned by this scene, next to the
            // effect that ShowEffectInner creates; it does not replace it.
            StartCoroutine(new ShotSkillEffectIterator { owner = this, skill = skill, unit = unit, shotSkill = shotSkill });
        }

        // Reached for every effect type, so the return value is the same whether or not the witch
        // coroutine was started.
        return ShowEffectInner(skill, unit, shotSkill, pos);
    }


    private Coroutine _ep2Stage2Coroutine;

    #region EP2Stage2 RenegadeMineInfo

    private GameSprite _trapTileSprite = null;
    private UI2DSprite _darkMask = null;
    #endregion

    #region EP2Stage3 DJ Skill Animation
    private Coroutine _djSkillCoroutine;
    private Animator _harleyQuinnSkill;
    private Animator _samuelSkill;

    #endregion
    #endregion

    /// <summary>
    /// HideInInspector hides the field in the Inspector, but Unity still serializes it; the default
    /// is 101.
    /// </summary>
    [HideInInspector]
    public int createItemTileID = 101;
    public GameObject selectMapPanel;

    public GameObject customMapPanel;

    public GameObject customSettingPanel;

    public UIInput customDesc;

    public UIPopupList customMaxPlayers;

    public UIPopupList customHumanSight;

    public UIPopupList customGameMode;

    public UIPopupList customGameTime;

    public UIOnOffButton customAllowArrow;


    /// <summary>
    /// Built once when the instance is created, so these three labels keep the text they were
    /// localized with at that moment.
    /// </summary>
    private readonly string[] _sights = { LocalizerUtility.Localized("short"), LocalizerUtility.Localized("middle"), LocalizerUtility.Localized("long") };
    
    /// <summary>
    /// readonly fixes only the array reference; the three values 2, 5 and 10 could still be written
    /// through an index.
    /// </summary>
    private readonly int[] _mins = { 2, 5, 10 };

    [SerializeField]
    private CC_Grayscale grayscale;

    [SerializeField]
    private CC_PhotoFilter photoFilter;

    public UILabel plazaMapInfoLabel;

    public UILabel plazaMapNameLabel;

    public GameObject secondStartButton;


	public Panel_BossHP defense2BossHP = null;
	/// <summary>
	/// Two slots that stay null until assigned.
	/// </summary>
	public Panel_BossHP[] defense2BossHP2 = new Panel_BossHP[2];

	public GameObject fog;

	public UITexture black;

    private bool _redPanelToggle = false;

	


    private int _chatHideMode = 0;

    private int _upgradeResult = -1;

    public ChattingManager chattingManager;

    public GameObject controllerCircle;

    public GameObject controller;

	public GameObject nextObserveButton = null;

	public Panel_Observation observationPanel = null;

	public GameObject ingameObserverCountPanel = null;

	public UILabel ingameObserverCountLabel = null;

	/// <summary>
	/// Two skill slots, matching the two entries in skillTimers and maxCoolTimes.
	/// </summary>
	private ResourceSkill[] skills = new ResourceSkill[2];


	/// <summary>
	/// Starts at 1 and is stored as an obscured int, so its plain value is not held directly in
	/// memory.
	/// </summary>
	private ObscuredInt _oneshotSkillCount = (ObscuredInt)1;


	public GameObject skill0_Seal_Icon = null;

	public GameObject skill1_Seal_Icon = null;


	[SerializeField]
	private Panel_GameSetting _gameSettingPanel = null;

	[SerializeField]
	private GameObject _gameSettingButton = null;

	[SerializeField]
	private UISprite _mapImage = null;

	[SerializeField]
	private UILabel _mapNameText = null;

	[SerializeField]
	private UILabel _roundText = null;

	[SerializeField]
	private UISprite _mapDifficulty = null;

	[SerializeField]
	private Panel_Report _reportPanel = null;

    private Panel_PartyTentMaking _partyTentPanel = null;

	private Panel_SelectPet _selectPetPanel = null;

	private Panel_SelectRide _selectRidePanel = null;

    private Panel_SelectCloset _selectClosetPanel = null;

	[SerializeField]
	private Panel_Occupation _occupationPanel = null;

	[SerializeField]
	private Panel_LadderSwitch _ladderSwitchPanel = null;

	[SerializeField]
	private Panel_SwitchPoint _switchPointPanel = null;

	[SerializeField]
	private BonusTime _bonusTime = null;

	[SerializeField]
	private UITexture _badgeSprite = null;

	[SerializeField]
	private UISprite _whiteOutSprite = null;

	[SerializeField]
	private GameObject _skipCreditsBtn = null;

	[SerializeField]
	public MatchingTimer matchingTimer;

	[SerializeField]
	public Panel_RoundResult roundResultPanel;

	[SerializeField]
	private Panel_PlazaUI _plazaUIPanel;

	public Panel_Progress progressPanel;

	public Panel_SingleGamePanel SingleGamePanelPanel;

	public Panel_LoadData singleGameLoadData;

	public Panel_SingleGotItem singleGotItem;

	public SingleSaveData SingleSaveData;

	public GameObject inventoryPanel;

	public GameObject singleReviveItems;

	public GameObject singleOtherItems;

	public UIButton singleStoryMenuButton;

	public UILabel singleCoinAmount;

	public GameObject NNNSpeedPanel;

	public GameObject[] NNNSpeedStack;

	public Panel_Escape escapePanel;

	private bool _enableController = true;

	private bool _enableSkillBtn = true;

	/// <summary>
	/// Eight flags indexed 0 to 7; all start false.
	/// </summary>
	private bool[] _playerMute = new bool[8];

    #region MyPlayerQuickSlots
    [HideInInspector]
    public Vector2[] catchSwitchPos;

    [HideInInspector]
    public Vector2 catchEscapePos;

    private int _catchSwitchIdx = 0;

    #endregion

	public InventoryItemPrefab InventoryItemPrefab;

	private bool _duringCameraMoveEffect;

	private float _raceLastRefreshAt;

	private bool _kickAlert;

	private int _observeTargetIndex;

	[HideInInspector]
	public int lastMacroSlot;

	private bool _kickVoteAnswered;

	private bool _isCameraWalking;

	private float _fCameraWalkingTimePassed;

	private Vector3 _cameraWalkingFrom;

	private Vector3 _cameraWalkingDest;

	private float _cameraWalkingTime;

	private bool _isZoom;

	private float _zoomValue;

	private float _zoomDuration = -1f;

	private int _sight = 200;

	[HideInInspector]
	public bool tweenStart;

	[HideInInspector]
	public bool forceHasAooni;

	/// <summary>
	/// Static, so one reference is shared across every Scene_Game instance.
	/// </summary>
	private static Scene_Game _singleton;

	[HideInInspector]
	public MyPlayerUnit player;

	public Terrain2D terrain;

	public GameObject mapObjects;

	public GameObject playerPrefab;

	public GameObject myPlayerPrefab;

	public GameObject npcPrefab;

    public GameObject petPrefab;

    public GameObject tinyFishPrefab;

    public GameObject damagePrefab;
	

	public UIPanel inGamePanel;

    public UIPanel rpgPanel;

    public UIPanel commonPanel;

	public GameObject commonTopRight;

    public GameObject rpgTopLeft;

    public GameObject rpgTopRight;

    public GameObject rpgTop;

	public Panel_RespawnAooni respawnAooni;
	
	public GameObject panel_dead;

	public GameObject panel_injury;

    public GameObject panel_respawnSuccess;

    public GameObject panel_medicSuccess;

	public Panel_ZombieTrigger zombieTrigger;

    public Defense2Score defense2Score;

	public Panel_Defense2Stage defense2Stage;
	

	public FollowCamera followCamera;

	[HideInInspector]
	public Rect curCameraRect;

	public UIPanel upgradePanel;

	public NPCDialog npcDialog;



    public UILabel mapNameLabel;

	public UISprite dpadSprite;
	public UISprite dpadCtrlSprite;

	public UIImageButton[] skillButtons;

    public UISprite[] skillButtonGauges;

    public UILabel[] skillLevels;

    public UI2DSprite[] skillButtonIcons;

    /// <summary>
    /// Both slots start at -1, the same starting value as maxCoolTimes and pressTimer.
    /// </summary>
    private ObscuredFloat[] skillTimers = new ObscuredFloat[] { (ObscuredFloat) (- 1f), (ObscuredFloat) (- 1f)};

    private ObscuredFloat[] maxCoolTimes = new ObscuredFloat[] { (ObscuredFloat) (- 1f), (ObscuredFloat) (- 1f) };

    /// <summary>
    /// Starts at -1 like the skill timers.
    /// </summary>
    private ObscuredFloat pressTimer = (ObscuredFloat) (- 1f);

    private bool _isPressing = false;

    /// <summary>
    /// Starts at -1 rather than 0.
    /// </summary>
    private float _chargeStartAt = -1f;

    private bool _canMoveAtCharge;

    private List<float> _chargingSkillTimeList;

    [SerializeField]
    private GameObject _buffPanel;
    public UIImageButton _specialActionButton;

    [SerializeField]
    private UISprite _actionGauge;

    /// <summary>
    /// Starts at 0, unlike the -1 start values used by the skill timers.
    /// </summary>
    private float _actionTimer = 0;

    public SpecialActionList specialActionList;

    [SerializeField]
    private UIImageButton _screenShotButton;

    [SerializeField]
    private UIImageButton _plazaContentsButton;

    [SerializeField]
    private GameObject _plazaBtnIcon;

	public UILabel centerLabel;
	public UISprite centerLabelBg;
	public TweenScale centerLabelTweenScale;
	public TweenAlpha centerLabelTweenAlpha;
	/// <summary>
	/// Public starting value of -1, though hidden in the Inspector.
	/// </summary>
	[HideInInspector]
	public float centerLabelTime = -1f;
	public UILabel nameLabel;
	public UILabel modeLabel;


	public GameObject startLoadPanel;



	public UIImageButton story_LoadButton;

	public UISprite story_LoadIcon;

    public UISprite story_LoadBackground;

    public UILabel story_LoadLabel;


	public GameObject waitingPanel;

	public UIPanel playersPanel;

	public BoxCollider playersPanelParentBoxCollider;

	public TweenPosition playersPanelTweenPosition;

	public TweenAlpha playersPanelTweenAlpha;

	public RoomPlayerLabel[] roomPlayerLabels;

	public GameObject titlePanel;

	public GameObject exitButton;

	public GameObject startGameButton;

	public GameObject makePublicButton;

	public GameObject inviteGameButton;

	public Panel_Mission defense2Mission;

	public UIProgressBar defense2Fireman;

	public GameObject gameTopPanel;

	public UISprite gameTopPanelSprite;

	public UILabel recordLabel;

	public UILabel roundLabel;

	public UI2DSprite criticalSprite;

	public TweenScale criticalSpriteTweenScale;

	public TweenAlpha criticalSpriteTweenAlpha;

	public GameObject timerBonus;

	public UILabel timierBonusLabel;

    public RectTransform threeHeadZombieCanvas;
    public GameObject threeHeadZombieObject;

    [HideInInspector]
	public Panel_HalloweenRaidInfo halloweenBossPanel;

	public GameObject rankingPanel;

	public UISprite rank;

	public Panel_GameResult gameResultPanel;

	public CircleMask circleMask;

	private float bgmTime;

	private bool _duringCredits = false;

	private bool _mustLeaveAtResult = false;

	private bool _showGrayscale = false;


	/// <summary>
	/// The dictionary and the units list are separate collections; nothing in their declarations
	/// keeps them in step.
	/// </summary>
	public Dictionary<long, MovableUnit> dicUnits = new Dictionary<long, MovableUnit>();

	[HideInInspector]
	public List<MovableUnit> units = new List<MovableUnit>();

	/// <summary>
	/// Keyed by long id; dictionary keys are unique, so each id maps to at most one ShotSkillUnit.
	/// </summary>
	public Dictionary<long, ShotSkillUnit> shotSkills = new Dictionary<long, ShotSkillUnit>();

	public Panel_Warning warningPanel;

	public Panel_Smell panelSmell;

	public Panel_Smell panelIceSmell;

	public Panel_Smell panelMedic;

	public Panel_Smell panelTargetSmell;

	/// <summary>
	/// Both are obscured values, starting at false and 1.5.
	/// </summary>
	public ObscuredBool zombieLight = (ObscuredBool)false;

	public ObscuredFloat shotDelay = (ObscuredFloat)1.5f;

	private bool _isDuringEffect = false;

    [HideInInspector]
	public SpawnPool poolShotSkillUnit;

    [HideInInspector]
	public SpawnPool poolSprites;

    [HideInInspector]
	public SpawnPool poolMapObjects;

    [HideInInspector]
	public SpawnPool poolChatBalloons;

    [HideInInspector]
	public SpawnPool poolAnimator;

    [HideInInspector]
	public SpawnPool poolUnitEffect;

    [HideInInspector]
	public SpawnPool poolRide;

	public GameObject macroPanel;

	public UILabel macroSlotName;

	public UILabel[] macroButtons;

	/// <summary>
	/// Not initialized here, so it is null until something assigns it.
	/// </summary>
	private float[] macroPushedAts;

	public GameObject beforeMacroSlotButton;

	public GameObject NextMacroSlotButton;

	public UISprite zombieAttackSprite;

	public GameObject customExitButton;

	public UISprite[] wayButton;

	public Canvas worldCanvas;

	private bool _observerMode = false;

	private List<Scene_Game.Couple> coupleList = new List<Scene_Game.Couple>();

	[SerializeField]
	private GameObject heartParticle;

	/// <summary>
	/// 7 is only the starting capacity; the list still grows past seven entries.
	/// </summary>
	private List<Scene_Game.OldItemTile> oldInvisibleWalls =
		new List<Scene_Game.OldItemTile>(7);

	private Terrain2D.ItemTile invisibleWall;

	[SerializeField]
	private UISprite _respawnAooniText;

	[SerializeField]
	private UISprite _deadText;

	[SerializeField]
	private UISprite _revivalText;

	[SerializeField]
	private UISprite _awesomepieceText;

	[SerializeField]
	private UISprite _bonusText;

	[SerializeField]
	private UISprite _timeText;

	[SerializeField]
	private UISprite _sirenText1;

	[SerializeField]
	private UISprite _sirenText2;

	[SerializeField]
	private UISprite _stageText;

	[SerializeField]
	private UISprite _stageInfoText;

	[SerializeField]
	private UISprite _recoveryText;

    [SerializeField]
    private UISprite _injuryText;

    public GameObject bombEffectPrefab;

	private bool inCircle = false;
}
