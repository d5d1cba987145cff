/*
 * Unity component for a unit that moves around the game scene. It holds references to its sprites,
 * shadow, wing, labels, HP bar and effect objects, plus state flags and anti-cheat timers for
 * slowing, bombing, dashing, spinning and special actions. Setting resourceUnit or addScale
 * reapplies resource data through handleResourceUpdated, and setting unitInfo carries over
 * equipment, clan and couple data the new info lacks. Wing and aura visibility combine equipment
 * ids with unit states from Contains. Awake picks the active shadow and wires the trail pool,
 * OnSpawned reruns it when a pooled instance is reused, and OnEnable resets effects.
 */
using lesiam;
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public partial class MovableUnit : UnitBase, EventListener
{
    public const string EMOTICON_SHOCK = "shock";
    public const string EMOTICON_SHOCK_LONG = "shock_long";
    public const string EMOTICON_QUESTION = "question";
    public const string EMOTICON_MUSIC = "music";
    public const string EMOTICON_HEART = "heart";
    public const string EMOTICON_ANGRY = "angry";
    public const string EMOTICON_SORRY = "sorry";
    public const string EMOTICON_WTF = "wtf";
    public const string EMOTICON_QUIET = "quiet";
    public const string EMOTICON_IDEA = "idea";
    public const string EMOTICON_SLEEP = "sleep";

    private const string INFECTION_EFFECT   = "New_InfectionEffect";
    private const string HIT_EFFECT         = "New_ZombieHitEffect_1";
    private const string HIT_CRITICAL_EFFECT = "New_ZombieHitEffect_3";
    private const string DIE_EFFECT         = "New_ZombieDieEffect";
    public const string SHADOW_NAME = "Shadow";
    public const string BALLOON_SPRITE_NAME = "balloon.txt";
    public const string BALLOON_ACTION_NAME = "shock2";
    public const string MEDIC_SPRITE_NAME = "help.txt";
    public const string MEDIC_ACTION_NAME = "Action";
    public const string IDLE_ACTION_NAME = "idle";
    public const string SHOT_UNIT_SKILL = "ShotSkillUnit";
    public const string SLASH_SLASH = "//";
    public const string STR_NAMETAG_PATH = "NameTag";
    public const string STR_MARK = "Mark_";
    public const string STR_BACKGROUND = "Background_";
    public const string AURA_PATH = "Data/Sprites/Aura/";
    public const string UNIT_PREFAB_PATH = "Data/Sprites/UnitPrefab/";
    public const string STR_ICON = "icon_";
    public const string STR_ORA = "ora_";
    public const string DASH = "Dash";
    public const string BOOSTER_EFFECT = "Booster_Effect";
    public const string START = "Start";
    public const string STR_SIDE = "Side";
    public const string STR_UPDOWN = "UpDown";
    public const string POOL_MOVABLEUNIT = "MovableUnit";
    private const string SKILL_EFFECT = "SkillEffect";
    private const string RATPREFAB = "RatPrefab";
    private const string DEFAULT_CHATBALLOON = "ChatBalloon_Default";

    protected const float TRANSPARENT_ALPHA = 0.3f;
    
    /// <summary>
    /// Components are divided by 255 because Unity's Color takes values from 0 to 1, so (180, 0,
    /// 255) becomes roughly (0.71, 0, 1); alpha defaults to 1.
    /// </summary>
    private static readonly Color BOMB_TINT_COLOR   = new Color(180f/255f, 0f/255f, 255f/255f);
    private const float BOMB_TIME = 2f;
    /// <summary>
    /// Slow writes this value into slowTimer each time it applies the slow state.
    /// </summary>
    private const float SLOW_TIME = 1f;
    private const float ATTACKED_IN_TIME = 1f;
    private const float HP_BAR_TIME = 2f;
    private const float SPIN_TERM = 0.1f;
    private const float RESPAWN_TIME = 3f;



    #region 외부 설정

    [HideInInspector]
    public long id;
    protected ResourceUnit _resourceUnit;

    /// <summary>
    /// Returns -1 when no resource is loaded. The setter does nothing when given the current id, so
    /// handleResourceUpdated runs only on a real change. For example, setting 5 while 5 is loaded,
    /// or -1 while nothing is loaded, is a no-op.
    /// </summary>
    public int resourceUnit
    {
        get { return _resourceUnit != null ? _resourceUnit.id : -1; }
        set
        {
            if (value != resourceUnit)
            {
                // The cached resource is replaced before handleResourceUpdated runs, so the update
                // reads the new data.
                _resourceUnit = ResourceManager.Get().getUnitByID(value);
                handleResourceUpdated();
            }
        }
    }

    private PathologicalGames.SpawnPool _dashPool;
    #endregion

    #region 기본 설정

    [SerializeField]
    protected BoxCollider2D _boxCollider;
    [SerializeField]
    private UnitColliderComponent _unitColliderComponent;
    [SerializeField]
    protected GameSprite _sprite;
    [SerializeField]
    protected GameSprite _transparentSprite;
    protected GameObject _shadowSprite;
    protected bool _useOldShadow;
    [SerializeField]
    protected SpriteRenderer _newShadowSprite;
    [SerializeField]
    protected GameSpriteRenderer _oldShadowSprite;
    [SerializeField]
    protected GameSprite _balloonSprite;
    [SerializeField]
    protected SpriteRenderer _emblem;
    [SerializeField]
    protected SpriteRenderer _clanMark;
    [SerializeField]
    protected SpriteRenderer _clanMarkBG;
    [SerializeField]
    protected GameObject _clanPlane;
    [SerializeField]
    protected GameSprite _medic;
    [SerializeField]
    protected GameLabel _nameLabel;
    [SerializeField]
    protected GameLabel _clanLabel;
    [SerializeField]
    protected GameLabel _loverLabel;
    [SerializeField]
    protected Image _nameEmblem;
    [SerializeField]
    protected Text _nameLabel2;
    
    [SerializeField]
    protected Transform _playerCanvas;
    
    [SerializeField]
    protected Transform _chatBalloonCanvas;
    private Vector3 _chatBalloonPosition = new Vector3(0, 67);

    [SerializeField]
    protected GameObject _iceObject;
    [SerializeField]
    protected ChatBalloon _chatBalloon;

    private float _lastHeightForLabels;

    

    [SerializeField]
    protected GameSprite _wing;
    [SerializeField]
    protected GameSprite _transparentWing;
    [SerializeField]
    protected BoxBar2D _hpBar;
    [SerializeField]
    protected GameSpriteTrailer _gameSpriteTrailer;

    protected bool useHitEffect;
    [SerializeField]
    protected SpriteRenderer _corpse;
    [SerializeField]
    protected Animator _defense2Die;
    [SerializeField]
    protected GameObject _aura;
    protected int _curAuraId;

    [SerializeField]
    protected Image _civilWarHpBlue;
    [SerializeField]
    protected Image _civilWarHpRed;
    
    [SerializeField]
    protected Image _civilWarHpZombie;

    [SerializeField]
    protected Image _civilWarHP;

    #endregion
    public GameObject HeartEffect;
    [HideInInspector]
    public GameObject closetEffect;
    private static GameObject _closetPrefab;

    #region 이동 및 상태

    private TUnit _unitInfo;

    public TUnit unitInfo
    {
        get { return _unitInfo; }
        set
        {
            // The previous info is kept so its fields can backfill the new one. For example, if
            // the old info has a clan and the new info arrives with clan null, the old clan is
            // copied over. Backfilling happens only when both the old and new values are non-null.
            TUnit orgUnitInfo = _unitInfo;

            _unitInfo = value;

            if (_unitInfo != null)
            {
                // id follows the info whenever non-null info is assigned. Assigning null clears
                // unitInfo but leaves id at its last value.
                id = _unitInfo.id;

                if (orgUnitInfo != null)
                {
                    if (_unitInfo.equip == null)
                        _unitInfo.equip = orgUnitInfo.equip;
                    if (_unitInfo.clan == null)
                        _unitInfo.clan = orgUnitInfo.clan;
                    if (_unitInfo.couple == null)
                        _unitInfo.couple = orgUnitInfo.couple;
                }
            }
        }
    }

    [HideInInspector]
    public bool showHPBarAlways;

    protected bool cannotSurvive;
    /// <summary>
    /// These timers are ObscuredFloat from the anti-cheat library, which keeps values encoded in
    /// memory. A start value of -1 reads as inactive, as isAttackedIn shows by testing only for
    /// values above zero.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat _hpBarTime = -1;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat _attackedIn = -1;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat _attackedInTempValue = 0f;
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat slowTimer = -1;
    private float _readyToBombTimer = -1;
    protected float _dashVelocityRatio = 1;
    [HideInInspector]
    public float speedTerm;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat speedTimer = -1;
    [HideInInspector]
    public int speedGap;
    [HideInInspector]
    public int maxSpeed;
    [HideInInspector]
    public float speedRatio;

    protected bool _showName = true;

    protected List<SkillEffect> _skillEffects = new List<SkillEffect>();

    public List<BuffBase> buffs = new List<BuffBase>();

    [HideInInspector]
    public Animator unitAnimator;
    
    protected bool _isMe;
    [HideInInspector]
    public bool showShadow = true;

    /// <summary>
    /// True only while _attackedIn is positive, so both the initial -1 and a timer run down to 0
    /// read as false.
    /// </summary>
    public bool isAttackedIn => _attackedIn > 0;

    public bool isMe => _isMe;

    private bool _hasClan;
    private bool _isCoupleRingEquiped;

    public bool CannotSurvive
    {
        get { return cannotSurvive; }
        set
        {
            cannotSurvive = value;
        }
    }

    /// <summary>
    /// Outside ladder modes the mark is always allowed. In ladder mode the result defers to the
    /// game manager's PlazaEmblemShowEnabled flag.
    /// </summary>
    public bool showLadderMark
    {
        get
        {
            if (Constants.Mode.IsLadderMode(GameManager.Get().room.mode))
            {
                return GameManager.Get().PlazaEmblemShowEnabled;
            }
            return true;
        }
    }

    private bool hasLadderMark
    {
        get
        {
            // The current room must be a Room and unitInfo must be set. The mark counts only if a
            // player with this unit's id is in the room and has a ranking above 0.
            Room room = (Room)GameManager.Get().room;
            TPlayer player = room.GetTPlayerByID(unitInfo.id);
            return player != null && player.ranking > 0;
        }
    }

    #region 상태

    private string _lastSpriteAction;
    private Vector2 _lastDir;
    private int _lastResourceUnit;

    private bool _isReadyToBomb;
    private bool _startBombing = false;
    private bool _endBombing = false;
    private bool _readyToBombDecrease;

    protected bool _isTransparent;
    protected bool _isCorpse;
    protected bool _isDefense2Die;
    protected float _addY;
    protected bool _isHostZombie;

    protected bool _isDashing;
    protected bool _isSpinning;
    private bool _duringSpecialAction;

    public bool effectAction = false;
    public bool isEffectActionStart = false;

    protected string _specialActionName;
    protected bool _isDashFinalDelay;

    protected bool _isMovingByOther;
    private Coroutine _dashCoroutine;
    private Coroutine _spinCoroutine;

    private bool _isStarted;
    private bool _makeRightSpriteWithLeft;
    private bool _makeRightWingWithLeft;
    protected float _lastHeight;
    private float _addScale;

    [HideInInspector]
    public bool isPet;

    public bool isTransparent
    {
        get { return _isTransparent; }
    }

    public bool isCorpse
    {
        get { return _isCorpse; }
    }

    public bool isDefense2Die
    {
        get { return _isDefense2Die; }
    }

    public bool isHostZombie
    {
        get { return _isHostZombie; }
    }

    public bool isDashing
    {
        get { return _isDashing; }
    }

    public bool isSpinning
    {
        get { return _isSpinning; }
    }

    public bool duringSpecialAction
    {
        get { return _duringSpecialAction; }
        set
        {
            // Wing visibility is re-evaluated only on a change, because showWing reads this flag.
            // The normal wing is shown when not transparent and the transparent wing when
            // transparent. _transparentWing may be absent, hence its null check.
            if (_duringSpecialAction != value)
            {
                _duringSpecialAction = value;
                
                Utility.SetActive(_wing, showWing && !isTransparent);
                if (_transparentWing != null)
                {
                    Utility.SetActive(_transparentWing, showWing && isTransparent);
                }
            }
        }
    }

    public bool makeSpriteFlip
    {
        get { return _makeRightSpriteWithLeft; }
        set
        {
            if (_makeRightSpriteWithLeft != value)
            {
                _makeRightSpriteWithLeft = value;

                // Unity cannot start coroutines on an inactive object, so the flip coroutines run
                // only while active and enabled. When inactive, the flag is still stored but
                // nothing is flipped now.
                if (isActiveAndEnabled)
                {
                    StartCoroutine(MakeSpiteFlip(_sprite, value));
                    StartCoroutine(MakeSpiteFlip(_transparentSprite, value));
                }

                if (_useOldShadow)
                {
                    _oldShadowSprite.SetXFlip(true);
                    if (isActiveAndEnabled)
                    {
                        StartCoroutine(MakeSpiteFlip(_oldShadowSprite, value));
                    }
                }
            }
        }
    }

    public bool makeWingFlip
    {
        get { return _makeRightWingWithLeft; }
        set
        {
            if (_makeRightWingWithLeft != value)
            {
                _makeRightWingWithLeft = value;
                if (isActiveAndEnabled)
                {
                    StartCoroutine(MakeSpiteFlip(_wing, value));
                    StartCoroutine(MakeSpiteFlip(_transparentWing, value));
                }
            }
        }
    }

    public bool showWing
    {
        get
        {
            // Hidden when there is no info or equipment, on team 1, with wing id 0 or -1, in the
            // ice, cloaking or box states, or during a special action whose name is empty.
            // Otherwise the wing is shown unless the unit is cleared. For example, wing 7 during a
            // special action named "dance" stays visible.
            if (unitInfo == null
                || unitInfo.equip == null
                || unitInfo.team == 1
                || unitInfo.equip.wing == 0
                || unitInfo.equip.wing == -1
                || Contains(UnitState.UNIT_STATE_ICE, true)
                || Contains(UnitState.UNIT_STATE_CLOAKING, true)
                || Contains(UnitState.UNIT_STATE_BOX, true)
                || (duringSpecialAction && _specialActionName == ""))
            {
                return false;
            }

            return !Contains(UnitState.UNIT_STATE_CLEARED, true);
        }
    }

    public bool showAura
    {
        get
        {
            // Same checks as showWing minus the special-action rule, so an aura stays visible
            // during special actions.
            if (unitInfo == null
                || unitInfo.equip == null
                || unitInfo.team == 1
                || unitInfo.equip.aura == 0
                || unitInfo.equip.aura == -1
                || Contains(UnitState.UNIT_STATE_ICE, true)
                || Contains(UnitState.UNIT_STATE_CLOAKING, true)
                || Contains(UnitState.UNIT_STATE_BOX, true))
            {
                return false;
            }

            return !Contains(UnitState.UNIT_STATE_CLEARED, true);
        }
    }


    #endregion

    #region 스프라이트

    public GameSprite sprite
    {
        get { return _sprite; }
    }

    public GameSprite transparentSprite
    {
        get { return _transparentSprite; }
    }

    public override float height
    {
        // The sprite's height is scaled to world units by the sprite's world y scale; a height of
        // 100 at scale 0.5 gives 50.
        get { return sprite.height * sprite.transform.lossyScale.y; }
    }

    public override Rect bounds
    {
        get { return sprite.bounds; }
    }

    //몹의 속도에 의해 위치가 오프셋 되지 않은 순수 위치값(스프라이트 위치가 아님)
    public Vector3 groundPosition
    {
        get
        {
            // With a collider component, y is offset by the collider parent's local y minus half
            // its world y scale. For example, transform y 10, parent local y 2 and world scale y 1
            // give 10 + 2 - 0.5 = 11.5. Without it, the transform position is returned as is.
            if (_unitColliderComponent != null)
            {
                Transform parent = _unitColliderComponent.GetParent();

                return new Vector3(
                    transform.position.x,
                    transform.position.y + parent.localPosition.y - parent.lossyScale.y / 2f,
                    transform.position.z
                    );
            }
            else
            {
                return new Vector3(
                    transform.position.x,
                    transform.position.y,
                    transform.position.z
                    );
            }
        }
    }

    #endregion

    #region 기타

    public BoxBar2D hpBar
    {
        get { return _hpBar; }
    }

    public bool trailEnabled
    {
        set { _gameSpriteTrailer.trailEnabled = value; }
    }

    public float addScale
    {
        get { return _addScale; }
        // The setter reapplies resources on every assignment, even when the value is unchanged.
        set
        {
            _addScale = value;
            handleResourceUpdated();
        }
    }

    public bool isShowEmblem
    {
        get
        {
            // The emblem needs a ranked player in the room and the ladder mark allowed. It hides
            // for corpses, once the room has started, and while the scene is playing an effect.
            Room room = (Room)GameManager.Get().room;
            return hasLadderMark
                && showLadderMark
                && !isCorpse
                && !room.isStarted
                && !Scene_Game.Get().isDuringEffect;
        }
    }

    #endregion

    #endregion

    #region 캐슁 변수

    protected List<Collider2D> _colliders = new List<Collider2D>();
    private bool _duringHitEffect;
    private bool _duringDieEffect;
    private bool _duringInfectionEffect;

    #endregion
    private Transform _effectObj;

    private bool _duringCharge;
    private Transform _chargeEffect;

    private bool _updated;
    protected PlayerUnit _playerUnit;
    public bool useSpawnPool;
    private float _lastMoveAt;
    private float _specialActionAt;

    public bool duringCharge
    {
        get { return _duringCharge; }
    }

    public virtual void Awake()
    {
        // Each sprite is expected to carry a LayerMaker; enabling it here also covers pooled units
        // re-initialised through OnSpawned.
        _sprite.GetComponent<LayerMaker>().enabled = true;

        if (_emblem != null)
        {
            _emblem.gameObject.SetActive(false);
        }

        // _shadowSprite is left pointing at whichever shadow object is activated, so one reference
        // can toggle the shadow later. _useOldShadow is not serialized and starts false on a fresh
        // instance, so the new shadow is chosen unless something sets the flag first.
        if (_useOldShadow)
        {
            Utility.SetActive(_oldShadowSprite, true);
            _newShadowSprite.gameObject.SetActive(false);
            _shadowSprite = _oldShadowSprite.gameObject;
        }
        else
        {
            Utility.SetActive(_oldShadowSprite, false);
            _newShadowSprite.gameObject.SetActive(true);
            _shadowSprite = _newShadowSprite.gameObject;
        }

        if (_clanMark != null)
        {
            // The clan mark is shrunk to 40% of its authored size.
            _clanMark.transform.localScale = Vector3.one * 0.4f;
        }

        // The old shadow is always tinted black at 0.29 alpha and unflipped, even when unused.
        // Rerunning Awake through OnSpawned undoes any flip left by makeSpriteFlip.
        _oldShadowSprite.color = new Color(0, 0, 0, 0.29f);
        _oldShadowSprite.SetXFlip(false);

        // Trails draw from the scene's shared sprite pool rather than creating their own objects.
        _gameSpriteTrailer.pool = Scene_Game.Get().poolSprites;
        UpdateRenderQueue();
    }

    /// <summary>
    /// PathologicalGames spawn pools send OnSpawned when an instance is taken from a pool, so
    /// reused units go through Awake's setup again.
    /// </summary>
    public void OnSpawned()
    {
        Awake();
    }

    /// <summary>
    /// Ignored while a push is in progress, so a second push cannot restart or redirect it.
    /// </summary>
    public virtual void Push(Vector2 dir, float pushSpeed, int pushLength)
    {
        if (isPushing)
            return;

        // The unit faces against the push and travels along it; dir (1, 0) faces (-1, 0) and moves
        // toward +x. moveRatio is reset and the length is stored as the remaining distance.
        gameDirection = -dir;
        pushingDirection = new Vector3(dir.x, dir.y, 0);
        moveRatio = 0f;
        this.pushSpeed = pushSpeed;
        pushRemain = pushLength;

        isPushing = true;
    }

    /// <summary>
    /// Does nothing while already slowed, so repeated calls do not refresh the timer. Otherwise it
    /// adds the slow state and sets slowTimer to SLOW_TIME.
    /// </summary>
    public virtual void Slow()
    {
        if (Contains(UnitState.UNIT_STATE_SLOW, true))
            return;

        Add(UnitState.UNIT_STATE_SLOW);
        slowTimer = SLOW_TIME;
    }

    /// <summary>
    /// ResetEffect runs each time the component is enabled, including when a pooled instance is
    /// reactivated.
    /// </summary>
    public void OnEnable()
    {
        ResetEffect();
    }

    public virtual void Start()
    {

    }
}
