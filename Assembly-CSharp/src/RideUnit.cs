/*
 * Animates a mount for an owning PlayerUnit and shows the rider's sprites on it. Init and
 * InitInGame reset state through Clear, load the rider sprites onto three human sprite renderers,
 * send the down-idle trigger and cache all child sprite renderers for SetSpritesColor. Each
 * LateUpdate reads the master's direction and moving flags, picks an idle or moving trigger, and
 * sends it only when it differs from the last one kept in beforeStatus. The partner, dead and stop
 * flags stop these animation updates, and the partner flag also blocks rider sprite changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class RideUnit : MonoBehaviour
{
    #region CONST STRING
    protected const string DOWN_IDLE = "DOWN_IDLE"; //륷변 폍쐑
    protected const string LEFT_IDLE = "LEFT_IDLE"; //췴 폍쐑
    protected const string RIGHT_IDLE = "RIGHT_IDLE"; //턎 폍쐑
    protected const string UP_IDLE = "UP_IDLE"; //폷쥠 폍쐑

    protected const string DOWN = "DOWN"; //륷변 왥첔
    protected const string LEFT = "LEFT"; //췴 왥첔 
    protected const string RIGHT = "RIGHT"; //턎 왥첔 
    protected const string UP = "UP"; //폷쥠 왥첔

    protected const string DIE = "DIE";
    protected const string STOP = "STOP";
    #endregion

    private Transform _transform;

    /// <summary> PlayerUnit </summary>
    protected PlayerUnit master;

    private string nowActionName;
    public SpriteRendererAdjustAlpha adjustAlpha;

    [HideInInspector]
    public int id;

    [SerializeField]
    protected Animator rideAnimator;

    /// <summary>
    /// Holds the last trigger sent from LateUpdate. The init methods set it to empty, so the first
    /// LateUpdate always sends a trigger, even DOWN_IDLE again.
    /// </summary>
    protected string beforeStatus;

    [SerializeField]
    protected SpriteRenderer humanSprite_Down_Renderer;

    [SerializeField]
    protected SpriteRenderer humanSprite_Up_Renderer;

    [SerializeField]
    protected SpriteRenderer humanSprite_Side_Renderer;

    [SerializeField]
    public float upperUI_localHeight;

    public bool isPartner;
    protected bool isDead;
    protected bool isStop;

    /// <summary> Dragon<PlayerUnit partners 쌰퀉미 컣첐 component> </summary>
    public List<PlayerUnit> partners = new List<PlayerUnit>();

    private SpriteRenderer[] _spriteRenderers;

    /// <summary>
    /// Hides Component.transform with a lookup done on first use and then cached.
    /// </summary>
    public new Transform transform
    {
        get
        {
            if (_transform == null)
            {
                _transform = GetComponent<Transform>();
            }

            return _transform;
        }
    }

    public bool IsDead
    {
        get { return isDead; }
    }

    public virtual void Start()
    {

    }

    /// <returns> true : master is not null, false : master is null </returns>
    protected bool HasMaster()
    {
        return master != null;
    }

    /// <summary>
    /// Reset clears the dead and stop flags. isPartner is cleared so the next SetPlayerSprite call
    /// is not skipped.
    /// </summary>
    public void Clear()
    {
        partners.Clear();
        Reset();
        master = null;
        isPartner = false;
    }

    /// <summary>
    /// Clear휢 썣퀴 쵔핎핎 쫛 Master 瓚찘
    /// </summary>
    /// <param name="unit"></param>
    public void SetMaster(PlayerUnit unit)
    {
        master = unit;

        if (unit != null)
        {
            SetPlayerSprite(unit.sprite.resourceSprite);
        }
    }

    /// <summary>
    /// PlayerUnit 쮅 Instantiate 쵖℥ 쮅킨 쫚홊
    /// </summary>
    /// <param name="id"></param>
    public void Init(int id, int masterUnitId, bool makeNGUI = false, int NGUIDepthBase = -1)
    {
        Clear();
        this.id = id;

        // The rider sprite comes from the resource manager by unit id, not from a live master.
        // master stays null after Clear, so LateUpdate returns early for units set up this way.
        ResourceSprite playerSprite = ResourceManager.Get().getUnitByID(masterUnitId).sprite;
        SetPlayerSprite(playerSprite);

        SetTriggerDown();

        if (makeNGUI)
        {
            MakeNGUI(NGUIDepthBase);
        }

        // The argument true includes inactive children. This runs after MakeNGUI, so any renderers
        // that MakeNGUI reached are cached too.
        _spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);

        this.beforeStatus = string.Empty;

        isPartner = false;
    }

    /// <summary>
    /// 쌹쾈邱 쒸 쫚홊
    /// </summary>
    /// <param name="id"></param>
    /// <param name="master"></param>
    /// <param name="isTransParent"></param>
    public virtual void InitInGame(int id, PlayerUnit master, bool isTransParent)
    {
        Clear();
        this.id = id;

        if (adjustAlpha == null)
        {
            adjustAlpha = gameObject.AddComponent<SpriteRendererAdjustAlpha>();
        }

        if (adjustAlpha != null)
        {
            adjustAlpha.Initialize(1.0f, 0.3f);
        }

        // This hides the rider renderers before a master is known. The call works because Clear
        // has just reset isPartner.
        SetPlayerSprite(null);

        SetTriggerDown();

        this.master = master;

        _spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);

        isPartner = false;
        beforeStatus = string.Empty;

        // With a null master the rider renderers stay hidden.
        if (master != null)
        {
            SetPlayerSprite(master.sprite.resourceSprite);
        }
    }

    /// <summary>
    /// Strip쵔 *cream 줮敎 SetActive 謀쒼  
    /// </summary>
    protected virtual void RefreshPartners()
    {
    }

    private bool isRenderNull()
    {
        // LateUpdate skips all animation work if any of the three rider renderers is unassigned.
        return humanSprite_Down_Renderer == null || humanSprite_Up_Renderer == null || humanSprite_Side_Renderer == null;
    }
    protected void SetTriggerDown()
    {
        rideAnimator.SetTrigger(DOWN_IDLE);
    }

    /// <summary>
    /// This should be set before sprite or animation calls, because the flag gates both
    /// SetPlayerSprite and LateUpdate.
    /// </summary>
    public void SetPartner(bool isPartner)
    {
        this.isPartner = isPartner;
    }

    protected void SetPlayerSprite(ResourceSprite playerSprite)
    {
        // A partner keeps whatever rider sprites it already shows.
        if (isPartner) return;

        if (playerSprite == null)
        {
            SetPartnerSpriteRenderer(false);
            return;
        }

        SetPartnerSpriteRenderer(true);

        humanSprite_Down_Renderer.sprite = playerSprite.rideSprite.humanDownSprite;
        humanSprite_Up_Renderer.sprite = playerSprite.rideSprite.humanUpSprite;
        // One side renderer is used for both horizontal directions, and it gets the left-facing
        // sprite.
        humanSprite_Side_Renderer.sprite = playerSprite.rideSprite.humanLeftSprite;
    }

    private void SetPartnerSpriteRenderer(bool set)
    {
        humanSprite_Down_Renderer.gameObject.SetActive(set);
        humanSprite_Up_Renderer.gameObject.SetActive(set);
        humanSprite_Side_Renderer.gameObject.SetActive(set);
    }

    public virtual void RefreshHumanSkin()
    {
        if (master != null)
        {
            SetPlayerSprite(master.sprite.resourceSprite);
        }
    }

    public virtual void LateUpdate()
    {
        if (HasMaster() == false) return;

        if (isRenderNull())
        {
            return;
        }

        if (rideAnimator == null)
        {
            return;
        }

        if (!Utility.IsActive(this))
        {
            return;
        }

        if (isPartner || isDead || isStop)
        {
            return;
        }

        Vector2 gameDirection = master.gameDirection;

        // Both axes are inverted. For example, (0, 1) becomes (0, -1), which selects DOWN_IDLE or
        // DOWN.
        if (GameManager.Get().FlipSpriteDirection)
        {
            gameDirection *= -1.0f;
        }

        // This is the fallback when no component is past 0.5, even while moving. For example,
        // moving with (0.3, 0.3) sends DOWN_IDLE. The vertical axis is tested first, so (0.7,
        // -0.7) gives DOWN.
        string newStatus = DOWN_IDLE;

        if (master.isMoving == false)
        {
            if (gameDirection.y < -0.5f)
            {
                newStatus = DOWN_IDLE;
            }
            else if (gameDirection.y > 0.5f)
            {
                newStatus = UP_IDLE;
            }
            else if (gameDirection.x < -0.5f)
            {
                newStatus = LEFT_IDLE;
            }
            else if (gameDirection.x > 0.5f)
            {
                newStatus = RIGHT_IDLE;
            }

            // While isMovingDelay is true, idle changes wait. beforeStatus stays as it was, so the
            // change is tried again next frame.
            if (beforeStatus != newStatus && master.isMovingDelay == false)
            {
                rideAnimator.SetTrigger(newStatus);
                beforeStatus = newStatus;
            }
        }

        if (master.isMoving)
        {
            if (gameDirection.y < -0.5f)
            {
                newStatus = DOWN;
            }
            else if (gameDirection.y > 0.5f)
            {
                newStatus = UP;
            }
            else if (gameDirection.x < -0.5f)
            {
                newStatus = LEFT;
            }
            else if (gameDirection.x > 0.5f)
            {
                newStatus = RIGHT;
            }

            // Moving triggers are sent whether or not isMovingDelay is set.
            if (beforeStatus != newStatus)
            {
                rideAnimator.SetTrigger(newStatus);
                beforeStatus = newStatus;
            }
        }
    }

    /// <summary>
    /// QueuedRendering犁 텷잁 썘잏Crecessarily
    /// 줮敎 draw쮅 썭 쌽쐑
    /// 콜깓캮 하 sever
    /// </summary>
    protected void MakeNGUI(int depthBase)
    {
        // Without the true argument, only active renderers get NGUI components. Each depth is
        // depthBase plus the renderer's sibling index: with base 10, a child at index 2 gets depth
        // 12.
        SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            UI2DSprite ngui = spriteRenderers[i].gameObject.AddComponent<UI2DSprite>();
            spriteRenderers[i].gameObject.AddComponent<CloneSpriteRenderer>();
            ngui.depth = depthBase + spriteRenderers[i].transform.GetSiblingIndex();
        }

        // The object is turned off now, and turning it back on is left to
        // Utility.SetActiveAfterFrame.
        gameObject.SetActive(false);
        Utility.SetActiveAfterFrame(gameObject, true);
    }

    public virtual void MakeDead()
    {
    }

    public virtual void MakeStop(bool set)
    {
        // Calls that repeat the current value do nothing, so STOP fires once per change to
        // stopped. beforeStatus is not touched here, so once the flag is cleared, LateUpdate sends
        // a trigger only if the computed status differs from the one kept before the stop.
        if (isStop == set) return;

        if (set) rideAnimator.SetTrigger(STOP);
        isStop = set;
    }

    /// <summary>
    /// Only the dead and stop flags change. The master, the partners and the sprites stay as they
    /// were.
    /// </summary>
    public void Reset()
    {
        isDead = false;
        isStop = false;
    }

    /// <summary>
    /// Each renderer keeps its own alpha and takes the given RGB. For example, red (1,0,0,1) on a
    /// renderer at alpha 0.3 gives (1,0,0,0.3). The alpha written into color stays for the next
    /// renderer's comparison. _spriteRenderers must be filled by Init or InitInGame first.
    /// </summary>
    public void SetSpritesColor(Color color)
    {
        for (int i = 0; i < _spriteRenderers.Length; i++)
        {
            if (_spriteRenderers[i] == null)
            {
                continue;
            }

            if (_spriteRenderers[i].color != color)
            {
                var stored = _spriteRenderers[i].color;
                color.a = stored.a;
                _spriteRenderers[i].color = color;
            }
        }
    }

    public int GetMasterState()
    {
        // Returns -1 when there is no master.
        return master != null ? master.GetState() : -1;
    }

    public PlayerUnit GetMaster()
    {
        return master;
    }

    public virtual bool HandleLeftPartner(PlayerUnit partner)
    {
        // Removes the partner from the list reached through master.vehicle, not from this unit's
        // own partners. Returns false if it is not there.
        return master.vehicle.partners.Remove(partner);
    }
}
