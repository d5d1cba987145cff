/*
 * Drives a pet unit that follows its master player unit, shows moods and a hunger prompt, and
 * gives its owner a small pop-up menu of interactions. Each frame Update runs the base unit
 * update, then UpdateState picks a PetState from timers on the master (last move, last feed) and
 * on the pet's last emotion, and HandleState acts on it, mostly by stepping toward a point 32
 * units behind the master. ShowEmotion puts the pet in Motion, and after MOTION_TIME seconds
 * UpdateState returns it to Tracking. Menu buttons send pet requests with SendEmotionRequest, and
 * Feed resets the master's hunger timer. master must be assigned before Start, which calls Update
 * at once and reads master.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;
using lesiam;


public class PetUnit : MovableUnit
{
    #region CONST_VAR

    /// <summary>
    /// Seconds since master.lastPetFeedAt after which the owner's pet turns Hungry; 300 seconds is
    /// five minutes.
    /// </summary>
    const float HUNGRY_TIME      = 300f;
    /// <summary>
    /// Seconds the Motion state lasts after _showEmotionAt before tracking resumes, unless the
    /// master gets more than 64 units away first.
    /// </summary>
    const float MOTION_TIME      = 2.4f;
    /// <summary>
    /// Idle seconds needed on all three timers (master movement, feeding, last emotion) before an
    /// idle emotion plays.
    /// </summary>
    const float WAIT_ACTION_TIME = 60f;

    /// <summary>
    /// Sprite action names given to SetSpriteAction; ShowEmotion maps each PetEmotion to one of
    /// them, and HandleState uses the hungry action.
    /// </summary>
    public const string PET_ACTION_HAPPY    = "happy";
    public const string PET_ACTION_SAD      = "sad";
    public const string PET_ACTION_EXCITED  = "excited";
    public const string PET_ACTION_LOVE     = "love";
    public const string PET_ACTION_HELLO    = "hello";
    public const string PET_ACTION_QUESTION = "question";
    public const string PET_ACTION_HUNGRY   = "hungry";

    #endregion


    #region COMPONENT_VAR

    /// <summary>
    /// Shown when the pet becomes hungry and hidden again by Feed.
    /// </summary>
    [SerializeField] GameObject food       = null;
    /// <summary>
    /// Start gives this an overriding Canvas at sorting order 1 and a GraphicRaycaster so its
    /// buttons receive clicks; PostOpenPetUI rotates it in.
    /// </summary>
    [SerializeField] GameObject _petUI           = null;
    /// <summary>
    /// Its active flag is how OnOffPetUI, OpenPetUI and UpdateState tell whether the menu is open;
    /// PostOpenPetUI activates it only once the opening animation ends.
    /// </summary>
    [SerializeField] GameObject _uiBtnBackground = null;
    /// <summary>
    /// Each entry needs a Button component, since SetPetUIInteractive fetches one from every
    /// element.
    /// </summary>
    [SerializeField] GameObject[] _uiBtns        = null;
    /// <summary>
    /// HandleState hides this every frame and shows it only while Hungry and not moving;
    /// InitPetInfo places it 20 units above the name label.
    /// </summary>
    [SerializeField] GameObject _hungryBtn       = null;

    #endregion


    #region NON_COMPONENT_VAR

    [HideInInspector]
    public TPet petInfo;
    [HideInInspector]
    public int closenessLevel;
    [HideInInspector]
    public PlayerUnit master;
    [HideInInspector]
    public PetState petState;

    /// <summary>
    /// Time.time of the last ShowEmotion call; both the Motion timeout and the idle-emotion wait
    /// are measured from it.
    /// </summary>
    float _showEmotionAt;
    /// <summary>
    /// True while PostOpenPetUI runs, so the menu can't be opened or toggled again mid-animation.
    /// </summary>
    bool _isUIOpening;

    #endregion

    #region MAIN_METHOD
    
    public bool isMyPet { get { return master.isMe; } }

    /// <summary>
    /// Lowers the name label and chat balloon by 7 units relative to where they are, so each extra
    /// call shifts them further; the final Update call evaluates state right away.
    /// </summary>
    public void Start()
    {
        Canvas canvas = _petUI.GetComponent<Canvas>();

        if (canvas == null)
            canvas = _petUI.AddComponent<Canvas>();

        canvas.overrideSorting = true;
        canvas.sortingOrder    = 1;

        _petUI.AddComponent<GraphicRaycaster>();

        Transform tf = _nameLabel.transform;
        tf.localPosition = tf.localPosition - new Vector3(0f, 7f);

        _chatBalloonCanvas.transform.localPosition -= new Vector3(0f, 7f, 0f);

        Update();
    }

    /// <summary>
    /// Plays the effect of skill entry 850 on this unit, then the mood that matches closenessLevel.
    /// </summary>
    public void ShowSummonEffect()
    {
        Scene_Game.Get().ShowEffect(ResourceManager.Get().getSkillByID(850), this, null);
        ShowEmotionAccordingCloseness();
    }

    public void ShowUnSummonEffect()
    {
        Scene_Game.Get().ShowEffect(ResourceManager.Get().getSkillByID(850), this, null);
    }

    /// <summary>
    /// Builds a TUnit for the pet from the master's info: id and name from the pet, the master's
    /// speed, type 1, max HP 100 and chat balloon -1. The pet starts 32 units behind the master,
    /// e.g. master at (100,100) facing (1,0) puts the pet at (68,100).
    /// </summary>
    public void InitPetInfo(TUnit masterUnitInfo)
    {
        petInfo = masterUnitInfo.pet;
        id      = petInfo.unitID;

        resourceUnit = petInfo.unitID;

        TUnit        info = new TUnit();
        info.id           = petInfo.unitID;
        info.moveSpeed    = masterUnitInfo.moveSpeed;
        info.name         = petInfo.name;
        info.type         = 1;
        info.maxHP        = 100;
        info.@base        = new TUnitBase { chatBalloon = -1 };
        unitInfo          = info;

        gamePosition  = masterUnitInfo.position.ToVector2() - masterUnitInfo.direction.ToVector2() * 32f;
        gameDirection = masterUnitInfo.direction.ToVector2();

        closenessLevel = petInfo.closenessLevel;

        string petName = petInfo.name;

        // Falls back to the GameObject's name when the pet has no name.
        if (string.IsNullOrEmpty(petName))
        {
            petName = name;
        }

        // Alpha is forced to 1 so the sprite is fully opaque; the name label is drawn white.
        Color color  = _sprite.color;
        Color color2 = Color.white;
        {
            color.a = 1f;
        }

        _iceObject.SetActive(false);
        Utility.SetActive(_transparentSprite, false);

        UpdateRenderQueue();

        _sprite.color = color;

        _emblem.gameObject.SetActive(false);
        Utility.SetActive(_nameEmblem, false);

        _nameLabel.text  = Utility.NickColor(petName, petInfo.nameColor);
        _nameLabel.color = color2;

        updateLayout(false, false);

        _hungryBtn.transform.localPosition = new Vector3(0f, _nameLabel.transform.localPosition.y + 20f);
    }

    

    /// <summary>
    /// Keeps a list of touched colliders without duplicates, which OnTriggerExit2D checks; entering
    /// a map object named "tree" hides the sprite unless GameManager is locked.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D c)
    {
        if (!_colliders.Contains(c))
            _colliders.Add(c);

        MapObjectTrigger mot = c.GetComponent<MapObjectTrigger>();

        if (mot == null)
            return;

        MapData.MapObject obj = mot.mObject;

        if (!GameManager.Get().isLocked)
        {
            if (obj.name.Equals("tree"))
                SetTransparent(true);
        }
    }

    /// <summary>
    /// The pet stays hidden while any remaining collider is a tree; walking the list backward lets
    /// RemoveAt drop destroyed (null) entries without skipping items.
    /// </summary>
    public void OnTriggerExit2D(Collider2D c)
    {
        _colliders.Remove(c);

        if (isTransparent)
        {
            bool b = false;

            for (int i = _colliders.Count - 1; i >= 0; i--)
            {
                Collider2D c2 = _colliders[i];

                if (c2 == null)
                {
                    _colliders.RemoveAt(i);
                    continue;
                }

                MapObjectTrigger mot = c2.GetComponent<MapObjectTrigger>();

                if (mot == null)
                    continue;

                MapData.MapObject obj = mot.mObject;

                if (obj.name.Equals("tree"))
                {
                    b = true;
                    break;
                }
            }

            if (!b)
                SetTransparent(false);
        }
    }

    public void SetTransparent(bool set)
    {
        Utility.SetActive(_sprite, !set);

        _isTransparent = set;

        updateLayout(false, false);
    }

    /// <summary>
    /// State is decided before it is acted on. Speed is copied from the master every frame so the
    /// pet keeps pace when the master's speed changes.
    /// </summary>
    public virtual void Update()
    {
        base.Update();

        UpdateState();
        HandleState();

        if (master.unitInfo != null && unitInfo != null)
            unitInfo.moveSpeed = master.unitInfo.moveSpeed;

        // For the owner, a left click not over a UI object closes the menu.
        if (isMyPet && Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
            OnClosePetUI();
    }

    #endregion

    /// <summary>
    /// Priority is hunger, then idle emotion, then Motion expiry. Hunger applies only to the local
    /// player's pet while the room is WAITING. Once Hungry, later frames fall through to the Motion
    /// check and return, so the pet stays Hungry until Feed sets Tracking.
    /// </summary>
    void UpdateState()
    {
        bool isPlaying = Scene_Game.Get().room.state == Room.State.WAITING;

        if (isPlaying && master.isMe && Time.time - master.lastPetFeedAt > HUNGRY_TIME)
        {
            petState = PetState.Hungry;
            food.SetActive(true);

            if (Utility.IsActive(_uiBtnBackground))
                OnClosePetUI();

            return;
        }

        // ShowEmotion resets _showEmotionAt, so the next idle emotion comes at least 60 seconds
        // later.
        bool bEmotion = Time.time - master.lastMoveTime  > WAIT_ACTION_TIME &&
                        Time.time - master.lastPetFeedAt > WAIT_ACTION_TIME &&
                        Time.time - _showEmotionAt       > WAIT_ACTION_TIME;

        if (isPlaying && bEmotion)
        {
            ShowEmotionAccordingCloseness();
            return;
        }

        if (petState != PetState.Motion)
            return;

        if (Time.time - _showEmotionAt > MOTION_TIME)
        {
            petState = PetState.Tracking;
            return;
        }

        // In Motion, a master more than 64 units away ends the emotion early with a "miss"
        // emoticon.
        int distance = Mathf.RoundToInt(Vector2.Distance(master.gamePosition, gamePosition));

        if (distance > 64)
        {
            Emoticon("miss", 3);
            petState = PetState.Tracking;
        }
    }

    /// <summary>
    /// Motion and any other state leave the pet standing where it is for this frame.
    /// </summary>
    void HandleState()
    {
        ShowHungryButton(false);

        switch (petState)
        {
        case PetState.Tracking: TrackMaster(); break;

        case PetState.Hungry:
            TrackMaster();

            if (!isMoving)
            {
                SetSpriteAction(PET_ACTION_HUNGRY);
                ShowHungryButton(true);
            }
            break;

        default:
            break;
        }
    }

    /// <summary>
    /// Aims at a point 32 units behind the master, with the offset rounded to whole units. If go
    /// fails on the larger axis, it tries the other axis, then faces the master. For example,
    /// offset (-3,5) tries (0,1) first, then (-1,0). A zero offset component counts as -1 when that
    /// axis is the fallback.
    /// </summary>
    void TrackMaster()
    {
        int distance = Mathf.RoundToInt(Vector2.Distance(master.gamePosition, gamePosition));

        Vector2 petDestination = master.gamePosition - master.gameDirection * 32f;
        Vector2 offset         = new Vector2(Mathf.RoundToInt(petDestination.x - gamePosition.x),
                                             Mathf.RoundToInt(petDestination.y - gamePosition.y));

        int xInc = (offset.x > 0) ? 1 : -1;
        int yInc = (offset.y > 0) ? 1 : -1;

        bool moveHorizontally = Mathf.Abs(offset.x) >= Mathf.Abs(offset.y);

        // Cases in order: already at target; farther than sqrt(5)*32/2 ≈ 35.8 units while the
        // master moved within 0.35 seconds, which skips this frame; farther than 256 units, which
        // snaps onto the master; otherwise one step.
        if (Mathf.Abs(offset.x) + Mathf.Abs(offset.y) == 0)
            {;}
        else if (distance > Mathf.Sqrt(5f) * 32 / 2f &&
                 master.isMoving                     &&
                 Time.time - master.lastMoveTime <= 0.35f)
            {;}
        else if (distance > 256)
        {
            gamePosition = master.gamePosition;
            gameDirection = master.gameDirection;
        }
        else
        {
            if (moveHorizontally)
            {
                bool b = go(new Vector2(xInc, 0));

                if (b) {;}
                else
                {
                    b = go(new Vector2(0, yInc));

                    if (b) {;}
                    else
                        StareMaster();
                }
            }
            else
            {
                bool b = go(new Vector2(0, yInc));

                if (b) {;}
                else
                {
                    b = go(new Vector2(xInc, 0));

                    if (b) {;}
                    else
                        StareMaster();
                }
            }
        }
    }

    void ShowHungryButton(bool show)
    {
        _hungryBtn.SetActive(show);
    }

    /// <summary>
    /// Faces the master along the dominant axis, with ties going horizontal; e.g. a difference of
    /// (-10,10) gives (-1,0).
    /// </summary>
    void StareMaster()
    {
        Vector2 b = master.gamePosition - gamePosition;

        if (Mathf.Abs(b.x) >= Mathf.Abs(b.y))
        {
            gameDirection = new Vector2((b.x > 0) ? 1 : -1, 0);
        }
        else
        {
            gameDirection = new Vector2(0, (b.y > 0) ? 1 : -1);
        }

    }

    #region EVENT_METHOD

    /// <summary>
    /// Toggles the menu. It is ignored while UICamera reports a hovered object or while the opening
    /// animation runs.
    /// </summary>
    public void OnOffPetUI()
    {
        if (UICamera.hoveredObject != null)
            return;

        if (_isUIOpening)
            return;

        if (Utility.IsActive(_uiBtnBackground))
            OnClosePetUI();
        else 
            OpenPetUI();
    }

    /// <summary>
    /// Opens only for the owner's own pet, only while the room is WAITING and the pet is Tracking,
    /// and not while already open or opening.
    /// </summary>
    public void OpenPetUI()
    {
        if (!isMyPet)
            return;

        if (Scene_Game.Get().room.state != Room.State.WAITING)
            return;

        if (_isUIOpening)
            return;

        if (Utility.IsActive(_uiBtnBackground))
            return;

        if (petState != PetState.Tracking)
            return;

        StartCoroutine(PostOpenPetUI());
    }

    /// <summary>
    /// Runs in two 0.5-second phases. First the panel rotates from 150° to 0. Then each button
    /// grows from the centre back to its current local position. The background turns on last,
    /// which marks the menu open and re-enables the buttons.
    /// </summary>
    IEnumerator PostOpenPetUI()
    {
        _isUIOpening = true;

        SetPetUIInteractive(false);

        _petUI.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 150f));
        _petUI.transform.DORotateQuaternion(Quaternion.Euler(new Vector3(0f, 0f, 0)), 0.5f);

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < _uiBtns.Length; i++)
        {
            GameObject uiBtn = _uiBtns[i];

            Vector3 origin = uiBtn.transform.localPosition;

            uiBtn.transform.localScale    = Vector3.zero;
            uiBtn.transform.localPosition = Vector3.zero;

            uiBtn.transform.DOLocalMove(origin, 0.5f, false);
            uiBtn.transform.DOScale(1f, 0.5f);
            uiBtn.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);

        _uiBtnBackground.SetActive(true);
        _isUIOpening = false;

        SetPetUIInteractive(true);
    }

    void SetPetUIInteractive(bool val)
    {
        for (int i = 0; i < _uiBtns.Length; i++)
        {
            _uiBtns[i].GetComponent<Button>().interactable = val;
        }
    }

    /// <summary>
    /// Sends a PET_REQUEST of type 4 with the emotion's number (1 to 6) as param1; the local pet
    /// isn't animated here.
    /// </summary>
    void SendEmotionRequest(PetEmotion petEmotion)
    {
        Packet packet   = new Packet();
        packet.type     = Packet.Type.PET_REQUEST;
        PetRequest info = new PetRequest();
        info.type       = 4;
        info.param1     = (int)petEmotion;

        packet.AppendValue(info);

        ClientManager.SendPacket(packet, true);
    }

    /// <summary>
    /// Maps closeness 0 to 5 onto Sad, Question, Hello, Happy, Excited and Love; e.g. level 3 shows
    /// Happy.
    /// </summary>
    void ShowEmotionAccordingCloseness()
    {
        switch (closenessLevel)
        {
        case 0: ShowEmotion((int)PetEmotion.Sad, null); break;
        case 1: ShowEmotion((int)PetEmotion.Question, null); break;
        case 2: ShowEmotion((int)PetEmotion.Hello, null); break;
        case 3: ShowEmotion((int)PetEmotion.Happy, null); break;
        case 4: ShowEmotion((int)PetEmotion.Excited, null); break;
        case 5: ShowEmotion((int)PetEmotion.Love, null); break;
        }
    }

    /// <summary>
    /// Enters Motion and stamps the time before the switch, so values outside 1 to 6 still pause
    /// tracking for MOTION_TIME without changing the sprite. A non-null dialog is also spoken.
    /// </summary>
    public void ShowEmotion(int action, string dialog = null)
    {
        petState = PetState.Motion;

        _showEmotionAt = Time.time;

        switch ((PetEmotion)action)
        {
        case PetEmotion.Happy:
            SetSpriteAction(PET_ACTION_HAPPY);
            break;

        case PetEmotion.Sad:
            SetSpriteAction(PET_ACTION_SAD);
            Emoticon("orgasm", 3);
            break;

        case PetEmotion.Excited:
            SetSpriteAction(PET_ACTION_EXCITED);
            Emoticon("happy", 3);
            break;

        case PetEmotion.Love:
            SetSpriteAction(PET_ACTION_LOVE);
            Emoticon("love", 3);
            break;

        case PetEmotion.Hello:
            SetSpriteAction(PET_ACTION_HELLO);
            break;

        case PetEmotion.Question:
            SetSpriteAction(PET_ACTION_QUESTION);
            Emoticon("question", 3);
            break;
        }

        if (dialog != null)
            Say(dialog);
    }

    /// <summary>
    /// Each menu handler sends its emotion request and then closes the menu.
    /// </summary>
    public void OnHello()
    {
        SendEmotionRequest(PetEmotion.Hello);
        OnClosePetUI();
    }

    public void OnCompliment()
    {
        SendEmotionRequest(PetEmotion.Happy);
        OnClosePetUI();
    }

    public void OnScold()
    {
        SendEmotionRequest(PetEmotion.Sad);
        OnClosePetUI();
    }

    public void OnPlayWith()
    {
        SendEmotionRequest(PetEmotion.Excited);
        OnClosePetUI();
    }

    public void OnSayLove()
    {
        SendEmotionRequest(PetEmotion.Love);
        OnClosePetUI();
    }

    /// <summary>
    /// Hides the background and every button.
    /// </summary>
    public void OnClosePetUI()
    {
        _uiBtnBackground.SetActive(false);

        for (int i = 0; i < _uiBtns.Length; i++)
        {
            GameObject uiBtn = _uiBtns[i];

            uiBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Sends a PET_REQUEST of type 2 with no parameters; the local effects are applied separately
    /// by Feed.
    /// </summary>
    public void SendFeedRequest()
    {
        Packet packet   = new Packet();
        packet.type     = Packet.Type.PET_REQUEST;
        PetRequest info = new PetRequest();
        info.type       = 2;

        packet.AppendValue(info);

        ClientManager.SendPacket(packet, true);
    }

    /// <summary>
    /// Random.Range(0, 2) on ints yields 0 or 1, so Love and Excited are picked evenly. Tracking is
    /// set last, overriding the Motion that ShowEmotion sets, so the pet resumes following at once.
    /// </summary>
    public void Feed()
    {
        int rand = UnityEngine.Random.Range(0, 2);

        if (rand == 0)
        {
            ShowEmotion((int)PetEmotion.Love);
        }
        else if (rand == 1)
        {
            ShowEmotion((int)PetEmotion.Excited);
        }

        food.SetActive(false);
        master.lastPetFeedAt = Time.time;
        petState             = PetState.Tracking;
    }

    #endregion EVENT_METHOD

    public enum PetState
    {
        Tracking,
        Motion,
        Hungry,
        RandomWalk
    }

    /// <summary>
    /// Numbering starts at 1, so Happy is 1 through Question at 6; these numbers are sent as param1
    /// and accepted by ShowEmotion.
    /// </summary>
    public enum PetEmotion : int
    {
        Happy     = 1,
        Sad      ,
        Excited  ,
        Love     ,
        Hello    ,
        Question ,
    }
}
